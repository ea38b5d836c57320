using System.ComponentModel;
using System.Collections.Generic;
using OPSupport;
using OPSupport.App;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Interface to get the point configuration file for a particular device.
    /// </summary>
    public interface IPointsConfigurationFile
    {
        #region Properties
        /// <summary>
        /// Property to access the point configuration file's name. Can be used to set
        /// the file name as well.
        /// </summary>
        string PointConfigFileName { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Loads the points configuration file and does a physical conversion of the
        /// points based on the current default unit. The current default is set in the on
        /// the device in the Controller Config element
        /// </summary>
        void Load();

        void LoadDefaultDimensions();

        /// <summary>
        /// Converts the points by a_ConvertType on a BackgroundWorker, and reports success as a
        /// bool.
        /// </summary>
        bool Convert(ConvertType a_ConvertType, BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs);

        /// <summary>
        /// Writes the configuration to the device on a BackgroundWorker.
        /// </summary>
        bool SaveToDevice(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs);
        #endregion

        /// <summary>
        /// used to get the UnitConverter instance for a particular device.
        /// Any changes made to the UnitConverter at frontend will be reflected at
        /// backend service layer.
        /// </summary>
        IUnitConverter UnitConverter { get; }

        /// <summary>
        /// used to get app specific point configuration instance for a particular device.
        /// </summary>
        IAppPointConfig AppPointConfig { get; }

        /// <summary>
        /// The dimensions loaded from the configuration file.
        /// </summary>
        List<IDimension> Dimensions { get; }
    }
}
