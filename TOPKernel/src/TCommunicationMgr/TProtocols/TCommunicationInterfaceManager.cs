/*
 * Creates, caches and feeds the communication interfaces used by the communication manager.
 * Interface types are registered by media name in a static factory table and instantiated by
 * reflection. IP interfaces are cached per media type and UDP port, so callers asking for the same
 * port share one instance; serial interfaces are created fresh on each call, and modems come from
 * the modem manager's pools. Separately, two locked queues paired with auto-reset events hand
 * received PDUs and pending sends to the drain loops ReceiveFunction and SendFunction, which
 * process items until the queue is empty.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Reflection;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using TOPBase;
using TOPBase.TLogMgr;
using BrilaLio;

namespace TOPKernel.TCommunicationMgr.TProtocols
{
    internal class TCommunicationInterfaceManager : IManagedProtocolComponent
    {
        /// <summary>
        /// Two-level cache from media type, then interface id (the UDP port for IP), to the
        /// interface instance. FindInterface and RegisterInterface lock on this dictionary itself.
        /// </summary>
        IDictionary<TCommunicationInterface.EMediaType, IDictionary<Int32, TCommunicationInterface>> m_pInterfacesTable = new Dictionary<TCommunicationInterface.EMediaType, IDictionary<Int32, TCommunicationInterface>>();

        Queue<TPdu> m_incomingData = new Queue<TPdu>();

        Queue<ISendInfo> m_outgoingData = new Queue<ISendInfo>();

        AutoResetEvent m_newIncomingData = new AutoResetEvent(false);

        AutoResetEvent m_newOutgoingData = new AutoResetEvent(false);

        TCommunicationManager m_manager;

        ModemManager m_modemManager = new ModemManager();

        /// <summary>
        /// Static, so factories registered by any manager are visible to all managers. Keys are
        /// media type names as produced by EMediaType.ToString.
        /// </summary>
        static Dictionary<string, Type> m_interfaceFactories = new Dictionary<string, Type>();


        public TStatus Initialize()
        {
            TStatus tStatus = TStatus.OK;

            try
            {
                if (tStatus == TStatus.OK)
                {
                    // RegisterInterfaceFactory ignores names that are already present, so calling
                    // Initialize more than once leaves the table unchanged.
                    RegisterInterfaceFactory(TCommunicationInterface.EMediaType.IP.ToString(),
                                             typeof(TIPInterface));
                    RegisterInterfaceFactory(TCommunicationInterface.EMediaType.SERIAL.ToString(),
                                             typeof(SerialInterface));
                    RegisterInterfaceFactory(TCommunicationInterface.EMediaType.MODEM.ToString(),
                                             typeof(ModemInterface));
                }
                tStatus = TStatus.OK;
            }
            catch (Exception e)
            {
                m_pInterfacesTable = null;
                tStatus = TStatus.FAIL;
                StringBuilder sb = new StringBuilder();
                sb.Append("Communication Interface Manager Initialization Failed - Please check the Configuration file Entries");
                TLogManager.UniqueInstance.WriteToSystemLog(sb.ToString());
                TLogManager.UniqueInstance.WriteToSystemLog(e);
            }
            return tStatus;
        }

        internal TCommunicationInterface CreateInterface(String type, IComponentParameters configParams)
        {
            TCommunicationInterface pInterface = null;
            // A null configParams returns null without touching the factory table.
            if (configParams != null)
            {
                try 
                {
                    if (type != null && type.Length > 0)
                    {
                        // The indexer throws KeyNotFoundException for an unregistered type; the
                        // catch below logs it and the method returns null.
                        Type interfaceFactoryType = m_interfaceFactories[type];
                        if (interfaceFactoryType != null)
                        {
                            // The instance is created through its public parameterless
                            // constructor. It is attached to this manager's owner only if its own
                            // Initialize with configParams returns OK; otherwise it is discarded
                            // and null is returned.
                            pInterface = interfaceFactoryType.InvokeMember(null, BindingFlags.CreateInstance, null, null, null) as TCommunicationInterface;
                            if (pInterface.Initialize(configParams) == TStatus.OK)
                                pInterface.Manager = Manager;
                            else
                                pInterface = null;
                        }
                    }
                }
                catch (Exception e)
                {
                    TLogManager.UniqueInstance.WriteToSystemLog(e);  
                }
            }
            return pInterface;
        }

        private TCommunicationInterface FindInterface(TCommunicationInterface.EMediaType tMediaType,
            Int32 portNumber)
        {
            TCommunicationInterface pCommInterface = null;
            lock (m_pInterfacesTable)
            {
                IDictionary<Int32, TCommunicationInterface> subTable = null;
                // A missing media type and a missing port both yield null, which GetInterface
                // takes as the cue to create an interface.
                if (m_pInterfacesTable.TryGetValue(tMediaType, out subTable))
                {
                    subTable.TryGetValue(portNumber, out pCommInterface);
                }
            }
            return pCommInterface;
        }

        internal TCommunicationInterface GetInterface(String tMediaType, IComponentParameters configParams)
        {
            TCommunicationInterface pInterface = null;
            int iParamValue = 0;

            try
            {
                // Enum.Parse throws ArgumentException for a name that is not in EMediaType, and
                // ArgumentNullException (a subclass) for null. Both are caught at the end, so the
                // method returns null.
                TCommunicationInterface.EMediaType eMediaType = (TCommunicationInterface.EMediaType)Enum.Parse(typeof(TCommunicationInterface.EMediaType), tMediaType);
                if (eMediaType != TCommunicationInterface.EMediaType.SERIAL && eMediaType != TCommunicationInterface.EMediaType.MODEM)
                {
                    // Non-serial, non-modem kinds are looked up by the id that the factory derives
                    // from the parameters, so two IP requests with the same UDP port get the same
                    // instance.
                    iParamValue = InterfaceIdFromParams(tMediaType, configParams);
                    pInterface = FindInterface(eMediaType, iParamValue);
                }
                else if (eMediaType == TCommunicationInterface.EMediaType.MODEM)
                {
                    // Modems use a "slot pool" mechanism
                    int poolNumber = configParams.GetAsInt("Pool");
                    // A modem is taken from the pool named by the Pool parameter, and each modem
                    // handed out is reattached to this manager and re-initialized with the
                    // caller's parameters. A null from the pool is returned as is, because modems
                    // are never created here.
                    pInterface = m_modemManager.GetAvailableModem(poolNumber);
                    if (pInterface != null)
                    {
                        pInterface.Manager = Manager;
                        pInterface.Initialize(configParams);
                    }
                }

                // Serial requests always reach this point and get a fresh instance. Only IP
                // instances are afterwards registered in the cache, keyed by the id computed
                // above.
                if (pInterface == null && eMediaType != TCommunicationInterface.EMediaType.MODEM)
                {
                    pInterface = CreateInterface(tMediaType, configParams);
                    if ((Int32)eMediaType == (Int32)TCommunicationInterface.EMediaType.IP && pInterface != null)
                    {
                        RegisterInterface(iParamValue, pInterface);
                    }
                }
            }
            catch (ArgumentException)
            {
            }
            return pInterface;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        internal IComponentParameters CreateInterfaceParams(String type)
        {
            // Invokes the factory type's public static CreateParameters method; for TIPInterface
            // that yields an IPInterfaceConfigParams. An unknown type throws
            // ArgumentOutOfRangeException instead of returning null.
            if (m_interfaceFactories.ContainsKey(type))
            {
                Type interfaceFactoryType = m_interfaceFactories[type];
                BindingFlags bFlags = BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Static;
                return interfaceFactoryType.InvokeMember("CreateParameters", bFlags, null, null, null) as IComponentParameters;
            }
            throw new ArgumentOutOfRangeException("type", String.Format("{0} is not a valid interface type", type));
        }

        private static Int32 InterfaceIdFromParams(String name, IComponentParameters configParams)
        {
            Int32 interfaceId = 0;
            try
            {
                // Calls the factory type's static non-public InterfaceIdFromParams method by
                // reflection; for TIPInterface this is the UDPPort value. Any failure, including
                // an unknown name or a type without that method, is swallowed and yields 0.
                Type interfaceFactoryType = m_interfaceFactories[name];
                if (interfaceFactoryType != null)
                {
                    Object[] arg = new Object[] { configParams };
                    BindingFlags bFlags = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.InvokeMethod;

                    interfaceId = Convert.ToInt32(interfaceFactoryType.InvokeMember("InterfaceIdFromParams", bFlags, null, null, arg));
                }
            }
            catch (Exception)
            {
            }
            return interfaceId;
        }

        internal void RegisterInterface(Int32 portNumber, TCommunicationInterface pInterface)
        {
            TCommunicationInterface.EMediaType tMediaType = pInterface.MediaType;
            IDictionary<Int32, TCommunicationInterface> subTable = null;
            lock (m_pInterfacesTable)
            {
                // The first interface of a media type creates that type's sub-table. Otherwise the
                // indexer adds or replaces, so registering a second interface on the same port
                // overwrites the first.
                if (!m_pInterfacesTable.TryGetValue(tMediaType, out subTable))
                {
                    subTable = new Dictionary<Int32, TCommunicationInterface>();
                    m_pInterfacesTable.Add(tMediaType, subTable);
                    subTable.Add(portNumber, pInterface);
                    return;
                }
                subTable[portNumber] = pInterface;
            }
        }

        /// <summary>
        /// No lock is taken here. Duplicate names are ignored, so the first type registered under a
        /// name wins.
        /// </summary>
        internal static void RegisterInterfaceFactory(String name, Type factory)
        {
            if (!m_interfaceFactories.ContainsKey(name))
            {
                m_interfaceFactories.Add(name, factory);
            }
        }

        internal void ReceiveFunction()
        {
            try
            {
                Int32 incomingCount = 0;
                // The count is read before dequeuing, so the loop runs once more after taking the
                // last item and stops when it sees zero. Each PDU is handed to the protocol layer
                // it carries, and a PDU without a layer is dropped. The lock is released before
                // Receive, so producers can enqueue while a layer is processing.
                do
                {
                    TPdu pPdu = null;
                    lock (m_incomingData)
                    {
                        incomingCount = m_incomingData.Count;
                        if (incomingCount > 0)
                        {
                            pPdu = m_incomingData.Dequeue();
                        }
                    }

                    if (pPdu != null)
                    {
                        TProtocolLayer tLayer = pPdu.CommLayer;
                        if (tLayer != null)
                        {
                            tLayer.Receive(pPdu);
                        }
                    }
                } while (incomingCount > 0);
            }
            catch (Exception e)
            {
                // An exception from any layer ends the drain, and items still queued wait for the
                // next call.
                TLogManager.UniqueInstance.WriteToSystemLog(e);
            }
        }

        internal void SendFunction()
        {
            try 
            {
                Int32 outgoingCount = 0;
                do
                {
                    ISendInfo pSendInfo = null;
                    lock (m_outgoingData)
                    {
                        outgoingCount = m_outgoingData.Count;
                        if (outgoingCount > 0)
                            pSendInfo = m_outgoingData.Dequeue();
                    }
                    if (pSendInfo != null)
                    {
                        // Process runs outside the queue lock, so QueueOutgoingData can keep
                        // adding items while a send is in progress.
                        pSendInfo.Process();
                    }
                } while (outgoingCount > 0);
            }
            catch (Exception e)
            {
                TLogManager.UniqueInstance.WriteToSystemLog(e);
            }
        }

        internal static ICollection<string> AvailableInterfaceTypes
        {
            get { return m_interfaceFactories.Keys; }
        }

        internal void QueueOutgoingData(ISendInfo info)
        {
            if (info != null)
            {
                lock (m_outgoingData)
                {
                    m_outgoingData.Enqueue(info);
                }
                // The event is set only for non-null items and only after the lock is released.
                // Because the event is auto-reset, several enqueues before a wait release a single
                // waiter; the drain loop covers this by emptying the whole queue.
                m_newOutgoingData.Set();
            }
        }

        internal void QueueIncomingData(TPdu data)
        {
            if (data != null)
            {
                lock (m_incomingData)
                {
                    m_incomingData.Enqueue(data);
                }
                m_newIncomingData.Set();
            }
        }

        internal AutoResetEvent NewIncomingData
        {
            get { return m_newIncomingData; }
        }

        internal AutoResetEvent NewOutgoingData
        {
            get { return m_newOutgoingData; }
        }

        internal ModemManager Modems
        {
            get { return m_modemManager; }
        }

        /// <summary>
        /// Only the modem manager is torn down. Cached IP interfaces and queued items are left as
        /// they are.
        /// </summary>
        internal void Destroy()
        {
            if (m_modemManager != null)
            {
                m_modemManager.Destroy();
            }
        }

        public TCommunicationManager Manager 
        {
            get { 
                    return m_manager; 
                }
            // The owner is also passed to the modem manager, so modems handed out by GetInterface
            // report to the same manager as the interfaces created here.
            set 
            {
                m_manager = value;
                m_modemManager.Manager = value;
            }
        }
    }
}
