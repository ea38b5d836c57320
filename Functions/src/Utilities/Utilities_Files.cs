using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

using System.Xml;
using System.Xml.Serialization;
using System.Data;
using SkinControls;
using ZipUtilities;

namespace Functions.Utilities {
    /// <summary>
    /// Summary description for Utilities_Files.
    /// </summary>
    public static class Utilities_Files {

        /// <summary>
        /// Finds the first "-v" (any case, through IgnoreCase) followed by one to three
        /// dot-separated numbers. Group 1 is the "-v" inside the lookbehind, so the match text
        /// holds only digits, and groups 2, 3 and 4 hold the first, second and third numbers. In
        /// "Aot_4.10.0300-v2.2.20.mod" they are 2, 2 and 20, and the earlier "4.10.0300" is skipped
        /// because no "-v" precedes it.
        /// </summary>
        private static string m_VersionPattern = @"(?<=(-v))(\d+)(?:\.(\d+))?(?:\.(\d+))?";
        /// <summary>
        /// Built once and shared by GetLatestFirmwareFile(string) and GetVersion. It is matched
        /// against the whole path string, so a "-v" in a folder name earlier in the path is found
        /// before one in the file name.
        /// </summary>
        private static Regex m_Regex = new Regex(m_VersionPattern, RegexOptions.IgnoreCase);
        
        /// <summary>
        /// Starts with a backslash because it is appended directly after the Personal folder path,
        /// which has no trailing separator, in GetLatestFirmwareFile(FirmwareTargetType) and
        /// GetDefaultFirmwareLocation.
        /// </summary>
        private static string FirmwareRelativePath = @"\Tracer TU\Firmware";
        /// <summary>
        /// Maps each firmware target to the subfolder searched under FirmwareRelativePath and to
        /// the prefix its .mod file names must start with. A target missing from this table makes
        /// GetLatestFirmwareFile(FirmwareTargetType) return "". In every entry the folder and the
        /// prefix are equal; WTU, for example, uses "TU Adapter" for both.
        /// </summary>
        private static Dictionary<FirmwareTargetType, FirmwareModFileInfo> m_FirmwareModFileInfoDictionary = new Dictionary<FirmwareTargetType,FirmwareModFileInfo>()
                                                                                                        {
                                                                                                        { FirmwareTargetType.BCI_C, new FirmwareModFileInfo(){ FolderName="BCI-C", ModFilePrefix="BCI-C" }}, 
                                                                                                        { FirmwareTargetType.BCI_I, new FirmwareModFileInfo(){ FolderName="BCI-I", ModFilePrefix="BCI-I" }}, 
                                                                                                        { FirmwareTargetType.BCI_R, new FirmwareModFileInfo(){ FolderName="BCI-R", ModFilePrefix="BCI-R" }}, 
                                                                                                        { FirmwareTargetType.UC400, new FirmwareModFileInfo(){ FolderName="UC400", ModFilePrefix="UC400" }}, 
                                                                                                        { FirmwareTargetType.UC600, new FirmwareModFileInfo(){ FolderName="UC600", ModFilePrefix="UC600" }},
                                                                                                        { FirmwareTargetType.SC, new FirmwareModFileInfo(){ FolderName="SC", ModFilePrefix="SC" }},
                                                                                                        { FirmwareTargetType.TD7, new FirmwareModFileInfo(){ FolderName="TD7", ModFilePrefix="TD7" }},
                                                                                                        { FirmwareTargetType.TD12, new FirmwareModFileInfo(){ FolderName="TD12", ModFilePrefix="TD12" }},
                                                                                                        { FirmwareTargetType.WCI, new FirmwareModFileInfo(){ FolderName="WCI", ModFilePrefix="WCI" }},
                                                                                                        { FirmwareTargetType.WTU, new FirmwareModFileInfo(){ FolderName="TU Adapter", ModFilePrefix="TU Adapter" }},
                                                                                                        { FirmwareTargetType.XM30, new FirmwareModFileInfo(){ FolderName="XM30", ModFilePrefix="XM30" }},
                                                                                                        { FirmwareTargetType.XM32, new FirmwareModFileInfo(){ FolderName="XM32", ModFilePrefix="XM32" }},
                                                                                                        { FirmwareTargetType.XM70, new FirmwareModFileInfo(){ FolderName="XM70", ModFilePrefix="XM70" }}
                                                                                                        };

        /// <summary>
        /// Pairs a firmware folder name with the prefix used to build the "prefix*.mod" search
        /// pattern.
        /// </summary>
        public class FirmwareModFileInfo
        {
            public string FolderName{get;set;}
            public string ModFilePrefix{get;set;}
        }

        /// <summary>
        /// Replaces each of the nine characters Windows forbids in file names, so "a:b?.txt" with
        /// '_' gives "a_b_.txt". Because slashes are replaced too, a full path passed in comes back
        /// as one flat name. A null name throws NullReferenceException.
        /// </summary>
        public static string ReplaceIllegalCharacters(string a_FileName, char a_ReplaceWithChar)
        {
            char[] illegal = {'\\', '/', ':', '*', '?', '"', '<', '>', '|'};

            String text = a_FileName;
            foreach (Char c in illegal)
            {
                text = text.Replace(c, a_ReplaceWithChar);
            }

            return text;
        }

