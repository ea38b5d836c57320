using OPSupport;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Create Common Constants that was used both in XRC and TTU 
    /// </summary>
    public static class TPointConstants 
    {
        #region

        /// <summary>
        /// Read once, when the class is first used, so a later change of UI language is not picked
        /// up.
        /// </summary>
        public static readonly string MULTISTATE_DEF_FAULT_STATE = TPointUtilities.GetResourceString("s100111");
        #endregion
    }
}
