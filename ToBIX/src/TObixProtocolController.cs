/*
 * Provides the single plugin-level controller for oBIX. It reports its name and protocol type and
 * builds links, each a new TObixLink initialized with the given configuration. It holds no
 * per-link state, so DestroyLink only returns STATUS_OK. The parameter object it hands out for
 * link setup is a fresh TObixParameters holding default values.
 */
using BrilaLio;
using TOPBase;
using TOPKernel.TCommunicationMgr;
using TOPKernel.TCommunicationMgr.TProtocols.ToBIX;
using TPluginInterface;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX
{
    /// <summary>
    /// Protocol controller that creates oBIX links.
    /// </summary>
    public class TObixProtocolController : TProtocolController
    {
        /// <summary>
        /// Created lazily by UniqueInstance; the constructor is private, so this is the only
        /// instance.
        /// </summary>
        private static TObixProtocolController m_pUniqueInstance = null;

        #region Constructor Destrctor

        private TObixProtocolController()
        {
            base.ProtocolType = TProtocolType.PROTOCOL_OBIX;

        }

        #endregion

        #region TPluginComponenet overrides

        public override string Description
        {
            get
            {
                return "Protocols.oBIX";
            }
        }

        public override string Name
        {
            get
            {
                return "oBIX";
            }
        }
        #endregion

        #region TProtocolController overrides


        protected override void ProtectedInitialize()
        {
            // Sets the protocol type again before running Initialize, which here only returns
            // true.
            base.ProtocolType = TProtocolType.PROTOCOL_OBIX;
            Initialize();
        }

        public override bool Initialize()
        {
            return true;
        }

        public override void Dispose()
        {
            // Marks the controller with PROTOCOL_NULL. The singleton reference stays set, so
            // UniqueInstance goes on returning this same object afterwards.
            ProtocolType = TProtocolType.PROTOCOL_NULL;
        }

        public override IComponentParameters CreateLinkParameters()
        {
            return new TObixParameters();
        }

        public override TPdu MakePDU()
        {
            // Callers receive null rather than a PDU.
            return null;
        }

        public override ILink CreateLink(TCommunicationInterface commInterface, IComponentParameters configParams)
        {
            // The communication interface argument is not read. The link's stack is created by
            // Initialize before the link is returned, so commands made from it can reach the
            // stack.
            TObixLink linkRet = new TObixLink();
            linkRet.Initialize(configParams);
            return linkRet;
        }

        public override TOPBase.TStatus DestroyLink(ILink link)
        {
            return TStatus.STATUS_OK;
        }


        #endregion

        #region Properties

        public static TObixProtocolController UniqueInstance
        {
            get
            {
                // The first read constructs the controller and runs ProtectedInitialize; later
                // reads return that same object.
                if (m_pUniqueInstance == null)
                {
                    m_pUniqueInstance = new TObixProtocolController();
                    m_pUniqueInstance.ProtectedInitialize();
                }
                return m_pUniqueInstance;
            }
        }

        #endregion

    }
}
