/*
 * Public entry point that turns folders, file lists or named sets into archives and extracts or
 * reads them, handing the archive work to ExternalAgent. Each create method first deletes any file
 * at the target path, so the result holds only the given content. The Unzip overloads create the
 * destination folder, and one derives that folder from the archive name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZipUtilities
{
    public static class ZipService
    {
        /// <summary>
        /// The archive sits beside the folder: C:\src\app becomes C:\src\app.zip, replacing any
        /// file already there.
        /// </summary>
        public static string CreateZipFromFolder(string sourceFolderPath)
        {
            var zipFilePath = sourceFolderPath + ".zip";
            CreateZip(zipFilePath, sourceFolderPath);
            return zipFilePath;
        }

        public static void CreateZip(string zipFilePath, string sourceFolderPath)
        {
            ForceRemove(zipFilePath);
            ExternalAgent.Zip(zipFilePath, sourceFolderPath);
        }

        public static void CreateZipWithFileSets(string zipFilePath, IEnumerable<NamedSet> fileSets)
        {
            ForceRemove(zipFilePath);
            ExternalAgent.ZipFileSet(zipFilePath, fileSets);
        }

        public static void CreateZipFile(string zipFilePath, IEnumerable<string> fileList, string topLevel = "")
        {
            ForceRemove(zipFilePath);
            ExternalAgent.ZipFiles(zipFilePath, fileList, topLevel);
        }

        /// <summary>
        /// Deletes only when the file exists; errors from File.Delete, such as a locked file,
        /// propagate and stop the create before any zipping.
        /// </summary>
        static void ForceRemove(string file)
        {
            if (!File.Exists(file))
            {
                return;
            }
            File.Delete(file);
        }

        public static void Unzip(string zipFile, string outputFolder)
        {
            // Creating the folder up front means extraction has an existing target; an already
            // existing folder is left as it is.
            Directory.CreateDirectory(outputFolder);
            ExternalAgent.Unzip(zipFile, outputFolder);
        }

        /// <summary>
        /// The output folder is the archive path without its last extension, e.g. backup.tar.zip
        /// extracts into backup.tar; the extension check ensures RemoveExtension finds a dot.
        /// </summary>
        public static string Unzip(string zipFilePath)
        {
            if (Path.GetExtension(zipFilePath) == "")
            {
                throw new ArgumentException("source file has no extension - destination folder cannot be created", "zipFilePath");
            }

            var outFolderPath = RemoveExtension(zipFilePath);
            
            Unzip(zipFilePath, outFolderPath);
            return outFolderPath;
        }

        static string RemoveExtension(string filePath)
        {
            var index = filePath.LastIndexOf('.');
            return filePath.Substring(0, index);
        }

        public static MemoryStream GetContentStream(string zipFilePath, string fileToExtract)
        {
            return ExternalAgent.GetContentStream(zipFilePath, fileToExtract);
        }

        public static MemoryStream GetContentStreamMatched(string zipFilePath, Predicate<string> matchedCondition)
        {
            return ExternalAgent.GetContentStream(zipFilePath, matchedCondition);
        }

        public static List<string> GetMatchedNames(string zipFilePath, Predicate<string> nameMatchedPattern)
        {
            return ExternalAgent.GetMatchedNames(zipFilePath, nameMatchedPattern);
        }
    }
}
