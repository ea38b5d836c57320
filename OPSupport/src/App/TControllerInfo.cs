/*
 * Wraps the read, write and invoke request objects for a controller's /evox tree in static
 * helpers. Each helper builds a fresh AppObjectRead, AppObjectWrite or AppOperation per call,
 * keyed only by the server address. Most getters go through the single-URI ReadController, which
 * returns null on a failed read or a per-URI error and logs that error, so getters fall back to
 * defaults such as empty strings or "---". The restart and reset routines run long polling loops
 * that report progress to an optional BackgroundWorker; restart also updates static progress
 * fields and raises RestartProgressChanged. The profile-name helpers write and parse a string of
 * the form 2-E type="..." configID="...".
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TOPKernel.TCommunicationMgr.TProtocols.ToBIX;
using TOPKernel.TCommunicationMgr.TProtocols.ToBIX.TEncoderDecoder;

namespace OPSupport.App
{
    /// <summary>
    /// This class reads and writes controller information such as BACnet Name and profile name.
    /// </summary>
    public static class TControllerInfo
    {
        #region Set Methods

        /// <summary>
        /// This method sets BACnet Name for ISCU, ECU and Local UC.
        /// </summary>
        /// <returns>TStatus</returns>
        public static TStatus setBacnetName(IDevice device, string l_BacnetName)
        {
            TStatus l_Status = TStatus.FAIL;
            // The name is wrapped in an obix:str smart value so that WriteController sends it to
            // the device as a string element.
            TSmartValue statusPush = TSmartValueFactory.CreateSmartValue("obix:str");
            statusPush.SetValue(l_BacnetName);
            Boolean l_IsUC = device.IsWTUSupported;
            string opTimeOut = string.Empty;

            // Writes to the bacnet_global config object itself rather than to a child URI, unlike
            // SetProfileName, which targets the profileName child.
            l_Status = WriteController(device.ConnectionInfo.Address, "/evox/config/bacnet_global/", statusPush);

            // A SUCCESS from the transport can still come with a device-side error on the written
            // value, so both must be clear before success is reported.
            if (l_Status == TStatus.SUCCESS && statusPush.Error != null)
            {
                l_Status = TStatus.FAIL;
            }

            return l_Status;
        }

        public static void setDeviceID(string l_DeviceID)
        {
        }
        #endregion

        #region Get Methods
        /// <summary>
        /// Takes the display text from the metadata of the description child of
        /// /evox/about/buildInformation/, and falls back to "---" when the read fails or any link
        /// in that chain is missing.
        /// </summary>
        public static string GetModelName(string a_ServerAddress)
        {
            string unitModelName = "---";
            TSmartValue l_aboutSmartValue = ReadController(a_ServerAddress, "/evox/about/buildInformation/");
            if (l_aboutSmartValue != null && l_aboutSmartValue.Contains("description"))
            {
                TSmartValue l_descriptionSmartValue = l_aboutSmartValue.GetSmartValue("description");
                // Every step of the chain is null-checked, so a description with no metadata or no
                // Display text keeps "---" instead of throwing.
                if (l_descriptionSmartValue != null && l_descriptionSmartValue.InstanceMetadata != null &&
                    l_descriptionSmartValue.InstanceMetadata.Display != null)
                {
                    // Uses the metadata Display text rather than GetValue(), so the result is the
                    // label the device shows, not the raw value.
                    unitModelName = l_descriptionSmartValue.InstanceMetadata.Display;
                }
            }
            return unitModelName;
        }

        /// <summary>
        /// This method gets BACnet Name for ISCU, ECU and Local UC.
        /// </summary>
        /// <returns>BACnet Name</returns>
        public static string GetBacnetName(string a_ServerAddress, TObixLobby a_Lobby, IAbout a_About)
        {
            // A null or empty address returns an empty string at once, without any request to a
            // device.
            if (string.IsNullOrEmpty(a_ServerAddress))
            {
                return string.Empty;
            }
            string l_strBacnetName = "";

            // The config read is tried only when the lobby is a TEvoxLobby that reports config
            // support. Any other lobby type, or a null lobby, goes straight to the IAbout fallback
            // below.
            TEvoxLobby l_EvoxLoby = a_Lobby as TEvoxLobby;
            if (l_EvoxLoby != null && l_EvoxLoby.IsConfigSupported)
            {
                TSmartValue l_ConfigSmartValue = ReadController(a_ServerAddress, "/evox/config/bacnet_global/");
                if (l_ConfigSmartValue != null &&
                    l_ConfigSmartValue.ConstituantSmartValues.Contains("name"))
                {
                    // ConstituantSmartValues is keyed by child name, so this returns the text of
                    // the name child of bacnet_global.
                    l_strBacnetName = l_ConfigSmartValue.ConstituantSmartValues["name"].GetValue().ToString();
                }
            }

            // Fallback order is the config name, then the IAbout unit name, then its server name.
            // When a_About is null and config gave nothing, the result stays empty.
            if (string.IsNullOrEmpty(l_strBacnetName) && a_About != null)
            {
                l_strBacnetName = a_About.UnitName.DisplayName;
                if (string.IsNullOrEmpty(l_strBacnetName))
                {
                    l_strBacnetName = a_About.ServerName.DisplayName;
                }
            }

            // Sleeps for about a millisecond before returning the name.
            Thread.Sleep(1);
            return l_strBacnetName;
        }

        /// <summary>
        /// This method gets BACnet Name for ISCU, ECU and Local UC.
        /// </summary>
        /// <returns>BACnet Name</returns>
        public static string GetBacnetName(string a_ServerAddress)
        {
            // A null or empty address returns an empty string without any request to a device.
            if (string.IsNullOrEmpty(a_ServerAddress))
            {
                return string.Empty;
            }
            string l_strBacnetName = "";

            // Instead of a lobby, this overload reads /evox/ and looks for a config child to
            // decide whether bacnet_global can be read. That costs up to three round trips:
            // /evox/, the config object and /evox/about/.
            TSmartValue l_EvoxSmartValue = ReadController(a_ServerAddress, "/evox/");
            if (l_EvoxSmartValue != null && l_EvoxSmartValue.ConstituantSmartValues.Contains("config"))
            {
                TSmartValue l_ConfigSmartValue = ReadController(a_ServerAddress, "/evox/config/bacnet_global/");
                if (l_ConfigSmartValue != null &&
                    l_ConfigSmartValue.ConstituantSmartValues.Contains("name"))
                {
                    l_strBacnetName = l_ConfigSmartValue.ConstituantSmartValues["name"].GetValue().ToString();
                }
            }

            // unitName takes priority over serverName. serverName is read only when the about
            // object has no unitName child at all, not when unitName exists but is empty.
            if (string.IsNullOrEmpty(l_strBacnetName))
            {
                TSmartValue l_AboutSmartValue = ReadController(a_ServerAddress, "/evox/about/");
                if (l_AboutSmartValue != null &&
                    l_AboutSmartValue.ConstituantSmartValues.Contains("unitName"))
                {
                    l_strBacnetName = l_AboutSmartValue.ConstituantSmartValues["unitName"].GetValue().ToString();
                }
                else if (l_AboutSmartValue != null &&
                    l_AboutSmartValue.ConstituantSmartValues.Contains("serverName"))
                {
                    l_strBacnetName = l_AboutSmartValue.ConstituantSmartValues["serverName"].GetValue().ToString();
                }
            }

            Thread.Sleep(1);
            return l_strBacnetName;
        }

        public static string GetServerTime(string a_ServerAddress)
        {
            string l_strDateTime = "";

            // Returns the device's DateTime value as text, or an empty string when the read fails.
            // No parsing or time-zone conversion happens here; see GetControllerOffset for the
            // offset.
            TSmartValue l_EvoxSmartValue = ReadController(a_ServerAddress, "/evox/time/DateTime/");

            if (l_EvoxSmartValue != null)
            {
                l_strDateTime = l_EvoxSmartValue.GetValue().ToString();
            }

            return l_strDateTime;
        }


        public static string GetMainAppVersion(string a_ServerAddress)
        {
            string l_strAppVersion = "";

            TSmartValue l_AppsAboutSmartValue = ReadController(a_ServerAddress, "/evox/about/");

            // The productVersion child is checked with Contains before it is fetched, so a device
            // without it yields an empty string rather than an error.
            if (l_AppsAboutSmartValue != null && l_AppsAboutSmartValue.Contains("productVersion"))
            {
                TSmartValue l_ProductVersionSmartValue = l_AppsAboutSmartValue.GetSmartValue("productVersion");
                if (l_ProductVersionSmartValue != null)
                {
                    l_strAppVersion = l_ProductVersionSmartValue.GetValue().ToString();
                }
            }
            return l_strAppVersion;
        }

        public static TStatus Ping(string a_ServerAddress)
        {
            AppObjectRead l_ObjectRead = new AppObjectRead();
            l_ObjectRead.ServerAddress = a_ServerAddress;
            l_ObjectRead.AddObject("/evox/");
            // Only the overall read status is returned. Per-URI errors for /evox/ are not
            // inspected here, unlike in ReadController.
            TStatus l_Status = l_ObjectRead.Read();
            return l_Status;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// This method checks connectivity status to the controller
        /// </summary>
        /// <returns>Connectivity Status</returns>
        public static bool IsControllerConnected()
        {
            // Reads the shared connected flag of the ConnectCheckStatus singleton; no request is
            // sent to a device.
            return ConnectCheckStatus.UniqueInstance.Connected;
        }

        /// <summary>
        /// This method gets summer time enabled and standard time offset
        /// </summary>
        /// <param name="a_ServerAddress"></param>
        /// <param name="StandardOffset">Standard time zone offset</param>
        /// <param name="SummerTimeEnabled">Summer time activated or not</param>
        public static void GetControllerOffset(string a_ServerAddress, out TimeSpan StandardOffset, out bool SummerTimeEnabled)
        {
            // Both outputs get defaults first, so the caller receives a zero offset and false
            // whenever the read fails or a child is missing.
            StandardOffset = TimeSpan.Zero;
            SummerTimeEnabled = false;

            TSmartValue l_aboutSmartValue = ReadController(a_ServerAddress, "/evox/time/");
            if (l_aboutSmartValue != null)
            {
                if (l_aboutSmartValue.ConstituantSmartValues.Contains("standardUTCOffset"))
                {
                    TSmartValue l_offsetSmartValue = l_aboutSmartValue.ConstituantSmartValues["standardUTCOffset"];
                    // The offset text goes through TimeSpan.Parse, so for example "-05:00:00"
                    // gives minus five hours. Text that TimeSpan.Parse rejects throws out of this
                    // method instead of falling back to zero.
                    StandardOffset = (l_offsetSmartValue != null) ? TimeSpan.Parse(l_offsetSmartValue.GetValue().ToString()) : TimeSpan.Zero;
                }

                if (l_aboutSmartValue.ConstituantSmartValues.Contains("summertimeEnabled"))
                {
                    TSmartValue l_summertimeEnabledSmartValue = l_aboutSmartValue.ConstituantSmartValues["summertimeEnabled"];
                    // Convert.ToBoolean accepts a bool or the strings "True" and "False" in any
                    // case; other strings throw FormatException.
                    SummerTimeEnabled = (l_summertimeEnabledSmartValue != null) ? Convert.ToBoolean(l_summertimeEnabledSmartValue.GetValue()) : false;
                }
            }
        }

        #region Read Methods
        /// <summary>
        /// This method reads the TSmartValue from device/controller.
        /// </summary>
        /// <param name="a_ServerAddress"></param>
        /// <param name="uriToRead"></param>
        /// <returns>TSmartValue</returns>
        public static TSmartValue ReadController(string a_ServerAddress, string uriToRead)
        {
            // Returns null both when the transport read fails and when the device reports an error
            // for this URI. The error text is written to the system log, so callers can treat null
            // as "not available".
            TSmartValue smartValue = null;

            AppObjectRead objectRead = new AppObjectRead();
            objectRead.ServerAddress = a_ServerAddress;
            objectRead.AddObject(uriToRead);
            TStatus status = objectRead.Read();

            if (status == TStatus.SUCCESS)
            {
                if (!objectRead.HasError(uriToRead))
                {
                    smartValue = objectRead.GetObjectSmartValue(uriToRead);
                }
                else
                {
                    TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(objectRead.GetErrorMessage(uriToRead));
                }
            }

            return smartValue;
        }

        /// <summary>
        /// This method reads the TSmartData from device/controller.
        /// </summary>
        /// <param name="a_ServerAddress"></param>
        /// <param name="listOfUriToRead"></param>
        /// <returns>TSmartData</returns>
        public static TSmartData ReadController(string a_ServerAddress, ArrayList listOfUriToRead)
        {
            // Per-URI errors are only logged and do not change the result. The whole
            // SmartdataCollection is returned whenever the overall read succeeds, so callers
            // should check each entry, for example with IsValidSmartValue.
            TSmartData smartDataCollection = null;

            AppObjectRead objectRead = new AppObjectRead();
            objectRead.ServerAddress = a_ServerAddress;

            // foreach casts each ArrayList item to string, so a list containing any non-string
            // item throws InvalidCastException before any request is sent.
            foreach (string uri in listOfUriToRead)
            {
                objectRead.AddObject(uri);
            }

            TStatus status = objectRead.Read();

            if (status == TStatus.SUCCESS)
            {
                foreach (string uri in listOfUriToRead)
                {
                    if (objectRead.HasError(uri))
                    {
                        TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(objectRead.GetErrorMessage(uri));
                    }
                }

                smartDataCollection = objectRead.SmartdataCollection;
            }
            return smartDataCollection;
        }

        /// <summary>
        /// This method reads the TSmartValue from device/controller.
        /// </summary>
        /// <param name="a_ServerAddress"></param>
        /// <param name="uriToRead"></param>
        /// <param name="a_DeviceType"></param>
        /// <param name="a_SmartValue"></param>
        /// <returns>TStatus</returns>
        public static TStatus ReadController(string a_ServerAddress, string uriToRead, DeviceType a_DeviceType, out TSmartValue a_SmartValue)
        {
            AppObjectRead objectRead = new AppObjectRead();
            objectRead.ServerAddress = a_ServerAddress;
            objectRead.AddObject(uriToRead);
            // Same as the plain single-URI overload, except that the device type is passed on to
            // the request and a per-URI error turns the status into FAIL. The returned status
            // alone therefore tells whether a_SmartValue can be used.
            objectRead._DeviceType = a_DeviceType;
            // The out value is cleared before the read, so it is null on every failure path.
            a_SmartValue = null;

            TStatus status = objectRead.Read();

            if (status == TStatus.SUCCESS)
            {
                if (!objectRead.HasError(uriToRead))
                {
                    a_SmartValue = objectRead.GetObjectSmartValue(uriToRead);
                }
                else
                {
                    status = TStatus.FAIL;
                    TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(objectRead.GetErrorMessage(uriToRead));
                }
            }
            return status;
        }

        /// <summary>
        /// This method reads the TSmartData from device/controller.
        /// </summary>
        /// <param name="a_ServerAddress"></param>
        /// <param name="listOfUriToRead"></param>
        /// <param name="a_DeviceType"></param>
        /// <returns>TSmartData</returns>
        public static TSmartData ReadController(string a_ServerAddress, ArrayList listOfUriToRead, DeviceType a_DeviceType)
        {
            TSmartData smartDataCollection = null;

            AppObjectRead objectRead = new AppObjectRead();
            objectRead.ServerAddress = a_ServerAddress;
            // Identical to the list overload without a device type, apart from passing
            // a_DeviceType to the request.
            objectRead._DeviceType = a_DeviceType;

            foreach (string uri in listOfUriToRead)
            {
                objectRead.AddObject(uri);
            }

            TStatus status = objectRead.Read();

            if (status == TStatus.SUCCESS)
            {
                foreach (string uri in listOfUriToRead)
                {
                    if (objectRead.HasError(uri))
                    {
                        TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(objectRead.GetErrorMessage(uri));
                    }
                }

                smartDataCollection = objectRead.SmartdataCollection;
            }

            return smartDataCollection;
        }

        /// <summary>
        /// This method reads the TSmartData from device/controller.
        /// </summary>
        /// <param name="a_ServerAddress"></param>
        /// <param name="listOfUriToRead"></param>
        /// <param name="a_DeviceType"></param>
        /// <param name="a_SmartData"></param>
        /// <returns>TStatus</returns>
        public static TStatus ReadController(string a_ServerAddress, ArrayList listOfUriToRead, DeviceType a_DeviceType, out TSmartData a_SmartData)
        {
            AppObjectRead objectRead = new AppObjectRead();
            objectRead.ServerAddress = a_ServerAddress;
            objectRead._DeviceType = a_DeviceType;
            // The out collection starts as null and is set only when the overall read succeeds.
            a_SmartData = null;

            foreach (string uri in listOfUriToRead)
            {
                objectRead.AddObject(uri);
            }

            // Unlike the other list overloads, per-URI errors are neither logged nor reflected in
            // the status. The collection is handed back whenever the transport read succeeds.
            TStatus status = objectRead.Read();

            if (status == TStatus.SUCCESS)
            {
                a_SmartData = objectRead.SmartdataCollection;
            }
            return status;
        }
        #endregion

        #region Write Methods
        /// <summary>
        /// This method writes the specified SmartValue to device/controller.
        /// </summary>
        /// <param name="a_ServerAddress"></param>
        /// <param name="uriToWrite"></param>
        /// <param name="svToWrite"></param>
        /// <returns>TStatus</returns>
        public static TStatus WriteController(string a_ServerAddress, string uriToWrite, TSmartValue svToWrite)
        {
            // Sends a single object and returns the transport status. Callers such as
            // setBacnetName and SetProfileName also check the passed value's Error afterwards.
            AppObjectWrite objectWrite = new AppObjectWrite();
            objectWrite.ServerAddress = a_ServerAddress;
            objectWrite.AddObject(uriToWrite, svToWrite);
            TStatus status = objectWrite.Write();

            return status;
        }
        #endregion

        public static bool isFileExists(string a_serverAddress, string a_Uri)
        {
            System.Net.WebResponse response = null;
            bool exists = false;
            string serverAddress = a_serverAddress;
            try
            {
                if (serverAddress.EndsWith("/"))
                {
                    // After the EndsWith check the last slash is the trailing one, so Remove drops
                    // exactly one slash: "host//" becomes "host/".
                    serverAddress = serverAddress.Remove(serverAddress.LastIndexOf("/"));
                }
                if (!serverAddress.StartsWith("http://"))
                {
                    serverAddress = "http://" + serverAddress;
                }
                if (!String.IsNullOrEmpty(serverAddress))
                {
                    // GetResponse throws WebException for HTTP error statuses, so reaching the
                    // next line means the server answered with a non-error code.
                    response = WebRequest.Create(serverAddress + a_Uri).GetResponse();
                    exists = true;
                }
            }

            catch (WebException webEx)
            {
                // Every WebException path leaves exists false: a 404, any other error status, or
                // no answer at all. Exceptions of other types, such as UriFormatException from
                // WebRequest.Create for a malformed address, are not caught here.
                if (webEx.Status == WebExceptionStatus.ProtocolError)
                {
                    HttpWebResponse errResp = webEx.Response as HttpWebResponse;
                    if (errResp != null)
                    {
                        if (errResp.StatusCode == HttpStatusCode.NotFound)
                        {
                            errResp.Close();
                            exists = false;
                        }
                        else
                        {
                            exists = false;
                        }
                    }
                }
                else
                {
                    exists = false;
                }
            }
            finally
            {
                // Closes a response obtained without an exception, so a successful probe does not
                // keep the connection open.
                if (response != null)
                {
                    response.Close();
                }
            }

            return exists;
        }

        /// <summary>
        /// This method tells whether a URI exists or not for a specific device.
        /// </summary>
        /// <param name="strServerAddress">Server address</param>
        /// <param name="URI">Universal resource interface</param>
        /// <returns>True - if URI exists else will be false</returns>
        public static bool isURIExists(string strServerAddress, string URI)
        {
            // Here "exists" means ReadController returned a value. A transport failure and a
            // device error for the URI both give false, and the error is logged.
            TSmartValue l_URISmartValue = ReadController(strServerAddress, URI);

            return (l_URISmartValue != null);
        }

        /// <summary>
        /// This method creates a new smart value from the XML String
        /// </summary>
        /// <param name="xmlString">Resultant XML string</param>
        /// <returns>Returns smart value</returns>
        private static TSmartValue CreateSmartValue(string xmlString)
        {
            // Turns only the first element of the XML string into a smart value. The element
            // becomes a base value, is specialized, and is then decoded by the encoder/decoder
            // registered for its name; reading stops there. A string with no element gives null.
            TSmartValue smartValue = null;

            XmlReaderSettings uSettings = new XmlReaderSettings();
            // Comments and whitespace are skipped, so the first Element node found is the root
            // element of the string.
            uSettings.IgnoreComments = true;
            uSettings.IgnoreWhitespace = true;

            Stream s = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString));
            XmlReader xReader = XmlReader.Create(s, uSettings);

            while (xReader.Read())
            {
                if (xReader.NodeType == XmlNodeType.Element)
                {
                    smartValue = TObixServices.BuildSmartValueForElement(xReader);
                    TObixServices.GetSpecializedSmartValue(xReader, ref smartValue);


                    // The decoder is looked up by element name, for example "int" for the reset
                    // payload. When none is registered, the specialized value is returned without
                    // decoding.
                    TObixEncoderDecoder decoder = TObixEncoderDecoderMappings.UniqueInstance.GetEncoderDecoder(xReader.Name);
                    if (decoder != null)
                    {
                        decoder.Decode(xReader, false, ref smartValue);
                    }

                    // Reading stops after the first element. The reader and stream are closed and
                    // the loop is left, so any sibling elements are ignored.
                    xReader.Close();
                    s.Close();
                    s = null;
                    xReader = null;
                    break;
                }
            }

            return smartValue;
        }

        #region Restart Methods

        /// <summary>
        /// Occurrs when the restart progress changes.
        /// </summary>
        public static event EventHandler RestartProgressChanged;

        /// <summary>
        /// Raw restart progress as an integer percentage. Because it is static, it is shared by all
        /// callers, and only RestartSCApp changes it.
        /// </summary>
        private static int m_progress = 0;

        /// <summary>
        /// Gets the progress percentage while performing a restart.
        /// </summary>
        public static double Progress
        {
            get
            {
                // Converted to a fraction: m_progress 45 gives 0.45, and 100 gives 1.0.
                return (m_progress / 100.0);
            }
        }

        /// <summary>
        /// The last message set by RestartSCApp; it is null until a restart has run.
        /// </summary>
        private static string m_statusText;
        /// <summary>
        /// Gets current restart status text.
        /// </summary>
        public static string StatusText
        {
            get
            {
                return m_statusText;
            }
        }

        /// <summary>
        /// Restarts the SCT app on the device.
        /// </summary>
        /// <param name="a_ServerAddress">Server address</param>
        /// <returns>Whether or not the restart application is successful.</returns>
        public static bool RestartSCApp(string a_ServerAddress)
        {
            // Runs the restart without a worker or DoWork args, so progress can only be seen
            // through Progress, StatusText and RestartProgressChanged.
            return RestartSCApp(a_ServerAddress, null, null);
        }

        /// <summary>
        /// Restarts the SCT app on the device.
        /// </summary>
        /// <param name="a_ServerAddress">Server address</param>
        /// <param name="a_bgWorker">Background worker to report progress to.</param>
        /// <param name="a_DoArgs">Do work events arguments</param>
        /// <returns>Whether or not the restart application is successful.</returns>
        public static bool RestartSCApp(string a_ServerAddress, BackgroundWorker a_bgWorker, DoWorkEventArgs a_DoArgs)
        {
            if (string.IsNullOrEmpty(a_ServerAddress))
            {
                throw new ArgumentNullException("a_ServerAddress");
            }

            bool restartStatus;
            bool connected = false;

            // Progress is reset to 10 on every call, even when an earlier restart left it at 100.
            m_progress = 10;

            int j = 0;

            AppOperation a_AppOperation = new AppOperation();
            a_AppOperation.ServerAddress = a_ServerAddress;
            // Nil input and output values are used: the operation is invoked without arguments and
            // its output is not inspected.
            TSmartValue MyInputBool = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");
            TSmartValue MyOutputBool = TConnectionManager.UniqueInstance.CreateSmartValue("obix:Nil");

            TStatus Status = a_AppOperation.PerformOperation("/evox/config/restartApp", MyInputBool, MyOutputBool);
            // Only the status of the invoke is kept. The wait and the connectivity checks below
            // run even when the invoke failed.
            restartStatus = (Status == TStatus.SUCCESS);

            //Delay for about 2 minutes
            do
            {
                // The do-while keeps going while j++ <= 40, which gives 42 passes (j from 0 to 41)
                // of 3 s each, about 126 s in all. Progress rises by one per pass but is capped at
                // 50, which it reaches after 40 passes.
                Thread.Sleep(3000);
                if (m_progress < 50)
                {
                    m_progress++;
                }
                // Each pass reports the same text both to the worker, when there is one, and
                // through the event, whose sender is null.
                m_statusText = "Device is restarting its application. Please wait, it takes 2-3 minutes to restart its application...!";
                if (a_bgWorker != null)
                {
                    a_bgWorker.ReportProgress(m_progress, m_statusText);
                }
                if (RestartProgressChanged != null)
                {
                    RestartProgressChanged(null, EventArgs.Empty);
                }
                // Application.DoEvents pumps the message queue, so a window on the calling thread
                // keeps repainting during the sleeps; UI event handlers can run again inside this
                // loop.
                Application.DoEvents();
            } while (j++ <= 40);


            //now verify the connectivity to the unit, until the progress reaches 100
            while (!connected && m_progress < 100)
            {
                if (m_progress < 100)
                {
                    m_progress++;
                }
                m_statusText = "Verifying controller for communication...";
                if (a_bgWorker != null)
                {
                    a_bgWorker.ReportProgress(m_progress, m_statusText);
                }

                if (RestartProgressChanged != null)
                {
                    RestartProgressChanged(null, EventArgs.Empty);
                }

                // Connectivity is checked through isURIExists, so a device that answers /evox/
                // with an error still counts as not connected.
                connected = isURIExists(a_ServerAddress, "/evox/");
                if (!connected)
                {
                    Thread.Sleep(1000);
                }
            }

            // A final 3 s pause comes before the return. The result is true only when the invoke
            // succeeded and /evox/ became readable.
            Thread.Sleep(3000);
            return restartStatus && connected;
        }

        /// <summary>
        /// Resets the controller.
        /// </summary>
        /// <param name="strServerAddress">Server address</param>
        /// <param name="backgroundWorker">Background worker to report progress to.</param>
        /// <param name="workerArgs">Do work events arguments</param>
        public static void ResetDevice(string strServerAddress, BackgroundWorker backgroundWorker, DoWorkEventArgs workerArgs)
        {
            if (string.IsNullOrEmpty(strServerAddress))
            {
                // An empty address is rejected with the same exception as null, before any
                // progress is reported.
                throw new ArgumentNullException("strServerAddress");
            }

            if (backgroundWorker != null)
            {
                backgroundWorker.ReportProgress(25, "Resetting target in progress...");
            }

            AppOperation appOperation = new AppOperation();
            appOperation.ServerAddress = strServerAddress;

            // The reset request payload is an oBIX int element; CreateSmartValue decodes it into
            // the operation input.
            string resetValue = @"<int val=""60878720"" />";

            // The status of the reset invoke is not used. Whether the reset worked is judged only
            // by polling /evox/var/status/ afterwards.
            appOperation.PerformOperation("/evox/hardware/reset", CreateSmartValue(resetValue), new TSmartValue());

            bool resetStatus = false;

            AppObjectRead t_AppObjectRead = new AppObjectRead();
            t_AppObjectRead.ServerAddress = strServerAddress;
            t_AppObjectRead.AddObject("/evox/var/status/");

            // Waits 5 s after the reset request before the first status poll.
            System.Threading.Thread.Sleep(5000);

            int statuspb = 75;
            if (backgroundWorker != null)
            {
                backgroundWorker.ReportProgress(statuspb, "Verifying the target for communication...");
            }

            // One read object is reused for every poll. Exceptions from an unreachable unit are
            // swallowed so the loop keeps retrying, for at most 60 rounds.
            int polls = 0;
            // Each round ends with a 1 s sleep, plus 2 s more when the unit answered but was not
            // yet ready. So 60 rounds take roughly 60 to 180 s plus the read time.
            while (!resetStatus && polls++ < 60)
            {
                try
                {
                    t_AppObjectRead.Read();

                    TSmartValue resetStatusSmartValue = t_AppObjectRead.GetObjectSmartValue("/evox/var/status/");

                    // An answer counts only when it has metadata whose element type is not "err".
                    // Error replies and null values go on to the 1 s sleep without changing
                    // progress. Metadata of another type makes the cast throw, which the catch
                    // treats as a failed round.
                    if (resetStatusSmartValue != null
                        && resetStatusSmartValue.InstanceMetadata != null
                        && ((TMetadata.TEvoxMetadata)resetStatusSmartValue.InstanceMetadata).ElementTypeName != "err")
                    {
                        // The unit is ready only when the status value is exactly the string
                        // "readyOk". If the value is not a string, the cast throws and the catch
                        // handles it like a failed poll.
                        resetStatus = ((string)resetStatusSmartValue.GetValue() == "readyOk");

                        if (!resetStatus)
                        {                            
                            // Progress climbs from 75 by two for each not-ready answer while it is
                            // below 99 (75, 77, ..., 99) and stays at 99 until the final 100.
                            if (statuspb < 99)
                                statuspb += 2;
                            if (backgroundWorker != null)
                            {
                                backgroundWorker.ReportProgress(statuspb, "Verifying the target for communication...");
                            }

                            System.Threading.Thread.Sleep(2000);
                        }
                    }
                }

                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    resetStatus = false;
                }

                System.Threading.Thread.Sleep(1000);
            }
            if (!resetStatus)
            {
                // After 60 rounds without readyOk the method throws, so the authorization step,
                // the 100 % report and the worker result are all skipped.
                throw new TimeoutException("The unit did not report ready after the reset.");
            }
            // Once the unit is ready, the authorization level is set before completion is
            // reported. Failures detected there only show message boxes and do not stop the reset
            // from reporting success.
            SetFSUAuthrozationLevel(strServerAddress);

            if (backgroundWorker != null)
            {
                backgroundWorker.ReportProgress(100, "Reset Completed.");
            }

            if (workerArgs != null)
            {
                // Result is set only when DoWork args were passed; an exception thrown above
                // leaves it unset and propagates to the worker.
                workerArgs.Result = TStatus.SUCCESS;
            }
        }
        #endregion

        /// <summary>
        /// This method restarts the IMC device.
        /// </summary>
        /// <param name="strServerAddress">Server address</param>
        /// <returns>Returns restart status</returns>
        public static TStatus RestartIMCDevice(string strServerAddress)
        {
            AppOperation t_AppOperation = new AppOperation();
            t_AppOperation.ServerAddress = strServerAddress;
            t_AppOperation.RelativeLocation = "/evox/imc/restart/";
            // Uses the RelativeLocation-based PerformOperation with no input or output values set,
            // and returns its status without checking for output errors.
            TStatus status = t_AppOperation.PerformOperation();

            return status;
        }

        /// <summary>
        /// This method stops the Chiller Unit on device
        /// </summary>
        /// <param name="strServerAddress"></param>
        /// <param name="backgroundWorker"></param>
        /// <param name="workerArgs"></param>
        public static void StopChillerLocal(string strServerAddress, BackgroundWorker backgroundWorker, DoWorkEventArgs workerArgs)
        {
            if (string.IsNullOrEmpty(strServerAddress))
            {
                throw new ArgumentNullException("strServerAddress");
            }

            // Hands the whole stop sequence to the connection manager singleton, passing the
            // worker and args through for progress and result.
            TConnectionManager.UniqueInstance.SendFrontPanelStopCommand(strServerAddress, backgroundWorker, workerArgs);
        }

        /// <summary>
        /// This Method is used to set the Authorization Level
        /// </summary>
        /// <param name="a_strServerIP"></param>
        public static void SetFSUAuthrozationLevel(string a_strServerIP)
        {
            // The input is created from a contract template with level and pw children. If the
            // factory returns null, nothing is sent and no message is shown.
            TSmartValue smLevelAndPW = TConnectionManager.UniqueInstance.CreateSmartValue("melremex:LargeUC/AuthLevelAndPW_v1/");
            TSmartBoolean smOutput = TConnectionManager.UniqueInstance.CreateBoolenSmartValue();

            if (smLevelAndPW != null)
            {
                AppOperation appOperation = new AppOperation();
                appOperation.ServerAddress = a_strServerIP;

                // Each child is filled only when the template contains it; missing children are
                // not added.
                if (smLevelAndPW.Contains("level"))
                {
                    smLevelAndPW.GetSmartValue("level").SetValue("st2");
                }

                if (smLevelAndPW.Contains("pw"))
                {
                    smLevelAndPW.GetSmartValue("pw").SetValue("<UC800_PASSWORD>");
                }

                appOperation.RelativeLocation = "/evox/preference/setAuthorizationLevel";
                appOperation.InputValue = smLevelAndPW;
                appOperation.OutputValue = smOutput;

                TStatus status = appOperation.PerformOperation();

                // A SUCCESS invoke can still fail in two ways: the output carries an error, or the
                // boolean output is false. Each case shows a warning box and returns.
                if (status == TStatus.SUCCESS)
                {
                    if (appOperation.HasOutputError())
                    {
                        MessageBox.Show(string.Format("Error connecting to UC800. UC800 returned error - {0}",
                            appOperation.GetOutputErrorMessage), "Tracer TU", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    else if (!(bool)appOperation.OutputValue.GetValue())
                    {
                        MessageBox.Show("Error connecting to UC800.",
                            "Tracer TU", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                else
                {
                    // A failed invoke shows the TStatus value in a warning box. None of these
                    // paths throws or returns a status.
                    MessageBox.Show(string.Format("Error connecting to UC800. Tracer TU error - {0}", status), "Tracer TU",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Returns an empty list, never null, when the read fails or the device reports an error
        /// for /evox/tgp/progs.
        /// </summary>
        public static ArrayList GetTGPProgramNamesList(string a_serveraddress)
        {
            ArrayList a_ProgramNamesList = new ArrayList();

            AppObjectRead l_AppObjectRead = new AppObjectRead();
            l_AppObjectRead.ServerAddress = a_serveraddress;
            l_AppObjectRead.AddObject("/evox/tgp/progs");

            TStatus status = l_AppObjectRead.Read();

            if (status == TStatus.SUCCESS && !l_AppObjectRead.HasError("/evox/tgp/progs"))
            {
                TSmartValue a_ProgramSmartValue = l_AppObjectRead.GetObjectSmartValue("/evox/tgp/progs");
                // The child keys are used only to look up each child; the list holds each child's
                // value converted to text.
                foreach (string strName in a_ProgramSmartValue.ConstituantSmartValues.Keys)
                {
                    string programName = a_ProgramSmartValue.ConstituantSmartValues[strName].GetValue().ToString();

                    // Trim the last slash which convention is used in TGP2 IMC in FSU.
                    a_ProgramNamesList.Add(programName.TrimEnd('/'));
                }
            }

            return a_ProgramNamesList;
        }

        /// <summary>
        /// Maps four codes to style strings. Zero, negative and any other code give "none": 26
        /// gives "VAV/Ventilation_Flow", while 27 gives "none".
        /// </summary>
        public static string GetCabinetStyleString(int aCabStyle)
        {
            string strCabStyle = "none";

            if (aCabStyle > 0)
            {
                switch (aCabStyle)
                {
                    case 10:
                        strCabStyle = "VAV/Space_Temp_Control";
                        break;
                    case 26:
                        strCabStyle = "VAV/Ventilation_Flow";
                        break;
                    case 42:
                        strCabStyle = "VAV/Flow_Tracking";
                        break;
                    case 300:
                        strCabStyle = "Space/Blower_Coil";
                        break;
                }
            }
            return strCabStyle;
        }

        /// <summary>
        /// This method sets profile name for ISCU and Local UC
        /// </summary>
        /// <returns>TStatus</returns>
        public static TStatus SetProfileName(string a_ServerAddress, string a_EquipmentType, string a_MelremexId)
        {
            TStatus l_Status = TStatus.FAIL;
            TSmartValue statusPush = TSmartValueFactory.CreateSmartValue("obix:str");

            // Builds the string that ParseProfileName reads back. For example, type "A/B" and id
            // "xx123/h9" give 2-E type="A/B" configID="xx123/h9". Null or empty inputs become
            // empty quotes.
            string strInputValue = string.Format("2-E type=\"{0}\" configID=\"{1}\"",
                                    string.IsNullOrEmpty(a_EquipmentType) ? string.Empty : a_EquipmentType,
                                    string.IsNullOrEmpty(a_MelremexId) ? string.Empty : a_MelremexId);

            statusPush.SetValue(strInputValue);

            // Unlike setBacnetName, this takes an address rather than a device and writes to the
            // profileName child URI. A value-level Error after the write also turns the result
            // into FAIL.
            l_Status = WriteController(a_ServerAddress, "/evox/config/bacnet_global/profileName/", statusPush);

            if (l_Status == TStatus.SUCCESS && statusPush.Error != null)
            {
                l_Status = TStatus.FAIL;
            }

            return l_Status;
        }

        /// <summary>
        /// This method gets profile name for ISCU and Local UC
        /// </summary>
        /// <returns>Profile name</returns>
        public static string GetProfileName(string a_ServerAddress)
        {
            string l_strProfileName = string.Empty;

            if (!string.IsNullOrEmpty(a_ServerAddress))
            {
                TSmartValue l_ProfileNameSmartValue = ReadController(a_ServerAddress, "/evox/config/bacnet_global/profileName/");
                // A value whose State is NotInstantiated is treated as absent. The as-cast gives
                // null when the value is not a string, so the result can be null as well as empty.
                if (l_ProfileNameSmartValue != null &&
                    l_ProfileNameSmartValue.State != TSmartValue.TPropertyStatus.NotInstantiated)
                {
                    l_strProfileName = l_ProfileNameSmartValue.GetValue() as string;
                }
            }

            return l_strProfileName;
        }

        /// <summary>
        /// This method parses BACnet profile name from Dev - String to
        /// application type, application profile, 
        /// eqp unique id (system build number),, application's code/unit number.
        /// </summary>
        /// <param name="a_ProfileName"></param>
        /// <param name="a_AppType"></param>
        /// <param name="a_AppProfile"></param>
        /// <param name="a_SystemBuild"></param>
        /// <param name="a_HashCode"></param>
        public static void ParseProfileName(string a_ProfileName, ref string a_AppType, ref string a_AppProfile,
                                        ref string a_SystemBuild, ref string a_HashCode)
        {

            // All four outputs are cleared first, so any field missing from the input comes back
            // as an empty string.
            a_AppType = a_AppProfile = a_SystemBuild = a_HashCode = string.Empty;

            if (!string.IsNullOrEmpty(a_ProfileName))
            {
                int indexOfEquipmentType = -1, end = -1, indexOfConfigid = -1, indexOfTrailer = -1;
                string strEquipmentType = string.Empty, strConfigType = string.Empty;

                // Parse Equipment type
                indexOfEquipmentType = a_ProfileName.IndexOf("2-E type=", 0, StringComparison.Ordinal);
                if (indexOfEquipmentType >= 0 && indexOfEquipmentType + "2-E type=".Length <= a_ProfileName.Length)
                {
                    // The extra +1 skips the opening quote after the marker. For 2-E type="A/B"
                    // the substring runs from A up to the next quote, giving A/B.
                    indexOfEquipmentType = indexOfEquipmentType + "2-E type=".Length + 1;

                    end = a_ProfileName.IndexOf("\"", indexOfEquipmentType, StringComparison.Ordinal);
                    if (indexOfEquipmentType >= 0 && end >= 0)
                    {
                        strEquipmentType = a_ProfileName.Substring(indexOfEquipmentType, end - indexOfEquipmentType);

                        // Only the first slash splits the text, so "A/B/C" gives AppType A and
                        // AppProfile B/C. Without a slash, both outputs stay empty.
                        int indexOfType = strEquipmentType.IndexOf("/", StringComparison.Ordinal);
                        if (indexOfType >= 0)
                        {
                            a_AppType = strEquipmentType.Substring(0, indexOfType);
                            a_AppProfile = strEquipmentType.Substring(indexOfType + 1);
                        }
                    }
                }


                // Parse Config type
                indexOfConfigid = a_ProfileName.IndexOf("configID=", StringComparison.Ordinal);
                if (indexOfConfigid >= 0 && indexOfConfigid + "configID=".Length <= a_ProfileName.Length)
                {
                    // As for the type, +1 skips the quote after configID=, and the value ends at
                    // the next quote.
                    indexOfConfigid = indexOfConfigid + "configID=".Length + 1;
                    indexOfTrailer = a_ProfileName.IndexOf("\"", indexOfConfigid, StringComparison.Ordinal);
                    if (indexOfConfigid >= 0 && indexOfTrailer >= 0)
                    {
                        strConfigType = a_ProfileName.Substring(indexOfConfigid, indexOfTrailer - indexOfConfigid);
                        int indexOfCode = strConfigType.IndexOf("/", StringComparison.Ordinal);
                        if (indexOfCode >= 0)
                        {
                            // The first two characters of the config text are dropped before the
                            // system build: configID="xx123/h9" gives SystemBuild 123 and HashCode
                            // h9. A slash at index 0 or 1 makes the length negative, and Substring
                            // throws ArgumentOutOfRangeException.
                            a_SystemBuild = strConfigType.Substring(2, indexOfCode - 2);
                            a_HashCode = strConfigType.Substring(indexOfCode + 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets software lock status
        /// </summary>
        /// <param name="a_Device"></param>
        /// <returns></returns>
        public static TStatus SetSoftwareServiceLock(IDevice a_Device, bool a_EnableLock)
        {
            TStatus l_Status = TStatus.FAIL;
            // Returns FAIL for a null device, and also for any device type other than the one
            // checked below, without sending anything.
            if (a_Device == null)
            {
                return l_Status; ;
            }

            if (a_Device.DeviceType.Equals(DeviceType.UC800))
            {

                TSmartBoolean sendData = TConnectionManager.UniqueInstance.CreateBoolenSmartValue();
                TSmartBoolean readData = TConnectionManager.UniqueInstance.CreateBoolenSmartValue();

                // The lock flag is the operation input; the device's boolean output decides the
                // final status.
                sendData.SetValue(a_EnableLock);
                AppOperation uController = new AppOperation();
                uController.ServerAddress = a_Device.ConnectionInfo.Address;


                l_Status = uController.PerformOperation("/evox/fileService/lock", sendData, readData);

                if (l_Status == TStatus.SUCCESS)
                {
                    // Output errors are raised as exceptions rather than returned as FAIL, so
                    // callers must handle exceptions as well as the status.
                    if (uController.HasOutputError())
                    {
                        throw new Exception(uController.GetOutputErrorMessage.ToString());
                    }

                    // The output value is cast to TSmartBoolean, so an output of another type
                    // throws InvalidCastException.
                    readData = (TSmartBoolean)uController.OutputValue;
                    if (readData != null)
                    {
                        if(readData.Error != null)
                        {

                         throw new Exception(uController.GetOutputErrorMessage.ToString());
                        }
                        // SUCCESS only when the device answered true, and FAIL for false. A null
                        // output leaves the SUCCESS of the invoke unchanged.
                        l_Status = ((bool)readData.GetValue() == true) ? TStatus.SUCCESS : TStatus.FAIL;
                    }
                }
            }

            return l_Status;
        }



        /// <summary>
        /// Clear all receiver : For all 4 notification obix object clear the static receiver
        /// </summary>
        /// <param name="a_servAdr">Device IP address</param>
        /// <returns></returns>
        public static TStatus ClearEventReceivers(string a_servAdr)
        {
            // Writes one receivers value, built from its contract template without setting any
            // entries here, to notification classes 1 to 4 in turn (for example
            // /evox/alarm/nc/1/receivers). It stops at the first failure.
            const string notificationObject = "/evox/alarm/nc/";
            const string receiver = "/receivers";
            TStatus recievedStatus = TStatus.FAIL;

            //validation
            if (a_servAdr == null)
            {
                // Only null is rejected; an empty address is passed on to the writes.
                return recievedStatus;
            }

            TSmartValue statusPush = TSmartValueFactory.CreateSmartValue("melremex:notificationClass_v1/receivers/");


            // counter runs from 1 to 4, so up to four objects are written; the returned status is
            // that of the last write attempted.
            for (int counter = 1; counter < 5; counter++)
            {
                try
                {
                    string uri = notificationObject + counter.ToString() + receiver;
                    recievedStatus = TControllerInfo.WriteController(a_servAdr, uri, statusPush);
                }
                catch (Exception ex)
                {
                    // An exception from a write becomes FAIL, which then ends the loop.
                    Console.WriteLine(ex.Message);
                    recievedStatus = TStatus.FAIL;
                }

                //If an error occurred while working with an object, stop the process
                if (recievedStatus != TStatus.SUCCESS)
                {
                    break;
                }
            }

            return recievedStatus;
        }

        /// <summary>
        /// Writes to notification classes 1 to 4 a receivers list whose entry 0 is the event-log
        /// receiver built below. Like ClearEventReceivers, it stops at the first failed write and
        /// returns its status.
        /// </summary>
        public static TStatus ClearAllReceiversExceptEventLog(string a_servAdr)
        {
            const string notificationObject = "/evox/alarm/nc/";
            const string receiver = "/receivers";
            TStatus recievedStatus = TStatus.FAIL;

            //validation
            if (a_servAdr == null)
            {
                return recievedStatus;
            }

            TSmartValue statusPush = TSmartValueFactory.CreateSmartValue("melremex:notificationClass_v1/receivers/");
            TSmartValue l_processEventSmartValue = TSmartValueFactory.CreateSmartValue("melremex:eventReceiver_v1/");

            // The receiver is active on all seven weekdays from 00:00:00 to 23:59:59, is
            // confirmed, and takes offNormal, fault and normal transitions. It points at the event
            // log's processEvent with process ID 1.
            l_processEventSmartValue.GetSmartValue("processID").SetValue(1);
            TSmartValue weekDaysSV = l_processEventSmartValue.GetSmartValue("weekDays");
            weekDaysSV.GetSmartValue("monday").SetValue(true);
            weekDaysSV.GetSmartValue("tuesday").SetValue(true);
            weekDaysSV.GetSmartValue("wednesday").SetValue(true);
            weekDaysSV.GetSmartValue("thursday").SetValue(true);
            weekDaysSV.GetSmartValue("friday").SetValue(true);
            weekDaysSV.GetSmartValue("saturday").SetValue(true);
            weekDaysSV.GetSmartValue("sunday").SetValue(true);
            l_processEventSmartValue.GetSmartValue("fromTime").SetValue("00:00:00");
            l_processEventSmartValue.GetSmartValue("toTime").SetValue("23:59:59");
            l_processEventSmartValue.GetSmartValue("device").SetValue("/eventLog/eventLog/1/processEvent");
            l_processEventSmartValue.GetSmartValue("confirmed").SetValue(true);
            TSmartValue eventTransitionSV = l_processEventSmartValue.GetSmartValue("eventTransition");
            eventTransitionSV.GetSmartValue("offNormal").SetValue(true);
            eventTransitionSV.GetSmartValue("fault").SetValue(true);
            eventTransitionSV.GetSmartValue("normal").SetValue(true);


            // The single receiver goes at index 0, and the same list object is written to all four
            // classes.
            statusPush.SetSmartValue(0, l_processEventSmartValue);
            for (int counter = 1; counter < 5; counter++)
            {
                try
                {
                    string uri = notificationObject + counter.ToString() + receiver;
                    recievedStatus = WriteController(a_servAdr, uri, statusPush);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    recievedStatus = TStatus.FAIL;
                }

                //If an error occurred while working with an object, stop the process
                if (recievedStatus != TStatus.SUCCESS)
                {
                    break;
                }
            }

            return recievedStatus;
        }

        /// <summary>
        /// Entry point for classes outside, to check if the smart value read has a value.
        /// </summary>
        /// <param name="a_SmartValue">Smart value that was read</param>
        /// <returns>True, if read was successful, and there is some value.</returns>
        public static bool IsValidSmartValue(TSmartValue a_SmartValue)
        {
            // Rejects both error forms: an error object returned in place of a value, and a normal
            // value that carries an Error.
            return (a_SmartValue != null && !(a_SmartValue is TSmartError) && a_SmartValue.Error == null);
        }
        #endregion
    }

}
