/*
 * Startup routines that push settings into PluginHead.HostConfig and prepare shared resources: a
 * fixed colour palette, preferences read from the config file with defaults and range checks, a
 * tree ImageList filled from images embedded in SkinControls.dll, and deletion of old archived
 * service logs. Each method catches any exception and only writes it to the error log, so a
 * failure part way keeps the steps already done and skips the rest. purgeArchivedLogfiles takes
 * its age limit from HostConfig.daysArchiveFilesExistSelection, so loadUserPreferences must run
 * first for the configured value to apply.
 */
using System;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.IO;

using PluginInterface;

using Utilities = Functions.Utilities;

using Melremex.TracerTU.Logger;
using Melremex.TracerTU.Strings;

namespace TTU
{
    internal class Startup
    {
        private static readonly Regex m_AppVersionRegex = new Regex(@"\.\d+$", RegexOptions.IgnoreCase);

        public void loadPalletteColors()
        {
            try
            {
                // The palette is fetched and its entries overwritten; the changes reach the host
                // through SetColorPallette below.
                ColorPalletteStruct colorStruct = PluginInterface.PluginHead.Plugins.ColorPallette;

                colorStruct.background1 = Color.FromArgb(51, 51, 51);      //#333333
                colorStruct.background2 = Color.FromArgb(136, 136, 136);   //#888888
                colorStruct.background3 = Color.FromArgb(153, 153, 153);	//#999999
                colorStruct.background4 = Color.FromArgb(190, 190, 190);   //#BEBEBE
                colorStruct.background5 = Color.FromArgb(222, 222, 222);   //#DEDEDE

                colorStruct.accent1 = Color.FromArgb(250, 199, 71);        //#FAC747

                colorStruct.indication1 = Color.FromArgb(148, 179, 223);		//#94B3DF

                colorStruct.indication2 = Color.FromArgb(153, 204, 102);   //#99CC66 

                colorStruct.modeLabel1 = Color.FromArgb(153, 0, 0);
				colorStruct.modeLabel2 = Color.FromArgb(236, 163, 25);

                colorStruct.graphing1 = Color.FromArgb(233, 163, 72);
                colorStruct.graphing2 = Color.FromArgb(137, 196, 85);
                colorStruct.graphing3 = Color.FromArgb(222, 90, 227);
                colorStruct.graphing4 = Color.FromArgb(124, 124, 124);
                colorStruct.graphing5 = Color.FromArgb(227, 223, 28);
                colorStruct.graphing6 = Color.FromArgb(45, 208, 227);
                colorStruct.graphing7 = Color.FromArgb(187, 19, 114);
                colorStruct.graphing8 = Color.FromArgb(196, 192, 85);
                colorStruct.graphing9 = Color.FromArgb(140, 36, 37);
                colorStruct.graphing10 = Color.FromArgb(141, 100, 37);
                colorStruct.graphing11 = Color.FromArgb(138, 167, 218);
                colorStruct.graphing12 = Color.FromArgb(111, 19, 187);
                colorStruct.graphing13 = Color.FromArgb(227, 90, 90);
                colorStruct.graphing14 = Color.FromArgb(227, 98, 28);
                colorStruct.graphing15 = Color.FromArgb(107, 200, 142);
                colorStruct.graphing16 = Color.FromArgb(171, 160, 229);

                // If any earlier line throws, this call is skipped and none of the new colours are
                // applied.
                PluginInterface.PluginHead.HostConfig.SetColorPallette(colorStruct);
            }
            catch (Exception e)
            {
                LogWriter.WriteErrorLogItem("Startup.loadPalletteColors - " + e.Message);
            }
        }

