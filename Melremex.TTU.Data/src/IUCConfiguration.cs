namespace Melremex.TTU.Data
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using OPSupport;
    using TOPBase;

    #endregion

    /// <summary>
    /// Responsible for getting the configuration of the device.
    /// </summary>
    public interface IUCConfiguration
    {
        /// <summary>
        /// Gets or sets the date of the UC
        /// </summary>
        /// <value>Current date and time</value>
        DateTime CurrentTime { get; set; }

        /// <summary>
        /// Gets the list of dimensions supported
        /// </summary>
        /// <value>The dimensions.</value>
        ICollection<OPSupport.TDimension> Dimensions { get; }

        /// <summary>
        /// Gets the Protocol specific Information.
        /// </summary>
        /// <value>Protocol Information Object</value>
        IProtocolInfo ProtocolInfo { get; }

        /// <summary>
        /// Saves the Configuration to Device.
        /// </summary>
        /// <returns>returns TStatus</returns>
        TStatus SaveConfigToDevice();

        /// <summary>
        /// Saves the configuration to file.
        /// </summary>
        /// <returns>returns TStatus</returns>
        TStatus SaveConfigToFile();

        /// <summary>
        /// Gets or sets the UC name Time configuration
        /// </summary>
        /// <value>The name of the server.</value>
        string ServerName { get; set; }

        /// <summary>
        /// Gets settings associated to UC configuration which need not be sent to device
        /// </summary>
        /// <value>The TTU config settings.</value>
        IDictionary<string, string> TTUConfigSettings { get; }
    }
}