        /// <summary>
        /// Creates the destination folder first because File.Move fails when the target directory
        /// is missing. Any failure, such as a missing source or an existing destination file, is
        /// only written to the console, and the file stays where it was.
        /// </summary>
        public static void renameFile(String oldfolderfilenameandpath, String newfolderfilenameandpath)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(newfolderfilenameandpath);
                if (!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }
                File.Move(oldfolderfilenameandpath, newfolderfilenameandpath);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public static Boolean fileExists(String filenameandpath)
        {
            Boolean tmp = false;
            try
            {
                tmp = File.Exists(filenameandpath);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return tmp;
        }

        /// <summary>
        /// A file counts as in use when it cannot be opened for reading with FileShare.None, that
        /// is, when another handle holds it. Every exception yields true, so a missing file or
        /// denied access also reports true. The using block closes the stream at once, so a false
        /// result leaves no lock behind.
        /// </summary>
        public static bool CheckIfFileIsBeingUsed(string fileName)
        {
            try
            {
                using (FileStream file = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    // Nothing to do here... This opens the file in exclusive mode
                }
            }
            catch (IOException ie)
            {
                Console.WriteLine(ie.Message);
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Scans a key=value text file and returns the value from the first line whose key equals
        /// key exactly, case-sensitive, or "" when none matches or the file cannot be read. Lines
        /// are trimmed only at their ends, so "Port=4" matches key "Port" but "Port = 4" does not.
        /// A line such as "a=b=c" splits into three parts and is skipped.
        /// </summary>
        public static String getPreferenceValue(String prefFileAndPath, String key)
        {
            String tmp = "";
            StreamReader file = null;
            try
            {
                using (file = new StreamReader(prefFileAndPath))
                {
                    String line;
                    while ((line = file.ReadLine()) != null)
                    {
                        line = line.Trim();
                        String[] pref = line.Split('=');
                        if (pref.Length == 2)
                        {
                            if (pref[0].Equals(key))
                            {
                                tmp = pref[1];
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("The file could not be read:");
                Console.WriteLine(e.Message);
            }

            if (file != null)
                file.Close();

            return tmp;
        }

        /// <summary>
        /// Replaces textsToChange[i] with newTexts[i] in order, so a later pair also acts on text
        /// an earlier pair inserted. Matching goes through ReplaceString and so ignores case. If
        /// newTexts is shorter than textsToChange, the index error lands in the catch before
        /// anything is written, and the file stays unchanged. Otherwise the whole file is rewritten
        /// without an overwrite prompt.
        /// </summary>
        public static void replaceMultipleTextInTextFile(string filenameandpath, string[] textsToChange, string[] newTexts)
        {
            if (textsToChange == null) return;
            if (newTexts == null) return;
            try
            {
                // On a read failure streamReaderReadFromFile shows its own message box and returns
                // "", which the length check below turns into an early return.
                string fileText = streamReaderReadFromFile(filenameandpath);
                if (fileText == null || fileText.Length <= 0 || textsToChange == null || textsToChange.Length == 0 ||
                    newTexts == null || newTexts.Length == 0) return;

                for (int i = 0; i < textsToChange.Length; i++)
                {
                    fileText = ReplaceString(fileText, textsToChange[i], newTexts[i]);
                }
                streamWriterCreateFile(filenameandpath, fileText, false);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// FileInfo.Length throws for a missing or unreadable file, and the catch then leaves tmp
        /// at 0. A result of 0 therefore does not tell an empty file from a missing one.
        /// </summary>
        public static long sizeOfFile(String filenameandpath)
        {
            long tmp = 0;
            try
            {
                FileInfo loader = new FileInfo(filenameandpath);
                tmp = loader.Length;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return tmp;
        }

        /// <summary>
        /// Sums sizeOfFile over the list, so missing files add 0. A null list throws from the
        /// foreach because nothing here catches it.
        /// </summary>
        public static long sizeOfFiles(List<String> listofFiles)
        {
            long sizeOfFiles = 0;

            foreach (String file in listofFiles)
            {
                sizeOfFiles += sizeOfFile(file);
            }

            return sizeOfFiles;
        }

        /// <summary>
        /// Returns the part after the last directory separator, so "C:\fw\a.mod" gives "a.mod". A
        /// failure yields "" rather than an exception.
        /// </summary>
        public static String getFileNameFromPath(String myFileNamePath)
        {
            String myFineName = "";
            try
            {
                myFineName = Path.GetFileName(myFileNamePath);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return myFineName;
        }
        
        /// <summary>
        /// Searches the Personal folder's Tracer TU\Firmware\&lt;a_deviceType&gt;\ folder and all
        /// its subfolders for any .mod file. It returns the full path of the file with the highest
        /// "-v" version, or "" when the folder is missing, no name matches the regex or any
        /// exception occurs. The version is parsed inline here, by the same rules GetVersion uses.
        /// </summary>
        public static string GetLatestFirmwareFile(string a_deviceType)
        {
            String latestModFile = string.Empty;

            try
            {
                // Starting at -1 lets the first matching file win, since a parsed part is never
                // below 0.
                int latestMajorVersion = -1;
                int latestMinorVersion = -1;
                int latestBuildVersion = -1;
                int linkMajorVersion = 0;
                int linkMinorVersion = 0;
                int linkBuildVersion = 0;

                // Get version from file name
                String folderName = String.Format("{0}\\Tracer TU\\Firmware\\{1}\\", Environment.GetFolderPath(Environment.SpecialFolder.Personal), a_deviceType);

                if (Directory.Exists(folderName))
                {
                    String[] linkModFiles = Directory.GetFiles(folderName, @"*.mod", SearchOption.AllDirectories);
                    foreach (string linkModFile in linkModFiles)
                    {
                        Match match = m_Regex.Match(linkModFile);
                        // Reset for each file so that a name with fewer numbers never keeps parts
                        // from the previous file.
                        linkMajorVersion = 0;
                        linkMinorVersion = 0;
                        linkBuildVersion = 0;

                        if (match.Success)
                        {
                            // 3 subgroups:
                            // 1. The "-v" lookbehind
                            // 2. Major version (Required)
                            // 3. Minor version (Use ?)
                            // 4. Build/Release version (Use ?)
                            //
                            // Aot_4.10.0300-v2.2.20.mod Major.Minor.Release
                            // AOT-4.10.0340-v4.mod -> Build
                            //
                            string releasesString = match.Groups[4].ToString();
                            string minorVersionString = match.Groups[3].ToString();
                            string majorVersionString = match.Groups[2].ToString();

                            // Processing of Release string
                            // A linear if -> if -> else is more efficient than doing a switch() here
                            if (!String.IsNullOrEmpty(releasesString))
                            {
                                // Three numbers fill major, minor and build: "-v2.2.20" gives
                                // 2.2.20.
                                int.TryParse(releasesString, out linkBuildVersion);
                                int.TryParse(minorVersionString, out linkMinorVersion);
                                int.TryParse(majorVersionString, out linkMajorVersion);
                            }
                            else if (!string.IsNullOrEmpty(minorVersionString))
                            {
                                // Two numbers fill minor and build, and major stays 0: "-v3.5"
                                // gives 0.3.5.
                                int.TryParse(minorVersionString, out linkBuildVersion);
                                int.TryParse(majorVersionString, out linkMinorVersion);
                            }
                            else
                            {
                                // One number fills build only: "-v4" gives 0.0.4.
                                int.TryParse(majorVersionString, out linkBuildVersion);
                            }

                            // Determine if this is the greatest version thus far
                            bool isGreaterVersion = false;
                            // Compares major, then minor, then build. Only a strictly greater
                            // version replaces the current best, so among files with equal
                            // versions the first one returned by Directory.GetFiles is kept. For
                            // example, candidate 0.0.4 loses to a best of 2.2.20 at major, because
                            // 0 < 2.
                            if (linkMajorVersion > latestMajorVersion)
                            {
                                isGreaterVersion = true;
                            }
                            else if (linkMajorVersion == latestMajorVersion)
                            {
                                if (linkMinorVersion > latestMinorVersion)
                                {
                                    isGreaterVersion = true;
                                }
                                else if (linkMinorVersion == latestMinorVersion)
                                {
                                    if (linkBuildVersion > latestBuildVersion)
                                    {
                                        isGreaterVersion = true;
                                    }
                                }
                            }
                            if (isGreaterVersion)
                            {
                                latestMajorVersion = linkMajorVersion;
                                latestMinorVersion = linkMinorVersion;
                                latestBuildVersion = linkBuildVersion;

                                latestModFile = linkModFile;
                            }
                        }    
                    }
                }
            }
            catch (IOException)
            {
                // Any failure, even part way through the scan, discards the best file found so far
                // and returns "".
                return String.Empty;
            }
            catch (Exception)
            {
                return String.Empty; 
            }

            return latestModFile;
        }
              
        /// <summary>
        /// Runs the same search as the string overload, but the folder and a name prefix come from
        /// m_FirmwareModFileInfoDictionary. Only files named "&lt;prefix&gt;*.mod" are considered,
        /// such as "UC600*.mod" for UC600, and versions are read through GetVersion. Returns "" for
        /// an unmapped target, a missing folder, no versioned file or any exception.
        /// </summary>
        public static string GetLatestFirmwareFile(FirmwareTargetType a_TargetType)
        {
            String latestModFile = string.Empty;

            try
            {
                FirmwareModFileInfo fileInfo = null;
                if(m_FirmwareModFileInfoDictionary != null &&
                    m_FirmwareModFileInfoDictionary.TryGetValue(a_TargetType, out fileInfo))
                {
                    // Get version from file name
                    string deviceSubFolderName = fileInfo.FolderName;
                    // Builds the Personal folder path + "\Tracer TU\Firmware" + "\<folder>\",
                    // which is the GetDefaultFirmwareLocation result plus the device subfolder.
                    string destPath = string.Format(@"{0}{1}\{2}\",Environment.GetFolderPath(Environment.SpecialFolder.Personal), FirmwareRelativePath, deviceSubFolderName);

                    if (Directory.Exists(destPath))
                    {
                        int latestMajorVersion = -1;
                        int latestMinorVersion = -1;
                        int latestBuildVersion = -1;
                        int linkMajorVersion = 0;
                        int linkMinorVersion = 0;
                        int linkBuildVersion = 0;

                        string modFilePrefix = fileInfo.ModFilePrefix;
                        string modFileFilterString = string.Format("{0}{1}",modFilePrefix, "*.mod");
                        // Subfolders are searched too, so a matching file nested deeper competes
                        // with the top-level ones.
                        string[] linkModFiles = Directory.GetFiles(destPath, modFileFilterString, SearchOption.AllDirectories);
                        foreach (string linkModFile in linkModFiles)
                        {
                            // Files without a "-v" version are skipped. GetVersion overwrites all
                            // three out values on every call, so no reset is needed here.
                            if (GetVersion(linkModFile,out linkMajorVersion, out linkMinorVersion, out linkBuildVersion))
                            {
                                // Determine if this is the greatest version thus far
                                bool isGreaterVersion = false;
                                // Uses the same strict major, minor, build ordering as the other
                                // overload, so ties keep the earlier file.
                                if (linkMajorVersion > latestMajorVersion)
                                {
                                    isGreaterVersion = true;
                                }
                                else if (linkMajorVersion == latestMajorVersion)
                                {
                                    if (linkMinorVersion > latestMinorVersion)
                                    {
                                        isGreaterVersion = true;
                                    }
                                    else if (linkMinorVersion == latestMinorVersion)
                                    {
                                        if (linkBuildVersion > latestBuildVersion)
                                        {
                                            isGreaterVersion = true;
                                        }
                                    }
                                }
                                if (isGreaterVersion)
                                {
                                    latestMajorVersion = linkMajorVersion;
                                    latestMinorVersion = linkMinorVersion;
                                    latestBuildVersion = linkBuildVersion;

                                    latestModFile = linkModFile;
                                }

                            }
                        }

                    }
                }

            }
            catch (IOException)
            {
                return String.Empty;
            }
            catch (Exception)
            {
                return String.Empty;
            }

            return latestModFile;
        }

        /// <summary>
        /// Parses the first "-v" version in a_VersionString and returns whether one was found; all
        /// three outputs are 0 when none is. The numbers fill the parts from the build end, so a
        /// single number sets only the build part.
        /// </summary>
        public static Boolean GetVersion(string a_VersionString, out int a_MajorVersion, out int a_MinorVersion, out int a_BuildVersion)
        {
            a_MajorVersion = 0;
            a_MinorVersion = 0;
            a_BuildVersion = 0;

            Boolean matchSuccess = false;
            Match versionMatch = m_Regex.Match(a_VersionString);
            // The assignment inside the condition keeps the match result for the return value.
            if(matchSuccess = versionMatch.Success)
            {
                // 3 subgroups:
                // 1. The "-v" lookbehind
                // 2. Major version (Required)
                // 3. Minor version (Use ?)
                // 4. Build/Release version (Use ?)
                //
                // Aot_4.10.0300-v2.2.20.mod Major.Minor.Release
                // AOT-4.10.0340-v4.mod -> Build
                //
                string releasesString = versionMatch.Groups[4].ToString();
                string minorVersionString = versionMatch.Groups[3].ToString();
                string majorVersionString = versionMatch.Groups[2].ToString();
                
                // Processing of Release string
                // A linear if -> if -> else is more efficient than doing a switch() here
                if (!String.IsNullOrEmpty(releasesString))
                {
                    // For "-v2.2.20" this sets major 2, minor 2 and build 20.
                    int.TryParse(releasesString, out a_BuildVersion);
                    int.TryParse(minorVersionString, out a_MinorVersion);
                    int.TryParse(majorVersionString, out a_MajorVersion);
                }
                else if (!string.IsNullOrEmpty(minorVersionString))
                {
                    // For "-v3.5" the first number becomes minor and the second build, giving
                    // 0.3.5.
                    int.TryParse(minorVersionString, out a_BuildVersion);
                    int.TryParse(majorVersionString, out a_MinorVersion);
                }
                else
                {
                    // For "-v4" this sets build 4 and leaves major and minor at 0. A number too
                    // large for int fails TryParse, which leaves 0.
                    int.TryParse(majorVersionString, out a_BuildVersion);
                }
	        }

            return matchSuccess;
        }

        /// <summary>
        /// Returns the directory part of the path, so "C:\fw\a.mod" gives "C:\fw". A failure gives
        /// "", but Path.GetDirectoryName itself returns null for a root path such as "C:\".
        /// </summary>
        public static String getFileNameDirectoryFromPath(String myFileNamePath)
        {
            String myFineName = "";
            try
            {
                myFineName = Path.GetDirectoryName(myFileNamePath);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return myFineName;
        }

        /// <summary>
        /// Only reads the lines and never splits them on commas. Unlike most helpers here it
        /// catches nothing, so a missing file throws to the caller.
        /// </summary>
        public static String[] getCsvTextFromFile(String txtFileName)
        {
            String[] csvLines = File.ReadAllLines(txtFileName);

            return csvLines;
        }

        /// <summary>
        /// Reads one character at a time through File.OpenText's UTF-8 reader until Read returns
        /// -1. On failure it returns whatever was read so far, and the finally block closes the
        /// reader either way.
        /// </summary>
        public static String getTextFromTextFile(String txtFileName)
        {
            StringBuilder tmp = new StringBuilder("");

            StreamReader myText = null;

            try
            {
                myText = File.OpenText(txtFileName);

                int _byte;
                while ((_byte = myText.Read()) != -1)
                {
                    tmp.Append(Convert.ToChar(_byte));
                }


            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                if (myText != null)
                    myText.Close();
            }

            return tmp.ToString();
        }

        public static Boolean folderExists(String foldernameandpath)
        {
            Boolean tmp = false;
            try
            {
                tmp = Directory.Exists(foldernameandpath);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return tmp;
        }

        /// <summary>
        /// Directory.CreateDirectory also creates any missing parent folders.
        /// </summary>
        public static void createFolder(String foldernameandpath)
        {
            try
            {
                if (!Directory.Exists(foldernameandpath))
                    Directory.CreateDirectory(foldernameandpath);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Clears the read-only flag only on files directly in src. GetFiles searches the top level
        /// only, so files in subfolders are left untouched.
        /// </summary>
        public static void setFileAttributesInDirectoryToRW(string src)
        {
            try
            {
                DirectoryInfo dst = new DirectoryInfo(src);
                FileInfo[] list = dst.GetFiles("*.*");

                foreach (FileInfo info in list)
                {
                    if (info.IsReadOnly)
                        info.IsReadOnly = false;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }


        /// <summary>
        /// Empties the folder but keeps the folder itself: subfolders go through deleteFolder,
        /// which deletes recursively, and files go through deleteFile without a prompt. A missing
        /// folder does nothing.
        /// </summary>
        public static void deleteAllItemsInfolder(string foldernameandpath)
        {
            try
            {
                if (Directory.Exists(foldernameandpath))
                {
                    String[] entries = Directory.GetFileSystemEntries(foldernameandpath);
                    foreach (String entry in entries)
                    {
                        if (Directory.Exists(entry))
                            deleteFolder(entry);
                        else
                            deleteFile(entry, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Returns true only when a whole trimmed, non-blank line of the file equals text exactly,
        /// case included; a substring of a line does not count. getStringArrayFromTextFile returns
        /// null for a missing or blank file, and that case also ends as false through the catch.
        /// </summary>
        public static Boolean doesTextExistInTextFile(String txtFileName, String text)
        {
            try
            {
                String[] lines = getStringArrayFromTextFile(txtFileName);
                if (lines.Length == 0)
                    return false;

                ArrayList array = Functions.Utilities.Utilities_Collectors.createStringArrayList(lines);
                if (array == null || array.Count <= 0) return false;

                if (array.Contains(text))
                    return true;

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return false;
        }


        /// <summary>
        /// Recursively copies every file and subfolder of src into dst, creating folders as needed
        /// and overwriting existing files. Files already in dst that are absent from src stay. Each
        /// recursive call has its own catch, so an error stops only the folder level where it
        /// happens and leaves a partial copy.
        /// </summary>
        public static void copyDirectory(String src, String dst)
        {
            if (dst == null) return;

            try
            {
                // Makes sure dst ends with a separator so that file names can be appended by plain
                // concatenation below. An empty dst fails here, and the catch absorbs it.
                if (dst[dst.Length - 1] != Path.DirectorySeparatorChar)
                    dst += Path.DirectorySeparatorChar;

                if (!Directory.Exists(dst)) Directory.CreateDirectory(dst);

                String[] fileEntries = Directory.GetFileSystemEntries(src);
                foreach (String file in fileEntries)
                {
                    if (Directory.Exists(file))
                        copyDirectory(file, dst + Path.GetFileName(file));
                    else
                    {
                        string myFileName = dst + Path.GetFileName(file);
                        File.Copy(file, myFileName, true);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }


        /// <summary>
        /// Returns only the names, without paths, of files directly in dir. It returns null when
        /// dir does not exist or listing fails, and an empty array for an existing empty folder.
        /// </summary>
        public static String[] getFileNamesInDirectory(String dir)
        {
            String[] files = null;
            ArrayList arrayList = new ArrayList();
            if (!folderExists(dir)) return (files);

            try
            {
                String filename;
                String[] fileEntries = Directory.GetFiles(dir);

                foreach (String file in fileEntries)
                {
                    filename = getFileNameFromPath(file);
                    if (filename.Length > 0)
                        arrayList.Add(filename);
                }

                files = (String[])arrayList.ToArray(typeof(String));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return files;
        }

        /// <summary>
        /// extension is given without the dot, so "mod" becomes "*.mod". Only the top level is
        /// searched, and null is returned when the folder is missing or listing fails.
        /// </summary>
        public static FileInfo[] getSpecificFileNamesInDirectory(String filepath, String extension)
        {
            FileInfo[] files = null;

            try
            {
                DirectoryInfo dir = new DirectoryInfo(filepath);
                files = dir.GetFiles("*." + extension);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return files;
        }

        /// <summary>
        /// Lists top-level files only and returns null on failure.
        /// </summary>
        public static FileInfo[] getAllFilesInDirectory(String filepath)
        {
            FileInfo[] files = null;

            try
            {
                DirectoryInfo dir = new DirectoryInfo(filepath);
                files = dir.GetFiles("*.*");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return files;
        }

        /// <summary>
        /// Writes text plus a line break, creating the file first when it is missing. The folder
        /// must already exist; otherwise the error is only logged.
        /// </summary>
        public static void appendTextToFile(String pathfilename, String text)
        {
            try
            {
                if (!fileExists(pathfilename))
                {
                    using (StreamWriter sw = File.CreateText(pathfilename))
                    {
                        sw.WriteLine(text);
                    }
                }
                else
                {
                    using (StreamWriter sw = File.AppendText(pathfilename))
                    {
                        sw.WriteLine(text);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// With notify true, the file is deleted only if the user confirms with Yes. A missing file
        /// shows a message box even when notify is false, and that includes calls from
        /// deleteAllItemsInfolder.
        /// </summary>
        public static void deleteFile(String filewithpath, Boolean notify)
        {
            String myFileName = filewithpath;

            try
            {
                if (File.Exists(myFileName))
                {
                    if (notify)
                    {
                        DialogResult result;
                        result = MessageBox.Show("Do you want to Delete the file : " + myFileName, "Delete File", MessageBoxButtons.YesNo);
                        if (result == DialogResult.Yes)
                            File.Delete(myFileName);
                    }
                    else
                        File.Delete(myFileName);
                }
                else
                    MessageBox.Show("Specified file does not exist");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Joins all lines with no separator, so line breaks disappear: "ab\ncd" reads back as
        /// "abcd". Only opening the file is guarded, and a failure there returns "" after two
        /// console messages.
        /// </summary>
        public static String ReadTextFromFile2(String FileName)
        {
            FileStream fs_text = null;
            StreamReader sr_text = null;
            String readtext = "";

            StringBuilder tmp = new StringBuilder();

            try
            {
                fs_text = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                sr_text = new StreamReader(fs_text);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine("Cannot open " + FileName);
                return readtext;
            }


            // Peek returns -1 at the end of the stream, which ends the loop.
            while (sr_text.Peek() >= 0)
            {
                string line = sr_text.ReadLine();
                tmp.Append(line);
            }

            if (sr_text != null)
                sr_text.Close();
            if (fs_text != null)
                fs_text.Close();

            readtext = tmp.ToString();
            return readtext;
        }

        /// <summary>
        /// Returns the whole file as one string with its line breaks kept. On failure it shows a
        /// message box to the user and returns "".
        /// </summary>
        public static String streamReaderReadFromFile(String myFileName)
        {
            StreamReader sr = null;
            String myData = "";
            try
            {
                sr = File.OpenText(myFileName);

                myData = sr.ReadToEnd();
            }
            catch (Exception ex)
            {
                MessageBox.Show("File could not be opened or read." + System.Environment.NewLine + "Please verify that the filename is correct, and that you have read permissions for the desired directory." + System.Environment.NewLine + System.Environment.NewLine + "Exception: " + ex.Message);
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }

            return myData;
        }

        /// <summary>
        /// Replaces every non-overlapping match of pattern, ignoring case. It searches upper-cased
        /// copies but copies characters from the original, so text outside the matches keeps its
        /// case. A null original gives null. A null pattern or replacement returns original
        /// unchanged, and so does a string with no match.
        /// </summary>
        public static String ReplaceString(String original, String pattern, String replacement)
        {
            if (original == null) return null;
            if (pattern == null) return original;
            if (replacement == null) return original;

            int count, position0, position1;
            count = position0 = 0;
            int inc;

            String original1 = original.ToUpper();
            String pattern1 = pattern.ToUpper();

            // The buffer must fit the worst case of original.Length / pattern.Length matches, each
            // growing the text by replacement.Length - pattern.Length. A replacement no longer
            // than the pattern needs no extra room, hence Math.Max. Example: "aXbx" with pattern
            // "x" and replacement "yy" gives inc = 4 * 1 = 4 and an 8-char buffer, and the result
            // "ayybyy" uses 6 of them.
            inc = (original.Length / pattern.Length) * (replacement.Length - pattern.Length);
            char[] chars = new char[original.Length + Math.Max(0, inc)];

            // Each pass copies the text from the previous match end up to this match, then the
            // replacement, and resumes the search just past the match, so matches never overlap.
            while ((position1 = original1.IndexOf(pattern1, position0)) != -1)
            {
                for (int i = position0; i < position1; ++i)
                    chars[count++] = original[i];
                for (int i = 0; i < replacement.Length; ++i)
                    chars[count++] = replacement[i];
                position0 = position1 + pattern.Length;
            }

            // position0 moves only when a match is found, so 0 here means nothing was replaced.
            if (position0 == 0)
                return original;

            // Copies the tail that follows the last match.
            for (int i = position0; i < original.Length; ++i)
                chars[count++] = original[i];

            return new string(chars, 0, count);
        }

        /// <summary>
        /// Writes txtFileText and replaces any existing content. When notifyExists is true and the
        /// file exists, the user is asked first, and answering No leaves the file as it was. Write
        /// errors are only logged.
        /// </summary>
        public static void streamWriterCreateFile(String myFileName, String txtFileText, Boolean notifyExists)
        {
            if (notifyExists)
            {
                if (File.Exists(myFileName))
                {
                    if (!(MessageBox.Show("That file exists. Would you like to overwrite it?", "Confirm", MessageBoxButtons.YesNo) == DialogResult.Yes))
                    {
                        return;
                    }
                }
            }

            try
            {
                using (StreamWriter sw = new StreamWriter(myFileName, false))
                {
                    sw.Write(txtFileText);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Deletes the folder with all its contents; a missing folder is left as a no-op.
        /// </summary>
        public static void deleteFolder(String foldernameandpath)
        {
            try
            {
                if (Directory.Exists(foldernameandpath))
                    Directory.Delete(foldernameandpath, true);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Streams the file with File.ReadLines instead of loading it whole, and returns its
        /// non-blank lines trimmed of surrounding whitespace. It returns null when the file is
        /// missing, has no non-blank lines or cannot be read.
        /// </summary>
        public static String[] getStringArrayFromLargeTextFile(String txtFileName)
        {
            ArrayList arrayList = new ArrayList();
            String tmpStr;
            String[] strArray = null;

            try
            {
                if (!fileExists(txtFileName))
                    return (strArray);

                System.Collections.Generic.IEnumerable<String> fileLines = File.ReadLines(txtFileName);
                foreach (object lineObj in fileLines)
                {
                    tmpStr = (string)lineObj;
                    if (tmpStr.Length <= 0)
                        continue;

                    // A stray carriage return becomes a space, so the Trim below removes it when
                    // it sits at either end of the line.
                    tmpStr = tmpStr.Replace('\r', ' ');
                    tmpStr = tmpStr.Trim();

                    if (tmpStr.Length < 1)
                        continue;

                    arrayList.Add(tmpStr);
                }

                if (arrayList.Count > 0)
                    strArray = (String[])arrayList.ToArray(typeof(String));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return strArray;
        }

        /// <summary>
        /// Follows the same output rules as getStringArrayFromLargeTextFile, but reads the whole
        /// file into memory first and splits it on '\n'.
        /// </summary>
        public static String[] getStringArrayFromTextFile(String txtFileName)
        {
            ArrayList arrayList = new ArrayList();
            String tmpStr;

            String[] strArray = null;

            try
            {
                if (!fileExists(txtFileName))
                    return (strArray);


                String myData = getTextFromTextFile(txtFileName);
                String[] stringArray = Functions.Utilities.Utilities_String.splitString(myData, '\n');

                ArrayList ar = Functions.Utilities.Utilities_Collectors.createStringArrayList(stringArray);
                foreach (object arObject in ar)
                {
                    tmpStr = (string)arObject;
                    if (tmpStr.Length <= 0)
                        continue;

                    // Lines from a "\r\n" file still end with '\r' after the '\n' split; it
                    // becomes a space and is trimmed away.
                    tmpStr = tmpStr.Replace('\r', ' ');
                    tmpStr = tmpStr.Trim();

                    if (tmpStr.Length < 1)
                        continue;

                    arrayList.Add(tmpStr);
                }

                if (arrayList.Count > 0)
                    strArray = (String[])arrayList.ToArray(typeof(String));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return strArray;
        }

        /// <summary>
        /// Returns one string per byte holding its decimal value, so a byte 65 gives "65" and a
        /// 3-byte file yields a 3-element array. Returns null on failure.
        /// </summary>
        public static String[] getStringsFromBinaryFile(String filenameandpath)
        {
            String[] linesArray = null;

            ArrayList arrayList = new ArrayList();
            FileStream fileStream = null;
            BinaryReader binaryReader = null;

            try
            {
                fileStream = new FileStream(filenameandpath, FileMode.Open);
                binaryReader = new BinaryReader(fileStream);

                // Reads the whole file at once. Convert.ToInt32 throws for a file over
                // int.MaxValue bytes, and the catch turns that into a null result.
                byte[] s = binaryReader.ReadBytes(Convert.ToInt32(fileStream.Length));
                foreach (byte numByte in s)
                {
                    string value = Convert.ToString(numByte);
                    arrayList.Add(value);
                }

                linesArray = (string[])arrayList.ToArray(typeof(String));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            if (fileStream != null)
                fileStream.Close();

            if (binaryReader != null)
                binaryReader.Close();

            return linesArray;
        }

        /// <summary>
        /// null, not an empty array, signals a read failure.
        /// </summary>
        public static byte[] getBinaryFileContents(String filenameandpath)
        {
            byte[] returnBytes = null;

            try
            {
                returnBytes = File.ReadAllBytes(filenameandpath);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return returnBytes;
        }

        /// <summary>
        /// Creates the file, or overwrites it, with exactly these bytes.
        /// </summary>
        public static void writeBytesToBinaryFile(String filenameandpath, byte[] fileContents)
        {
            try
            {
                File.WriteAllBytes(filenameandpath, fileContents);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Decodes as UTF-8; a null array is caught and gives "". A default UTF8Encoding does not
        /// throw on invalid bytes but substitutes the replacement character for them.
        /// </summary>
        public static String convertBinaryToStringData(byte[] bytes)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            String myData = "";

            try
            {
                myData = encoding.GetString(bytes);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return myData;
        }

        /// <summary>
        /// Passes the destination file first and the source folder second to ZipService.CreateZip.
        /// </summary>
        public static void Zip(string SrcFolder, string DstFile, string Filter)
        {
            ZipService.CreateZip(DstFile, SrcFolder);
        }

        public static void UnZip(string SrcFile, string DstFolder)
        {
            ZipService.Unzip(SrcFile, DstFolder);
        }

        /// <summary>
        /// Writes aObject as XML for type aType and replaces any existing file. Exceptions reach
        /// the caller.
        /// </summary>
        public static void Serialize(System.Type aType, object aObject, string aFileName)
        {
            XmlSerializer mySerializer = new XmlSerializer(aType);
            System.IO.TextWriter tw;
            tw = new System.IO.StreamWriter(aFileName);
            mySerializer.Serialize(tw, aObject);
            tw.Close();
            tw.Dispose();
        }

        /// <summary>
        /// Returns the deserialized object, or null when CanDeserialize reports that the document's
        /// root element does not fit aType. A null XmlResolver stops the reader from resolving
        /// external resources that the file refers to, such as DTDs. Exceptions reach the caller.
        /// </summary>
        public static object Deserialize(System.Type aType, string aFileName)
        {
            object tmpObj = null;
            XmlSerializer mySerializer = new XmlSerializer(aType);

            System.Xml.XmlReader reader = new System.Xml.XmlTextReader(aFileName) { XmlResolver = null };
            if (mySerializer.CanDeserialize(reader))
            {
                tmpObj = (object)mySerializer.Deserialize(reader);
            }
            reader.Close();
            return tmpObj;
        }

        /// <summary>
        /// Returns true when the device version equals or is newer than the file version, comparing
        /// major, then minor, then build. Device 2.2.20 against file 2.2.20 gives true, device
        /// 2.1.99 against file 2.2.0 gives false at minor, and device 3.0.0 against file 2.9.9
        /// gives true at major.
        /// </summary>
        public static bool CompareDeviceFileVersion(int a_DeviceVersionMajorNumber, int a_DeviceVersionMinorNumber, int a_DeviceBuildNumber, int a_FileVersionMajorNumber, int a_FileVersionMinorNumber, int a_FileBuildNumber)
        {
            bool isNewer = false;

            if (a_DeviceVersionMajorNumber > a_FileVersionMajorNumber)
            {
                isNewer = true;
            }
            else if (a_DeviceVersionMajorNumber == a_FileVersionMajorNumber)
            {
                if (a_DeviceVersionMinorNumber > a_FileVersionMinorNumber)
                {
                    isNewer = true;
                }
                else if (a_DeviceVersionMinorNumber == a_FileVersionMinorNumber)
                {
                    // The >= makes an equal version count as true.
                    if (a_DeviceBuildNumber >= a_FileBuildNumber)
                    {
                        isNewer = true;
                    }
                }
            }

            return isNewer;
        }

        /// <summary>
        /// Returns the Personal folder path + "\Tracer TU\Firmware" with no trailing separator.
        /// Both GetLatestFirmwareFile overloads search subfolders of this location.
        /// </summary>
        public static string GetDefaultFirmwareLocation()
        {
            string folderName = string.Format(@"{0}{1}", Environment.GetFolderPath(Environment.SpecialFolder.Personal), FirmwareRelativePath);

            return folderName;
        }
    }
}
