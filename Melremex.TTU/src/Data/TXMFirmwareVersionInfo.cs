/*
 * Reports whether an XM expansion module runs the newest firmware, by comparing the version the
 * module reports with the versions listed in the newest .mod package. HasLatestFirmware gets the
 * package path, cached after the first lookup, and unpacks it into a temp folder. It then reads
 * manifest.xml and passes each File entry to CheckVersionMatch, which reads the module's version
 * again through ReadVersionInfo before comparing. XMDeviceNumber must be set first: while it is
 * empty, ReadVersionInfo returns false and no entry can match. Failures give false or null rather
 * than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using OPSupport;
using OPSupport.App;
using Functions;
using Melremex.TTU.TTUFramework.Interface;
using Utilities = Functions.Utilities;


namespace Melremex.TTU.Data
{
    /// <summary>
    /// Contains the information of only latest firmware version available for XM
    /// </summary>
    public class TXMFirmwareVersionInfo : IXMFirmwareVersionInfo, IFirmwareInfo
    {
        /// <summary>
        /// The device supplies the connection address for the controller reads and the parsing of
        /// version numbers from file names.
        /// </summary>
        private IDevice m_myDevice;
        /// <summary>
        /// These three parts are filled only by ReadVersionInfo and stay 0 until a read has
        /// succeeded.
        /// </summary>
        private int m_swMinorVersion;
        private int m_swMajorVersion;
        private int m_swBuildNumber;
        private string m_latestXMFirmwareFileName = string.Empty;
        private string m_deviceNumber = string.Empty;
        /// <summary>
        /// Cached package path; while it is null or empty, each get looks the path up again.
        /// </summary>
        private string m_latestFirmwareFile;
        private XMDeviceTypes m_deviceType;

        /// <summary>
        /// The mapping goes by enum member name, so an XM type with no FirmwareTargetType member of
        /// the same name leaves the TryParse result at the default value.
        /// </summary>
        private static Utilities.FirmwareTargetType ToFirmwareTargetType(XMDeviceTypes a_Type)
        {
            Utilities.FirmwareTargetType result;
            Enum.TryParse(a_Type.ToString(), out result);
            return result;
        }

        public TXMFirmwareVersionInfo(IDevice a_device, XMDeviceTypes a_Type)
        {
            m_myDevice = a_device;
            m_deviceType = a_Type;
        }

        /// <summary>
        /// Read SW version and build for XM devices and update member variables
        /// </summary>
        /// <returns>
        /// True if success
        /// False if failed or exception
        /// </returns>
        private bool ReadVersionInfo()
        {
            //get sw versions
            bool ret = false;

            // Any exception from the controller reads makes the result false.
            try
            {
                if (m_myDevice != null && !string.IsNullOrEmpty(m_deviceNumber))
                {
                    // With device number "101" these read "/evox/imc/devices/101/swRev/" and
                    // "/evox/imc/devices/101/swBuild/" from the device's address.
                    TObjectModel.TObjectMgr.TSmartValue softwareMajorVersion = TControllerInfo.ReadController(m_myDevice.ConnectionInfo.Address, "/evox/imc/devices/" + m_deviceNumber + "/swRev/");
                    TObjectModel.TObjectMgr.TSmartValue softwareBuildNumber = TControllerInfo.ReadController(m_myDevice.ConnectionInfo.Address, "/evox/imc/devices/" + m_deviceNumber + "/swBuild/");

                    // The swRev value reads as major.minor; a value with no minor part leaves
                    // m_swMinorVersion at 0.
                    if ((softwareMajorVersion != null) && TControllerInfo.IsValidSmartValue(softwareMajorVersion))
                    {
                        string[] l_swRev = softwareMajorVersion.GetValue().ToString().Split('.');
                        int.TryParse(l_swRev[0], out m_swMajorVersion);
                        if (l_swRev.Length > 1)
                        {
                            int.TryParse(l_swRev[1], out m_swMinorVersion);
                        }
                        // The result becomes true if either value is valid, so a partial read
                        // still counts as success, and a part that was not read keeps its earlier
                        // value.
                        ret = true;
                    }

                    if ((softwareBuildNumber != null) && TControllerInfo.IsValidSmartValue(softwareBuildNumber))
                    {
                        int.TryParse(softwareBuildNumber.GetValue().ToString(), out m_swBuildNumber);
                        ret = true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return ret;
        }

        public string LatestFirmwareFile
        {
            get
            {
                if (string.IsNullOrEmpty(m_latestFirmwareFile))
                {
                    // The lookup goes by target type, which comes from the XM type given to the
                    // constructor.
                    m_latestFirmwareFile = Utilities.Utilities_Files.GetLatestFirmwareFile(ToFirmwareTargetType(m_deviceType));
                }

                return m_latestFirmwareFile;
            }
        }

        public string XMDeviceNumber
        {
            get { return m_deviceNumber; }
            set { m_deviceNumber = value; }
        }

        /// <summary>
        /// The module's version is read on every call, and the result is false if that read fails
        /// or the file text yields no version.
        /// </summary>
        private bool CheckVersionMatch(string a_odVersionDetails)
        {
            bool returnValue = false;
            if (ReadVersionInfo())
            {
                int file_swMajorVersion = 0;
                int file_swMinorVersion = 0;
                int file_swBuildNumber = 0;

                // The file version comes from the text of the manifest's File element, split into
                // major, minor and build.
                if (Utilities.Utilities_Files.GetVersion(a_odVersionDetails, out file_swMajorVersion, out file_swMinorVersion, out file_swBuildNumber))
                {
                    // The parts are compared in order as one version, so the device is latest when
                    // its version is at or above the file's version.
                    if (Utilities.Utilities_Files.CompareDeviceFileVersion(this.m_swMajorVersion, this.m_swMinorVersion, this.m_swBuildNumber,
                                                                           file_swMajorVersion, file_swMinorVersion, file_swBuildNumber))
                        returnValue = true;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Identifies if the device has the latest firmware
        /// </summary>
        /// <returns>true if the device has the latest firmware, otherwise false</returns>
        public Nullable<bool> HasLatestFirmware()
        {
            // In the shown paths the result is never null: it is false when there is no .mod
            // package, and false on any failure.
            Nullable<bool> ret = false;
            string fileToTransfer = this.LatestFirmwareFile;

            // Only .mod packages are inspected, with the extension matched regardless of case.
            if (!string.IsNullOrEmpty(fileToTransfer) && fileToTransfer.ToLower().EndsWith(".mod"))
            {
                // GetFileFirmwareVersions uses the same temp folder. Deleting it first keeps files
                // from an earlier extraction out of the manifest read.
                string unzipLocation = Path.GetTempPath() + @"TU_Transfer_Files\";

                try
                {
                    //check if the location exists
                    if (Utilities.Utilities_Files.folderExists(unzipLocation))
                    {
                        Utilities.Utilities_Files.deleteFolder(unzipLocation);
                    }

                    Utilities.Utilities_Files.UnZip(fileToTransfer, unzipLocation);
                    string manifestContent = Utilities.Utilities_Files.streamReaderReadFromFile(unzipLocation + "manifest.xml");

                    XmlDocument doc = new XmlDocument();
                    // Clearing the resolver lets the manifest load without fetching any external
                    // resources it refers to.
                    doc.XmlResolver = null;
                    doc.LoadXml(manifestContent);

                    // Only File children of the root's Operations element are selected, so the
                    // switch below sees only "File" names.
                    XmlNodeList ls = doc.DocumentElement.SelectNodes("Operations/*[self::File]");
                    foreach (XmlNode node in ls)
                    {
                        string nodeName = node.Name; //File

                        switch (nodeName)
                        {
                            case "File":
                                // Each File entry overwrites the result, so only the last entry
                                // decides it. For example, if the first entry matches and the
                                // second does not, the result is false.
                                ret = CheckVersionMatch(node.InnerXml);
                                break;
                        }
                    }
                }
                catch (System.Xml.XmlException)
                {
                    // XML, IO and all other failures during unpacking or parsing all return false.
                    return false;
                }
                catch (System.IO.IOException)
                {
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns dictionary of file and its firmware version contained in the section
        /// </summary>
        /// <param name="a_fileName">
        /// full file path or file name on the installed location if no path given
        /// </param>
        /// <returns>Null for failed in reading file</returns>
        public Dictionary<string, string> GetFileFirmwareVersions(string a_fileName)
        {
            // A name that is empty or not a .mod gives an empty dictionary, while a failure while
            // reading the package gives null.
            Dictionary<string, string> ret = new Dictionary<string, string>();

            if (!string.IsNullOrEmpty(a_fileName) && a_fileName.ToLower().EndsWith(".mod"))
            {
                string unzipLocation = Path.GetTempPath() + @"TU_Transfer_Files\";

                try
                {
                    //check if the location exists
                    if (Utilities.Utilities_Files.folderExists(unzipLocation))
                    {
                        Utilities.Utilities_Files.deleteFolder(unzipLocation);
                    }

                    Utilities.Utilities_Files.UnZip(a_fileName, unzipLocation);
                    string manifestContent = Utilities.Utilities_Files.streamReaderReadFromFile(unzipLocation + "manifest.xml");
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(manifestContent);

                    XmlNodeList ls = doc.DocumentElement.SelectNodes("Operations/*[self::File]");
                    foreach (XmlNode node in ls)
                    {
                        string nodeName = node.Name; //File

                        switch (nodeName)
                        {
                            case "File":
                                // To be sure... Only add the first occurance of a given file name in the comparison dictionary.
                                if (!ret.ContainsKey(node.Attributes["name"].Value))
                                {
                                    // The value is the device's version string taken from the File
                                    // element's text.
                                    ret.Add(node.Attributes["name"].Value, m_myDevice.GetVersionNumbersFromFileName(node.InnerXml));
                                }
                                break;
                        }
                    }
                }
                catch (System.Xml.XmlException)
                {
                    return null;
                }
                catch (System.IO.IOException)
                {
                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
            }

            return ret;
        }

        public Dictionary<string, string> LatestFileFirmwareVersions()
        {
            // This is the same as calling GetFileFirmwareVersions with the cached newest package
            // path.
            return GetFileFirmwareVersions(LatestFirmwareFile);
        }

        public Dictionary<string, string> CurrentDeviceFirmwareVersions()
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();
            // The key is built from the XM type name, for example "Xm70 Firmware", with a value
            // such as "2.5.31" taken from the last successful read, or "0.0.0" before any read has
            // succeeded.
            ret.Add(m_deviceType + " Firmware", m_swMajorVersion + "." + m_swMinorVersion + "." + m_swBuildNumber);
            return ret;
        }
    }
}
