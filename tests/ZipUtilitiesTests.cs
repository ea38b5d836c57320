/*
 * Checks that ZipService round-trips a folder byte for byte, and that Unzip refuses an entry whose
 * path leaves the target folder. Each test works in fresh temp folders from NewFolder.
 */
using System;
using System.IO;
using System.IO.Compression;
using Xunit;
using ZipUtilities;

namespace TTU.Tests
{
    public class ZipUtilitiesTests
    {
        static string NewFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "ttu-zip-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void FolderZipsAndUnzipsToTheSameBytes()
        {
            var src = NewFolder();
            // Bytes 0 and 255 check that binary content survives unchanged.
            File.WriteAllBytes(Path.Combine(src, "a.bin"), new byte[] { 0, 1, 2, 255 });
            File.WriteAllText(Path.Combine(src, "b.txt"), "point config");

            var zip = ZipService.CreateZipFromFolder(src);
            var outDir = ZipService.Unzip(zip);

            // The one-argument Unzip returns the source folder, so the contents are compared after
            // a second extraction into another folder.
            Assert.Equal(src, outDir);
            var other = NewFolder();
            ZipService.Unzip(zip, other);
            Assert.Equal(new byte[] { 0, 1, 2, 255 }, File.ReadAllBytes(Path.Combine(other, "a.bin")));
            Assert.Equal("point config", File.ReadAllText(Path.Combine(other, "b.txt")));
        }

        [Fact]
        public void EntryOutsideTheTargetFolderIsRefused()
        {
            var dir = NewFolder();
            var zip = Path.Combine(dir, "evil.zip");
            // The archive is built with System.IO.Compression, so an entry named "../escaped.txt"
            // can be written as is.
            using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            using (var w = new StreamWriter(archive.CreateEntry("../escaped.txt").Open()))
                w.Write("x");

            var target = Path.Combine(dir, "out");
            Assert.Throws<IOException>(() => ZipService.Unzip(zip, target));
            // The escaped file would land in dir, the parent of out, so its absence shows nothing
            // was written there.
            Assert.False(File.Exists(Path.Combine(dir, "escaped.txt")));
        }
    }
}
