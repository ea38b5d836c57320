using OPSupport;
using static OPSupport.TAbout;

namespace Melremex.TTU.TTUFramework
{
    /// <summary>
    /// Implementation of the TOperatorDisplay_v2 about node for a TD12.
    /// </summary>
    internal class TOperatorDisplay_TD12 : TOperatorDisplay_TD7
    {
        /// <summary>
        /// Initializes a new instance of the TOperatorDisplay_TD12 class.
        /// </summary>
        /// <param name="about">The OperatorDisplay's about object.</param>
        /// <param name="parent">the connected device</param>
        public TOperatorDisplay_TD12(AboutOperatorDisplay about, TDevice parent)
            : base(about, parent)
        {
            // The TD7 constructor registers the address with the connection manager.
        }

        /// <summary>
        /// Gets DeviceType of this instance.
        /// </summary>
        /// <value>Device Type 0x07</value>
        public override DeviceType DeviceType
        {
            // Overrides the TD7 type; extension and transfer rules are inherited from TD7
            // unchanged.
            get { return DeviceType.OperatorDisplay_TD12; }
            set { }
        }
    }
}