        public void loadUserPreferences()
        {
            try
            {
                //Language
                String lang = Utilities.Utilities_App.getPreferenceValueFromConfigFile(TUStrings.GetString("s100022"));

                // A null or empty value falls back to the default language text from the string
                // table.
                if ((lang != null) && (lang.Length > 0))
                {
                    //do nothing, user's setting from last run will be used.
                }
                else
                {
                    lang = TUStrings.GetString("s100021");
                }
                PluginInterface.PluginHead.HostConfig.SetLanguageSelection(lang);

                //Refresh Interval
                String refreshRate = Utilities.Utilities_App.getPreferenceValueFromConfigFile("Data_Refresh_Interval");

                // A missing or empty refresh value defaults to "5".
                if ((refreshRate != null) && (refreshRate.Length > 0))
                {
                    //do nothing, user's setting from last run will be used.
                }
                else
                {
                    //default is 5 seconds
                    refreshRate = "5";
                }

                // Convert.ToInt32 throws FormatException on text such as "abc"; the catch then
                // skips the version, purge flag and archive-days settings below.
                int refreshRateNum = Convert.ToInt32(refreshRate);

                //Otherwise out of range--use a default
                if ((refreshRateNum >= 1) && (refreshRateNum <= 10))
                {
                    // Accepted range is 1 to 10: "7" is used as 7, while "0" or "12" fall back to
                    // 5.
                    PluginInterface.PluginHead.HostConfig.SetRefreshRateSelection(refreshRateNum);
                }
                else
                {
                    PluginInterface.PluginHead.HostConfig.SetRefreshRateSelection(5);
                }

                //Other info needed to configure Tracer TU
                //Not user configurable, but read from assemblies applicable info
                PluginInterface.PluginHead.HostConfig.SetCurrentTUversion("Version - " + Utilities.Utilities_App.AppVersion());

                //Shall we archive old Tracer TU service log files?
                String shallWePurgeOldArchiveFilesIndicator = Utilities.Utilities_App.getPreferenceValueFromConfigFile("ShallWePurgeOldArchiveFiles");

                // A missing or empty value means no purging.
                if ((shallWePurgeOldArchiveFilesIndicator != null) && (shallWePurgeOldArchiveFilesIndicator.Length > 0))
                {
                    //do nothing, user's setting from last run will be used.
                }
                else
                {
                    //Do not purge old logfiles.
                    shallWePurgeOldArchiveFilesIndicator = "false";
                }

                // Only the exact lowercase text "true" turns purging on; "True" or "yes" count as
                // false, since string.Equals compares ordinally and case-sensitively.
                PluginInterface.PluginHead.HostConfig.shallWePurgeOldArchiveFilesSelection = (shallWePurgeOldArchiveFilesIndicator.Equals("true") ? true : false);

                //How long shall we keep Tracer TU service log files?
                String daysArchiveFilesExist = Utilities.Utilities_App.getPreferenceValueFromConfigFile("DaysArchiveFilesExist");

                if ((daysArchiveFilesExist != null) && (daysArchiveFilesExist.Length > 0))
                {
                    //do nothing, user's setting from last run will be used.
                }
                else
                {
                    //default is 90 days
                    daysArchiveFilesExist = "90";
                }

                // Same pattern as the refresh rate: default "90", and non-numeric text throws into
                // the catch.
                int daysArchiveFilesExistNum = Convert.ToInt32(daysArchiveFilesExist);

                //Otherwise out of range--use a default
                if ((daysArchiveFilesExistNum >= 1) && (daysArchiveFilesExistNum <= 360))
                {
                    // Range is 1 to 360 days: "30" keeps 30, while "0" or "400" becomes 90.
                    PluginInterface.PluginHead.HostConfig.daysArchiveFilesExistSelection = daysArchiveFilesExistNum;
                }
                else
                {
                    PluginInterface.PluginHead.HostConfig.daysArchiveFilesExistSelection = 90;
                }

            }
            catch (Exception e)
            {
                LogWriter.WriteErrorLogItem("Startup.loadUserPreferences - " + e.Message);
            }
        }

        /// <summary>
        /// Fills the list so index 0 holds the ticn_building image and index 1 the
        /// ticn_large_display image, both read from SkinControls.dll under Plugins\lib beside the
        /// executable. If the second load fails, the list keeps only the first.
        /// </summary>
        public void loadTreeImageList(ref ImageList il)
        {
            try
            {
                // Clearing first makes repeated calls replace the images rather than append them.
                il.Images.Clear();

                //Skin Controls location based on main exe location and the PLugins folder
                Image img = Utilities.Utilities_Assembly.getImageFromAssembly(Application.StartupPath + @"\Plugins\lib\SkinControls.dll",
                "SkinControls.icon_graphic_files.tree_icons.ticn_building.gif");
                il.Images.Add(img);

                img = Utilities.Utilities_Assembly.getImageFromAssembly(Application.StartupPath + @"\Plugins\lib\SkinControls.dll",
                "SkinControls.icon_graphic_files.tree_icons.ticn_large_display.gif");
                il.Images.Add(img);
            }
            catch (Exception e)
            {
                LogWriter.WriteErrorLogItem("Startup.loadTreeImageList - " + e.Message);
            }
        }

        /// <summary>
        /// Delete Tracer TU Service Logs with a LastWriteTime older than the number of days set in the config file.
        /// </summary>
        public void purgeArchivedLogfiles()
        {
            try
            {

                // The archive folder lies under the user's documents folder; nothing is deleted if
                // it does not exist.
                String archivePathName = Utilities.Utilities_Directory.MyDocumentFolderPath
                    + @"\Tracer TU\Service Logs\Archive";
                int minDaysArchived = PluginHead.HostConfig.daysArchiveFilesExistSelection;

                if (Utilities.Utilities_Files.folderExists(archivePathName))
                {

                    DirectoryInfo rootDir = new DirectoryInfo(archivePathName);
                    // Only *.log files directly in the folder are examined; subfolders are not
                    // searched.
                    FileInfo[] arFiles = rootDir.GetFiles("*.log");
                    DateTime dateOnPurgeMark = System.DateTime.Now;
                    // Cutoff is now minus the configured days: with 90 and a run at noon, files
                    // last written more than 90 days before that noon are deleted.
                    DateTime timeOnPurgeMark = dateOnPurgeMark.AddDays(-minDaysArchived);

                    foreach (FileInfo fileInfo in arFiles)
                    {
                        if (fileInfo.LastWriteTime < timeOnPurgeMark)
                        {
                            // A delete that throws, e.g. on a locked or read-only file, jumps to
                            // the catch, so later files in the array are kept until the next run.
                            fileInfo.Delete();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteErrorLogItem("Startup.purgeArchivedLogfiles - " + e.Message);
            }

        }
    }
}
