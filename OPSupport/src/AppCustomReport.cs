/*
 * Moves custom report definitions and a header-point report between a controller, in-memory smart
 * values and an offline configuration file. Device reads GET each report URI through AppBlob and
 * decode the oBIX reply into a TSmartValue. Custom reports go into CustomReportData keyed by URI,
 * and the header report goes into HeaderPointData. A report file missing on the controller is
 * first seeded by copying its default template with a GET then a PUT. Device writes rebuild an XML
 * obj with a reportName and a dataItems list of refs, stage it in the temp file Temp_Reports.xml
 * and PUT it back; the file methods save all reports into a CustomReports block of the point
 * configuration file and load them from it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;
using ToBIX;
using System.Xml;
using System.IO;
using OPSupport.App;

namespace OPSupport
{
    public class AppCustomReport : AppBase
    {
        /// <summary>
        /// The device 
        /// </summary>
        private readonly IDevice m_device;
        
        /// <summary>
        /// URI for HeaderPoint Data
        /// </summary>
        string m_headerPointUri = @"/uidata/customReport-persistentDataReport.xml";

        /// <summary>
        /// custom report 1 URI
        /// </summary>
        string m_CustomReport1Uri = @"/uidata/customReport-customReport1.xml";
        /// <summary>
        /// custom report 2 URI
        /// </summary>
        string m_CustomReport2Uri = @"/uidata/customReport-customReport2.xml";
        /// <summary>
        /// custom report 3 URI
        /// </summary>
        string m_CustomReport3Uri = @"/uidata/customReport-customReport3.xml"; 

        /// <summary>
        /// Holds one smart value per custom report, keyed by URI: keys added by
        /// ReadCustomReportXmlFromDevice always start with '/', while keys loaded from a file are
        /// the href attribute text as written.
        /// </summary>
        TSmartData m_customReportData;
        
        /// <summary>
        /// Points headerpoint dataU
        /// </summary>
       TSmartValue m_headerPointData = null;
        public TSmartData CustomReportData
        {
            get { return m_customReportData; }
            set { m_customReportData = value; }
        }
        public TSmartValue HeaderPointData
        {
            get { return m_headerPointData; }
            set { m_headerPointData = value; }
        }

        public IDevice Device
        {
            get { return m_device; }
        }
        /// <summary>
        /// ServerAddress is filled from the connection only when the device is not offline. The
        /// report collection is created empty here, so the read and load methods can add to it
        /// without a null check.
        /// </summary>
        public AppCustomReport(IDevice a_device)
        {
            m_device = a_device;
            if (m_device.ConnectionInfo.ConnectionType != ConnectionType.Offline)
            {
                ServerAddress = a_device.ConnectionInfo.Address;
            }
            m_customReportData = TSmartDataFactory.CreateSmartData();
        }
        /// <summary>
        /// Read Selected points Data from controller
        /// </summary>
        /// <returns>status</returns>
        public TStatus ReadHeaderPointDataFromDevice(string a_Uri)
        {
            TStatus status=TStatus.OK;
            // The existence check uses the URI as passed, before a leading slash is added. A
            // missing file is seeded from its default template, and the seeding status is
            // discarded, so a failed seed shows up as a failed GET below.
            if (!TControllerInfo.isFileExists(ServerAddress, a_Uri))
            {
                this.CreateFileFromTemplate(a_Uri);
            }
            AppBlob appBlob = new AppBlob();
            Stream responseStream = null;
            TSmartValue serverValue = null;
            appBlob.ServerAddress = ServerAddress;
            try
            {
                // An empty URI skips the GET and returns OK with HeaderPointData unchanged.
                if (a_Uri.Length > 0)
                {
                    // For example "uidata/x.xml" becomes "/uidata/x.xml" before the request.
                    if (!a_Uri.StartsWith("/"))
                        a_Uri = "/" + a_Uri;

                    TStatus blobStatus = appBlob.ExecuteGetRequest(a_Uri, out responseStream);
                    if (blobStatus != TStatus.OK)
                    {
                        status = TStatus.BAD;
                        Console.WriteLine("Error reading URI.");
                    }
                    else
                    {
                        // HeaderPointData is replaced even when decoding fails, because
                        // serverValue may then be null. When the GET itself fails, the old data is
                        // kept and BAD is returned.
                        status = TObixDecoder.DecodeReadRequest(responseStream, ref serverValue);
                            this.HeaderPointData = serverValue;
                    }
                }
            }
            catch (Exception e)
            {
                // Catch all other exceptions and return an error.
                String errMsg = e.Message;
                // Any exception, including one from the decoder, returns BAD at once without
                // touching HeaderPointData.
                Console.WriteLine("Error reading URI. " + errMsg);
                return TStatus.BAD;           }
             return status;
        }
         /// <summary>
        /// Read CustomReport Uris Data from controller
        /// </summary>
        /// <returns>status</returns>
        public TStatus ReadCustomReportXmlFromDevice(List<string> l_reportUrisList)
        {
            
                // A failed GET or decode of any report is returned as the status, and the loop
                // carries on with the next URI.
                TStatus status = TStatus.OK;
                // Each URI is handled on its own: seed from template if missing, GET, decode, then
                // store.
                foreach (string l_reportUri in l_reportUrisList)
                {
                    if (!TControllerInfo.isFileExists(ServerAddress, l_reportUri))
                    {
                        this.CreateFileFromTemplate(l_reportUri);
                    }
                    string l_CustomReportUri = l_reportUri;
                    AppBlob appBlob = new AppBlob();
                    Stream responseStream = null;
                    TSmartValue serverValue = null;
                    appBlob.ServerAddress = ServerAddress;
                    try
                    {
                        if (l_CustomReportUri.Length > 0)
                        {
                            if (!l_CustomReportUri.StartsWith("/"))
                                l_CustomReportUri = "/" + l_CustomReportUri;

                            TStatus blobStatus = appBlob.ExecuteGetRequest(l_CustomReportUri, out responseStream);
                            if (blobStatus != TStatus.OK)
                            {
                                status = TStatus.BAD;
                                Console.WriteLine("Error reading URI.");
                            }
                            else
                            {
                                TStatus decodeStatus = TObixDecoder.DecodeReadRequest(responseStream, ref serverValue);
                                // A decode failure becomes the returned status and leaves any
                                // earlier entry for this URI as it was.
                                if (decodeStatus != TStatus.OK)
                                    status = decodeStatus;
                                else if (CustomReportData.ConstituantSmartValueKeys.Contains(l_CustomReportUri))
                                {
                                    // The key is the slash-normalized URI, so "uidata/a.xml" and
                                    // "/uidata/a.xml" share one entry. The Contains check makes a
                                    // re-read replace that entry rather than add a duplicate.
                                    CustomReportData.SetSmartValue(l_CustomReportUri, serverValue);
                                }
                                else
                                {
                                    CustomReportData.AddSmartValue(l_CustomReportUri, serverValue);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Catch all other exceptions and return an error.
                        String errMsg = e.Message;
                        Console.WriteLine("Error reading URI. " + errMsg);
                        // An exception ends the whole loop, so URIs after the failing one are not
                        // read in this call.
                        return TStatus.BAD;
                    }
                
            }
            return status;
        }
        /// <summary>
        /// Create a new file using the default templates.
        /// </summary>
        TStatus CreateFileFromTemplate( string a_reportUri)
        {
            // This logic determines the default template filename from the controller filename.
            // It extracts the "SC_Host_View" portion of the filename out of the Uri ("/uidata/SC_Host_View.xml")
            // then concatenates the needed "_default.xml" to that.  
            // Extract the name of the file out of the URI first.
            String defaultTemplate = @"/uidata/default/" +
                a_reportUri.Substring(a_reportUri.LastIndexOf("/") + 1, a_reportUri.LastIndexOf(".") - (a_reportUri.LastIndexOf("/") + 1)) + "_default.xml";

            // Worked case: for "/uidata/customReport-customReport1.xml" the text between the last
            // '/' and the last '.' is "customReport-customReport1", giving
            // "/uidata/default/customReport-customReport1_default.xml". The Substring runs before
            // the try block, so a URI with no '.' after its last '/' throws
            // ArgumentOutOfRangeException to the caller.
            String preferedScreenFilename = a_reportUri;
            AppBlob appBlob = new AppBlob();
            appBlob.ServerAddress = ServerAddress;
            Stream responseStream = null;
            TStatus writeStatus = TStatus.OK;
            try
            {
                if (defaultTemplate.Length > 0)
                {
                    // When the template GET fails, the message is logged and writeStatus is still
                    // OK when returned.
                    TStatus blobStatus = appBlob.ExecuteGetRequest(defaultTemplate, out responseStream);
                    if (blobStatus != TStatus.OK)
                    {
                        Console.WriteLine("Error reading URI.");
                    }
                    else
                    {
                        // Every write method in this class stages its upload in this same temp
                        // path, and File.Create truncates any existing file there. Two of these
                        // calls running at once would therefore overwrite each other's data.
                        String fileLocation = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Temp_Reports.xml");
                        FileStream resultingFile = System.IO.File.Create(fileLocation);
                        byte[] writeToFile = new byte[4096];
                        // Copies in 4096-byte chunks until Read returns 0. A 10000-byte template
                        // is read as 4096, 4096, 1808, then 0.
                        int bytesRead = responseStream.Read(writeToFile, 0, writeToFile.Length);
                        while (bytesRead > 0)
                        {
                            resultingFile.Write(writeToFile, 0, bytesRead);
                            bytesRead = responseStream.Read(writeToFile, 0, writeToFile.Length);
                        }
                        resultingFile.Flush();
                        resultingFile.Close();
                        responseStream.Close();

                        // The staged template is uploaded under the report's own URI. This method
                        // does not delete the temp file.
                        writeStatus = appBlob.ExecutePutRequest(preferedScreenFilename, fileLocation);
                        return writeStatus;
                    }
                }
                return writeStatus;
            }
            catch (Exception e)
            {
                // Catch all other exceptions and return an error.
                String errMsg = e.Message;
                Console.WriteLine("Error reading URI. " + errMsg);
                return TStatus.BAD;
            }
          
        }

        /// <summary>
        /// the method gets the data for Header 
        /// </summary>

        public TStatus WriteHeaderPointDataToDevice()
        {
            // With no header data loaded, nothing is written and OK is returned.
            TStatus status = TStatus.OK;
            if (HeaderPointData != null)
            {



                // Save report Data to a temporary file.
                String scDeviceFileLocation = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Temp_Reports.xml");
                FileStream resultingFile = System.IO.File.Create(scDeviceFileLocation);
                StringBuilder headerPointDataContents = new StringBuilder();
                headerPointDataContents.Append(@"<?xml version=""1.0"" encoding=""utf-8"" ?>");
                // Create the custom report
                headerPointDataContents.Append(@"<obj name=""persistentDataReport"" is=""melremex:OD/ui/customReport_v1/"">" + "\r\n");
                // The reportName child's value is written into the attribute as its ToString text.
                headerPointDataContents.Append(@"<str name=""reportName"" val=""" + this.HeaderPointData.GetSmartValue("reportName").GetValue().ToString() +
                            ("\" is=\"obix:str\" />\r\n"));
                // Save the list of uri to the file.
                headerPointDataContents.Append(@"<list name=""dataItems"" is=""obix:list"" of=""obix:ref"">" + "\r\n");
                // Each child of dataItems becomes one ref element, in the order the collection
                // enumerates them.
                foreach (TSmartValue l_uri in this.HeaderPointData.ConstituantSmartValues["dataItems"].ConstituantSmartValues.Values)
                {
                    headerPointDataContents.Append(@"<ref href=""" + l_uri.GetValue().ToString() + @""" is=""melremex:pointType_v1"" />" + "\r\n");

                }
                // Close the list tag.
                headerPointDataContents.Append(@"</list>" + "\r\n");

                headerPointDataContents.Append(@"</obj>");
                byte[] headerPointDataWriteToFile = AppPointConfig.ConvertToByteArrayUsingUTFEncoding(headerPointDataContents.ToString());
                resultingFile.Write(headerPointDataWriteToFile, 0, headerPointDataWriteToFile.Length);
                resultingFile.Flush();
                resultingFile.Close();

                // Perform HTTP PUT request.
                AppBlob appBlob = new AppBlob();
                appBlob.ServerAddress = ServerAddress;

                // Transfer the file.
                try
                {
                    // The temp file is deleted only when the PUT succeeds. A failed PUT leaves it
                    // behind and returns BAD.
                    if (m_headerPointUri.Length > 0)
                    {
                        if (!m_headerPointUri.StartsWith("/"))
                            m_headerPointUri = "/" + m_headerPointUri;
                        // The PUT always targets the fixed header URI held in m_headerPointUri,
                        // whatever URI was passed to ReadHeaderPointDataFromDevice.
                        TStatus PutStatus = appBlob.ExecutePutRequest(m_headerPointUri, scDeviceFileLocation);
                        if (PutStatus != TStatus.OK)
                        {
                            status = TStatus.BAD;
                            Console.WriteLine("Error reading URI.");
                        }
                        else
                        {
                            File.Delete(scDeviceFileLocation);
                        }
                    }
                }
                catch (Exception)
                {
                    // The stream was already closed above. This path removes the staged file and
                    // reports BAD.
                    resultingFile.Close();
                    if (File.Exists(scDeviceFileLocation))
                        File.Delete(scDeviceFileLocation);
                    return TStatus.BAD;
                }
            }
            return status;
        }


        /// <summary>
        //// The method Write Custom report  to controller
        /// </summary>


        public TStatus WriteCustomReportsToDevice(string a_Uri)
        {
            //getting uri name only
            string uriName = a_Uri.Substring(a_Uri.LastIndexOf("-") + 1, a_Uri.LastIndexOf(".") - (a_Uri.LastIndexOf("-") + 1));

            // a_Uri must be the exact key used in CustomReportData; the slash normalization
            // further down changes only the PUT target, not this lookup.
            TStatus status = TStatus.OK;
            // Save report Data to a temporary file.
            String scDeviceFileLocation = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Temp_Reports.xml");
            FileStream resultingFile = System.IO.File.Create(scDeviceFileLocation);
            TSmartValue l_customReportData = CustomReportData.GetSmartValue(a_Uri);
            StringBuilder customScreenContents = new StringBuilder();
            // The obj name is uriName, the text between the last '-' and the last '.':
            // "/uidata/customReport-customReport2.xml" gives "customReport2".
            customScreenContents.Append(@"<?xml version=""1.0"" encoding=""utf-8"" ?>");
            // Create the custom report
            customScreenContents.Append(@"<obj name=""" + uriName + @""" is=""melremex:OD/ui/customReport_v1/"">" + "\r\n");
            // SecurityElement.Escape replaces XML special characters in the report name, so "A&B"
            // is written as "A&amp;B".
            customScreenContents.Append(@"<str name=""reportName"" val=""" + System.Security.SecurityElement.Escape(l_customReportData.GetSmartValue("reportName").GetValue().ToString()) +
                        ("\" is=\"obix:str\" />\r\n"));
            // Save the list of uri to the file.
            customScreenContents.Append(@"<list name=""dataItems"" is=""obix:list"" of=""obix:ref"">" + "\r\n");
            foreach (TSmartValue l_uri in l_customReportData.GetSmartValue("dataItems").ConstituantSmartValues.Values)
            {
                customScreenContents.Append(@"<ref href=""" + l_uri.GetValue().ToString() + @""" is=""melremex:pointType_v1"" />" + "\r\n");

            }
            // Close the list tag.
            customScreenContents.Append(@"</list>" + "\r\n");

            customScreenContents.Append(@"</obj>");
            byte[] writeToFile = AppPointConfig.ConvertToByteArrayUsingUTFEncoding(customScreenContents.ToString());
            resultingFile.Write(writeToFile, 0, writeToFile.Length);
            resultingFile.Flush();
            resultingFile.Close();

            // Perform HTTP PUT request.
            AppBlob appBlob = new AppBlob();
            appBlob.ServerAddress = ServerAddress;

            // Transfer the file.
            try
            {
                if (a_Uri.Length > 0)
                {
                    if (!a_Uri.StartsWith("/"))
                        a_Uri = "/" + a_Uri;
                    TStatus PutStatus = appBlob.ExecutePutRequest(a_Uri, scDeviceFileLocation);
                    if (PutStatus != TStatus.OK)
                    {
                        status = TStatus.BAD;
                        Console.WriteLine("Error reading URI.");
                    }
                }
            }
            catch (Exception)
            {
                resultingFile.Close();
                if (File.Exists(scDeviceFileLocation))
                    File.Delete(scDeviceFileLocation);
                return TStatus.BAD;
            }
            finally
            {
                // The finally block removes the staged file on every path, after success, a failed
                // PUT or an exception.
                if (File.Exists(scDeviceFileLocation))
                    File.Delete(scDeviceFileLocation);
            }
             return status;

        }
        /// <summary>
        //// The method Gets the Custom reports 
        /// </summary>
       List<string> GetCustomReportsList()
        {
            // The three fixed report URIs, in order 1, 2, 3. The header-point URI is not part of
            // this list.
            List<string> customReportsList = new List<string>()
            {
            this.m_CustomReport1Uri,
            this.m_CustomReport2Uri,
            this.m_CustomReport3Uri
            };
            return customReportsList;
        }
         /// <summary>
        //// The method Write All  Custom reports  to controller
        /// </summary>
        public TStatus WriteAllCustomReportsToDevice()
        {
            List<string> l_customReportsUriList = GetCustomReportsList();
            TStatus status = TStatus.OK;
            foreach (String l_Uri in l_customReportsUriList)
            {
                string uri = l_Uri;
                // Same name derivation as in WriteCustomReportsToDevice:
                // "/uidata/customReport-customReport3.xml" gives "customReport3".
                string uriName = uri.Substring(uri.LastIndexOf("-") + 1, uri.LastIndexOf(".") - (uri.LastIndexOf("-") + 1));
                // Save report Data to a temporary file.
                String scDeviceFileLocation = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Temp_Reports.xml");
                // The temp file is created before the null check, which is why the else branch
                // closes and deletes it.
                FileStream resultingFile = System.IO.File.Create(scDeviceFileLocation);
                // Only reports stored under exactly these URIs are written. A missing one is
                // skipped and does not change the returned status.
                TSmartValue l_customReportData = CustomReportData.GetSmartValue(l_Uri);
                if (l_customReportData != null)
                {
                    StringBuilder customScreenContents = new StringBuilder();
                    customScreenContents.Append(@"<?xml version=""1.0"" encoding=""utf-8"" ?>");
                    // Create the custom report
                    customScreenContents.Append(@"<obj name=""" + uriName + @""" is=""melremex:OD/ui/customReport_v1/"">" + "\r\n");
                    customScreenContents.Append(@"<str name=""reportName"" val=""" + l_customReportData.GetSmartValue("reportName").GetValue().ToString() +
                                ("\" is=\"obix:str\" />\r\n"));
                    // Save the list of uri to the file.
                    customScreenContents.Append(@"<list name=""dataItems"" is=""obix:list"" of=""obix:ref"">" + "\r\n");
                    foreach (TSmartValue pointUri in l_customReportData.GetSmartValue("dataItems").ConstituantSmartValues.Values)
                    {
                        customScreenContents.Append(@"<ref href=""" + pointUri.GetValue().ToString() + @""" is=""melremex:pointType_v1"" />" + "\r\n");

                    }
                    // Close the list tag.
                    customScreenContents.Append(@"</list>" + "\r\n");

                    customScreenContents.Append(@"</obj>");
                    byte[] writeTofile = AppPointConfig.ConvertToByteArrayUsingUTFEncoding(customScreenContents.ToString());
                    resultingFile.Write(writeTofile, 0, writeTofile.Length);
                    resultingFile.Flush();
                    resultingFile.Close();

                    // Perform HTTP PUT request.
                    AppBlob appBlob = new AppBlob();
                    appBlob.ServerAddress = ServerAddress;

                    // Transfer the file.
                    try
                    {
                        if (uri.Length > 0)
                        {
                            // l_Uri and uri hold the same text here, so the test and the prefixing
                            // agree.
                            if (!l_Uri.StartsWith("/"))
                                uri = "/" + uri;
                            TStatus PutStatus = appBlob.ExecutePutRequest(uri, scDeviceFileLocation);
                            if (PutStatus != TStatus.OK)
                            {
                                status = TStatus.BAD;
                                Console.WriteLine("Error reading URI.");
                                // The first failed PUT stops the loop and returns BAD. Later
                                // reports are not written, and this report's staged file is left
                                // in place.
                                break;
                            }
                            else
                            {

                                File.Delete(scDeviceFileLocation);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        resultingFile.Close();
                        if (File.Exists(scDeviceFileLocation))
                            File.Delete(scDeviceFileLocation);
                        return TStatus.BAD;
                    }
                }
                else
                {
                    resultingFile.Flush();
                    resultingFile.Close();
                    if (File.Exists(scDeviceFileLocation))
                        File.Delete(scDeviceFileLocation);
                }
              }
            return status;
        }


        /// <summary>
        /// Write custom screens to file
        /// </summary>
        public TStatus WriteCustomReportsToFile()
        {
            // Builds a CustomReports wrapper holding one CustomReport element per stored report,
            // with an optional HeaderPointData element. The file is then merged into the device's
            // point configuration file.
            String fileLocation = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Temp_Reports.xml");
            FileStream resultingFile = System.IO.File.Create(fileLocation);
            try
            {

                byte[] writereportConfigFile = AppPointConfig.ConvertToByteArrayUsingUTFEncoding("<CustomReports>\r\n");
                resultingFile.Write(writereportConfigFile, 0, writereportConfigFile.Length);

                foreach (string uri in m_customReportData.ConstituantSmartValueKeys)
                {
                    writereportConfigFile = AppPointConfig.ConvertToByteArrayUsingUTFEncoding(@"<CustomReport href=""" + uri + @""">" + "\r\n");
                    resultingFile.Write(writereportConfigFile, 0, writereportConfigFile.Length);

                    TSmartValue l_customReportData = m_customReportData.GetSmartValue(uri);
                    // The encoder writes each report body straight into the same stream, between
                    // the opening and closing wrapper bytes written around it.
                    TObixEncoder.EncodeWriteRequest(resultingFile, l_customReportData);
                    writereportConfigFile = AppPointConfig.ConvertToByteArrayUsingUTFEncoding("\r\n</CustomReport>\r\n");
                    resultingFile.Write(writereportConfigFile, 0, writereportConfigFile.Length);
                }
                // Header Point Data
                if (m_headerPointData != null)
                {
                    // The header block's href is a fixed URI without a leading slash, and
                    // LoadHeaderPointDataFromFile finds the block by element path, not by href.
                    writereportConfigFile = AppPointConfig.ConvertToByteArrayUsingUTFEncoding(@"<HeaderPointData href=""uidata/customReport-persistentDataReport.xml"">" + "\r\n");
                    resultingFile.Write(writereportConfigFile, 0, writereportConfigFile.Length);
                    TObixEncoder.EncodeWriteRequest(resultingFile, m_headerPointData);
                    writereportConfigFile = AppPointConfig.ConvertToByteArrayUsingUTFEncoding("\r\n</HeaderPointData>\r\n");
                    resultingFile.Write(writereportConfigFile, 0, writereportConfigFile.Length);
                }
                //End file.
                writereportConfigFile = AppPointConfig.ConverttoByteArray("\r\n</CustomReports>\r\n");
                resultingFile.Write(writereportConfigFile, 0, writereportConfigFile.Length);

                resultingFile.Flush();
                resultingFile.Close();

                // Update the Ptconfig. No need to check if the file updated successfully because we always "succeed" even if the file records aren't updated (ie.  online devices return a convieniece structure).
                TOfflineUtilities.UpdatePtConfigFile(m_device.ConnectionInfo.FileName, fileLocation, TPtConfigInfo.CustomReports,m_device);
                // The staged file is removed once the merge call returns. Any exception goes to
                // the catch, which closes the stream, deletes the file and returns BAD.
                File.Delete(fileLocation);
                return TStatus.OK;
            }
            catch (Exception)
            {
                resultingFile.Flush();
                resultingFile.Close();
                if (File.Exists(fileLocation))
                    File.Delete(fileLocation);
                return TStatus.BAD;
            }

        }
        /// <summary>
        /// load PointsHeader Data from offline file
        /// </summary>
        public TStatus LoadHeaderPointDataFromFile(String a_fileName)
        {

            // A missing file returns FILE_NOT_FOUND. A null XmlResolver stops the loader from
            // fetching external resources such as DTDs.
            if (!File.Exists(a_fileName))
                return TStatus.FILE_NOT_FOUND;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(a_fileName);
            }
            catch (Exception)
            {
                return TStatus.PARSING_ERROR;
            }
            if (xmlDoc.DocumentElement != null)
            {
                // Every matching node is decoded in turn, so with several matches the last one
                // wins. The decode status is ignored, so a node that fails to decode can leave
                // m_headerPointData null.
                XmlNodeList header = xmlDoc.DocumentElement.SelectNodes("//PointsConfiguration/CustomReports/HeaderPointData");
                if (header != null)
                {
                    foreach (XmlNode headerDataNode in header)
                    {   
                        TSmartValue HeaderPointData = null;
                        // InnerXml takes only the child markup, dropping the HeaderPointData
                        // wrapper, which is the oBIX text WriteCustomReportsToFile wrote inside
                        // it.
                        TObixDecoder.DecodeReadRequest(new MemoryStream(AppPointConfig.ConvertToByteArrayUsingUTFEncoding(headerDataNode.InnerXml)), ref HeaderPointData);
                        m_headerPointData = HeaderPointData;
                   }
                }
            }
            return TStatus.OK;
        
        }

        /// <summary>
        /// Read custom report from configration file and decode obix file.
        /// </summary>
        public TStatus LoadCustomReportsFromFile(String a_fileName)
        {

            if (!File.Exists(a_fileName))
                return TStatus.FILE_NOT_FOUND;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(a_fileName);
            }
            catch (Exception)
            {
                return TStatus.PARSING_ERROR;
            }

            // The collection is cleared only after the file loads and parses, so a missing or
            // unparsable file leaves the current reports intact.
            m_customReportData.ClearContents();

            if (xmlDoc.DocumentElement != null)
            {
                XmlNodeList customReportDataList = xmlDoc.DocumentElement.SelectNodes("//PointsConfiguration/CustomReports/CustomReport");
                if (customReportDataList != null)
                {
                    foreach (XmlNode customReportNode in customReportDataList)
                    {
                        TSmartValue customReportData = null;
                        TObixDecoder.DecodeReadRequest(new MemoryStream(AppPointConfig.ConvertToByteArrayUsingUTFEncoding(customReportNode.InnerXml)), ref customReportData);
                        // Each report is keyed by its href attribute, matching the keys
                        // WriteCustomReportsToFile wrote.
                        m_customReportData.AddSmartValue(customReportNode.Attributes["href"].Value, customReportData);
                    }
                }
            }
            return TStatus.OK;
        }

    }
}
