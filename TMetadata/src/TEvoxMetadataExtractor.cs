/*
 * Builds an index from evox/obix contract names to XML file paths by walking a folder tree.
 * Extract checks the folder, clears the index and starts ProcessDir at depth zero. ProcessDir
 * passes each file whose name ends in ".xml" to ProcessXMLFile, then recurses into subfolders that
 * are neither in the exclusion list nor reparse points. ProcessXMLFile stores the root element's
 * href with the file's full path, and callers read the result through MetaDictionary.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using TOPBase;

namespace TMetadata
{
    /// <summary>
    /// Class responsible for generating Metadata Directory from a folder in the file system.
    /// </summary>
    class TEvoxMetadataExtractor
    {
        /// <summary>
        /// Key is the root element's href value and value is the full path of the file it came
        /// from; the contents stay until the next successful Extract clears them.
        /// </summary>
        private Dictionary<string, string> m_MetaDirectory = new Dictionary<string, string>();
        string m_RootFolder;
        /// <summary>
        /// Depth limit: the root is level 0 and ProcessDir still scans level 100, so at most 101
        /// levels are visited.
        /// </summary>
        const int m_HowDeepToScan = 100;
        /// <summary>
        /// IsExcluded matches folder names exactly and case-sensitively against this list, so a
        /// folder named ".SVN" is still scanned.
        /// </summary>
        static List<string> m_FolderExclusionList = CreateFolderExclusionList();

        private static List<string> CreateFolderExclusionList()
        {
            return new List<string> { "TestResponseXml", ".svn" };
        }

        /// <summary>
        /// Returns matadata directory dictionary
        /// </summary>
        public Dictionary<string, string> MetaDictionary
        {
            get
            {
                // Returns the live dictionary rather than a copy, so callers see it cleared and
                // refilled by later Extract calls.
                return this.m_MetaDirectory;
            }
        }

        /// <summary>
        /// Constructor for TEvoxMetadataExtractor.
        /// </summary>
        public TEvoxMetadataExtractor()
        {
        }

        /// <summary>
        /// Traverses the file system and extracts metadata and generates Metadata Directory Dictionary
        /// <para> MetaDiredtoryDictionary: Readonly Dictionary=Key[evox/obix contract], Value[filename[complete path]]
        /// version 1 - first release.
        /// </para>
        /// </summary>
        /// <param name="a_FolderPath">[In]Complete path of folder where evox/obix xml files are located.</param>
        /// <returns>Returns TStatus.</returns>
        public TOPBase.TStatus Extract(string a_FolderPath)
        {
            TOPBase.TStatus status = TOPBase.TStatus.TESTFAIL;

            // A null, empty or missing folder returns TESTFAIL before the index is cleared, which
            // leaves the results of an earlier Extract in place.
            if (string.IsNullOrEmpty(a_FolderPath) || !Directory.Exists(a_FolderPath))
            {
                return status;
            }

            m_MetaDirectory.Clear();
            m_RootFolder = a_FolderPath;
            ProcessDir(m_RootFolder, 0);
            // OK only means the walk finished, and it is returned even when no contract was found.
            // Errors other than XmlException, such as access denied on a folder, propagate out of
            // Extract.
            status = TOPBase.TStatus.OK;
            return status;
        }

        private void ProcessDir(string sourceDir, int recursionLvl)
        {
            if (recursionLvl <= m_HowDeepToScan)
            {
                //Get the list of files from present directory and Process.
                foreach (string fileName in Directory.GetFiles(sourceDir))
                {
                    // EndsWith is case-sensitive here, so a file named "A.XML" is skipped.
                    if (fileName.EndsWith(".xml"))
                    {
                        ProcessXMLFile(fileName);
                    }
                }

                // Recursively call each subdirectory.
                foreach (string directoryName in Directory.GetDirectories(sourceDir))
                {
                    //Check if the folder is excluded.
                    if (IsExcluded(directoryName))
                        continue;

                    //Check if the folder is a Junction. if so, exclude from search.
                    if ((File.GetAttributes(directoryName) & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint)
                    {
                        // Reparse points such as junctions are skipped, so a link back up the tree
                        // does not make the walk revisit folders.
                        continue;
                    }

                    ProcessDir(directoryName, recursionLvl + 1);
                }
            }
        }

        private void ProcessXMLFile(string strFileName)
        {
            System.Xml.XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.Load(strFileName);

                // In a loaded document the root is the only element among the top-level child
                // nodes, so each file adds at most one contract.
                foreach (XmlNode node in xmlDocument.ChildNodes)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        if (node.Attributes["href"] != null)
                        {
                            string contractName = node.Attributes["href"].Value;
                            // A duplicate href is only logged, and the path stored first is kept.
                            if (m_MetaDirectory.ContainsKey(contractName))
                            {
                                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog("Duplicate contract - " + contractName);
                            }
                            else
                            {
                                m_MetaDirectory[contractName] = strFileName;
                            }
                        }
                        else
                        {
                            string error = string.Format("Xml File {0} does not have valid evox/obix contract. href is missing", strFileName);
                            TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(error);
                        }
                    }
                }
            }
            catch (XmlException ex)
            {
                // Malformed XML is logged together with the exception and then skipped, and the
                // walk continues with the next file.
                string error = string.Format("Xml File {0} does not have valid evox/obix contract.", strFileName);
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(error);
                TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog(ex);
            }
        }

        private static bool IsExcluded(string folder)
        {
            bool bExludefolder = false;

            DirectoryInfo di = new DirectoryInfo(folder);

            if (m_FolderExclusionList.Contains(di.Name.ToString()))
            {
                bExludefolder = true;
            }

            return bExludefolder;
        }
    }
}
