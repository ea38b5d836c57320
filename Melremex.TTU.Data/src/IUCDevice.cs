namespace Melremex.TTU.Data
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using TOPBase;
    using Melremex.TTU.TTUFramework.Interface;
    using OPSupport;

    #endregion

    /// <summary>
    /// Represents an UC (400, 600) service tool device
    /// </summary>
    public interface IUCDevice : IPointDevice, IFirmwareInfo
    {
        /// <summary>
        /// Gets list of feedback points and program level values.
        /// </summary>
        /// <value>Collection of feedback points.</value>
        IHwPoints HardwarePoints { get; }

        /// <summary>
        /// Gets string version to represent the Communications status with the Parent
        /// </summary>
        /// <value>The BAS comm status.</value>
        string BASCommStatusString { get; }

        /// <summary>  
        /// Gets a value indicating whether this instance is Unit configuration Saved.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is UC configuration saved; otherwise, <c>false</c>.
        /// </value>
        bool IsUnitConfigurationSaved { get; }

        /// <summary>
        /// Gets a value indicating whether supports XM70.
        /// </summary>
        /// <value>
        /// <c>true</c> if supports XM70; otherwise, <c>false</c>.
        /// </value>
        Nullable<bool> SupportsXM70 { get; }

        /// <summary>
        /// Join the underlying BACNet network.
        /// </summary>
        /// <returns>returns TStatus</returns>
        TStatus JoinNetwork();

        /// <summary>
        /// Returns WCI communication is up/down.This indicates whether communication to the next device is active or not.
        /// </summary>
        bool IsWCICommUp { get; }

        /// <summary>
        /// saves the point with new units.
        /// </summary>
        /// <param name="a_Bgworker">background worker <paramref name="a_Bgworker"/></param>
        /// <param name="a_DoEventArgs">do event args <paramref name="a_DoEventArgs"/></param>
        /// <param name="a_NewUnits">new units <paramref name="a_NewUnits"/></param>
        /// <returns>status</returns>
        bool SavePointWithNewUnits(
            BackgroundWorker a_Bgworker,
            DoWorkEventArgs a_DoEventArgs,
            Dictionary<Dimensionality, IUnit> a_NewUnits);
    }
}
