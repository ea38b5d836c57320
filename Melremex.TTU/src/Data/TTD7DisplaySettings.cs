/*
 * Keeps one device's display preferences (unit system, date, time and number formats, date
 * separator, language locale, first day of week) and its home page (page name and context), and
 * moves them between these fields, the controller and offline configuration files.
 * ReadDisplaySettings loads the two uidata objects from the controller into the fields.
 * WriteDisplaySettings turns the fields back into smart values, writes them as XML to a temporary
 * file, PUTs that file to the controller and then raises the uiData counter tag. The ToFile and
 * FromFile methods do the same work against a PointsConfiguration file. CreateInstance keeps a
 * shared instance, the last device passed in, and the custom report, graphic and schedule lists,
 * so it must run before ReadGraphicNames.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using OPSupport;
using OPSupport.App;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TOPBase;
using TOPKernel.TCommunicationMgr.TProtocols.ToBIX;
using Melremex.TTU.TTUFramework.Interface;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// XmlSerializer would write this type as an odPreferences root element in no namespace. The
    /// controller and file writes below do not go through XmlSerializer; they build their XML by
    /// hand or with the oBIX encoder.
    /// </summary>
    [XmlRoot(Namespace = "", ElementName = "odPreferences", DataType = "object", IsNullable = false)]
    [Serializable]
    public class TTD7DisplaySettings : ITD7DisplaySettings, INotifyPropertyChanged 
    {
        /// <summary>
        /// Preference codes as the controller stores them. Zero means unset: ClearInstanceValues
        /// sets zero, and WriteDisplaySettingsToFile only writes values above zero.
        /// </summary>
        private int m_unit;
        private string m_language;
        private int m_timeFormat;
        private int m_dateFormat;
        private int m_dateSeparator;
        private int m_numberFormat;
        /// <summary>
        /// Is -1 after a controller read that had no firstDayOfWeek, 0 after ClearInstanceValues,
        /// and 2 after the file defaults. Only values above zero reach an offline file.
        /// </summary>
        private int m_firstday;
        /// <summary>
        /// Home page fields. Both are null when the controller has no home page file or after a
        /// clear.
        /// </summary>
        private string m_pageName;
        private string m_context;
        /// <summary>
        /// These three lists are static, so every instance sees the same ones. CreateInstance
        /// creates each list only if it is null, and the setters below replace them for all
        /// instances.
        /// </summary>
        private static IList<ICustomReport> m_customReports;
        private static IList<CustomGraphic> m_customGraphics;
        private static IList<TD7Schedule> m_schedules;
        /// <summary>
        /// The device last given to CreateInstance. The ToFile methods pass it to
        /// UpdatePtConfigFile even when this instance was built for another address.
        /// </summary>
        private static IDevice m_device;
        /// <summary>
        /// The preferences smart value last read from the controller or last built by
        /// WriteDisplaySettingsToFile.
        /// </summary>
        private TSmartValue a_OutSv;
        private TSmartValue a_HomePageSv;
        /// <summary>
        /// With an empty address, ReadDisplaySettings returns TS_BAD without contacting anything.
        /// </summary>
        private string m_serverAddress = string.Empty;
        /// <summary>
        /// A cached copy of the controller's uiData tag. The constructor sets it, and each
        /// successful UpdateUIDataCounter refreshes it.
        /// </summary>
        private int m_uiDataCounter;
        /// <summary>
        /// Set by ClearInstanceValues and reset by the FromFile reads whenever they load any value.
        /// </summary>
        private bool m_isClear;

        /// <summary>
        /// The single instance handed out by CreateInstance.
        /// </summary>
        private static TTD7DisplaySettings m_displaySettingsInstance;
        /// <summary>
        /// The controller folder whose listing ReadGraphicNames walks for custom graphics.
        /// </summary>
        private const string c_CommonCustomGraphicPath = "/custom/";
        /// <summary>
        /// The suffix that marks a folder entry in a listing. For example, "Lobby [D]" names the
        /// graphic folder "Lobby".
        /// </summary>
        private const string c_DirectoryDesignation = " [D]";

        #region Constructor

        /// <summary>
        /// Primes the counter from the uiData tag when both the address and the tag exist.
        /// Otherwise it stays 0 until UpdateUIDataCounter reads it.
        /// </summary>
        public TTD7DisplaySettings(string a_serverAddress)
        {
            m_serverAddress = a_serverAddress;
            if (!string.IsNullOrEmpty(m_serverAddress)
                && TControllerInfo.isURIExists(m_serverAddress, "/evox/config/displays/tags/uiData"))
            {
                m_uiDataCounter = (int)TControllerInfo.ReadController(m_serverAddress, "/evox/config/displays/tags/uiData").GetValue();
            }
        }

        #endregion Constructor

        #region Interface Implementation

        #region Public Static Methods

        /// <summary>
        /// Builds the shared instance anew whenever the device's address differs from the one it
        /// holds, so reads and writes go to the device passed in. The static lists are created here
        /// on first use and then shared by every caller.
        /// </summary>
        public static TTD7DisplaySettings CreateInstance(IDevice a_deviceInstance)
        {
            m_device = a_deviceInstance;
            // A new instance starts with every preference field at its default, so switching
            // devices drops values held for the previous one. The static lists below are kept as
            // they are.
            if (m_displaySettingsInstance == null || m_displaySettingsInstance.m_serverAddress != m_device.ConnectionInfo.Address)
            {
                m_displaySettingsInstance = new TTD7DisplaySettings(m_device.ConnectionInfo.Address);
            }
            if (m_customReports == null)
            {
                m_customReports = new List<ICustomReport>();
            }
            if (m_customGraphics == null)
            {
                m_customGraphics = new List<CustomGraphic>();
            }
            if (m_schedules == null)
            {
                m_schedules = new List<TD7Schedule>();
            }
            return m_displaySettingsInstance;
        }

        #endregion Public Static Methods

        #region Public Methods

        /// <summary>
        /// Loads preferences and home page from the controller into the fields. Returns TS_SUCCESS
        /// without reading when the preferences file is absent, TS_BAD on an empty address or any
        /// exception, and otherwise the status of the last controller read.
        /// </summary>
        public TStatus ReadDisplaySettings()
        {
            try
            {
                TStatus l_status = TStatus.TS_BAD;

                if (!(m_serverAddress.Equals(String.Empty)))
                {
                    string uri = TOPBase.URI.Add("/uidata", "/odPreferences-odPreferences.xml");
                    string homePageUri = TOPBase.URI.Add("/uidata", "/homePage-homePage.xml");

                    // A missing preferences file is not an error: no field changes, and the home
                    // page is not read either.
                    if (!TControllerInfo.isFileExists(m_serverAddress, uri))
                    {
                        return TStatus.TS_SUCCESS;
                    }
                    AppObjectRead appRead = new AppObjectRead();
                    appRead.ServerAddress = m_serverAddress;
                    appRead.AddObject(uri);
                    l_status = appRead.Read(null, null);
                    // a_OutSv is a field, so a failed read clears it rather than leave whatever
                    // an earlier read or WriteDisplaySettingsToFile put in it.
                    a_OutSv = l_status == TStatus.TS_SUCCESS ? appRead.GetObjectSmartValue(uri) : null;

                    if (a_OutSv != null)
                    {
                        // Each key overwrites its field only when present, so a missing key keeps
                        // the value already held. firstDayOfWeek is the one exception below.
                        if (a_OutSv.Contains("unitSystem"))
                        {
                            m_unit = (int)a_OutSv.ConstituantSmartValues["unitSystem"].GetValue();
                        }
                        if (a_OutSv.Contains("dateFormat"))
                        {
                            m_dateFormat = (int)a_OutSv.ConstituantSmartValues["dateFormat"].GetValue();
                        }
                        if (a_OutSv.Contains("dateSeparator"))
                        {
                            m_dateSeparator = (int)a_OutSv.ConstituantSmartValues["dateSeparator"].GetValue();
                        }
                        if (a_OutSv.Contains("timeFormat"))
                        {
                            m_timeFormat = (int)a_OutSv.ConstituantSmartValues["timeFormat"].GetValue();
                        }
                        if (a_OutSv.Contains("numberFormat"))
                        {
                            m_numberFormat = (int)a_OutSv.ConstituantSmartValues["numberFormat"].GetValue();
                        }
                        if (a_OutSv.Contains("languageLocale"))
                        {
                            m_language = a_OutSv.ConstituantSmartValues["languageLocale"].GetValue().ToString();
                        }
                        if(a_OutSv.Contains("firstDayOfWeek"))
                        {
                            m_firstday = (int)a_OutSv.ConstituantSmartValues["firstDayOfWeek"].GetValue();
                        }
                        else
                        {
                            // Marks the day as absent. WriteDisplaySettingsToFile skips it because
                            // it is not above zero, but WriteDisplaySettings still sets -1 on a v2
                            // value.
                            m_firstday = -1;
                        }

                        //Read Home Page 
                        appRead.ClearAllUri();
                        // With no home page file, both fields are cleared here. The status still
                        // comes from the read below.
                        if (TControllerInfo.isFileExists(m_serverAddress, homePageUri))
                        {
                            appRead.AddObject(homePageUri);
                        }
                        else
                        {
                            m_pageName = null;
                            m_context = null;
                        }

                        
                        // When the preferences have loaded, the result is that of this second read,
                        // so a failure here is reported even so.
                        l_status = appRead.Read(null, null);
                        a_HomePageSv = l_status == TStatus.TS_SUCCESS ? appRead.GetObjectSmartValue(homePageUri) : null;

                        if (a_HomePageSv != null)
                        {
                            // Each field is reset before its key is checked, so a key missing from
                            // the file leaves null rather than the earlier page.
                            m_pageName = null;
                            if (a_HomePageSv.Contains("pageName"))
                            {
                                m_pageName = a_HomePageSv.ConstituantSmartValues["pageName"].GetValue().ToString();
                            }
                            m_context = null;
                            if (a_HomePageSv.Contains("context"))
                            {
                                m_context = a_HomePageSv.ConstituantSmartValues["context"].GetValue().ToString();
                            }
                            
                        }
                    }
                }

                return l_status;
            }
            catch (Exception)
            {
                return TStatus.TS_BAD;
            }
        }

        /// <summary>
        /// Pushes the fields to the controller. The home page is written first, and its status is
        /// not used. Returns TS_SUCCESS only when the preferences PUT and the counter update both
        /// succeed, and TS_BAD on any exception.
        /// </summary>
        public TStatus WriteDisplaySettings()
        {
            try
            {
                TStatus l_status = TStatus.TS_BAD;

                string libraryString = string.Empty;

                // The factory returns null when it does not know the v2 contract. The code then
                // falls back to v1, which gets no firstDayOfWeek.
                TSmartValue odPreferencessv = TSmartValueFactory.CreateSmartValue("melremex:OD/ui/odPreferences_v2/");
                if (odPreferencessv != null)
                {
                    libraryString = "melremex:OD/ui/odPreferences_v2/";

                    if(odPreferencessv.ConstituantSmartValues.Contains("firstDayOfWeek")
                        && odPreferencessv.ConstituantSmartValues["firstDayOfWeek"] != null)
                    {
                        // Only a v2 value with a firstDayOfWeek slot gets the day, and that may be
                        // -1 after a read that lacked it.
                        odPreferencessv.ConstituantSmartValues["firstDayOfWeek"].SetValue(m_firstday);
                    }
                }
                else
                {
                    odPreferencessv = TSmartValueFactory.CreateSmartValue("melremex:OD/ui/odPreferences_v1/");

                    libraryString = "melremex:OD/ui/odPreferences_v1/";
                }

                // If the v1 value is also null, this line throws and the outer catch returns
                // TS_BAD.
                odPreferencessv.ConstituantSmartValues["unitSystem"].SetValue(m_unit);
                odPreferencessv.ConstituantSmartValues["dateFormat"].SetValue(m_dateFormat);
                odPreferencessv.ConstituantSmartValues["dateSeparator"].SetValue(m_dateSeparator);
                odPreferencessv.ConstituantSmartValues["timeFormat"].SetValue(m_timeFormat);
                odPreferencessv.ConstituantSmartValues["numberFormat"].SetValue(m_numberFormat);
                odPreferencessv.ConstituantSmartValues["languageLocale"].SetValue(m_language);

                //Create HomePage settings
                TSmartValue homepageSv = TSmartValueFactory.CreateSmartValue("melremex:OD/ui/homePage_v1/");
                bool iContextFlag = false;
                bool iPageNameFlag = false;
                
                if (homepageSv != null)
                {
                    if (homepageSv.ConstituantSmartValues.Contains("pageName")
                        && homepageSv.ConstituantSmartValues["pageName"] != null)
                    {
                        homepageSv.ConstituantSmartValues["pageName"].SetValue(m_pageName);
                        iPageNameFlag = true;
                    }
                    if (homepageSv.ConstituantSmartValues.Contains("context")
                        && homepageSv.ConstituantSmartValues["context"] != null)
                    {
                        homepageSv.ConstituantSmartValues["context"].SetValue(m_context);
                        iContextFlag = true;
                    }
                }
               
                // Both slots must exist before the home page is written. CreatePageSettings'
                // status is discarded, so a home page failure does not change this method's
                // result.
                if (iPageNameFlag && iContextFlag)
                {
                    this.CreatePageSettings(homepageSv);
                }

                //Create Display Settings File..
                string uriFile = TOPBase.URI.Add("/uidata", "/odPreferences-odPreferences.xml");
                // Makes sure the target exists on the controller before the PUT. CreateFile's
                // result is not checked.
                if (!TControllerInfo.isFileExists(m_serverAddress, uriFile))
                {
                    CreateFile(uriFile);
                }

                // CreatePageSettings uses the same temporary name, but it runs earlier in this
                // method and deletes its copy in its finally block, so the two never overlap.
                // File.Create truncates any leftover file.
                string filePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Temp_Reports.xml");
                FileStream fs_URI = File.Create(filePath);
                byte[] data;

                try
                {
                    if (odPreferencessv != null)
                    {
                        // Takes the text between the last '-' and the last '.'. For
                        // "/odPreferences-odPreferences.xml" that is "odPreferences", which
                        // becomes the obj name.
                        string fileName = uriFile.Substring((uriFile.LastIndexOf("-") + 1),
                            (uriFile.LastIndexOf(".") - (uriFile.LastIndexOf("-") + 1)));

                        StringBuilder sb = new StringBuilder();
                        sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                        // A v2 object lists both contracts in its is attribute, v2 first and then
                        // v1, separated by a space.
                        if(!string.IsNullOrEmpty(libraryString) && libraryString.Equals("melremex:OD/ui/odPreferences_v2/"))
                            sb.Append("<obj name=\"" + fileName + "\" is=\"melremex:OD/ui/odPreferences_v2/ melremex:OD/ui/odPreferences_v1/\">\r\n");
                        if (!string.IsNullOrEmpty(libraryString) && libraryString.Equals("melremex:OD/ui/odPreferences_v1/"))
                            sb.Append("<obj name=\"" + fileName + "\" is=\"melremex:OD/ui/odPreferences_v1/\">\r\n");
                            // These appends run for both contracts whatever their indentation
                            // suggests; only the opening obj line depends on libraryString.
                            sb.Append("<int name=\"unitSystem\" val=\"" + odPreferencessv.ConstituantSmartValues["unitSystem"].GetValue().ToString() + "\" is=\"obix:int\"/>\r\n");
                            sb.Append("<int name=\"dateFormat\" val=\"" + odPreferencessv.ConstituantSmartValues["dateFormat"].GetValue().ToString() + "\" is=\"obix:int\"/>\r\n");
                            sb.Append("<int name=\"dateSeparator\" val=\"" + odPreferencessv.ConstituantSmartValues["dateSeparator"].GetValue().ToString() + "\" is=\"obix:int\"/>\r\n");
                            sb.Append("<int name=\"timeFormat\" val=\"" + odPreferencessv.ConstituantSmartValues["timeFormat"].GetValue().ToString() + "\" is=\"obix:int\"/>\r\n");
                            sb.Append("<int name=\"numberFormat\" val=\"" + odPreferencessv.ConstituantSmartValues["numberFormat"].GetValue().ToString() + "\" is=\"obix:int\"/>\r\n");
                            sb.Append("<str name=\"languageLocale\" val=\"" + odPreferencessv.ConstituantSmartValues["languageLocale"].GetValue().ToString() + "\" is=\"obix:str\"/>\r\n");

                            // The check keeps firstDayOfWeek out of v1 output, where the slot does
                            // not exist.
                            if(odPreferencessv.ConstituantSmartValues.Contains("firstDayOfWeek")
                                && odPreferencessv.ConstituantSmartValues["firstDayOfWeek"] != null)
                            {
                                sb.Append("<int name=\"firstDayOfWeek\" val=\"" + odPreferencessv.ConstituantSmartValues["firstDayOfWeek"].GetValue().ToString() + "\" is=\"obix:int\"/>\r\n");
                            }
                        sb.Append("</obj>");

                        data = AppPointConfig.ConvertToByteArrayUsingUTFEncoding(sb.ToString());

                        fs_URI.Write(data, 0, data.Length);
                        fs_URI.Flush();
                        // The stream is closed so the whole document is on disk before
                        // ExecutePutRequest reads the file by its path.
                        fs_URI.Close();

                        AppBlob blob = new AppBlob();
                        blob.ServerAddress = m_serverAddress;

                        // uriFile is never empty at this point, and a leading slash is added if it
                        // lacks one.
                        if (uriFile.Length > 0)
                        {
                            if (!uriFile.StartsWith("/"))
                            {
                                uriFile = "/" + uriFile;
                            }

                            if (blob.ExecutePutRequest(uriFile, filePath) != TStatus.TS_SUCCESS)
                            {
                                Console.WriteLine("Error reading URI.");
                            }
                            else
                            {
                                // The counter is raised only after a successful PUT, and its
                                // status becomes the method's result.
                                l_status = UpdateUIDataCounter();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Close flushes an open stream, and does nothing on one closed already.
                    fs_URI.Close();
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                    return TStatus.TS_BAD;
                }
                finally
                {
                    // Runs on every exit, including the catch's early return, so the temporary
                    // file never outlives the call.
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                }
                return l_status;
            }
            catch (Exception)
            {
                return TStatus.TS_BAD;
            }
        }

        /// <summary>
        /// To Create and Write Page to controller. 
        /// </summary>
        /// <param name="l_HomePagesv"></param>
        /// <returns></returns>
        private TStatus CreatePageSettings(TSmartValue l_HomePagesv)
        {
            TStatus l_status = TStatus.TS_BAD;

            // A fixed string, so the check on it below always passes and the obj line is always
            // written.
            string libraryString = "melremex:OD/ui/homePage_v1/";

            string uriFile = TOPBase.URI.Add("/uidata", "/homePage-homePage.xml");
            if (!TControllerInfo.isFileExists(m_serverAddress, uriFile))
            {
                CreateFile(uriFile);
            }

            string filePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Temp_Reports.xml");
            FileStream fs_URI = File.Create(filePath);
            byte[] data;

            try
            {
                if (l_HomePagesv != null)
                {
                    // For "/homePage-homePage.xml" this yields "homePage".
                    string fileName = uriFile.Substring((uriFile.LastIndexOf("-") + 1),
                        (uriFile.LastIndexOf(".") - (uriFile.LastIndexOf("-") + 1)));

                    StringBuilder sb = new StringBuilder();
                    sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                    if (!string.IsNullOrEmpty(libraryString) && libraryString.Equals("melremex:OD/ui/homePage_v1/"))
                        sb.Append("<obj name=\"" + fileName + "\" is=\"melremex:OD/ui/homePage_v1/\">\r\n");
                    if (l_HomePagesv.ConstituantSmartValues.Contains("pageName")
                        && l_HomePagesv.ConstituantSmartValues["pageName"] != null)
                    {
                        // Values are escaped for the attribute; a null value here would throw in
                        // ToString and end in TS_BAD.
                        sb.Append("<str name=\"pageName\" val=\"" + System.Security.SecurityElement.Escape(l_HomePagesv.GetSmartValue("pageName").GetValue().ToString()) + "\" is=\"obix:str\"/>\r\n");
                    }
                    if (l_HomePagesv.ConstituantSmartValues.Contains("context")
                        && l_HomePagesv.ConstituantSmartValues["context"] != null)
                    {
                        sb.Append("<str name=\"context\" val=\"" + System.Security.SecurityElement.Escape(l_HomePagesv.GetSmartValue("context").GetValue().ToString()) + "\" is=\"obix:str\"/>\r\n");
                    }
                    sb.Append("</obj>");

                    data = AppPointConfig.ConvertToByteArrayUsingUTFEncoding(sb.ToString());

                    fs_URI.Write(data, 0, data.Length);
                    fs_URI.Flush();
                    fs_URI.Close();

                    AppBlob blob = new AppBlob();
                    blob.ServerAddress = m_serverAddress;

                    if (uriFile.Length > 0)
                    {
                        if (!uriFile.StartsWith("/"))
                        {
                            uriFile = "/" + uriFile;
                        }

                        if (blob.ExecutePutRequest(uriFile, filePath) != TStatus.TS_SUCCESS)
                        {
                            Console.WriteLine("Error reading URI.");
                        }
                        else
                        {
                            l_status = UpdateUIDataCounter();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Close flushes an open stream, and does nothing on one closed already.
                fs_URI.Close();
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                return TStatus.TS_BAD;
            }
            finally
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            return l_status;
        }

        /// <summary>
        /// Common Method for creating a new URI.
        /// </summary>
        /// <param name="a_reportUri"></param>
        /// <returns></returns>
        private TStatus CreateFile(string a_reportUri)
        {
            AppBlob blob = new AppBlob();
            blob.ServerAddress = m_serverAddress;
            TStatus l_status = TStatus.TS_SUCCESS;
            try
            {
                if (blob.CreateFolder(a_reportUri) != TStatus.TS_SUCCESS)
                {
                    l_status = TStatus.TS_SUCCESS;
                    Console.WriteLine("Error reading URI.");
                }
                else
                {
                    l_status = TStatus.TS_SUCCESS;
                }
                return l_status;
            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                Console.WriteLine("Error reading URI. " + errorMsg);
                return TStatus.TS_BAD;// default error code used for TS_STATUS
            }
        }

        /// <summary>
        /// UI Data Updation
        /// </summary>
        /// <returns></returns>
        private TStatus UpdateUIDataCounter()
        {
            TStatus l_status = TStatus.TS_BAD;

            if(TControllerInfo.isURIExists(m_serverAddress, "/evox/config/displays/tags/uiData"))
            {
                TSmartValue uiDataSmartValue = TControllerInfo.ReadController(m_serverAddress, "/evox/config/displays/tags/uiData");
                // Reads the controller's current value instead of the cached counter, so changes
                // made by anything else since the constructor are counted.
                m_uiDataCounter = (int)uiDataSmartValue.GetValue();
                uiDataSmartValue.SetValue(m_uiDataCounter + 1);
                l_status = TControllerInfo.WriteController(m_serverAddress, "/evox/config/displays/tags/uiData", uiDataSmartValue);
                // Caches the value just set on the local smart value, which is 42 in the example
                // above.
                m_uiDataCounter = (int)uiDataSmartValue.GetValue();
            }
            else
                l_status = TStatus.TS_SUCCESS;
            return l_status;
        }

        /// <summary>
        /// ReadURI()
        /// </summary>
        /// <param name="l_uri"></param>
        /// <returns></returns>
        private TStatus ReadURI(string l_uri)
        {
            TStatus l_status = TStatus.TS_BAD;
            System.IO.Stream l_responseStream = null;
            AppBlob blob = new AppBlob();
            blob.ServerAddress = m_serverAddress;
            try
            {
                if (l_uri.Length > 0)
                {
                    if (!l_uri.StartsWith("/"))
                    {
                        l_uri = "/" + l_uri;
                    }
                    if (blob.ExecuteGetRequest(l_uri, out l_responseStream) == TStatus.TS_SUCCESS)
                    {
                        try
                        {
                            FileStream l_Writestream = null;
                            // That folder has to exist already; OpenFileForWrite does not create
                            // it.
                            OpenFileForWrite(Application.StartupPath + "\\TD7DisplayPreferences\\",
                                             "TD7DisplayPreferences.xml",
                                             out l_Writestream);
                            Int32 l_ByteRead = 0;
                            while ((l_ByteRead = l_responseStream.ReadByte()) != -1)
                            {
                                byte l_Byte = (byte)l_ByteRead;
                                l_Writestream.WriteByte(l_Byte);
                            }
                            l_Writestream.Close();
                            l_status = TStatus.TS_SUCCESS;
                        }
                        catch (XmlException)
                        {
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                return l_status;
            }
            catch (Exception)
            {
                return TStatus.TS_BAD;
            }
        }

        /// <summary>
        /// WriteDisplaySettingsToFile()
        /// </summary>
        /// <param name="configFileName"></param>
        /// <returns></returns>
        public TStatus WriteDisplaySettingsToFile(string configFileName)
        {
            // configFileName is used outside the try, so a null name throws to the caller.
            if (configFileName.Equals(string.Empty))
            {
                return TStatus.TS_BAD;
            }
            string filePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Temp_DisplaySettings.xml");
            FileStream fs_URI = File.Create(filePath);
            byte[] data;
			bool isSuccess = false;

            try
            {
                // Replaces a_OutSv, so it no longer holds what ReadDisplaySettings loaded. If the
                // v2 contract is unknown here, the first SetValue throws and the method returns
                // TS_BAD.
                a_OutSv = TSmartValueFactory.CreateSmartValue("melremex:OD/ui/odPreferences_v2/");

                // Zero (cleared) and -1 (absent day) are skipped and keep the contract defaults.
                // For example, after ClearInstanceValues with only Language set to "en-US", only
                // languageLocale is written.
                if (m_unit > 0)
                {
                    a_OutSv.ConstituantSmartValues["unitSystem"].SetValue(m_unit);
					isSuccess = true;
                }
                if (m_dateFormat > 0)
                {
                    a_OutSv.ConstituantSmartValues["dateFormat"].SetValue(m_dateFormat);
					isSuccess = true;
                }
                if (m_dateSeparator > 0)
                {
                    a_OutSv.ConstituantSmartValues["dateSeparator"].SetValue(m_dateSeparator);
					isSuccess = true;
                }
                if (m_timeFormat > 0)
                {
                    a_OutSv.ConstituantSmartValues["timeFormat"].SetValue(m_timeFormat);
					isSuccess = true;
                }
                if (m_numberFormat > 0)
                {
                    a_OutSv.ConstituantSmartValues["numberFormat"].SetValue(m_numberFormat);
					isSuccess = true;
                }
                if (!(string.IsNullOrEmpty(m_language)))
                {
                    a_OutSv.ConstituantSmartValues["languageLocale"].SetValue(m_language);
					isSuccess = true;
                }
                if(m_firstday > 0)
                {
                    a_OutSv.ConstituantSmartValues["firstDayOfWeek"].SetValue(m_firstday);
					isSuccess = true;
                }
				
                data = AppPointConfig.ConvertToByteArrayUsingUTFEncoding("<DisplaySettings>\r\n");
                fs_URI.Write(data, 0, data.Length);
				
				// With nothing set, the file gets an empty DisplaySettings element.
				// ReadDisplaySettingsFromFile accepts that element and changes no field.
				if(isSuccess)
				{
					data = AppPointConfig.ConvertToByteArrayUsingUTFEncoding("<displaysetting href=\"uidata/odPreferences-odPreferences.xml\">\r\n");
					fs_URI.Write(data, 0, data.Length);
					TObixEncoder.EncodeWriteRequest(fs_URI, a_OutSv);
					data = AppPointConfig.ConvertToByteArrayUsingUTFEncoding("\r\n</displaysetting>\r\n");
					fs_URI.Write(data, 0, data.Length);
				}
				
                data = AppPointConfig.ConvertToByteArrayUsingUTFEncoding("\r\n</DisplaySettings>\r\n");
                fs_URI.Write(data, 0, data.Length);
				
                fs_URI.Flush();
                fs_URI.Close();

                // Hands the temporary file to UpdatePtConfigFile for the ODPreferences section,
                // using the static device.
                TOfflineUtilities.UpdatePtConfigFile(configFileName, filePath, 
                    TPtConfigInfo.TPtConfig_ODPreferences, (OPSupport.IDevice)m_device);
                File.Delete(filePath);
                return TStatus.TS_SUCCESS;
            }
            catch (Exception)
            {
                // Close flushes an open stream, and does nothing on one closed already.
                fs_URI.Close();
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                return TStatus.TS_BAD;
            }
        }

        /// <summary>
        /// File.OpenWrite opens or creates without truncating, so SetLength(0) drops bytes left
        /// over from an earlier, longer file.
        /// </summary>
        private void OpenFileForWrite(string a_path, string a_fln, out FileStream a_fs)
        {
            if (false == a_path.EndsWith("\\"))
                a_path += "\\";

            string l_fullPathFile = a_path + a_fln;
            a_fs = File.OpenWrite(l_fullPathFile);
            a_fs.SetLength(0);
        }

        /// <summary>
        /// Method for Writing Home Page settings
        /// </summary>
        /// <param name="configFileName"></param>
        /// <returns></returns>
        public TStatus WriteHomePageSettingsToFile(string configFileName)
        {
            if (configFileName.Equals(string.Empty))
            {
                return TStatus.TS_BAD;
            }

            string filePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Temp_HomePageSettings.xml");
            FileStream fs_URI = File.Create(filePath);

            bool isSuccess = false;

            try
            {
                byte[] data;
                // The same contract that WriteDisplaySettings uses for the controller copy.
                TSmartValue homepageSv = TSmartValueFactory.CreateSmartValue("melremex:OD/ui/homePage_v1/");

                if (homepageSv != null)
                {
                    if (!string.IsNullOrEmpty(m_pageName))
                    {
                        homepageSv.ConstituantSmartValues["pageName"].SetValue(m_pageName);
                        isSuccess = true;
                    }
                    else
                    {
                        homepageSv.ConstituantSmartValues["pageName"].SetValue(string.Empty);
                        isSuccess = true;
                    }
                    if (!string.IsNullOrEmpty(m_context))
                    {
                        homepageSv.ConstituantSmartValues["context"].SetValue(m_context);
                        isSuccess = true;
                    }
                    else
                    {
                        homepageSv.ConstituantSmartValues["context"].SetValue(string.Empty);
                        isSuccess = true;
                    }
                }

                data = AppPointConfig.ConvertToByteArrayUsingUTFEncoding("<HomePageSettings>\r\n");
                fs_URI.Write(data, 0, data.Length);

                if (isSuccess)
                {
                    data = AppPointConfig.ConvertToByteArrayUsingUTFEncoding("<homepagesetting href=\"uidata/homePage-homePage.xml\">\r\n");
                    fs_URI.Write(data, 0, data.Length);
                    TObixEncoder.EncodeWriteRequest(fs_URI, homepageSv);
                    data = AppPointConfig.ConvertToByteArrayUsingUTFEncoding("\r\n</homepagesetting>\r\n");
                    fs_URI.Write(data, 0, data.Length);
                }

                data = AppPointConfig.ConvertToByteArrayUsingUTFEncoding("\r\n</HomePageSettings>\r\n");
                fs_URI.Write(data, 0, data.Length);

                fs_URI.Flush();
                fs_URI.Close();

                // UpdatePtConfigFile receives this file for the HomePage section.
                TOfflineUtilities.UpdatePtConfigFile(configFileName, filePath,
                    TPtConfigInfo.TPtConfig_HomePage, (OPSupport.IDevice)m_device);
                File.Delete(filePath);
                return TStatus.TS_SUCCESS;
            }
            catch (Exception)
            {
                // Close flushes an open stream, and does nothing on one closed already.
                fs_URI.Close();
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                return TStatus.TS_BAD;
            }
        }

        /// <summary>
        /// Method for reading Display Settings from Backup or Template file.
        /// </summary>
        /// <param name="a_fileName"></param>
        /// <returns></returns>
        public TStatus ReadDisplaySettingsFromFile(String a_fileName)
        {
            try
            {
                TStatus l_status = TStatus.TS_BAD;
                if (a_fileName.Equals(string.Empty))
                {
                    return l_status;
                }
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, the load fetches no external DTD or entity.
                xmlDoc.XmlResolver = null;
                // A missing or malformed file throws and ends in TS_BAD. A null name throws at
                // Equals above and also ends there.
                xmlDoc.Load(a_fileName);
                if (xmlDoc.DocumentElement != null)
                {
                    if (xmlDoc.DocumentElement.SelectSingleNode("//PointsConfiguration/DisplaySettings") != null)
                    {
                        XmlNodeList displaySettingsNode = xmlDoc.DocumentElement.SelectNodes(
                            "//PointsConfiguration/DisplaySettings" + "/displaysetting");
                        if (displaySettingsNode != null && displaySettingsNode.Count > 0)
                        {
                            // Entries are applied in document order, so a later entry's keys
                            // overwrite an earlier one's.
                            foreach (XmlNode node in displaySettingsNode)
                            {
                                // The inner XML is the encoded object that
                                // WriteDisplaySettingsToFile placed inside the wrapper.
                                string module = node.InnerXml;
                                TSmartValue outSV = TObixServices.CreateSmartValueFromXml(module);

                                TObixDecoder.DecodeReadRequest(new MemoryStream(Encoding.UTF8.GetBytes(module)), ref outSV);
                                // Entries that decode to null, to a TSmartError or with an Error
                                // are skipped. The result is TS_SUCCESS if at least one entry
                                // decodes cleanly.
                                if (outSV != null && !(outSV is TSmartError) && outSV.Error == null)
                                {
                                    l_status = TStatus.TS_SUCCESS;
                                    if (outSV.Contains("unitSystem"))
                                    {
                                        m_unit = (int)outSV.ConstituantSmartValues["unitSystem"].GetValue();
                                        m_isClear = false;
                                    }

                                    if (outSV.Contains("dateFormat"))
                                    {
                                        m_dateFormat = (int)outSV.ConstituantSmartValues["dateFormat"].GetValue();
                                        m_isClear = false;
                                    }
                                    if (outSV.Contains("dateSeparator"))
                                    {
                                        m_dateSeparator = (int)outSV.ConstituantSmartValues["dateSeparator"].GetValue();
                                        m_isClear = false;
                                    }
                                    if (outSV.Contains("timeFormat"))
                                    {
                                        m_timeFormat = (int)outSV.ConstituantSmartValues["timeFormat"].GetValue();
                                        m_isClear = false;
                                    }
                                    if (outSV.Contains("numberFormat"))
                                    {
                                        m_numberFormat = (int)outSV.ConstituantSmartValues["numberFormat"].GetValue();
                                        m_isClear = false;
                                    }
                                    if (outSV.Contains("languageLocale"))
                                    {
                                        m_language = outSV.ConstituantSmartValues["languageLocale"].GetValue().ToString();
                                        m_isClear = false;
                                    }
                                    if(outSV.Contains("firstDayOfWeek"))
                                    {
                                        m_firstday = (int)outSV.ConstituantSmartValues["firstDayOfWeek"].GetValue();
                                        m_isClear = false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            //default
                            {
                                l_status = TStatus.TS_SUCCESS;
                            }
                        }
                    }
                    else
                    {
                        //default
                        {
                            // The defaults used when the file has no DisplaySettings section at
                            // all. Unlike the keys read above, these do not reset m_isClear.
                            m_language = "en-US";
                            m_timeFormat = 1;
                            m_dateFormat = 1;
                            m_dateSeparator = 1;
                            m_numberFormat = 1;
                            m_unit = 1;
                            m_firstday = 2;
                            l_status = TStatus.TS_SUCCESS;
                        }
                    }
                }
                return l_status;
            }
            catch (Exception)
            {
                return TStatus.TS_BAD;
            }
        }

        /// <summary>
        /// Method for reading Home Page Settings from Backup or Template file
        /// </summary>
        /// <param name="a_fileName"></param>
        /// <returns></returns>
        public TStatus ReadDisplayHomePageSettingsFromFile(String a_fileName)
        {
            try
            {
                TStatus l_status = TStatus.TS_BAD;
                if (a_fileName.Equals(string.Empty))
                {
                    return l_status;
                }
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(a_fileName);
                if (xmlDoc.DocumentElement != null)
                {
                    if (xmlDoc.DocumentElement.SelectSingleNode("//PointsConfiguration/HomePageSettings") != null)
                    {
                        XmlNodeList homepageSettingsNode = xmlDoc.DocumentElement.SelectNodes(
                            "//PointsConfiguration/HomePageSettings" + "/homepagesetting");
                        if (homepageSettingsNode != null && homepageSettingsNode.Count > 0)
                        {
                            foreach (XmlNode node in homepageSettingsNode)
                            {
                                string module = node.InnerXml;
                                TSmartValue outSV = TObixServices.CreateSmartValueFromXml(module);

                                TObixDecoder.DecodeReadRequest(new MemoryStream(Encoding.UTF8.GetBytes(module)), ref outSV);
                                if (outSV != null && !(outSV is TSmartError) && outSV.Error == null)
                                {
                                    l_status = TStatus.TS_SUCCESS;
                                    if (outSV.Contains("pageName"))
                                    {
                                        object objPageName = outSV.ConstituantSmartValues["pageName"].GetValue();
                                        if (objPageName != null)
                                        {
                                            m_pageName = objPageName.ToString();
                                        }
                                        m_isClear = false;
                                    }

                                    if (outSV.Contains("context"))
                                    {
                                        object objContext = outSV.ConstituantSmartValues["context"].GetValue();
                                        if (objContext != null)
                                        {
                                            m_context = objContext.ToString();
                                        }
                                        m_isClear = false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            //default
                            {
                                m_pageName = "All Points Report";
                                m_context = null;
                                l_status = TStatus.TS_SUCCESS;
                            }
                        }
                    }
                    else
                    {
                        //default
                        {
                            m_pageName = "All Points Report";
                            m_context = null;
                            l_status = TStatus.TS_SUCCESS;
                        }
                    }
                }
                return l_status;
            }
            catch (Exception)
            {
                return TStatus.TS_BAD;
            }
        }

        /// <summary>
        /// Rebuilds the shared graphics list from the controller's /custom/ listing. Each folder
        /// entry becomes a graphic, but only if the folder holds an .html file. Returns TS_SUCCESS
        /// after a listing is read, the GET status on failure, and TS_BAD on an exception.
        /// </summary>
        public TStatus ReadGraphicNames()
        {
            TStatus l_status = TStatus.TS_BAD;
            Stream l_responseStream = null;
            AppBlob blob = new AppBlob();
            blob.ServerAddress = m_serverAddress;
            // This Clear runs outside the try, so CreateInstance must already have created the
            // list. The list is emptied even when the GET below fails.
            m_customGraphics.Clear();
            try
            {
                if ((l_status = blob.ExecuteGetRequest(c_CommonCustomGraphicPath, out l_responseStream)) == TStatus.TS_SUCCESS)
                {
                    if (l_responseStream != null)
                    {
                        string line = null;
                        StreamReader reader = new StreamReader(l_responseStream);
                        while ((line = reader.ReadLine()) != null)
                        {
                            if (line.EndsWith(c_DirectoryDesignation))
                            {
                                // For example, the line "Lobby [D]" gives "Lobby". If the folder
                                // holds "index.html", the stored URI is
                                // "/custom/Lobby/index.html".
                                string graphicName = line.Replace(c_DirectoryDesignation, string.Empty);
                                if (!string.IsNullOrEmpty(graphicName))
                                {
                                    CustomGraphic graphicObj = new CustomGraphic();
                                    graphicObj.GraphicName = graphicName;
                                    string fileName = GetGraphicFileName(c_CommonCustomGraphicPath + graphicName);
                                    // Folders without an .html file are left out of the list.
                                    if (!string.IsNullOrEmpty(fileName))
                                    {
                                        graphicObj.GraphicUri = c_CommonCustomGraphicPath + graphicName + "/" + fileName;
                                        m_customGraphics.Add(graphicObj);
                                    }
                                }
                            }
                        }
                        l_responseStream.Close();
                        l_status = TStatus.TS_SUCCESS;
                    }
                }
            }
            catch (Exception)
            {
                return TStatus.TS_BAD;
            }
            return l_status;
        }

        /// <summary>
        /// To Get Graphic File Name 
        /// </summary>
        /// <param name="graphicPath"></param>
        /// <returns></returns>
        private string GetGraphicFileName(string graphicPath)
        {
            string fileName = String.Empty;
            try
            {
                Stream l_responseStream = null;
                AppBlob blob = new AppBlob();
                blob.ServerAddress = m_serverAddress;
                if (!String.IsNullOrEmpty(graphicPath) 
                    && blob.ExecuteGetRequest(graphicPath + "/", out l_responseStream) == TStatus.TS_SUCCESS)
                {
                    if (l_responseStream != null)
                    {
                        string line = null;
                        StreamReader reader = new StreamReader(l_responseStream);
                        while ((line = reader.ReadLine()) != null)
                        {
                            if (line.ToLower().EndsWith(".html"))
                            {
                                fileName = line;
                                break;
                            }
                        }
                        l_responseStream.Close();
                    }
                }
            }
            catch (Exception)
            {
                return fileName;
            }
            return fileName;
        }

        /// <summary>
        /// Reloads from the controller over any unsaved edits. A field whose key is missing in the
        /// controller file keeps its edited value.
        /// </summary>
        public TStatus CancelChanges()
        {
            return this.ReadDisplaySettings();
        }

        /// <summary>
        /// To clear TD7 Display Settings Properties.
        /// </summary>
        public void ClearInstanceValues()
        {
            m_unit = 0;
            m_language = null;
            m_timeFormat = 0;
            m_dateFormat = 0;
            m_dateSeparator = 0;
            m_numberFormat = 0;
            m_firstday = 0;
            m_context = null;
            m_pageName = null;
            m_isClear = true;
        }

        #endregion Public Methods

        /// <summary>
        /// Property to check if Display Settings instance is cleared..
        /// </summary>
        public bool IsClear
        {
            // Is true from ClearInstanceValues until a FromFile read loads any key.
            get { return m_isClear;}
        }

        #endregion Interface Implementation

        #region Accessors

        /// <summary>
        /// Property for Unit Preference
        /// </summary>
        public int Unit
        {
            get { return m_unit; }
            set { m_unit = value; }
        }

        /// <summary>
        /// Property for Language Preference
        /// </summary>
        [Bindable(true)]
        public string Language
        {
            get { return m_language; }
            // Only the Bindable properties raise PropertyChanged. The setters for Unit,
            // TimeFormat, NumberFormat, Firstday and the home page fields do not notify.
            set { m_language = value; OnPropertyChanged("Language"); }
        }

        /// <summary>
        /// Property for Time Format Preference
        /// </summary>
        public int TimeFormat
        {
            get { return m_timeFormat; }
            set { m_timeFormat = value; }
        }

        /// <summary>
        /// Property for Date Format Preference
        /// </summary>
        [Bindable(true)]
        public int DateFormat
        {
            get { return m_dateFormat; }
            set { m_dateFormat = value; OnPropertyChanged("DateFormat"); }
        }

        /// <summary>
        /// Property for Date Separator Preference
        /// </summary>
        [Bindable(true)]
        public int DateSeparator
        {
            get { return m_dateSeparator; }
            set { m_dateSeparator = value; OnPropertyChanged("Language"); }
        }

        /// <summary>
        /// Property for Number Format Preference
        /// </summary>
        public int NumberFormat
        {
            get { return m_numberFormat; }
            set { m_numberFormat = value; }
        }

        /// <summary>
        /// Holds -1 when a controller read had no day, 0 after a clear, and 2 from the file
        /// defaults.
        /// </summary>
        public int Firstday
        {
            get { return m_firstday; }

            set { m_firstday = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copying nothing before the null check is fine for single-threaded UI use; the event
        /// fires only when a handler is attached.
        /// </summary>
        private void OnPropertyChanged(string a_propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(a_propertyName));
            }
        }

        /// <summary>
        /// UIDataCounter property
        /// </summary>
        public int UIDataCounter
        {
            // The setter changes only the cached copy. The next successful UpdateUIDataCounter
            // overwrites it from the controller.
            get { return m_uiDataCounter; }
            set { m_uiDataCounter = value; }
        }

        /// <summary>
        /// Page Name property
        /// </summary>
        public string PageName
        {
            get { return m_pageName; }
            set { m_pageName = value; }
        }

        /// <summary>
        /// Context Property
        /// </summary>
        public string Context
        {
            get { return m_context; }
            set { m_context = value; }
        }

        /// <summary>
        /// CustomReport property
        /// </summary>
        public IList<ICustomReport> CustomReports
        {
            // Sets the static list for every instance. If it is set to null, CreateInstance
            // creates a new empty list the next time it runs.
            get { return m_customReports; }
            set { m_customReports = value; }
        }

        /// <summary>
        /// Custom Graphic property
        /// </summary>
        public IList<CustomGraphic> CustomGraphics
        {
            get { return m_customGraphics; }
            // Replacing this list with null makes ReadGraphicNames throw at Clear until
            // CreateInstance runs again.
            set { m_customGraphics = value; }
        }

        public IList<TD7Schedule> TD7Schedules
        {
            // Shared by all instances like the other two lists, and created empty by
            // CreateInstance.
            get { return m_schedules; }
            set { m_schedules = value; }
        }

        #endregion Accessors

    }
}
