using TOPBase;
using TPluginInterface;
using BrilaLio;

namespace TOPKernel.TCommunicationMgr.TProtocols
{
    /// <summary>
    /// Summary description for TPlugInProtocolController.
    /// </summary>
    public abstract class TProtocolController
    {
        private IPluginAgent<TProtocolController> m_agent;
        private TProtocolType m_tProtocolType;

        /// <summary>
        /// Cleanup class
        /// </summary>
        public abstract void Dispose();

        /// <summary>
        /// Initialize this class
        /// </summary>
        /// <returns></returns>
        public abstract bool Initialize();

        /// <summary>
        /// Description for this class
        /// </summary>
        public abstract string Description { get; }

        /// <summary>
        /// Name of this class
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Make protocol specific PDU
        /// </summary>
        /// <returns></returns>
        public abstract TPdu MakePDU();

        /// <summary>
        /// Called after the plug-in has been loaded and constructed
        /// </summary>
        protected abstract void ProtectedInitialize();

        /// <summary>
        /// Each link gets its own parameter object from this factory, so settings edited for one
        /// link do not change another.
        /// </summary>
        public abstract IComponentParameters CreateLinkParameters();

        /// <summary>
        /// The parameters passed here are expected to come from CreateLinkParameters of this same
        /// controller.
        /// </summary>
        public abstract ILink CreateLink(TCommunicationInterface commInterface, IComponentParameters configParams);

        public abstract TStatus DestroyLink(ILink link);

        #region Implementation only
        /// <summary>
        /// The agent is set from outside after construction, so it may still be null during the
        /// constructor.
        /// </summary>
        public IPluginAgent<TProtocolController> Agent
        {
            get { return (m_agent); }
            set { m_agent = value; }
        }
        public TProtocolType ProtocolType
        {
            get { return (m_tProtocolType); }
            // Only derived controllers may fix the protocol type, which is typically done when
            // they initialize.
            protected set { m_tProtocolType = value; }
        }
        #endregion
    }
}
