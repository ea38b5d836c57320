using OPSupport;
using static OPSupport.TAbout;
using TOPBase;

namespace Melremex.TTU.TTUFramework
{
    /// <summary>
    /// Implementation of an Operator Display V2 about
    /// </summary>
    internal abstract class TOperatorDisplay_v2 : TOperatorDisplay
    {
        #region Member Variables

        /// <summary>
        /// Assigned after the base constructor has run, so it is null during TOperatorDisplay's
        /// constructor.
        /// </summary>
        private readonly AboutOperatorDisplay m_OperatorDisplay;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TOperatorDisplay class.
        /// </summary>
        /// <param name="about">The OperatorDisplay's about object.</param>
        /// <param name="parent">the connected device</param>
        protected TOperatorDisplay_v2(AboutOperatorDisplay about, TDevice parent)
            : base(parent)
        {
            m_OperatorDisplay = about;

            // Reading Address here builds and caches ServerAddress, which needs m_OperatorDisplay,
            // so it must come after the assignment above.
            ConnectionInfo.Address = Address;
        }

        #endregion

        /// <summary>
        /// Gets the about node contents.
        /// </summary>
        public override AboutOperatorDisplay AboutDisplay
        {
            get { return m_OperatorDisplay; }
        }

        /// <summary>
        /// Gets the Path string for the operator display.
        /// </summary>
        protected override string PathURI
        {
            // Throws if the about object has no Path value.
            get { return m_OperatorDisplay.Path.Value.ToString(); }
        }
    }
}
