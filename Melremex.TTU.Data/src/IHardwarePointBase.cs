namespace Melremex.TTU.Data
{
    using System;
    using System.Collections.Generic;


    /// <summary>
    /// Common contract for hardware points, covering editing with Save and RevertChanges,
    /// validation, and binding to a software point.
    /// </summary>
    public interface IHardwarePointBase
    {
        /// <summary>
        /// Gets or sets the actual hw point URI.
        /// </summary>
        /// <value>The actual hw point URI.</value>
        string ActualHwPointUri { get; set; }
        /// <summary>
        /// Validation failures keyed by the offending object, with each entry holding its messages.
        /// It is settable so a caller can replace the whole set.
        /// </summary>
        System.Collections.Generic.Dictionary<Object, String[]> BrokenRuleList { get; set; }
        
        /// <summary>
        /// Gets the hardware points.
        /// </summary>
        /// <value>The hardware points.</value>
        IHwPoints HardwarePoints { get; }

        /// <summary>
        /// Gets the type of the hw point.
        /// </summary>
        /// <value>The type of the hw point.</value>
        THwPointTypes HwPointType { get; }
        
        /// <summary>
        /// Gets a value indicating whether [used by PWM type].
        /// </summary>
        /// <value><c>true</c> if [used by PWM type]; otherwise, <c>false</c>.</value>
        Boolean UsedByPWMType { get; }
        
        /// <summary>
        /// The software point type that references this hardware point. It drives which settings
        /// are valid for it.
        /// </summary>
        TPointType ReferencingSwPointType { get; set; }
        
        /// <summary>
        /// Getter function to identify its corresponding Linear type and return its instance
        /// </summary>
        /// <param name="it">The value could be Linear10Input, Linear10L7 and Linear20</param>
        /// <param name="Dimensionality">The Linear Point dimension</param>
        ILinearPoints LinearPointsFactory(THwInputType it,int Dimensionality);

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IHardwarePointBase"/> is modified.
        /// </summary>
        /// <value><c>true</c> if modified; otherwise, <c>false</c>.</value>
        Boolean Modified { get; set; }

        /// <summary>
        /// Gets or sets the reference URI.
        /// </summary>
        /// <value>The reference URI.</value>
        String ReferenceUri { get; set; }

        /// <summary>
        /// Refreshes the specified hw point SV.
        /// </summary>
        /// <param name="a_hwPointSV">The hw point SV.</param>
        void Refresh(TObjectModel.TObjectMgr.TSmartValue a_hwPointSV);

        /// <summary>
        /// Resets the hw point.
        /// </summary>
        /// <param name="a_terminationType">Type of the termination.</param>
        void ResetHwPoint(String a_terminationType);

        /// <summary>
        /// Reverts any changes that have been made.
        /// </summary>
        void RevertChanges();
        /// <summary>
        /// Saves any changes that have been made.
        /// </summary>
        void Save();
        /// <summary>
        /// Validates this instance.
        /// </summary>
        TOPBase.TStatus Validate();
    }
}
