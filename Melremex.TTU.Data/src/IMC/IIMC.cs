namespace Melremex.TTU.Data.IMC
{
    #region using directives

    using System.Collections.Generic;

    #endregion


    /// <summary>
    /// Represents Core IMC device (series 500 and 700)
    /// </summary>
    public interface IIMC
    {
        /// <summary>
        /// Gets the configuration object for this IMC
        /// </summary>
        /// <value>The config.</value>
        IIMCConfig Config { get;}

        /// <summary>
        /// Gets the collection of remote points connected to this IMC
        /// </summary>
        /// <value>The devices.</value>
        IList<IIMCDevice> Devices { get;}

        /// <summary>
        /// Gets the total count of devices with discovery error.
        /// </summary>
        /// <value>The error count.</value>
        int ErrorCount { get;}

        /// <summary>
        /// Gets the total count of devices which do not have discovery data for IMC Discovey.
        /// <remarks>This property is calculated after IMC discovery</remarks>
        /// </summary>
        /// <value>The skip coount.</value>
        int SkipCoount { get;}
       
        /// <summary>
        /// Discover the devices connected to the IMC
        /// </summary>
        void Discover();

        /// <summary>
        /// Restart the discovery.
        /// </summary>
        void Restart();

        /// <summary>
        /// Handles the event when user unchecks the IMC
        /// </summary>
        void DeselectAll();

        /// <summary>
        /// Adds the Soft-Offset address into collection of Soft-Offset Address by the user.
        /// </summary>
        /// <param name="a_Address">Soft-Offset Address</param>
        void SetSofsetAddress(int a_Address);
    }
}
