/*
 * Tests the Functions utilities and a few app helpers: the log writer with archiving, the help
 * path, zip and unzip, file encryption, firmware version lookup, appSettings reading, and the
 * skinned message box. The log, help and firmware tests work in real folders under the user's
 * documents folder, built by TracerTU. Other tests use unique temp folders from NewFolder, which
 * are not removed. The appSettings test runs its reads in a separate AppDomain with its own config
 * file, and the message box test answers a modal dialog from a Windows Forms timer on the test
 * thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Functions.Utilities;
using Melremex.TracerTU.Help;
using Melremex.TracerTU.Logger;
using SkinControls;
using Xunit;

namespace TTU.Tests
{
    public class FunctionsTests
    {
        /// <summary>
        /// The "N" GUID format makes each folder name unique, so tests never share or clash over
        /// folders.
        /// </summary>
        static string NewFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "ttu-fx-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Joins the documents folder, the app's fixed folder name and the given parts in order.
        /// </summary>
        static string TracerTU(params string[] parts)
        {
            return Path.Combine(new[] { Utilities_Directory.MyDocumentFolderPath, "Tracer TU" }.Concat(parts).ToArray());
        }

        [Fact]
        public void LogWriterWritesEachKindAndArchivesAFileOverItsLimit()
        {
            var current = TracerTU("Service Logs", "Current");
            var archive = TracerTU("Service Logs", "Archive");
            // On a new machine neither folder is there: the first write makes Current, the archiving Archive.
            foreach (var folder in new[] { current, archive })
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            // A fresh mark per run keeps entries written by earlier runs from satisfying the
            // Contains checks.
            var mark = Guid.NewGuid().ToString("N");
            LogWriter.WriteAppLogItem("app " + mark);
            var big = Path.Combine(current, "fileTransferLogFile.txt");
            // 600 × 1024 = 614,400 'x' characters, one byte each in UTF-8, which puts this log
            // over the size that triggers archiving.
            File.WriteAllText(big, new string('x', 600 * 1024));
            // The archive name uses the "D" long date pattern of the current culture, taken from
            // today's date.
            var archived = Path.Combine(archive, "FileTransfer_" + string.Format("{0:D}.log", DateTime.Now));

            LogWriter.WriteErrorLogItem("error " + mark);
            LogWriter.WriteSystemLogItem("system " + mark);
            LogWriter.WriteFileTransferLogItem("transfer " + mark);

            Assert.Contains("app " + mark, File.ReadAllText(Path.Combine(current, "appLogFile.txt")));
            Assert.Contains("error " + mark, File.ReadAllText(Path.Combine(current, "errorLogFile.txt")));
            Assert.Contains("system " + mark, File.ReadAllText(Path.Combine(current, "systemLogFile.txt")));
            // Under 1 KiB means the transfer log was started afresh rather than appended to.
            Assert.True(new FileInfo(big).Length < 1024);
            Assert.Contains("transfer " + mark, File.ReadAllText(big));
            // The archived file keeps all 614,400 bytes, so the old content was moved whole.
            Assert.Equal(600 * 1024, new FileInfo(archived).Length);
            File.Delete(archived);
        }

        [Fact]
        public void HelpManagerOpensTheHelpFileTheValidatorUnpacks()
        {
            HelpManager.SetControlsHelp("ttu-help-controls");

            // Reads the private static field by reflection, so renaming it breaks this test.
            var path = typeof(HelpManager).GetField("m_ControlsHelpPath", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // GetFullPath on both sides, plus the slash replacement, lets paths with different
            // separators compare equal.
            Assert.Equal(Path.GetFullPath(TracerTU("Documentation", "Help", "ttu-help-controls.chm")),
                         Path.GetFullPath(((string)path).Replace('\\', '/')));
            // Nothing is asserted here; the call only has to return without throwing.
            HelpManager.ShowHelp(HelpType.Contents, "overview.htm");
        }

        [Fact]
        public void FilesZipAndUnzipThroughZipService()
        {
            var src = NewFolder();
            // The bytes include 0 and 255 to check that binary content passes through zip and
            // unzip unchanged.
            File.WriteAllBytes(Path.Combine(src, "config.bin"), new byte[] { 7, 0, 255 });
            var zip = Path.Combine(NewFolder(), "backup.zip");
            var dst = Path.Combine(NewFolder(), "out");

            Utilities_Files.Zip(src, zip, "*.*");
            Utilities_Files.UnZip(zip, dst);

            Assert.Equal(new byte[] { 7, 0, 255 }, File.ReadAllBytes(Path.Combine(dst, "config.bin")));
        }

        [Fact]
        public void FileEncryptorDecryptsBackToTheSameBytes()
        {
            var dir = NewFolder();
            string plain = Path.Combine(dir, "help.chm"), sealedFile = Path.Combine(dir, "help.resources"), back = Path.Combine(dir, "back.chm");
            // i × 3 for i from 1 to 64 gives 3 to 192, all within a byte.
            var bytes = Enumerable.Range(1, 64).Select(i => (byte)(i * 3)).ToArray();
            File.WriteAllBytes(plain, bytes);

            Assert.True(Utilities_FileEncryptor.EncryptFile("user", "secret", plain, sealedFile));
            // The first 16 bytes of the encrypted file are left out of the comparison.
            Assert.NotEqual(bytes, File.ReadAllBytes(sealedFile).Skip(16).ToArray());
            Assert.True(Utilities_FileEncryptor.DecryptFile("user", "secret", sealedFile, back));
            Assert.Equal(bytes, File.ReadAllBytes(back));
            // A file that EncryptFile never produced makes DecryptFile return false rather than
            // throw.
            Assert.False(Utilities_FileEncryptor.DecryptFile("user", "secret", plain, back));
        }

        [Fact]
        public void FirmwareLookupPicksTheHighestVersion()
        {
            var folder = TracerTU("Firmware", "BCI-R");
            Directory.CreateDirectory(folder);
            string[] names = { "BCI-R-v2.9.0.mod", "BCI-R-v2.10.1.mod", "BCI-R-v2.10.0.mod", "Other-v9.0.0.mod" };
            foreach (var n in names) File.WriteAllText(Path.Combine(folder, n), "");
            try
            {
                // 2.10.1 must win over 2.9.0, so versions are compared part by part as numbers; a
                // plain string comparison would rank "2.9" higher. The Other- file does not match
                // the BCI-R prefix.
                Assert.EndsWith("BCI-R-v2.10.1.mod", Utilities_Files.GetLatestFirmwareFile(FirmwareTargetType.eBCIR));
                Assert.Equal(string.Empty, Utilities_Files.GetLatestFirmwareFile(FirmwareTargetType.eNone));
            }
            finally
            {
                // Only the files are removed; the firmware folder stays.
                foreach (var n in names) File.Delete(Path.Combine(folder, n));
            }
        }

        /// <summary>
        /// Static, so DoCallBack needs no instance to send into the other domain. The results come
        /// back through SetData and GetData, because the delegate runs in that domain.
        /// </summary>
        static void ReadRefreshInterval()
        {
            AppDomain.CurrentDomain.SetData("value", Utilities_App.getPreferenceValueFromConfigFile("Data_Refresh_Interval"));
            AppDomain.CurrentDomain.SetData("missing", Utilities_App.getPreferenceValueFromConfigFile("NoSuchKey"));
        }

        [Fact]
        public void AppReadsAppSettings()
        {
            var config = Path.Combine(NewFolder(), "app.config");
            File.WriteAllText(config, "<configuration><appSettings><add key=\"Data_Refresh_Interval\" value=\"15\"/></appSettings></configuration>");
            // ConfigurationFile is what that domain's appSettings read. PrivateBinPath lets it
            // load assemblies from the Plugins folders.
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config, PrivateBinPath = "Plugins;Plugins/lib" };
            var domain = AppDomain.CreateDomain("appSettings", null, setup);
            try
            {
                domain.DoCallBack(ReadRefreshInterval);
                Assert.Equal("15", domain.GetData("value"));
                // A missing key gives string.Empty, not null.
                Assert.Equal(string.Empty, domain.GetData("missing"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void MessageBoxShowsTheSkinnedBoxAndReturnsTheClickedAnswer()
        {
            TCustomMessagebox shown = null;
            string title = null;
            MessageBoxIcon icon = MessageBoxIcon.None;
            // TMessageBox.Show blocks in a modal loop; this Windows Forms timer still ticks on the
            // same thread and can reach the open box.
            var timer = new Timer { Interval = 100 };
            int ticks = 0;
            timer.Tick += (s, e) =>
            {
                var box = Application.OpenForms.OfType<TCustomMessagebox>().FirstOrDefault();
                // The box counts as ready once "btn2" exists and carries DialogResult.Yes.
                var yes = box == null ? null : box.Controls.Find("btn2", true).OfType<Button>().FirstOrDefault();
                if (yes != null && yes.DialogResult == DialogResult.Yes)
                {
                    timer.Stop();
                    shown = box;
                    title = box.Title;
                    icon = box.TMessageBoxIcon;
                    yes.PerformClick();
                }
                else if (++ticks > 100)
                {
                    timer.Stop();
                    if (box != null) box.Close();
                }
            };
            timer.Start();

            var answer = TMessageBox.Show("Save changes?", "Controller", TMessageBoxButtons.YesNo, TMessageBoxIcon.Warning);

            Assert.NotNull(shown);
            Assert.Equal(DialogResult.Yes, answer);
            Assert.Equal("Controller", title);
            // In Windows Forms, MessageBoxIcon.Warning and Exclamation share the same value, so
            // this check cannot tell them apart.
            Assert.Equal(MessageBoxIcon.Exclamation, icon);
        }
    }
}
