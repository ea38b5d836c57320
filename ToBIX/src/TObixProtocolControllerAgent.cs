/*
 * Plugin agent through which the host obtains the oBIX protocol controller; it keeps only the host
 * reference it is given.
 */
using TPluginInterface;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX
{
    public class TObixProtocolControllerAgent : TPluginInterface.IPluginAgent<TOPKernel.TCommunicationMgr.TProtocols.TProtocolController>
    {
        private TPluginInterface.IPluginHost m_host;

        #region IPluginAgent<TProtocolController> Members

        public TOPKernel.TCommunicationMgr.TProtocols.TProtocolController Principal
        {
            get
            {
                // Each read registers this agent on the shared controller again, so the agent read
                // most recently is the one the controller holds. The first read also creates the
                // controller.
                TObixProtocolController.UniqueInstance.Agent = this;
                return TObixProtocolController.UniqueInstance;
            }
        }

        #endregion

        #region IPlugin Members

        public string Description
        {
            get { return "Agent for TObixController."; }
        }

        public void Dispose()
        {
        }

        public TPluginInterface.IPluginHost Host
        {
            get
            {
                return m_host;
            }
            set
            {
                m_host = value;
            }
        }

        public bool Initialize()
        {
            return true;
        }

        public string Name
        {
            // Uses the runtime type name, so a subclass reports its own name.
            get { return this.GetType().Name; }
        }

        #endregion

    }
}
