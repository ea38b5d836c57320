/*
 * Wraps the Ionic.Zip ZipFile type to build archives from a folder, a file list or named file
 * sets, to extract archives, and to read single entries or list entry names. Every public method
 * opens its own ZipFile in a using block, so no archive handle outlives a call. The only shared
 * state is the static UTF-8 encoding and the read options built from it. Extraction checks every
 * entry path before anything is written. Entry content is returned as an in-memory copy rather
 * than a live archive stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using Ionic.Zip;

namespace ZipUtilities
{
    internal static class ExternalAgent
    {
        /// <summary>
        /// Used for writing entry names and, through DefaultReadOptions, for reading them, so names
        /// round-trip through the same encoding.
        /// </summary>
        static readonly Encoding DefaultEncoding = Encoding.UTF8;
        static readonly ReadOptions DefaultReadOptions = new ReadOptions { Encoding = DefaultEncoding };

        public static void Zip(string zipFilePath, string sourceFolder)
        {
            using (var zipFile = new ZipFile(zipFilePath, DefaultEncoding))
            {
                zipFile.AddDirectory(sourceFolder);
                zipFile.Save();
            }
        }

        /// <summary>
        /// Each file is stored under the archive folder topLevel; with the default empty string the
        /// files sit at the archive root.
        /// </summary>
        public static void ZipFiles(string zipFilePath, IEnumerable<string> fileList, string topLevel = "")
        {
            using (var zipFile = new ZipFile(zipFilePath, DefaultEncoding))
            {
                foreach (var file in fileList)
                {
                    zipFile.AddFile(file, topLevel);
                }

                zipFile.Save();
            }
        }

        public static void ZipFileSet(string zipFilePath, IEnumerable<NamedSet> fileSet)
        {
            using (var zipFile = new ZipFile(zipFilePath, DefaultEncoding))
            {
                foreach (var set in fileSet)
                {
                    AddFileSet(zipFile, set);
                }
                zipFile.Save();
            }
        }

        /// <summary>
        /// The set's Name becomes the archive folder for its files, so several sets can place files
        /// under different folders of one archive.
        /// </summary>
        static void AddFileSet(ZipFile zipFile, NamedSet namedSet)
        {
            foreach (var file in namedSet)
            {
                zipFile.AddFile(file, namedSet.Name);
            }
        }

        /// <summary>
        /// All entry paths are checked before ExtractAll runs, so an archive with any escaping
        /// entry throws without writing a file; files already in the destination are overwritten.
        /// </summary>
        public static void Unzip(string zipFile, string outputFolder)
        {
            using (var zip = ZipFile.Read(zipFile, DefaultReadOptions))
            {
                var baseFolder = GetBaseFolder(outputFolder);
                foreach (var entry in zip)
                {
                    EnsureWithinFolder(baseFolder, entry.FileName);
                }
                zip.ExtractAll(outputFolder, ExtractExistingFileAction.OverwriteSilently);
            }
        }

        /// <summary>
        /// Returns the absolute folder with exactly one trailing separator, so a base of out cannot
        /// be matched by a sibling path such as out2; null or empty means the current directory.
        /// </summary>
        static string GetBaseFolder(string outputFolder)
        {
            var fullPath = Path.GetFullPath(string.IsNullOrEmpty(outputFolder) ? "." : outputFolder);
            return fullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Resolves the entry against the base and compares case-insensitively, e.g. base C:\out\
        /// with entry ../evil.txt resolves to C:\evil.txt, which lacks the prefix, so it throws.
        /// </summary>
        static void EnsureWithinFolder(string baseFolder, string entryName)
        {
            var fullPath = Path.GetFullPath(Path.Combine(baseFolder, entryName));
            if (!fullPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException("Entry '" + entryName + "' would be extracted outside of the destination folder.");
            }
        }

        public static MemoryStream GetContentStream(string zipFile, string fileName)
        {
            using (var zip = ZipFile.Read(zipFile, DefaultReadOptions))
            {
                return ExtractContentStream(zip, fileName);
            }
        }

        /// <summary>
        /// The caller owns the returned stream; a null name or a name with no entry gives an empty
        /// stream, and otherwise the stream is rewound to 0 so it can be read at once.
        /// </summary>
        static MemoryStream ExtractContentStream(ZipFile zipFile, string fileName)
        {
            var stream = new MemoryStream();
            if (fileName == null)
            {
                return stream;
            }
            var entry = zipFile[fileName];
            if (entry != null)
            {
                entry.Extract(stream);
            }
            stream.Position = 0;
            return stream;
        }

        public static MemoryStream GetContentStream(string zipFile, Predicate<string> fileNamePredicate)
        {
            using (var zip = ZipFile.Read(zipFile, DefaultReadOptions))
            {
                // Names are tested in archive order and only the first match is extracted; when
                // nothing matches, null is passed on and an empty stream comes back.
                var firstMatchedName =
                    zip.EntryFileNames.FirstOrDefault(name => fileNamePredicate(name));
                return ExtractContentStream(zip, firstMatchedName);
            }
        }

        public static List<string> GetMatchedNames(string zipFilePath, Predicate<string> nameMatchedPattern)
        {
            using (var zip = ZipFile.Read(zipFilePath, DefaultReadOptions))
            {
                return zip.EntryFileNames.Where(entry => nameMatchedPattern(entry)).ToList();
            }
        }
    }
}
