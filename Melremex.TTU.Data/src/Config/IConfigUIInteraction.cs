namespace Melremex.TTU.Data.Config
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using OPSupport.App;

    /// <summary>
    /// Enum indicating the configuration coversion options.
    /// </summary>
    public enum TConfigConversionOptions
    { 
        /// <summary>Use the dimension settings from the device</summary>
        UseDeviceDimension,

        /// <summary>Use the dimension settings saved with a file</summary>
        UseFileDimension,
        
        /// <summary>Cancel</summary>
        Cancel
    }

    /// <summary>
    /// The interface to provide an interaction with configuration
    /// </summary>
    public interface IConfigUIInteraction
    {
        /// <summary>
        /// Gets the configuration conversion options for differnt dimensionality between device and file.
        /// </summary>
        /// <param name="a_AppPointCfg">The application.</param>
        /// <param name="a_device">The id of the device, this app point is located.</param>
        /// <returns>Configuration Conversion options</returns>
        TConfigConversionOptions GetConfigConversionOptions(IAppPointConfig a_AppPointCfg, IPointDevice a_device);

        /// <summary>
        /// Messages to display when you try to download to the same device.
        /// </summary>
        /// <param name="a_message">The message to be displayed</param>
        /// <param name="a_messageBoxButtons">The message box buttons.</param>
        /// <returns>Dialog indication OK/CANCEL button clicked</returns>
        DialogResult ShowDownloadConflictMessage(string a_message, MessageBoxButtons a_messageBoxButtons);

        /// <summary>
        /// Shows the test data.
        /// </summary>
        /// <param name="a_strFileConfig">The STR file config.</param>
        /// <param name="a_tgpList">The tgp list.</param>
        /// <param name="m_ConfigSettings">The m_ config settings.</param>
        /// <returns>
        /// Returns a boolean indicating ok/cancel button clicked
        /// </returns>
        bool ShowTestData(string a_strFileConfig, string a_tgpList, Dictionary<string, string> m_ConfigSettings);

        /// <summary>
        /// Shows the stroke time dialog.
        /// </summary>
        /// <param name="a_roleDict">The role dictionary containing details about role.</param>
        /// <returns>returns the true/false</returns>
        bool ShowStrokeTimeDialog(ref Dictionary<string, object> a_roleDict);
    }
}
