/*
 * Moves point configuration between a point-config XML file, in-memory smart-data collections and
 * a device. The read methods load the file into m_swPtData and m_hwPtData and cache lookups there.
 * The batched send methods first create any point instance that m_pointURIs does not list. They
 * then strip "value" and "alarmMessageSource" from each point's cached smart value and queue the
 * points on one AppObjectWrite, which sends them in a single Write. Afterwards they walk
 * AddedURIList: a failed point is logged and gets a "value" back, and a successful point has its
 * cached entry replaced by what the writer returned. Most senders hold a lock on m_swPtData for
 * the whole pass, network writes included.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Resources;
using System.Xml;
using System.ComponentModel;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using System.IO.Compression;
using Microsoft.Win32;

using TOPBase;
using TOPBase.TLogMgr;
using TOPKernel;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TOPKernel.TCommunicationMgr.TProtocols.ToBIX;

namespace OPSupport.App
{
    /// <summary>
    /// PointConfig
    /// </summary>
    public partial class AppPointConfig : AppBase, IAppPointConfig
    {
        #region Public Methods

        /// <summary>
        /// Writes every hardware point in m_hwPtData into a temporary XML wrapper of the form
        /// &lt;HardwarePoints&gt;&lt;point
        /// href="uri"&gt;oBIX&lt;/point&gt;...&lt;/HardwarePoints&gt;. It then has
        /// TOfflineUtilities merge that file into the HardwarePoints section of the given config
        /// file, and deletes the temporary file. Any exception along the way returns FAIL with no
        /// detail.
        /// </summary>
        public TStatus SaveHwPtsToConfigFile(String a_ptConfigFilePath, IDevice a_device)
        {
            try
            {
                // File.Create truncates or creates this fixed name in the temp folder, so each
                // call starts from an empty wrapper.
                String l_hwFile = Path.Combine(Path.GetTempPath(), @"temp_HwPts.xml");//Storing this generic XML. This file is going to import to PointConfig.pts file.
                FileStream _outfile = File.Create(l_hwFile);
                Byte[] y = ConverttoByteArray(@"<HardwarePoints>" + Environment.NewLine);
                _outfile.Write(y, 0, y.Length);
                foreach (String l_ptURI in this.m_hwPtData.ConstituantSmartValueKeys)
                {
                    // Each dictionary key becomes the href attribute verbatim, so the keys'
                    // trailing-slash form is what lands in the config file.
                    y = ConvertToByteArrayUsingUTFEncoding(@"<point href=""" + l_ptURI + @""">" + Environment.NewLine);
                    _outfile.Write(y, 0, y.Length);

                    TSmartValue l_svHwPt = this.m_hwPtData.GetSmartValue(l_ptURI);
                    // The encoder writes straight into the same stream between the opening and
                    // closing point tags, so these three writes must stay in this order for each
                    // point.
                    TObixEncoder.EncodeWriteRequest(_outfile, l_svHwPt);

                    y = ConverttoByteArray(Environment.NewLine + @"</point>" + Environment.NewLine);
                    _outfile.Write(y, 0, y.Length);
                }
                y = ConverttoByteArray(@"</HardwarePoints>" + Environment.NewLine);
                _outfile.Write(y, 0, y.Length);
                //Close to Save all bytes to a File
                _outfile.Flush();
                // The stream is closed before the merge so that all bytes are on disk and the
                // handle is released when UpdatePtConfigFile reads the file.
                _outfile.Close();

                TOfflineUtilities.UpdatePtConfigFile(a_ptConfigFilePath, l_hwFile, TPtConfigInfo.HardwarePoints, a_device);//Adding/Updating Hw Points Info into PointConfig.pts file
                // Reached only when the merge returns without throwing.
                File.Delete(l_hwFile);
            }
            catch (Exception)
            {
                // The caller sees only FAIL; the exception itself is discarded.
                return TStatus.FAIL;
            }
            return TStatus.OK;
        }

        

        /// <summary>
        /// ReadSinglePointFromFile
        /// </summary>
        /// <param name="a_pointUri "></param>
        /// <returns></returns>
        public TSmartValue ReadSinglePointFromFile(String a_pointUri)
        {
            // Stays null when no matching point node exists, so a null result means either no file
            // or no such point.
            TSmartValue l_objPoint = null;
            // The device's connection file name is used and also cached in m_ptConfigFileName for
            // later calls; an empty name or a missing file returns null without throwing.
            if (!String.IsNullOrEmpty(_TDevice.ConnectionInfo.FileName) && File.Exists(_TDevice.ConnectionInfo.FileName))
            {
                m_ptConfigFileName = _TDevice.ConnectionInfo.FileName;
            }
            else
            {
                return null;
            }

            XmlDocument objXmlDoc = new XmlDocument();
            try
            {
                // A load or parse failure is wrapped in TPointConfigExceptions, unlike a missing
                // file, which only yields null.
                objXmlDoc.Load(m_ptConfigFileName);
            }
            catch (Exception ex)
            {
                throw new OPSupport.Exceptions.TPointConfigExceptions("AppPointConfig.ReadSinglePointFromFile() --> Exception ", ex);
            }
            // The section is chosen by the substring "hardware" anywhere in the URI. For example,
            // ".../hardware/x/" is looked up under HardwarePoints, and anything else under
            // SoftwarePoints.
            if (a_pointUri.Contains("hardware"))
            {
                try
                {
                    if ((objXmlDoc.DocumentElement != null) && (objXmlDoc.DocumentElement.SelectSingleNode(@"//PointsConfiguration/HardwarePoints") != null))
                    {
                        // The href must equal the given URI exactly, including any trailing slash,
                        // or no node is found and null is returned.
                        XmlNode objNode = objXmlDoc.DocumentElement.SelectSingleNode(@"//PointsConfiguration/HardwarePoints/point[@href='" + a_pointUri + "']");
                        if (objNode != null)
                        {
                            // The inner XML is the point's oBIX body: a smart value of matching
                            // shape is built from it first, then the decoder fills it in through
                            // the ref argument.
                            String strObixString = objNode.InnerXml;
                            TSmartValue l_objPointSmartValue = TObixServices.CreateSmartValueFromXml(strObixString);
                            TObixDecoder.DecodeReadRequest(new MemoryStream(ConvertToByteArrayUsingUTFEncoding(strObixString)), ref l_objPointSmartValue);

                            // The cache key always ends with "/". For example, href "a/b" becomes
                            // key "a/b/", so a later read of the same point replaces the entry
                            // rather than adding a second one.
                            String ptURI = objNode.Attributes["href"].Value;
                            if (!ptURI.EndsWith("/"))
                                ptURI = ptURI + @"/";

                            // Add-or-replace keeps one cached entry per point, so the latest file
                            // read wins.
                            if (!m_hwPtData.ConstituantSmartValueKeys.Contains(ptURI))
                            {
                                m_hwPtData.AddSmartValue(ptURI, l_objPointSmartValue);
                            }
                            else
                            {
                                m_hwPtData.SetSmartValue(ptURI, l_objPointSmartValue);
                            }
                            l_objPoint = l_objPointSmartValue;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in lookup, decoding or caching is rethrown wrapped, with the
                    // original as the inner exception.
                    throw new OPSupport.Exceptions.TPointConfigExceptions("AppPointConfig.SaveSwPtsInfoToFile() --> Exception in Reading H/W Point! ", ex);
                }
            }
            else
            {
                try
                {
                    if (objXmlDoc.DocumentElement != null && objXmlDoc.DocumentElement.SelectSingleNode("//PointsConfiguration/SoftwarePoints") != null)
                    {
                        XmlNode objSwPointNode = objXmlDoc.DocumentElement.SelectSingleNode("//PointsConfiguration/SoftwarePoints/point[@href='" + a_pointUri + "']");
                        if (objSwPointNode != null)
                        {
                            String strObixString = objSwPointNode.InnerXml;
                            TSmartValue l_objPointSmartValue = TObixServices.CreateSmartValueFromXml(strObixString);
                            TObixDecoder.DecodeReadRequest(new MemoryStream(ConvertToByteArrayUsingUTFEncoding(strObixString)), ref l_objPointSmartValue);

                            #region "Hardware Point Read"
                            // A "reference" child names a hardware point. Its raw text goes into
                            // m_hardwareList once (duplicates are skipped), and the stored value
                            // is then normalised to a trailing slash. For example, "x/hw/1" is
                            // listed as "x/hw/1" but set to "x/hw/1/".
                            if (l_objPointSmartValue.ConstituantSmartValues.Contains("reference"))
                            {
                                String strHardwareRef = l_objPointSmartValue.ConstituantSmartValues["reference"].GetValue().ToString();
                                // A blank or whitespace-only reference is ignored entirely.
                                if (strHardwareRef.Trim().Length > 0)
                                {
                                    if (!m_hardwareList.Contains(strHardwareRef))
                                    {
                                        m_hardwareList.Add(strHardwareRef);
                                    }
                                    if (!strHardwareRef.EndsWith("/"))
                                    {
                                        l_objPointSmartValue.ConstituantSmartValues["reference"].SetValue(strHardwareRef + "/");
                                    }
                                }
                            }
                            #endregion

                            #region "Software Point Read"
                            // When the file's point has no "value" child, a default one built from
                            // the point URI is added, so cached software points always carry a
                            // value after this read.
                            if (!l_objPointSmartValue.ConstituantSmartValues.Contains("value"))
                            {
                                //Reply has Only Points and Alarms info. Actual Value will be there only in the PointConfig File. Hence Populating Default Values
                                l_objPointSmartValue.AddSmartValue("value", GetSmartValueForPointValue(a_pointUri));
                            }
                            #endregion

                            // Same key normalisation as for hardware points: the href gets a
                            // trailing "/" before it is used in m_swPtData.
                            String ptURI = objSwPointNode.Attributes["href"].Value;
                            if (!ptURI.EndsWith("/"))
                                ptURI = ptURI + @"/";

                            if (!m_swPtData.ConstituantSmartValueKeys.Contains(ptURI))
                            {
                                m_swPtData.AddSmartValue(ptURI, l_objPointSmartValue);
                            }
                            else
                            {
                                m_swPtData.SetSmartValue(ptURI, l_objPointSmartValue);
                            }
                            l_objPoint = l_objPointSmartValue;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Wraps any failure while decoding or caching the software point, keeping the
                    // original as the inner exception.
                    throw new OPSupport.Exceptions.TPointConfigExceptions("AppPointConfig.SaveSwPtsInfoToFile() -->  Exception in Reading S/W Point!! ", ex);
                }
            }
            return l_objPoint;
        }


        #region Configuration Related Functions
        
        /// <summary>
        /// Reads PointConfig.pts and populates to Internal Data Structures
        /// </summary>
        public TStatus ReadPtConfigFromFile(String ptConfigFileName)
        {
            // The file name is remembered first; the populate call then fills software, hardware
            // and data-log collections by ref, together with the merged dimension.
            m_ptConfigFileName = ptConfigFileName;
            return PopulateSmartDataFromFile(ptConfigFileName, ref m_swPtData, ref m_hwPtData, ref m_dataLogData, m_MergedDimension);//Populating Points Info to the SmartData
        }

        /// <summary>
        /// Reads only HW Points from PointConfig.pts and populates to Internal Data Structures
        /// </summary>
        public TStatus ReadHwPtConfigFromFile(String ptConfigFileName)
        {
            m_ptConfigFileName = ptConfigFileName;
            // Control info is read first, and a non-OK status returns before any hardware point is
            // read; m_swPtData is left as it was.
            TStatus retStat = PopulateCtlInfoFromFile(ptConfigFileName);
            if (retStat != TStatus.OK)
            {
                return retStat;
            }

            retStat = PopulateHwPointsFromFile(ptConfigFileName, ref m_hwPtData);//Only Populating HW Points into the SmartData
            return retStat;
        }

       /// <summary>
       /// Sends PointConfig to the Device
       /// </summary>
        public TStatus SendPointConfigToDevice(String ptConfigFileName)
        {
            // With checkChanges false, every configured point is sent regardless of what the
            // device already holds.
            return SendPointConfigToDevice(ptConfigFileName, false);
        }

        /// <summary>
        /// Reads the PointConfig file and sends its points config to the device.
        /// When checkChanges is set, only modified points are sent.
        /// </summary>
        /// <param name="ptConfigFileName"></param>
        /// <param name="checkChanges"></param>
        /// <returns></returns>
        public TStatus SendPointConfigToDevice(String ptConfigFileName, Boolean checkChanges)
        {
            // The file is re-read first, so in-memory edits not saved to it are replaced before
            // sending. Hardware config is sent only if the software send returned OK, and the
            // first non-OK status is returned.
            TStatus l_status = ReadPtConfigFromFile(ptConfigFileName);
            if (l_status == TStatus.OK)
            {
                l_status = this.SendSWPtConfigToDevice(checkChanges); //Send SWPointConfig to Device   
                if (l_status == TStatus.OK)
                {
                    l_status = this.SendHWPtConfigToDevice(checkChanges);
                }
            }
            return l_status;
        }

        /// <summary>
        /// Send SWPoints Config Using the Sitescan's PointConfig.pts
        /// </summary>
        public TStatus SendPointConfigToDevice() //checkchanges set to false
        {
            // Uses the current in-memory data as is, without re-reading any file.
            return SendPointConfigToDevice(false);
        }

        /// <summary>
        /// checkchanges is used to commision devices and controllers-Should be false when creating a point template
        /// when set to true this will upload only modified content to the device 
        /// </summary>
        /// <returns></returns>
        public TStatus SendPointConfigToDevice(Boolean checkChanges)
        {
            // Software points are sent before hardware points; a non-OK software status skips the
            // hardware send.
            TStatus l_status = this.SendSWPtConfigToDevice(checkChanges); //Send SWPointConfig to Device   
            if (l_status == TStatus.OK)
            {
                l_status = this.SendHWPtConfigToDevice(checkChanges);
            }
            return l_status;
        }


        /// <summary>
        /// Send Point's Config Without Echo
        /// Call This to Send Point's Config When you are Not Interested in Processing the Response PassBack
        /// This is Preferable to Defining Callback with builder AppObjectWrite
        /// Exceptions Encountered Whilst Sending p2lock will be given back / raised to caller
        /// </summary>
        /// <returns></returns>
        public TStatus SendPointConfigToDeviceNoEcho()
        {   //Goal:        Lock the points
            //Description: Send the points setting with the locks via 
            //             1.ToBIX Writes per point via AppObjectWriteNoEcho with no echo/passback. 
            //             2.Removes the 'value' to cause the device to default the point's initial value
            //             
            TStatus retStat = TStatus.OK;//default
            Dictionary<String, TSmartValue> l_saveValue = new Dictionary<String, TSmartValue>();
            // The lock covers the whole loop, including each network write, so other users of
            // m_swPtData wait until every point has been sent.
            lock (this.m_swPtData)
            {
                foreach (String l_absPtURI in this.m_swPtData.ConstituantSmartValueKeys)
                {
                    //create the point instance first(must exist -needed so that WRITE to 1 or more TGP attributes is successful)
                    Int32 idx = l_absPtURI.TrimEnd(new char[] { '/' }).LastIndexOf('/');
                    // The URI is split into parent and name for creation. For example,
                    // "/obix/av/5/" trims to "/obix/av/5", where the last "/" sits before "5". The
                    // parent is "/obix/av" and the name is "/5/" trimmed to "5". Creation is
                    // attempted for every point here, without consulting m_pointURIs.
                    TStatus l_pointStatus = CreateNewPoint(l_absPtURI.Substring(0,idx), l_absPtURI.Substring(idx).Trim(new char[] { '/' }));
                    // The first creation failure returns at once; points already written earlier
                    // in the loop stay on the device.
                    if (l_pointStatus != TStatus.OK)
                        return l_pointStatus;//can't proceed without the point instances pre-existing is "axiom"
                    m_pointURIs.Add(l_absPtURI);
                    
                    TSmartValue pointValue = this.m_swPtData.GetSmartValue(l_absPtURI);  
                    AppObjectWriteNoEcho l_obj;
                    // "value" is removed from the cached smart value itself so the device sets its
                    // own initial value. Here it is never put back, so m_swPtData holds no "value"
                    // for these points afterwards.
                    if (pointValue.ConstituantSmartValues.Contains("value"))
                    {
                        TSmartValue l_tempVal = pointValue.ConstituantSmartValues["value"];
                        l_saveValue.Add(l_absPtURI, l_tempVal);
                        pointValue.ConstituantSmartValues.Remove("value");
                    }
                    
                    if (pointValue.ConstituantSmartValues.Contains("alarmMessageSource"))
                    {
                        // alarmMessageSource is likewise removed from the cached entry before the
                        // write.
                        pointValue.ConstituantSmartValues.Remove("alarmMessageSource");
                    }
                    // One no-echo writer per point: each point is sent on its own, not in a batch.
                    l_obj = new AppObjectWriteNoEcho(l_absPtURI);
                    l_obj.SetValue(pointValue);
                    l_obj.ServerAddress = this.ServerAddress;
                    l_obj._DeviceType = _DeviceType;
                    l_pointStatus = l_obj.Write();
                    // A non-OK write status replaces retStat every time, so the last transport
                    // failure wins. A HasError result only turns an OK status into FAIL. For
                    // example, if point 1 returns X and point 2 has an error, the result stays X.
                    if (l_pointStatus != TStatus.OK)
                    {
                        retStat = l_pointStatus;
                    }
                    else if (retStat == TStatus.OK && l_obj.HasError())
                    {
                        retStat = TStatus.FAIL;
                    }
                }
            }
            return retStat;
        }

        /// <summary>
        /// Send SWPoints Config Using the Sitescan's PointConfig.pts
        /// </summary>
        public TStatus SendSWPtConfigToDevice()
        {
            return this.SendSWPtConfigToDevice(false);
        }

        /// <summary>
        /// checkchanges is used to commision devices and controllers-Should be false when creating a point template
        /// when set to true this will upload only modified content to the device 
        /// </summary>
        /// <returns></returns>
        public TStatus SendSWPtConfigToDevice(Boolean checkChanges)
        {
            TStatus l_status;
            Dictionary<String, TSmartValue> l_saveValue = new Dictionary<String, TSmartValue>();
            // One writer collects every queued point, so all of them go to the device in a single
            // Write call.
            AppObjectWrite l_obj = new AppObjectWrite();
            l_obj.ServerAddress = this.ServerAddress;
            l_obj._DeviceType = _DeviceType;
            try
            {
                // Called before the loop, which relies on m_pointURIs to decide which points still
                // need creating; l_status is reassigned before it is read.
                l_status = this.GetPointInstancesFromDevice();
                lock (this.m_swPtData)
                {
                    foreach (String l_absPtURI in this.m_swPtData.ConstituantSmartValueKeys)
                    {
                        TSmartValue l_editedPointValue;
                        // With checkChanges, a point present in retr_swPtData that DoCompare
                        // reports as equal is skipped outright: it is not created, stripped or
                        // written. Points absent from retr_swPtData are always sent.
                        if (checkChanges && this.retr_swPtData.ConstituantSmartValueKeys.Contains(l_absPtURI)) 
                        {
                            TSmartValue retr_pointValue = this.retr_swPtData.GetSmartValue(l_absPtURI);
                            TSmartValue point_Value = this.m_swPtData.GetSmartValue(l_absPtURI);
                            if (DoCompare(retr_pointValue,point_Value)) continue;
                        }
                        
                        if (!this.m_pointURIs.Contains(l_absPtURI))
                        {                            
                            // Same parent/name split as elsewhere, e.g. "/obix/av/5/" gives parent
                            // "/obix/av" and name "5"; created points are added to m_pointURIs so
                            // they are not created again.
                            Int32 idx = l_absPtURI.TrimEnd(new char[] { '/' }).LastIndexOf('/');
                            l_status = CreateNewPoint(l_absPtURI.Substring(0,idx), l_absPtURI.Substring(idx).Trim(new char[] { '/' }));
                            if (l_status != TStatus.OK)
                                return l_status;
                            this.m_pointURIs.Add(l_absPtURI);
                        }
                        
                        // The entry is the cached object itself, so the removals below change
                        // m_swPtData directly.
                        l_editedPointValue = this.m_swPtData.GetSmartValue(l_absPtURI);
                        
                        // The stripped value is kept by URI so it can be put back if this point's
                        // write fails.
                        if (l_editedPointValue.ConstituantSmartValues.Contains("value"))
                        {
                            TSmartValue l_tempVal = l_editedPointValue.ConstituantSmartValues["value"];
                            l_saveValue.Add(l_absPtURI, l_tempVal);
                            l_editedPointValue.ConstituantSmartValues.Remove("value");
                        }
                        
                        if (l_editedPointValue.ConstituantSmartValues.Contains("alarmMessageSource"))
                        {
                            l_editedPointValue.ConstituantSmartValues.Remove("alarmMessageSource");
                        }

                        // AddObject only queues the point; nothing reaches the device until Write
                        // below.
                        l_obj.AddObject(l_absPtURI, l_editedPointValue);//Add Point Configuration
                    }
                    //Write to Device
                    l_status = l_obj.Write();
                    //Checking whether all the points are created and it's configurations are sent.
                    foreach (String l_absPointURI in l_obj.AddedURIList)
                    {
                        // A failed point is logged and gets its "value" back, either the one saved
                        // above or a default built from its URI. An OK overall status is
                        // downgraded to FAIL, while a non-OK status from Write itself is kept.
                        if (l_obj.HasError(l_absPointURI))
                        {
                            TLogManager.UniqueInstance.WriteToSystemLog(l_obj.GetErrorMessage(l_absPointURI));
                            TSmartValue l_tempSm = this.m_swPtData.GetSmartValue(l_absPointURI);
                            if (!l_tempSm.ConstituantSmartValues.Contains("value"))
                            {
                                if (l_saveValue.ContainsKey(l_absPointURI))
                                {
                                    l_tempSm.SetSmartValue("value", l_saveValue[l_absPointURI]);
                                }
                                else
                                {
                                    //Reply has Only Points and Alarms info. Actual Value will be there only in the PointConfig File. Hence Populating Default Values
                                    l_tempSm.AddSmartValue("value", GetSmartValueForPointValue(l_absPointURI));
                                }
                            }
                            if (l_status == TStatus.OK)
                            {
                                l_status = TStatus.FAIL;
                            }
                        }
                        else
                        {
                            // For a successful point, the saved "value" is not restored; the
                            // cached entry becomes the smart value held by the writer for that URI
                            // whenever the two differ.
                            TSmartValue l_setRetrPointValue = l_obj.GetObjectSmartValue(l_absPointURI);
                            if (this.m_swPtData.GetSmartValue(l_absPointURI) != l_setRetrPointValue)
                            {
                                this.m_swPtData.SetSmartValue(l_absPointURI, l_setRetrPointValue);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during the pass, including from creation or Write, is rethrown
                // wrapped.
                throw new OPSupport.Exceptions.TPointConfigExceptions("AppPointConfig.SendSWPtConfigToDevice(blncheckChanges) --> Exception! ", ex);
            }
            return l_status;
        }

        /// <summary>
        /// Send SW Points Config Using the given TSmartData
        /// </summary>
        /// <returns></returns>
        public TStatus SendSWPtConfigToDevice(TSmartData swPtData)
        {
            TStatus l_status;
            Dictionary<String, TSmartValue> l_saveValue = new Dictionary<String, TSmartValue>();
            AppObjectWrite l_obj = new AppObjectWrite();
            l_obj.ServerAddress = this.ServerAddress;
            l_obj._DeviceType = _DeviceType;
            try
            {
                l_status = this.GetPointInstancesFromDevice();//Reading Already Configured Points Info from the Device
                // Iterates the caller's collection without locking m_swPtData, even though results
                // below are written into m_swPtData.
                foreach (String l_absPtURI in swPtData.ConstituantSmartValueKeys)
                {
                    if (!this.m_pointURIs.Contains(l_absPtURI))
                    {
                        //Create the point
                        Int32 idx = l_absPtURI.TrimEnd(new char[] { '/' }).LastIndexOf('/');
                        l_status = CreateNewPoint(l_absPtURI.Substring(0,idx), l_absPtURI.Substring(idx).Trim(new char[] { '/' }));
                        if (l_status != TStatus.OK)
                            return l_status;
                        this.m_pointURIs.Add(l_absPtURI);
                    }
                   
                    // Stripping "value" and "alarmMessageSource" here changes the caller's own
                    // smart values.
                    TSmartValue l_editedPointValue = swPtData.GetSmartValue(l_absPtURI);
                    if (l_editedPointValue.ConstituantSmartValues.Contains("value"))
                    {
                        TSmartValue l_tempVal = l_editedPointValue.ConstituantSmartValues["value"];
                        l_saveValue.Add(l_absPtURI, l_tempVal);
                        l_editedPointValue.ConstituantSmartValues.Remove("value");
                    }
                    
                    if (l_editedPointValue.ConstituantSmartValues.Contains("alarmMessageSource"))
                    {
                        l_editedPointValue.ConstituantSmartValues.Remove("alarmMessageSource");
                    }
                    l_obj.AddObject(l_absPtURI, l_editedPointValue);//Add Point Configuration
                }
                //Write to Device
                l_status = l_obj.Write();
                //Checking whether all the points are created and it's configurations are sent.
                foreach (String l_absPointURI in l_obj.AddedURIList)
                {
                    if (l_obj.HasError(l_absPointURI))
                    {
                        TLogManager.UniqueInstance.WriteToSystemLog(l_obj.GetErrorMessage(l_absPointURI));
                        // On failure the value is restored into the caller's collection, not into
                        // m_swPtData.
                        TSmartValue l_tempSm = swPtData.GetSmartValue(l_absPointURI);
                        if (!l_tempSm.ConstituantSmartValues.Contains("value"))
                        {
                            if (l_saveValue.ContainsKey(l_absPointURI))
                            {
                                l_tempSm.SetSmartValue("value", l_saveValue[l_absPointURI]);
                            }
                            else
                            {
                                //Reply has Only Points and Alarms info. Actual Value will be there only in the PointConfig File. Hence Populating Default Values
                                l_tempSm.AddSmartValue("value", GetSmartValueForPointValue(l_absPointURI));
                            }
                        }
                        if (l_status == TStatus.OK)
                        {
                            l_status = TStatus.FAIL;
                        }
                    }
                    else
                    {
                        // On success, the returned smart value is stored in this.m_swPtData rather
                        // than in the caller's collection.
                        TSmartValue l_setRetrPointValue = l_obj.GetObjectSmartValue(l_absPointURI);
                        if (this.m_swPtData.GetSmartValue(l_absPointURI) != l_setRetrPointValue)
                        {
                            this.m_swPtData.SetSmartValue(l_absPointURI, l_setRetrPointValue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new OPSupport.Exceptions.TPointConfigExceptions("AppPointConfig.SendSWPtConfigToDevice(objTSmartData) --> Exception! ", ex);
            }
            return l_status;
        }

        /// <summary>
        /// Send SW Points Config Using the Given Points Uri List in Order and it should be Sorted (Master LAN Sub LAN)
        /// </summary>
        /// <param name="pointsUriList"></param>
        /// <returns></returns>
        public TStatus SendSWPtConfigToDevice(ArrayList pointsUriList)
        {
            TStatus l_status;
            Dictionary<String, TSmartValue> l_saveValue = new Dictionary<String, TSmartValue>();
            AppObjectWrite l_obj = new AppObjectWrite();
            l_obj.ServerAddress = this.ServerAddress;
            l_obj._DeviceType = _DeviceType;
            try
            {
                // An empty list returns NULLREFERENCE before any device access. A null list throws
                // inside the try and surfaces wrapped in TPointConfigExceptions.
                if (pointsUriList.Count < 1) return TStatus.NULLREFERENCE;
                l_status = this.GetPointInstancesFromDevice();
                // A failed instance read is returned as is, without sending anything.
                if (l_status == TStatus.OK)
                {
                    lock (this.m_swPtData)
                    {
                        // Points are queued in list order, so the caller's ordering is the order
                        // given to the writer.
                        foreach (String l_absPtURI in pointsUriList)
                        {
                            // Any URI missing from the configuration aborts with NOTFOUND before
                            // Write. Nothing queued is sent, but instances created earlier in the
                            // loop remain on the device.
                            if (!this.m_swPtData.ConstituantSmartValueKeys.Contains(l_absPtURI)) //Checking Point exisits in Configuration
                                return TStatus.NOTFOUND;

                            if (!this.m_pointURIs.Contains(l_absPtURI))
                            {
                                //create the point first
                                Int32 idx = l_absPtURI.TrimEnd(new char[] { '/' }).LastIndexOf('/');
                                // Creation uses the same parent/name split, e.g. "/obix/av/5/"
                                // gives parent "/obix/av" and name "5".
                                l_status = CreateNewPoint(l_absPtURI.Substring(0, idx), l_absPtURI.Substring(idx).Trim(new char[] { '/' }));
                                if (l_status != TStatus.OK)
                                    return l_status;
                                this.m_pointURIs.Add(l_absPtURI);
                            }
                            TSmartValue l_editedPointValue = this.m_swPtData.GetSmartValue(l_absPtURI);
                            if (l_editedPointValue.ConstituantSmartValues.Contains("value"))
                            {
                                TSmartValue l_tempVal = l_editedPointValue.ConstituantSmartValues["value"];
                                l_saveValue.Add(l_absPtURI, l_tempVal);
                                // The value is taken out of the cached entry and saved by URI for
                                // restoring on failure. A URI repeated in the list finds no value
                                // the second time, so it is not saved twice.
                                l_editedPointValue.ConstituantSmartValues.Remove("value");
                            }
                            if (l_editedPointValue.ConstituantSmartValues.Contains("alarmMessageSource"))
                            {
                                l_editedPointValue.ConstituantSmartValues.Remove("alarmMessageSource");
                            }
                            l_obj.AddObject(l_absPtURI, l_editedPointValue);//Add Point Configuration
                        }
                        //Write to Device
                        l_status = l_obj.Write();
                        //Checking whether all the points are created and it's configurations are sent.
                        foreach (String l_absPointURI in l_obj.AddedURIList)
                        {
                            // Same failure handling as the other batched senders: the error is
                            // logged, the value restored, and OK downgraded to FAIL.
                            if (l_obj.HasError(l_absPointURI))
                            {
                                TLogManager.UniqueInstance.WriteToSystemLog(l_obj.GetErrorMessage(l_absPointURI));
                                TSmartValue l_tempSm = this.m_swPtData.GetSmartValue(l_absPointURI);
                                if (!l_tempSm.ConstituantSmartValues.Contains("value"))
                                {
                                    if (l_saveValue.ContainsKey(l_absPointURI))
                                    {
                                        l_tempSm.SetSmartValue("value", l_saveValue[l_absPointURI]);
                                    }
                                    else
                                    {
                                        //Reply has Only Points and Alarms info. Actual Value will be there only in the PointConfig File. Hence Populating Default Values
                                        l_tempSm.AddSmartValue("value", GetSmartValueForPointValue(l_absPointURI));
                                    }
                                }
                                if (l_status == TStatus.OK)
                                {
                                    l_status = TStatus.FAIL;
                                }
                            }
                            else
                            {
                                TSmartValue l_setRetrPointValue = l_obj.GetObjectSmartValue(l_absPointURI);
                                if (this.m_swPtData.GetSmartValue(l_absPointURI) != l_setRetrPointValue)
                                {
                                    this.m_swPtData.SetSmartValue(l_absPointURI, l_setRetrPointValue);
                                }
                                //To Update points in Point config TSmartData
                                if (this.m_pointSmartDataLight.ConstituantSmartValueKeys.Contains(l_absPointURI))
                                {
                                    this.m_pointSmartDataLight.SetSmartValue(l_absPointURI, l_setRetrPointValue);
                                }
                                else
                                {
                                    this.m_pointSmartDataLight.AddSmartValue(l_absPointURI, l_setRetrPointValue);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Wraps any exception from the pass, keeping the original as the inner exception.
                throw new OPSupport.Exceptions.TPointConfigExceptions("AppPointConfig.SendSWPtConfigToDevice(objPointURIlist) --> Exception! ", ex);
            }
            return l_status;

        }

        /// <summary>
        /// Each dictionary Value is used as a point URI (the Keys are not read). Every point gets
        /// outOfService=true. A point whose cached data has a non-null reversePolarity also gets
        /// value = NOT reversePolarity. All writes go in one batch, and the result is true only
        /// when Write returns OK; per-point errors are not inspected.
        /// </summary>
        public bool SetOOSandValueForNonSensorPoints(Dictionary<String, String> a_pointsInfo)
        {
            bool isSuccess = false;
            AppObjectWrite writeObj = new AppObjectWrite();
            writeObj.ServerAddress = this.ServerAddress;
            try
            {
                foreach (KeyValuePair<String, String> keyValuePair in a_pointsInfo)
                {
                    // URI.Add joins the point URI with the child name to address the outOfService
                    // attribute directly.
                    writeObj.AddObject(URI.Add(keyValuePair.Value, "outOfService"), true);
                    // Looked up through SWPointData; a point missing there only gets outOfService
                    // queued.
                    TSmartValue l_objPoint = this.SWPointData.GetSmartValue(keyValuePair.Value);
                    if (l_objPoint != null && l_objPoint.ConstituantSmartValues.Contains("reversePolarity") && l_objPoint.GetSmartValue("reversePolarity") != null)
                    {
                        // The cast assumes a boolean value; anything else throws and is rethrown
                        // wrapped. For example, reversePolarity true queues value false, and false
                        // queues value true.
                        if ((bool)l_objPoint.GetSmartValue("reversePolarity").GetValue())
                        {
                            writeObj.AddObject(URI.Add(keyValuePair.Value, "value"), false);
                        }
                        else
                        {
                            writeObj.AddObject(URI.Add(keyValuePair.Value, "value"), true);
                        }
                    }
                }
                // Only Write's overall status decides the result; an empty dictionary still calls
                // Write with nothing queued.
                TStatus writeStatus = writeObj.Write();

                if (writeStatus == TStatus.OK)
                {
                    isSuccess = true;
                }
            }
            catch (Exception ex)
            {
                throw new OPSupport.Exceptions.TPointConfigExceptions("AppPointConfig.SetOOSandValueForNonSensorPoints() --> Exception! ", ex);
            }
            return isSuccess;
        }

       /// <summary>
       /// Send Alarm Config for Given Points for UpdatePointAlarms functionality
       /// </summary>
       /// <param name="pointsUriList"></param>
       /// <returns></returns>
        public TStatus SendAlarmConfigToDevice(ArrayList pointsUriList)
        {
            TStatus l_status;
            AppObjectWrite l_obj = new AppObjectWrite();
            l_obj.ServerAddress = this.ServerAddress;
            l_obj._DeviceType = _DeviceType;

            // Empty list returns NULLREFERENCE. This method has no try/catch, so exceptions reach
            // the caller unwrapped.
            if (pointsUriList.Count < 1) return TStatus.NULLREFERENCE;
            l_status = this.GetPointInstancesFromDevice();
            if (l_status == TStatus.OK)
            {
                // The lock spans creation, queuing, the write and the error check.
                lock (this.m_swPtData)
                {
                    foreach (String l_absPtURI in pointsUriList)
                    {
                        //Checking Point exisits in Configuration
                        if (!this.m_swPtData.ConstituantSmartValueKeys.Contains(l_absPtURI))
                            return TStatus.NOTFOUND;

                        if (!this.m_pointURIs.Contains(l_absPtURI))
                        {
                            //Create the point
                            Int32 idx = l_absPtURI.TrimEnd(new char[] { '/' }).LastIndexOf('/');
                            // Missing instances are created with the same parent/name split before
                            // their attributes are written.
                            l_status = CreateNewPoint(l_absPtURI.Substring(0, idx), l_absPtURI.Substring(idx).Trim(new char[] { '/' }));
                            if (l_status != TStatus.OK)
                                return l_status;
                            this.m_pointURIs.Add(l_absPtURI);
                        }

                        TSmartValue l_editedPointValue = this.m_swPtData.GetSmartValue(l_absPtURI);
                        #region "Alarm Config"

                        // The point must have a factoryLocks child; its lock flags decide which
                        // alarm attributes are sent.
                        TSmartValue l_svLocks = l_editedPointValue.ConstituantSmartValues["factoryLocks"];

                        ArrayList l_lockList = GetLocksOfPoint(l_svLocks);
                        // The map goes from attribute URI to child name. For example, "/x/av/5/"
                        // maps "/x/av/5/highLimit/" to "highLimit".
                        Dictionary<String, String> l_dicAlarmUris = GetAlarmUris(l_absPtURI, l_lockList);
                        foreach (KeyValuePair<String, String> l_pair in l_dicAlarmUris)
                        {
                            // Each attribute's own smart value is queued under its full URI, so
                            // only individual alarm attributes are written, not the whole point,
                            // and nothing is stripped.
                            TSmartValue l_internalSmVal = l_editedPointValue.ConstituantSmartValues[l_pair.Value];
                            l_obj.AddObject(l_pair.Key, l_internalSmVal);
                        }
                        #endregion//Alarm Config
                    }
                    //Write to Device
                    l_status = l_obj.Write();
                    //Checking whether all the points are created and it's configurations are sent.
                    foreach (String l_absPointURI in l_obj.AddedURIList)
                    {
                        // AddedURIList here holds attribute URIs. Each failure is logged and an OK
                        // status becomes FAIL; no value restoring is needed because nothing was
                        // removed.
                        if (l_obj.HasError(l_absPointURI))
                        {
                            TLogManager.UniqueInstance.WriteToSystemLog(l_obj.GetErrorMessage(l_absPointURI));
                            if (l_status == TStatus.OK)
                            {
                                l_status = TStatus.FAIL;
                            }
                        }
                    }
                }
            }
            return l_status;
        }

        /// <summary>
        /// GetLocksOfPoint
        /// </summary>
        /// <param name="l_svLocks "></param>
        /// <returns></returns>
        private ArrayList GetLocksOfPoint(TSmartValue l_svLocks)
        {
            // Builds "name;" for each lock that is true, then splits. For example, configuration
            // and alarm set gives "configuration;alarm;" and then ["configuration","alarm",""].
            // The trailing empty entry is always present, so no locks gives [""].
            StringBuilder sb = new StringBuilder();
            char splitChar = ';';

            String[] lockNames = new String[] { "configuration",
 
"alarm",
 

"tgp",
 

"command" };
            // All four names are checked in fixed order, and each must exist under the locks
            // value.
            foreach (String l_name in lockNames)
            {
                // Convert.ToBoolean on the text accepts "True"/"False" in any case; any other text
                // throws FormatException.
                Boolean l = Convert.ToBoolean((l_svLocks.GetSmartValue(l_name).GetValue()
 

).ToString());
                if (l == true)
                {
                    sb.Append(l_name);
                    sb.Append(splitChar);
                }
            }
            // Adapter wraps the split array so callers can use ArrayList.Contains; the empty last
            // entry never matches a lock name.
            return ArrayList.Adapter(sb.ToString().Split(new char[] { splitChar}));
        }

        /// <summary>
        /// GetAlarmUris
        /// </summary>
        /// <param name="a_pointUri "></param>
        /// <param name="l_lockList "></param>
        /// <returns></returns>
        private Dictionary<String, String> GetAlarmUris(String a_pointUri, ArrayList l_lockList)
        {
            // Names are appended straight to the point URI, so it must end with "/". For example,
            // "/x/av/5/" with no configuration lock yields four limit entries, a heartbeatInterval
            // entry and four notification entries, nine in all; with the lock there are eight.
            Dictionary<String, String> l_dicAlarmUris = new Dictionary<String, String>();
            // Analog input, output and value points get limit and deadband attributes.
            if ((a_pointUri.Contains(@"/ai/")) || (a_pointUri.Contains(@"/ao/")) || (a_pointUri.Contains(@"/av/")))
            {
                l_dicAlarmUris.Add(a_pointUri + @"highLimit/", "highLimit");
                l_dicAlarmUris.Add(a_pointUri + @"lowLimit/", "lowLimit");
                l_dicAlarmUris.Add(a_pointUri + @"limitEnable/", "limitEnable");
                l_dicAlarmUris.Add(a_pointUri + @"deadband/", "deadband");
            }

            // heartbeatInterval is included only when the configuration lock is not set.
            if (!l_lockList.Contains("configuration"))
            {
                if ((a_pointUri.Contains(@"/bo/")) || (a_pointUri.Contains(@"/bv/")) || (a_pointUri.Contains(@"/mo/")) || (a_pointUri.Contains(@"/mv/")) || (a_pointUri.Contains(@"/ao/")) || (a_pointUri.Contains(@"/av/")))
                {
                    l_dicAlarmUris.Add(a_pointUri + @"heartbeatInterval/", "heartbeatInterval");
                }
            }
            // Binary input and value points carry alarmValue.
            if ((a_pointUri.Contains(@"/bi/")) || (a_pointUri.Contains(@"/bv/")))
            {
                l_dicAlarmUris.Add(a_pointUri + @"alarmValue/", "alarmValue");
            }
            // Binary and multi-state outputs carry feedbackReference.
            if ((a_pointUri.Contains(@"/bo/")) || (a_pointUri.Contains(@"/mo/")))
            {
                l_dicAlarmUris.Add(a_pointUri + @"feedbackReference/", "feedbackReference");
            }
            // Multi-state input and value points carry alarmValues and faultValues.
            if ((a_pointUri.Contains(@"/mi/")) || (a_pointUri.Contains(@"/mv/")))
            {
                l_dicAlarmUris.Add(a_pointUri + @"alarmValues/", "alarmValues");
                l_dicAlarmUris.Add(a_pointUri + @"faultValues/", "faultValues");
            }
            // Every point, whatever its type, gets these four notification attributes.
            l_dicAlarmUris.Add(a_pointUri + @"notificationClass/", "notificationClass");
            l_dicAlarmUris.Add(a_pointUri + @"notifyType/", "notifyType");
            l_dicAlarmUris.Add(a_pointUri + @"eventTimeDelay/", "eventTimeDelay");
            l_dicAlarmUris.Add(a_pointUri + @"eventEnable/", "eventEnable");
            return l_dicAlarmUris;
        }

       
        /// <summary>
        /// Send Software Points Config of the given Type for the URI to the Device in order given
        /// </summary>
        /// <param name="ptTypeUri"></param>
        /// <returns></returns>
        public TStatus SendSWPtConfigToDevice(String ptTypeUri)
        {
            TStatus l_status;
            Dictionary<String, TSmartValue> l_saveValue = new Dictionary<String, TSmartValue>();
            AppObjectWrite l_obj = new AppObjectWrite();
            l_obj.ServerAddress = this.ServerAddress;
            l_obj._DeviceType = _DeviceType;
            try
            {
                // The return value is not used; the loop proceeds whatever the instance read
                // reports.
                this.GetPointInstancesFromDevice();
                lock (this.m_swPtData)
                {
                    foreach (String l_absPtURI in this.m_swPtData.ConstituantSmartValueKeys)
                    {
                        // Prefix filter. For example, ptTypeUri "/x/av/" matches "/x/av/5/" but
                        // not "/x/bv/5/"; matching points are queued in m_swPtData's key order.
                        if (l_absPtURI.StartsWith(ptTypeUri))
                        {
                            if (!this.m_pointURIs.Contains(l_absPtURI))
                            {
                                //create the point first
                                Int32 idx = l_absPtURI.TrimEnd(new char[] { '/' }).LastIndexOf('/');
                                // Same parent/name split for creating missing instances; a
                                // creation failure returns before anything is written.
                                l_status = CreateNewPoint(l_absPtURI.Substring(0, idx), l_absPtURI.Substring(idx).Trim(new char[] { '/' }));
                                if (l_status != TStatus.OK)
                                    return l_status;
                                this.m_pointURIs.Add(l_absPtURI);
                            }
                            
                            TSmartValue l_editedPointValue = this.m_swPtData.GetSmartValue(l_absPtURI);
                            // The value is saved by URI and removed from the cached entry so it
                            // can be restored if this point fails.
                            if (l_editedPointValue.ConstituantSmartValues.Contains("value"))
                            {
                                TSmartValue l_tempVal = l_editedPointValue.ConstituantSmartValues["value"];
                                l_saveValue.Add(l_absPtURI, l_tempVal);
                                l_editedPointValue.ConstituantSmartValues.Remove("value");
                            }
                            
                            if (l_editedPointValue.ConstituantSmartValues.Contains("alarmMessageSource"))
                            {
                                l_editedPointValue.ConstituantSmartValues.Remove("alarmMessageSource");
                            }

                            l_obj.AddObject(l_absPtURI, l_editedPointValue);//Add Point Configuration
                        }
                    }
                    //Write to Device
                    l_status = l_obj.Write();
                    //Checking whether all the points are created and it's configurations are sent.
                    foreach (String l_absPointURI in l_obj.AddedURIList)
                    {
                        // Same per-point handling as the other batched senders: log and restore on
                        // failure, adopt the writer's value on success.
                        if (l_obj.HasError(l_absPointURI))
                        {
                            TLogManager.UniqueInstance.WriteToSystemLog(l_obj.GetErrorMessage(l_absPointURI));
                            TSmartValue l_tempSm = this.m_swPtData.GetSmartValue(l_absPointURI);
                            if (!l_tempSm.ConstituantSmartValues.Contains("value"))
                            {
                                if (l_saveValue.ContainsKey(l_absPointURI))
                                {
                                    l_tempSm.SetSmartValue("value", l_saveValue[l_absPointURI]);
                                }
                                else
                                {
                                    //Reply has Only Points and Alarms info. Actual Value will be there only in the PointConfig File. Hence Populating Default Values
                                    l_tempSm.AddSmartValue("value", GetSmartValueForPointValue(l_absPointURI));
                                }
                            }
                            if (l_status == TStatus.OK)
                            {
                                l_status = TStatus.FAIL;
                            }
                        }
                        else
                        {
                            TSmartValue l_setRetrPointValue = l_obj.GetObjectSmartValue(l_absPointURI);
                            if (this.m_swPtData.GetSmartValue(l_absPointURI) != l_setRetrPointValue)
                            {
                                this.m_swPtData.SetSmartValue(l_absPointURI, l_setRetrPointValue);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Wraps any exception from the pass, keeping the original as the inner exception.
                throw new OPSupport.Exceptions.TPointConfigExceptions("AppPointConfig.SendSWPtConfigToDevice(strPtTypeURI) --> Exception! ", ex);
            }
            return l_status;
        }
        /// <summary>
        /// SendPointConfigToDeviceWithoutLocks
        /// </summary>
        /// <returns></returns>

        public TStatus SendPointConfigToDeviceWithoutLocks()
        {
            // Delegates to the two-argument overload with both arguments null.
            return this.SendPointConfigToDeviceWithoutLocks(null, null);
        }
        #endregion
        #endregion//End of Public Methods
    }

}
