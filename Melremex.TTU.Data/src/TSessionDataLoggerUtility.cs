/*
 * Builds and checks the file paths used for session data logging, all rooted in a fixed folder
 * under the user's documents directory and split into subfolders by DeviceType. A per-device
 * config file in a Current subfolder is named after the hardware serial number and holds two
 * lines, TemplateFilename and HardwareSerialNumber. CreateConfigLog writes this file;
 * GetTemplateFileName and IsSessionLogExists read it back and accept it only when the stored
 * serial matches the device's. Several helpers create missing folders, so even calls that look
 * read-only can touch the disk.
 */
namespace Melremex.TTU.Data
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using Functions.Utilities;

    public static class TSessionDataLoggerUtility
    {
        /// <summary>
        /// Computed once when the class is first used. Every path below starts with it, and a
        /// stored template name that contains it is treated as already complete.
        /// </summary>
        public static readonly string DATALOG_FOLDER = string.Concat(Utilities_Directory.MyDocumentFolderPath, @"\Tracer TU\Data Logs");

        /// <summary>
        /// Returns an empty string unless the config file exists, holds both a template name and a
        /// serial, and the serial equals the device's; otherwise the result depends on
        /// SessionDataLogger.AutoName.
        /// </summary>
        public static string GetTemplateFileName(IDevice aDevice)
        {
            if (aDevice == null)
            {
                throw new ArgumentNullException("aDevice");
            }

            string fileName = string.Empty;

            string configFolder = string.Empty;
            // GetConfigFolder calls createFolder when the folder is absent, so this test normally
            // passes.
            if (Utilities_Files.folderExists(GetConfigFolder(aDevice)))
            {
                configFolder = GetConfigFileName(aDevice);
            }

            if (string.IsNullOrEmpty(configFolder) == false && Utilities_Files.fileExists(configFolder))
            {
                string templateFileName = string.Empty;
                string hardwareSN = string.Empty;
                // Reads the whole file; a later matching line overwrites the value from an earlier
                // one.
                string[] FileArray = Utilities_Files.getStringArrayFromTextFile(configFolder);
                foreach (string line in FileArray)
                {
                    // Matching is by substring, so this branch wins for a line holding both keys.
                    // Removing "TemplateFilename =" and trimming turns "TemplateFilename = a.tpl"
                    // into "a.tpl".
                    if (line.Contains("TemplateFilename"))
                    {
                        templateFileName = line.Replace("TemplateFilename =", string.Empty).Trim();
                    }
                    else if (line.Contains("HardwareSerialNumber"))
                    {
                        hardwareSN = line.Replace("HardwareSerialNumber =", string.Empty).Trim();
                    }
                }

                if (string.IsNullOrEmpty(templateFileName) == false && string.IsNullOrEmpty(hardwareSN) == false)
                {
                    // Compares with the serial's string form, the same value CreateConfigLog
                    // writes; a config naming another serial yields an empty result.
                    if (hardwareSN.Equals(aDevice.About.HardwareSerialNumber.Value.ToString()))
                    {
                        if (aDevice.SessionDataLogger.AutoName)
                        {
                            // Example: a stored "a.tpl" with DeviceType X becomes "<data log
                            // folder>\X\a.tpl". A stored full path under the data log folder is
                            // kept as is.
                            fileName = templateFileName.Contains(DATALOG_FOLDER) ? templateFileName : string.Format(@"{0}\{1}\{2}", DATALOG_FOLDER, aDevice.DeviceType, templateFileName);
                        }
                        else
                        {
                            // Ignores the stored name and derives one from the current log name,
                            // so "Session_Data_AHU1.csv" becomes "Session_Template_AHU1.tpl" in
                            // the same folder. A name without those parts passes through
                            // unchanged.
                            fileName = aDevice.SessionDataLogger.DataLogName.Replace("Session_Data", "Session_Template").Replace(".csv", ".tpl");
                        }
                    }
                }
            }

            return fileName;
        }

        /// <summary>
        /// Returns true only when the config matches the device and the resolved template file is
        /// present. Unlike GetTemplateFileName, it ignores AutoName and always resolves the stored
        /// name.
        /// </summary>
        public static bool IsSessionLogExists(IDevice aDevice)
        {
            if (aDevice == null)
            {
                throw new ArgumentNullException("aDevice");
            }

            bool isFileAvail = false;

            if (Utilities_Files.folderExists(GetConfigFolder(aDevice)))
            {
                string configFile = GetConfigFileName(aDevice);
                if (Utilities_Files.fileExists(configFile))
                {
                    string[] FileArray = Utilities_Files.getStringArrayFromTextFile(configFile);
                    string templateFilename = string.Empty;
                    bool isFilenameMatches = false;

                    // Read the filename information and check the file exists.
                    foreach (string line in FileArray)
                    {
                        if (line.Contains("TemplateFilename"))
                        {
                            templateFilename = line.Replace("TemplateFilename =", string.Empty).Trim();
                        }

                        // Tested independently of the check above. Once any serial line matches,
                        // the flag stays set.
                        if (line.Contains("HardwareSerialNumber"))
                        {
                            if (line.Replace("HardwareSerialNumber =", string.Empty).Trim().Equals(aDevice.About.HardwareSerialNumber.Value.ToString()))
                            {
                                isFilenameMatches = true;
                            }
                        }
                    }

                    if (isFilenameMatches && string.IsNullOrEmpty(templateFilename) == false)
                    {
                        // The stored name is prefixed with the device-type folder here unless it
                        // already holds the full data log path, as in GetTemplateFileName.
                        templateFilename = templateFilename.Contains(DATALOG_FOLDER) ? templateFilename : String.Format(@"{0}\{1}\{2}", DATALOG_FOLDER, aDevice.DeviceType, templateFilename);
                        // The result depends on the template file itself, not just on its entry in
                        // the config.
                        isFileAvail = Utilities_Files.fileExists(templateFilename);
                    }
                }
            }

            return isFileAvail;
        }

        /// <summary>
        /// Writes the two-line config read by GetTemplateFileName and IsSessionLogExists, replacing
        /// any earlier one for the same serial. Any failure after the argument check returns false
        /// instead of throwing.
        /// </summary>
        public static bool CreateConfigLog(string aTemplateFileName, IDevice aDevice)
        {
            bool isCreated = false;
            // An empty name is also rejected with ArgumentNullException, not only null.
            if (string.IsNullOrEmpty(aTemplateFileName))
            {
                throw new ArgumentNullException("aTemplateFileName");
            }

            // A null aDevice or any file error ends up in the catch below and is reported as
            // false.
            try
            {
                StringBuilder filecontentBuilder = new StringBuilder(string.Empty);
                filecontentBuilder.Append("TemplateFilename = " + aTemplateFileName + Environment.NewLine);
                // No newline follows the serial, so the file holds exactly two lines, e.g.
                // "TemplateFilename = a.tpl" and "HardwareSerialNumber = 123".
                filecontentBuilder.Append("HardwareSerialNumber = " + aDevice.About.HardwareSerialNumber.Value);

                // To retrieve the Hardware name we need device info.
                string folderPath = GetConfigFolder(aDevice);
                if (!Utilities_Files.folderExists(folderPath))
                {
                    Utilities_Files.createFolder(folderPath);
                }

                string dataLogName = GetConfigFileName(aDevice);
                // Deleting first makes the append below start a fresh file. Otherwise a second
                // pair of lines would be added, and the readers keep the last template name they
                // see.
                if (Utilities_Files.fileExists(dataLogName))
                {
                    Utilities_Files.deleteFile(dataLogName, false);
                }

                Utilities_Files.appendTextToFile(dataLogName, filecontentBuilder.ToString());

                // Reached only when every step above completed without throwing.
                isCreated = true;
            }
            catch (Exception)
            {
            }

            return isCreated;
        }

        /// <summary>
        /// Builds "&lt;data log
        /// folder&gt;\&lt;DeviceType&gt;\Session_Data_&lt;BacnetName&gt;_MMddyyyy_HHmm.csv" from
        /// local time; at 14:05 the last part is "1405". Two calls in the same minute give the same
        /// name, and the folder is not created here.
        /// </summary>
        public static string GenerateCSVFileName(IDevice aDevice)
        {
            return string.Format(@"{0}\{1}\Session_Data_{2}_{3:MM}{3:dd}{3:yyyy}_{3:HH}{3:mm}.csv", DATALOG_FOLDER, aDevice.DeviceType, aDevice.BacnetName, DateTime.Now);
        }

        /// <summary>
        /// Creates the root data log folder if missing before returning its path.
        /// </summary>
        public static string GetDatalogFolderPath()
        {
            if (Utilities_Files.folderExists(DATALOG_FOLDER) == false)
            {
                Utilities_Files.createFolder(DATALOG_FOLDER);
            }
            return DATALOG_FOLDER;
        }

        /// <summary>
        /// A null device is allowed and yields the shared Graph Templates folder; otherwise the
        /// path is a per-DeviceType subfolder beneath it.
        /// </summary>
        public static string GetGraphTemplateFolder(IDevice aDevice)
        {
            string graphTemplateFolder = (aDevice != null) ? string.Format(@"{0}\{1}\{2}", DATALOG_FOLDER, "Graph Templates", aDevice.DeviceType) : string.Format(@"{0}\{1}", DATALOG_FOLDER, "Graph Templates");
            if (Utilities_Files.fileExists(graphTemplateFolder) == false)
            {
                Utilities_Files.createFolder(graphTemplateFolder);
            }

            return graphTemplateFolder;
        }

        /// <summary>
        /// Example: "Fan.XML" qualifies because the extension is lower-cased before comparison,
        /// giving an item named "Fan" with the folder path. Other files are skipped, so a folder
        /// without XML files yields an empty list.
        /// </summary>
        public static List<object> GetGraphTemplates(IDevice aDevice)
        {
            List<object> graphTemplates = new List<object>();
            string graphTemplateFolder = GetGraphTemplateFolder(aDevice);
            string[] files = Utilities_Files.getFileNamesInDirectory(graphTemplateFolder);
            foreach (string file in files)
            {
                if (Path.HasExtension(file) && Path.GetExtension(file).ToLower() == ".xml")
                {
                    graphTemplates.Add(new Utilities_ObixRangeItem(Path.GetFileNameWithoutExtension(file), graphTemplateFolder));
                }
            }

            return graphTemplates;
        }

        #region private method
        /// <summary>
        /// Example: serial 123 with DeviceType X gives "&lt;data log folder&gt;\X\Current\123.log".
        /// Creating the folder happens as a side effect of GetConfigFolder.
        /// </summary>
        private static string GetConfigFileName(IDevice aDevice)
        {
            return GetConfigFolder(aDevice) + @"\" + aDevice.About.HardwareSerialNumber.Value + ".log";
        }

        /// <summary>
        /// Creates the folder on first use, which is why callers that only test for it afterwards
        /// find it present.
        /// </summary>
        private static string GetConfigFolder(IDevice aDevice)
        {
            string configFolder = string.Format(@"{0}\{1}\Current", DATALOG_FOLDER, aDevice.DeviceType);
            if (Utilities_Files.folderExists(configFolder) == false)
            {
                Utilities_Files.createFolder(configFolder);
            }

            return configFolder;
        }
        #endregion private method
    }
}
