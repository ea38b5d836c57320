using System.Collections.Generic;
using Melremex.TTU.TTUFramework.Interface;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// The display settings for a TD7 operator display, with read and write to the device or to
    /// files.
    /// </summary>
    public interface ITD7DisplaySettings
    {
        /// <summary>
        /// Gets or sets UI Data Counter value for the current Context and Source 
        /// </summary>
        int UIDataCounter { get; set; }

        /// <summary>
        /// Gets or sets the value Unit for the device configured in the TD7
        /// </summary>
        int Unit { get; set; }

        /// <summary>
        /// Gets or sets the value TimeFormat for the device configured in the TD7
        /// </summary>
        int TimeFormat { get; set; }

        /// <summary>
        /// Gets or sets the value DateFormat for the device configured in the TD7
        /// </summary>
        int DateFormat { get; set; }

        /// <summary>
        /// Gets or sets the value DateSential for the device configured in the TD7
        /// </summary>
        int DateSeparator { get; set; }

        /// <summary>
        /// Gets or sets the value NumberFormat for the device configured in the TD7
        /// </summary>
        int NumberFormat { get; set; }

        /// <summary>
        /// Gets or sets the value Language for the device configured in the TD7
        /// </summary>
        string Language { get; set; }

        /// <summary>
        /// Gets or sets the value FirstDay for the device configured in the TD7
        /// </summary>
        int Firstday { get; set; }

        /// <summary>
        /// Gets or sets the value PageName 
        /// </summary>
        string PageName { get; set; }

        /// <summary>
        /// Gets or sets the Pages Context
        /// </summary>
        string Context { get; set; }

        /// <summary>
        /// Gets or sets the value for Custom Reports
        /// </summary>
        IList<ICustomReport> CustomReports { get; set; }

        /// <summary>
        /// Gets or sets the value for Custom Graphics
        /// </summary>
        IList<CustomGraphic> CustomGraphics { get; set; }

        /// <summary>
        /// Gets or sets the value for schedule Triggers
        /// </summary>
        IList<TD7Schedule> TD7Schedules { get; set; }

        /// <summary>
        /// Read all the TD7 screen Devices configured and populate the value.
        /// </summary>
        TOPBase.TStatus ReadDisplaySettings();

        /// <summary>
        /// Write all the TD7 screen Devices and Save it to Device.
        /// </summary>
        TOPBase.TStatus WriteDisplaySettings();

        /// <summary>
        /// Gets the TD7 Screen Devices into DevicCR.xml File.
        /// </summary>
        /// <param name="a_fileName">The File Name</param>
        /// <returns>The success flag.</returns>
        TOPBase.TStatus WriteDisplaySettingsToFile(string a_fileName);

        /// <summary>
        /// Reads the TD7 Page Settings from the specified file
        /// </summary>
        /// <param name="a_fileName">The fileName to be read.</param>
        /// <returns>The success flag.</returns>
        TOPBase.TStatus ReadDisplaySettingsFromFile(string a_fileName);

        /// <summary>
        /// Read the Display Settings from the Display Cr File
        /// </summary>
        /// <param name="a_fileName">The file name from which the Cr needs to be read.</param>
        /// <returns>The success flag.</returns>
        TOPBase.TStatus ReadDisplayHomePageSettingsFromFile(string a_fileName);

        /// <summary>
        /// Write the Display Settings obtained from Opberator Display into the HomePage CR file(DisplayCR)
        /// </summary>
        /// <param name="a_fileName">the file into which the CR's have to be saved.</param>
        /// <returns>The success flag.</returns>
        TOPBase.TStatus WriteHomePageSettingsToFile(string a_fileName);

        /// <summary>
        /// Get the Graphic names
        /// </summary>
        TOPBase.TStatus ReadGraphicNames();

        /// <summary>
        /// Cancel the changes
        /// </summary>
        TOPBase.TStatus CancelChanges();

        /// <summary>
        /// Clears the internal storage of values.
        /// </summary>
        void ClearInstanceValues();

        /// <summary>
        /// Gets whether the values have been cleared.
        /// </summary>
        bool IsClear { get; }
    }
}
