namespace Melremex.TTU.Data
{
    /// <summary>
    /// Defines the Data structures and methods for the OutSelect (multistate output) used in 
    /// UC600 devices. 
    /// </summary>
    public interface IOutSelect : IHardwarePointBase
    {
        /// <summary>
        /// This property returns the Analog Value. This value had been used in 
        /// the History log to display the Active State Indicator. The Value
        /// has been changed to Analog Value in the backend. So though the 
        /// property name does not indicate analog value, really in the back
        /// end a analog value is used.
        /// </summary>
       int AnalogValue { get; }
       /// <summary>
       /// Read-only here. How OutSelect is configured decides this value.
       /// </summary>
       bool Enable { get; }
       /// <summary>
       /// StateDelay and WarmUpTime are doubles; their units are set by the implementation.
       /// </summary>
       double StateDelay { get; set; }
       /// <summary>
       /// Indicates the Number of States supported.
       /// </summary>
       int NumberOfStateOutputs { get; }
       double WarmUpTime { get; set; }
       OutputSelectorMode SelectorMode { get;}
       /// <summary>
       /// Maps each state index to the BO references that are driven in that state.
       /// </summary>
       IStateOutPutList StateOutputList { get; set; }
       IWarmUpOutputList WarmUpOutputList { get; set; }
    }
}
