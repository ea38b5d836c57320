/*
 * Coordinates all communication as a lazily created singleton. Initialize copies the configuration
 * and creates the interface manager. It then builds four thread pools: receive, send, event
 * dispatch and serial processing. It loads protocol controller plugins keyed by protocol type and
 * starts the pools. Links are created and destroyed through the controller for their protocol.
 * Data is queued into the interface manager for the receive and send pools. Events and serial
 * frames are queued here and drained by single-thread pools woken through AutoResetEvents. Destroy
 * undoes all of this in order and clears the singleton, so the next UniqueInstance access gives an
 * uninitialised manager.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Schema;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Collections;

using BrilaLio;
using TOPBase;
using TOPBase.Queues;
using TOPBase.Threading;
using TOPBase.TLogMgr;
using TPluginInterface;
using TOPKernel.TCommunicationMgr.TProtocols;

namespace TOPKernel.TCommunicationMgr
{
    public sealed class TCommunicationManager : IComponentConfig, IComponentParameters, IDisposable
    {
        /// <summary>
        /// Creates the instance on first access under m_instanceLock. Destroy and
        /// UnloadProtocolControllers reset the reference to null, so a later access builds a new
        /// instance that must be initialised again.
        /// </summary>
        public static TCommunicationManager UniqueInstance
        {
            get
            {
                lock (m_instanceLock)
                {
                    if (m_pUniqueInstance == null)
                    {
                        m_pUniqueInstance = new TCommunicationManager();
                    }
                    return m_pUniqueInstance;
                }
            }
        }
        public TStatus Initialize(IComponentParameters configValues)
        {
            TStatus pStatus = TStatus.FAILED;
            try
            {
                // Parameters must be copied before SetupThreadpools, because the thread counts are
                // read back through Parameters.
                m_configParameters = new TCommunicationParameters();
                m_configParameters.SetFrom(configValues);

                // The interface manager must exist before the pools are built, because the receive
                // and send pools are bound to its functions and wait handles.
                m_interfaceManager = new TCommunicationInterfaceManager();
                m_interfaceManager.Manager = this;
                m_interfaceManager.Initialize();

                pStatus = SetupThreadpools();
                if ( pStatus == TStatus.OK )
                {
                    pStatus = LoadProtocolControllers();
                }

                // These calls run whatever pStatus holds. If SetupThreadpools left a pool null,
                // its StartThreads call throws, and the catch turns that into FAILED.
                m_eventThreadPool.StartThreads();
                m_receiveThreadPool.StartThreads();
                m_sendThreadPool.StartThreads();
                m_serialProcessThreadPool.StartThreads();
                // Inbound modems are set up last, after every pool is running, and only when
                // InitInboundModems is true.
                if ( m_configParameters.GetAsBoolean("InitInboundModems") )
                {
                    IComponentParameters modemParams = MakeInterfaceParameters("MODEM");
                    m_interfaceManager.Modems.Initialize(modemParams);
                }
            }
			catch(Exception ex)
			{
				pStatus = TStatus.FAILED;
				StringBuilder strBuilder = new StringBuilder();
				strBuilder.Append("Communication Manager Initialization Failed - Please check the Configuration file Entries");
				TLogManager.UniqueInstance.WriteToSystemLog(strBuilder.ToString());
				TLogManager.UniqueInstance.WriteToSystemLog(ex);
			}
            return pStatus;
        }

        public void Destroy()
        {
            TLogManager.UniqueInstance.WriteToSystemLog("Destroying CommunicationManager");

            // The pools are torn down before the controllers are unloaded. Dispose runs last,
            // closing the wait handles the event and serial pools were created with.
            TearDownThreadpools();
            UnloadProtocolControllers();
            lock (m_instanceLock)
            {
                m_pUniqueInstance = null;
            }
            if (m_interfaceManager != null)
            {
                m_interfaceManager.Destroy();
            }
            Dispose();
        }

        /// <summary>
        /// If no controller is registered for the type, GetProtocolController logs and returns
        /// null, and this call then throws.
        /// </summary>
        public IComponentParameters MakeLinkParameters( TProtocolType protocoltype )
        {
            return GetProtocolController(protocoltype).CreateLinkParameters();
        }

        public IComponentParameters MakeInterfaceParameters( string type )
        {
            if ( type == null )
            {
                throw new ArgumentNullException("type");
            }
            // The interface manager builds the default parameter set for the named interface type.
            return m_interfaceManager.CreateInterfaceParams(type);
        }

        public TCommunicationInterface CreateCommInterface(string type, IComponentParameters configParams)
        {
            return m_interfaceManager.GetInterface(type, configParams);
        }

        internal static void RegisterInterfaceFactory(string name, Type factory)
        {
            TCommunicationInterfaceManager.RegisterInterfaceFactory(name, factory);
        }

        internal static ICollection<string> AvailableInterfaceTypes
        {
            get
            {
                return TCommunicationInterfaceManager.AvailableInterfaceTypes;
            }
        }

        /// <summary>
        /// Creates a Link object of the specified type, on the requested ComInterface, using
        /// the provided parameters.
        /// </summary>

        public ILink CreateLink( TProtocolType tProtocolType, TCommunicationInterface commInterface, IComponentParameters parameters )
        {
            ILink tLink = null;

            // The interface may be null, unbound (PROTOCOL_NONE), or already bound to the
            // requested type. Any other case returns null. For example, an interface bound to
            // PROTOCOL_IP and asked for another protocol gets no link.
            if ( commInterface == null || ( commInterface.ProtocolType == TProtocolType.PROTOCOL_NONE || commInterface.ProtocolType == tProtocolType ) )
            {
                if ( commInterface != null )
                {
                    // The first link created on an interface binds that interface to the link's
                    // protocol type.
                    commInterface.ProtocolType = tProtocolType;
                }
                // An unregistered protocol type makes GetProtocolController return null, and this
                // call then throws to the caller.
                tLink = GetProtocolController( tProtocolType ).CreateLink(commInterface, parameters);
                if (tLink != null)
                {
                    ((IManagedProtocolComponent)tLink).Manager = this;
                }
            }
            return tLink;
        }

        public TStatus DestroyLink(ILink link)
        {
            TStatus pStatus = TStatus.FAILED;
            // A null link returns FAILED. An exception, including one from a missing controller,
            // is logged and also returns FAILED.
            if (link != null)
            {
                try
                {
                    TProtocolController protocolcontroller = GetProtocolController(link.ProtocolType);
                    pStatus = protocolcontroller.DestroyLink(link);
                }
                catch(Exception ex)
                {
                    TLogManager.UniqueInstance.WriteToSystemLog(ex);
                }
            }
            return pStatus;
        }

        private TStatus SetupThreadpools()
        {
            TStatus pStatus = TStatus.FAILED;
            // ParamNames[0] sets the receive thread count and ParamNames[1] sets the send thread
            // count. Each pool is created only if the one before it was created.
            int threadCount = Parameters.GetAsInt(TCommunicationParameters.ParamNames[0]);
            m_receiveThreadPool = TThreadManager.CreateThreadPool("OP_TPC_ReceiveThreadPool", threadCount, m_interfaceManager.ReceiveFunction, m_interfaceManager.NewIncomingData);
            if ( m_receiveThreadPool != null )
            {
                threadCount = Parameters.GetAsInt(TCommunicationParameters.ParamNames[1]);
                m_sendThreadPool = TThreadManager.CreateThreadPool("OP_TPC_SendThreadPool", threadCount, m_interfaceManager.SendFunction, m_interfaceManager.NewOutgoingData);
                if ( m_sendThreadPool != null )
                {
                    // The event and serial pools each get one thread, so events are dispatched in
                    // queue order and serial frames are processed one at a time.
                    threadCount = 1;
                    m_eventThreadPool = TThreadManager.CreateThreadPool( "CommEventDispatcher", threadCount, DispatchEvents, m_queueEvent );
                    if ( m_eventThreadPool != null )
                    {
                        // The status depends only on the receive, send and event pools. The serial
                        // pool's result is not checked.
                        pStatus = TStatus.OK;
                    }
                    m_serialProcessThreadPool = TThreadManager.CreateThreadPool("SerialProcess", threadCount, ProcessSerialData, m_serialQueueEvent);
                }
            }
            return pStatus;
        }

        private void TearDownThreadpools()
        {
            // Each pool is nulled after it is destroyed. A repeated call then does nothing, and
            // ProcessIncomingData and ProcessOutgoingData stop queuing.
            if ( m_receiveThreadPool != null )
            {
                TThreadManager.DestroyThreadPool(m_receiveThreadPool);
                m_receiveThreadPool = null;
            }
            if ( m_sendThreadPool != null )
            {
                TThreadManager.DestroyThreadPool(m_sendThreadPool);
                m_sendThreadPool = null;
            }
            if ( m_eventThreadPool != null )
            {
                TThreadManager.DestroyThreadPool(m_eventThreadPool);
                m_eventThreadPool = null;
            }
            if ( m_serialProcessThreadPool != null )
            {
                TThreadManager.DestroyThreadPool(m_serialProcessThreadPool);
                m_serialProcessThreadPool = null;
            }
        }

        internal TStatus ProcessIncomingData(TPdu pData)
        {
            // Always returns OK. When the receive pool does not exist, before Initialize or after
            // Destroy, the PDU is not queued.
            TStatus eStatus = TStatus.OK;
            if ( m_receiveThreadPool != null )
            {
                m_interfaceManager.QueueIncomingData(pData);
            }

            return eStatus;
        }

        public TStatus ProcessOutgoingData(ISendInfo pData)
        {
            // Always returns OK. Without a send pool the data is not queued.
            TStatus eStatus = TStatus.OK;
            if ( m_sendThreadPool != null )
            {
                m_interfaceManager.QueueOutgoingData(pData);
            }

            return eStatus;
        }

        /// <summary>
        /// Runs on the event pool thread each time m_queueEvent is signalled, and drains the queue
        /// until it is empty.
        /// </summary>
        private void DispatchEvents()
        {
            try
            {
                while ( true )
                {
                    OPEventArgs eventArgs;
                    // The lock covers only the Count check and the Dequeue. It is released before
                    // Dispatch, so producers on other threads are not blocked while a handler
                    // runs.
                    lock ( m_eventQueue )
                    {
                        if ( m_eventQueue.Count == 0 )
                        {
                            break;
                        }
                        eventArgs = m_eventQueue.Dequeue();
                    }
                    if ( eventArgs != null )
                    {
                        eventArgs.Dispatch();
                    }
                }
            }
            catch ( Exception e )
            {
                TLogManager.UniqueInstance.WriteToSystemLog(e);

                // An exception ends the drain with events still queued. Setting the event again
                // wakes the pool so the remaining events get dispatched.
                m_queueEvent.Set();
            }
        }

        internal void QueueEventForDispatch(OPEventArgs e)
        {
            // A null event is ignored. Because the event auto-resets, several Set calls can
            // produce a single wake-up, and the drain loop then handles every queued item.
            if ( e != null )
            {
                lock ( m_eventQueue )
                {
                    m_eventQueue.Enqueue(e);
                }
                m_queueEvent.Set();
            }
        }

        private void ProcessSerialData()
        {
            ISerialDataProcess serialDataProcess = null;
            try
            {
                // The loop stops once Dispose has nulled the serial event. An exception from
                // FrameProcess ends the drain, and the items left wait until the next
                // QueueSerialEvent signals again.
                while ( m_serialQueue != null && m_serialQueue.Count > 0 && m_serialQueueEvent != null )
                {
                    serialDataProcess = m_serialQueue.Dequeue();
                    if (serialDataProcess != null)
                    {
                        serialDataProcess.FrameProcess();
                    }
                }
            }
            catch (Exception e)
            {
                TLogManager.UniqueInstance.WriteToSystemLog("TCommunicationManager", TraceLevel.Error, e);
            }
        }

        internal void QueueSerialEvent(ISerialDataProcess serialProcess)
        {
            // Signalling after the enqueue ensures the woken serial thread finds the item.
            m_serialQueue.Enqueue(serialProcess);
            m_serialQueueEvent.Set();
        }
        
        private static TProtocolController LoadProtocolController(string typeName, string assemblyLocation)
        {
            TProtocolController controller = null;
            try
            {
                // Any failure returns null with nothing logged. This includes a plugin whose agent
                // is not an IPluginAgent<TProtocolController>, because the as-cast then yields
                // null and reading Principal throws.
                IPluginAgent<TProtocolController> agent = TPluginServices.TPluginManager.UniqueInstance.LoadPluginDirect(typeName, assemblyLocation) as IPluginAgent<TProtocolController>;
                controller = agent.Principal;
            }
            catch (Exception)
            { }
            return controller;
        }

        private TStatus LoadProtocolControllers()
        {
            TStatus eStatus = TStatus.OK;
            try
            {
                if ( m_pProtocolControllerTable != null )
                {
                    // Reloading first unloads every existing controller. That unload also clears
                    // the static singleton reference.
                    UnloadProtocolControllers();
                }
                m_pProtocolControllerTable = new Dictionary<TProtocolType, TProtocolController>();
                // ProtocolPlugins maps plugin type names to assembly locations. If it is missing
                // or has another shape, no controller is loaded and the result is still OK.
                IDictionary<string, string> controllerpaths =  Parameters.GetParameter("ProtocolPlugins") as IDictionary<string, string>;
                if (controllerpaths != null)
                {
                    foreach (KeyValuePair<string, string> plugin in controllerpaths)
                    {
                        TProtocolController controller = LoadProtocolController(plugin.Key, plugin.Value);
                        if (controller != null)
                        {
                            RegisterProtocolController(controller);
                        }
                    } 
                }
            }
			catch(Exception ex)
			{
				// If the loop throws, the whole table is dropped, so GetProtocolController fails
				// for every type.
				m_pProtocolControllerTable = null;
				eStatus = TStatus.FAILED;
				StringBuilder strBuilder = new StringBuilder();
				strBuilder.Append("ProtocolController Manager Initialization Failed - Please check the Configuration file Entries");
				TLogManager.UniqueInstance.WriteToSystemLog(strBuilder.ToString());
				TLogManager.UniqueInstance.WriteToSystemLog(ex);
			}

            return eStatus;
        }

        private TProtocolController GetProtocolController(TProtocolType tProtocolType)
        {
            TProtocolController tProtocolController = null;
            try
            {
                // An unknown type throws KeyNotFoundException, and a table that was never loaded
                // throws as well. Both are logged and give null.
                tProtocolController = m_pProtocolControllerTable[tProtocolType];
            }
            catch ( Exception e )
            {
                tProtocolController = null;
                TLogManager.UniqueInstance.WriteToSystemLog(e);
            }
            return tProtocolController;
        }

        private TStatus RegisterProtocolController(TProtocolController pProtocolController)
        {
            TStatus pStatus = TStatus.FAILED;

            if ( pProtocolController != null )
            {
                TProtocolType tProtocolType = pProtocolController.ProtocolType;

                // A later controller with the same ProtocolType replaces the earlier one.
                m_pProtocolControllerTable[tProtocolType] = pProtocolController;
                if ( m_pProtocolControllerTable.ContainsKey(tProtocolType) )
                {
                    pStatus = TStatus.OK;
                }
            }
            return pStatus;
        }

        private TStatus UnregisterProtocolController(TProtocolController pProtocolController)
        {
            // Returns FAILED for a null controller or for a type that is not registered.
            TStatus pStatus = TStatus.FAILED;

            if ( pProtocolController != null )
            {
                TProtocolType tProtocolType = pProtocolController.ProtocolType;
                if ( m_pProtocolControllerTable.ContainsKey(tProtocolType) )
                {
                    m_pProtocolControllerTable.Remove(tProtocolType);
                    pStatus = TStatus.OK;
                }
            }

            return pStatus;
        }

        private void UnloadProtocolControllers()
        {
            try
            {
                if ( m_pProtocolControllerTable != null )
                {
                    // Removing an entry invalidates the dictionary enumerator, so a fresh one is
                    // taken after each removal. The loop ends once the table is empty.
                    Dictionary<TProtocolType, TProtocolController>.Enumerator controllerEnumerator = m_pProtocolControllerTable.GetEnumerator();
                    while (controllerEnumerator.MoveNext())
                    {
                        TProtocolController protocolcontroller = controllerEnumerator.Current.Value;
                        UnregisterProtocolController(protocolcontroller);
                        // The plugin is unloaded by the full type name of the controller's agent.
                        TPluginServices.TPluginManager.UniqueInstance.UnloadPlugin(protocolcontroller.Agent.GetType().FullName);
                        controllerEnumerator = m_pProtocolControllerTable.GetEnumerator();
                    }
                    m_pProtocolControllerTable.Clear();
                    m_pProtocolControllerTable = null;
                    lock (m_instanceLock)
                    {
                        m_pUniqueInstance = null;
                    }
                }
            }
            catch ( Exception e)
            {
                // If a step throws, the table may be left partly filled and still non-null.
                TLogManager.UniqueInstance.WriteToSystemLog(e);
            }
        }

        #region IComponentConfig Members

        bool IComponentConfig.Load(XmlReader inputStream)
        {
            throw new NotImplementedException(String.Format(Properties.Resources.NotImplemented, "Load(XmlReader)"));
        }

        /// <summary>
        /// The setter copies the values into the existing parameter object rather than replacing
        /// it. Before Initialize that object is null.
        /// </summary>
        public IComponentParameters Parameters
        {
            get
            {
                return m_configParameters;
            }
            set
            {
                m_configParameters.SetFrom(value);
            }
        }
        
        bool IComponentConfig.Save(XmlWriter outputStream)
        {
            throw new NotImplementedException(String.Format(Properties.Resources.NotImplemented, "Save(XmlWriter)"));
        }

        #endregion

        #region IComponentParameters Members


        public string BlockName
        {
            get {
                return Parameters.BlockName; 
            }
        }

        /// <summary>
        /// These IComponentParameters accessors throw. Only BlockName, ParameterType and
        /// ParameterNames forward to the configuration, so values should be read through
        /// Parameters.
        /// </summary>
        public bool GetAsBoolean(string paramName)
        {
            throw new System.NotImplementedException();
        }

        public int GetAsInt(string paramName)
        {
            throw new System.NotImplementedException();
        }

        public object GetParameter(string paramName)
        {
            throw new System.NotImplementedException();
        }

        bool IComponentParameters.Load(XmlReader inputStream)
        {
            throw new System.NotImplementedException();
        }

        bool IComponentParameters.Save(XmlWriter outputStream)
        {
            throw new System.NotImplementedException();
        }

        public bool SetFrom(IComponentParameters otherParams)
        {
            throw new System.NotImplementedException();
        }

        public bool SetParameter(string paramName, object paramValue)
        {
            throw new System.NotImplementedException();
        }

        public Type ParameterType(string paramName)
        {
            return m_configParameters.ParameterType(paramName);
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<string> ParameterNames
        {
            // Each call wraps the static name list in a new read-only view.
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<string>(TCommunicationParameters.ParamNames); }
        }
        #endregion



        #region IDisposable members

        /// <summary>
        /// Only the two wait handles are closed. The pools and controllers are handled by Destroy,
        /// which calls this last. A second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if ( m_queueEvent != null )
            {
                m_queueEvent.Close();
                m_queueEvent = null;
            }
            if ( m_serialQueueEvent != null )
            {
                m_serialQueueEvent.Close();
                m_serialQueueEvent = null;
            }
        }
        #endregion

        #region Events

        public event EventHandler<IncomingConnectionEventArgs> IncomingConnectionEvent;

        /// <summary>
        /// Subscribers run synchronously on the caller's thread. Any exception they throw is logged
        /// and not passed back.
        /// </summary>
        internal void FireIncomingConnectionEvent(IncomingConnectionEventArgs incomingConnectionEventArgs)
        {
            if (IncomingConnectionEvent != null)
            {
                try
                {
                    IncomingConnectionEvent(this, incomingConnectionEventArgs);
                }
                catch(Exception ex)
                {
                    TLogManager.UniqueInstance.WriteToSystemLog(ex);
                }
            }
        }
        #endregion


        #region Dialup Modem support

        internal ILink IncomingConnection(ModemInterface modem )
        {
            // Inbound modem calls always get an IP link. Timeouts below the minimum are raised to
            // it: an ApduTimeout of 3000 becomes 12000, while 20000 is kept.
            IComponentParameters entryParams = MakeLinkParameters(TProtocolType.PROTOCOL_IP);

            if ( this.Parameters != null )
            {
                int apduTimeout = Parameters.GetAsInt("ApduTimeout");
                int segmentTimeout = Parameters.GetAsInt("SegmentTimeout");
                if (apduTimeout < 12000)
                {
                    entryParams.SetParameter("ApduTimeout", 12000);
                }
                else
                {
                    entryParams.SetParameter("ApduTimeout", apduTimeout);
                }
                if (segmentTimeout < 5000)
                {
                    entryParams.SetParameter("SegmentTimeout", 5000);
                }
                else
                {
                    entryParams.SetParameter("SegmentTimeout", segmentTimeout);
                }
                entryParams.SetParameter( "NetworkNumber", Parameters.GetAsInt( "NetworkNumber" ) ) ;
                entryParams.SetParameter( "DeviceInstance", Parameters.GetAsInt( "DeviceInstance" ) ) ;
            }
            else
            {
                // Without configuration, fixed values are used: 12000 and 5000 ms timeouts, with
                // network number and device instance both 249.
                entryParams.SetParameter("ApduTimeout", 12000);
                entryParams.SetParameter("SegmentTimeout", 5000);
                entryParams.SetParameter( "NetworkNumber", 249 ) ;
                entryParams.SetParameter( "DeviceInstance", 249 ) ;
            }
            entryParams.SetParameter( "LocalIPAddress", LocalIpAddress );

            ILink incomingLink = CreateLink(TProtocolType.PROTOCOL_IP, modem, entryParams);
            if ( incomingLink != null )
            {
                // The link is created before the call is answered. A failed answer destroys the
                // link and returns null.
                if ( modem.Answer() )
                {
                    // The handler is attached before Connect, so a state change raised during
                    // Connect reaches it.
                    incomingLink.OnLinkStateChange += link_OnLinkStateChange;
                    incomingLink.Connect();
                }
                else
                {
                    incomingLink.Destroy();
                    incomingLink = null;
                    TLogManager.UniqueInstance.WriteToSystemLog("Error answering phone");
                }
            }

            return incomingLink;
        }

        /// <summary>
        /// Uses the first IPv4 address that DNS returns for the local host name, or the first
        /// address when none is IPv4. It throws when the list is empty.
        /// </summary>
        static IPAddress LocalIpAddress
        {
            get
            {
                IPAddress[] addresses = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
                foreach (IPAddress address in addresses)
                {
                    if (address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return address;
                    }
                }
                return addresses[0];
            }
        }


        void link_OnLinkStateChange(object sender, LinkStateChangeEventArgs e)
        {
            // The handler detaches at once, so only the first state change of each inbound link is
            // handled here.
            e.Link.OnLinkStateChange -= link_OnLinkStateChange;
            
            // Any first change other than Connected disconnects and destroys the link, then queues
            // a ConnectFailed event with no link for the dispatcher thread. A Connected change
            // needs nothing more here.
            if ( e.EventType != LinkStateChangeEventArgs.ChangeType.Connected )
            {
                e.Link.Disconnect();
                e.Link.Destroy();
                IncomingConnectionEventArgs newargs = new IncomingConnectionEventArgs(IncomingConnectionEventArgs.State.ConnectFailed, null);
                QueueEventForDispatch(newargs);
            }
        }
        #endregion

        public static IComponentParameters MakeParameters()
        {
            // Static, so callers can get a parameter set before the singleton exists.
            return new TCommunicationParameters();
        }
        #region Private members

        /// <summary>
        /// Guards creation and clearing of m_pUniqueInstance.
        /// </summary>
        private static object m_instanceLock = new Object();

        private static TCommunicationManager m_pUniqueInstance = null;

        private TThreadPool m_receiveThreadPool = null;
        private TThreadPool m_sendThreadPool = null;
        private TThreadPool m_eventThreadPool = null;
        private TThreadPool m_serialProcessThreadPool = null;

        /// <summary>
        /// Maps each protocol type to one controller. It is null before LoadProtocolControllers and
        /// after unloading.
        /// </summary>
        private Dictionary<TProtocolType, TProtocolController> m_pProtocolControllerTable = null;

        /// <summary>
        /// The event queue is a plain Queue. Enqueue and Dequeue happen on different threads and
        /// are guarded by a lock on the queue itself.
        /// </summary>
        private Queue<OPEventArgs> m_eventQueue = new Queue<OPEventArgs>();
        /// <summary>
        /// Signalled on each enqueue. The event pool was created with this handle and wakes on it.
        /// </summary>
        private AutoResetEvent m_queueEvent = new AutoResetEvent(false);
        private TSynchronizedQueue<ISerialDataProcess> m_serialQueue = new TSynchronizedQueue<ISerialDataProcess>();
        /// <summary>
        /// Wakes the serial pool. It is null after Dispose.
        /// </summary>
        private AutoResetEvent m_serialQueueEvent = new AutoResetEvent(false);
        
        private TCommunicationInterfaceManager m_interfaceManager = null;
        private IComponentParameters m_configParameters = null;
        #endregion
    }
}
