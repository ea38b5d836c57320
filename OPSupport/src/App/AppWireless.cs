using System;
using TOPBase;
using TObjectModel.TObjectMgr;

namespace OPSupport.App
{
    /// <summary>
    /// Client for the local wireless (WTU) service. Each call builds a fresh AppOperation, so no
    /// request state is shared between calls.
    /// </summary>
    public class AppWireless : AppBase
    {


        /// <summary>
        /// Only this path already starts with /evox, because it goes straight to WriteController
        /// rather than through PerformOperation, which adds the prefix.
        /// </summary>
        private const string WTU_OPMODE_URI = "/evox/wtu/opMode";
        private const string GET_NETWORKS_INFO_URI = "/wtu/networks";
        private const string SCAN_NETWORKS_CHANNEL_URI = "/wtu/scanChannel";
        private const string GET_NETWORK_SIGNAL_URI = "/wtu/signal";
        private const string JOIN_NETWORK_URI = "/wtu/joinNetwork";
        private const string GET_NETWORK_KEY_URI = "/wtu/getKey";
        private const string SET_NETWORK_KEY_URI = "/wtu/setKey";
        private const string GET_NODES_INFO_URI = "/wtu/nodes";
        private const string GET_NODE_INFO_URI = "/wtu/nodeInfo";
        private const string GET_NETWORK_HEALTH_URI = "/wtu/networkHealth";
        private const string GET_SENSOR_HEALTH_URI = "/wtu/sensorHealth";
        private const string OPTIMIZE_URI = "/wtu/optimize";
        private const string GET_CONFIG_URI = "/wtu/getConfig";
        private const string SET_CONFIG_URI = "/wtu/setConfig";
        private const string ATTACH_NODE_URI = "/wtu/attachNode";
        private const string DELETE_NODE_URI = "/wtu/delNode";
        private const string EXIT_NETWORK_URI = "/wtu/exitNetwork";
        private const string SW_UPDATE = "/wtu/swUpdate";
        private const string WCI_UC400_REFLASH_URI = "/wci/reflash";
        private const string WTU_VERSION_CHECK_URI = "/wtu/versionChk";
        private const string WTU_GET_MAC_URI = "/wtu/getMac";
        private const string WTU_GET_SHORT_ADDRESS_URI = "/wtu/getShortAddress";
        private const string WTU_GET_NEIGHBORS = "/wtu/getNeighbors";
        /// <summary>
        /// No leading slash: it is passed as the part after the "/evox/wtu/" lobby in
        /// GetSourceRoutes.
        /// </summary>
        private const string WTU_GET_SOURCE_ROUTES = "srcRoutes";
        private const string WTU_RESET = "/wtu/reset";
        private const string WTU_OP_Mode = "/opMode";


        /// <summary>
        /// Referencing the const declared below is fine; consts are compile-time values, so
        /// declaration order does not matter.
        /// </summary>
        private static string m_WtuServerAddress = WTU_SERVER_ADDRESS;
        private const string WTU_SERVER_ADDRESS = "127.0.0.1:44789";

        public AppWireless() { }

        public static bool UseFiddlerReverseProxy
        {
            set
            {
                WtuServerAddress = (value == true ? "127.0.0.1:8888" : WTU_SERVER_ADDRESS);
            }
        }

        /// <summary>
        /// Changing this does not update an existing instance, whose ServerAddress was copied at
        /// creation. OperationMode reads this static directly and does follow the change.
        /// </summary>
        public static string WtuServerAddress
        {
            set
            {
                m_WtuServerAddress = value;
            }
            get
            {
                return m_WtuServerAddress;
            }
        }

        /// <summary>
        /// Function to get the Unique Instace of AppWireless class.
        /// </summary>
        /// <returns>returns unique object of AppWireless class.</returns>
        public static AppWireless GetUniqueInstance()
        {
            if (m_AppWireless == null)
            {
                m_AppWireless = new AppWireless();

                //create the URL to server on basis of the device. 
                m_AppWireless.ServerAddress = WtuServerAddress;
            }
            return m_AppWireless;
        }

        private static AppWireless m_AppWireless = null;


        /// <summary>
        /// This function is used to set WTU server in Offline mode or not.
        /// </summary>
        /// <param name="a_svInput"></param>
        /// <returns></returns>
        public TStatus OperationMode(TSmartValue a_svInput)
        {
            TStatus OPStatus = TStatus.UNINITIALIZED;

            // With null input nothing is sent and UNINITIALIZED is returned.
            if (null != a_svInput)
            {
                // Uses the static WtuServerAddress, not this instance's ServerAddress.
                OPStatus = TControllerInfo.WriteController(WtuServerAddress, WTU_OPMODE_URI, a_svInput);
            }

            TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog("WTU: OP Mode has been set.");
            return OPStatus;
        }

        /// <summary>
        /// This function is used to perform a Program Installation.
        /// </summary>
        /// <param name="a_svInput">Smart Value with input values which are |-delimited (used to create a 
        /// temporary file).</param>
        /// <param name="a_svOutput">An SV containing the network configured by the user.</param>
        /// <param name="operation">String of type: GetNetworkInformation, ScanChannelForNetwork, GetNetWorkSignal,
        /// JoinNetwork, SetNetworkKey.</param>
        /// <returns>TStatus indicating if the operation was successful or not.</returns>
        public TStatus SoftwareUpdate(TSmartValue a_svInput, string operation, out TSmartValue a_svOutput)
        {
            TStatus o_Status;

            // operation is used as the href itself; one without "/evox" is joined under /evox in
            // PerformOperation.
            o_Status = PerformOperation(operation, a_svInput, out a_svOutput);

            TOPBase.TLogMgr.TLogManager.UniqueInstance.WriteToSystemLog("Software Update done");

            return o_Status;
        }

        /// <summary>
        /// Function to ReadNetworkInfomation.
        /// </summary>
        /// <param name="a_svInput">a_svOutput">An SV containing the request for information. Typically OP, XBS, or SKEY.</param>
        /// <param name="a_svOutput">An SV containing the network configured by the user.</param>
        /// <returns>TStatus indicating if the operation was successful or not.</returns>
        public TStatus GetNetworkInformation(TSmartValue a_svInput, out TSmartValue a_svOutput)
        {
            return PerformOperation(GET_NETWORKS_INFO_URI, a_svInput, out a_svOutput);
        }

        /// <summary>
        /// Function to ScanChannelForNetworks.
        /// </summary>
        /// <param name="a_svInput">a_svOutput">An SV containing the request for information. Typically OP, XBS, or SKEY.</param>
        /// <param name="a_svOutput">An SV containing the connected Networks on configured channel.</param>
        /// <returns>TStatus indicating if the operation was successful or not.</returns>
        public TStatus ScanChannelForNetworks(TSmartValue a_svInput, out TSmartValue a_svOutput)
        {
            return PerformOperation(SCAN_NETWORKS_CHANNEL_URI, a_svInput, out a_svOutput);
        }

        /// <summary>
        /// Function to Get Network Signal.
        /// </summary>
        /// <param name="a_svInput">a_svOutput">An SV containing the request for information. Typically OP, XBS, or SKEY.</param>
        /// <param name="a_svOutput">An SV containing TBD.</param>
        /// <returns>TStatus indicating if the operation was successful or not.</returns>
        public TStatus GetNetworkSignal(TSmartValue a_svInput, out TSmartValue a_svOutput)
        {
            return PerformOperation(GET_NETWORK_SIGNAL_URI, a_svInput, out a_svOutput);
        }

        /// <summary>
        /// Function to Join Network.
        /// </summary>
        /// <param name="a_svInput">a_svOutput">An SV containing the request for information. Typically OP, XBS, or SKEY.</param>
        /// <param name="a_svOutput">An SV containing TBD.</param>
        /// <returns>TStatus indicating if the operation was successful or not.</returns>
        public TStatus JoinNetwork(TSmartValue a_svInput, out TSmartValue a_svOutput)
        {
            return PerformOperation(JOIN_NETWORK_URI, a_svInput, out a_svOutput);
        }

        /// <summary>
        /// This function is used to read the network key from server.
        /// </summary>
        /// <param name="a_newNetworkKey"></param>
        /// <returns></returns>
        public TStatus GetNetworkKey(out TSmartValue a_newNetworkKey)
        {
            // No input value is sent; the key comes back only in the output.
            return PerformOperation(GET_NETWORK_KEY_URI, null, out a_newNetworkKey);
        }

        /// <summary>
        /// Function to SetNetworkKey.
        /// </summary>
        /// <param name="a_svInput">a_svOutput">An SV containing the request for information. Typically OP, XBS, or SKEY.</param>
        /// <param name="a_svOutput">An SV containing TBD.</param>
        /// <returns>TStatus indicating if the operation was successful or not.</returns>
        public TStatus SetNetworkKey(TSmartValue a_svInput, out TSmartValue a_svOutput)
        {
            return PerformOperation(SET_NETWORK_KEY_URI, a_svInput, out a_svOutput);
        }

        /// <summary>
        /// Function to GetNodesInformation.
        /// </summary>
        /// <param name="a_svInput">a_svOutput">An SV containing the request for information. Typically OP, XBS, or SKEY.</param>
        /// <param name="a_svOutput">An SV containing Nodes Information.</param>
        /// <returns>TStatus indicating if the operation was successful or not.</returns>
        public TStatus GetNodesInformation(TSmartValue a_svInput, out TSmartValue a_svOutput)
        {
            return PerformOperation(GET_NODES_INFO_URI, a_svInput, out a_svOutput);
        }

        /// <summary>
        /// Function to GetNodeInformation.
        /// </summary>
        /// <param name="a_svInput">a_svOutput">An SV containing the request for information. Typically OP, XBS, or SKEY.</param>
        /// <param name="a_svOutput">An SV containing specific Node Information.</param>
        /// <returns>TStatus indicating if the operation was successful or not.</returns>
        public TStatus GetNodeInformation(TSmartValue a_svInput, out TSmartValue a_svOutput)
        {
            return PerformOperation(GET_NODE_INFO_URI, a_svInput, out a_svOutput);
        }

        /// <summary>
        /// Function to GetNetworkHealth.
        /// </summary>
        /// <param name="a_svInput">a_svOutput">An SV containing the request for information. Typically OP, XBS, or SKEY.</param>
        /// <param name="a_svOutput">An SV containing the network Health Information.</param>
        /// <returns>TStatus indicating if the operation was successful or not.</returns>
        public TStatus GetNetworkHealth(TSmartValue a_svInput, out TSmartValue a_svOutput)
        {
            return PerformOperation(GET_NETWORK_HEALTH_URI, a_svInput, out a_svOutput);
        }

        /// <summary>
        /// Function to GetSensorHealth.
        /// </summary>
        /// <param name="a_svInput">a_svOutput">An SV containing the request for information. Typically OP, XBS, or SKEY.</param>
        /// <param name="a_svOutput">An SV containing the Sensor Health Information.</param>
        /// <returns>TStatus indicating if the operation was successful or not.</returns>
        public TStatus GetSensorHealth(TSmartValue a_svInput, out TSmartValue a_svOutput)
        {
            return PerformOperation(GET_SENSOR_HEALTH_URI, a_svInput, out a_svOutput);
        }

        /// <summary>
        /// Function to Optimize Network.
        /// </summary>
        /// <param name="a_svInput">a_svOutput">An SV containing the request for information. Typically OP, XBS, or SKEY.</param>
        /// <param name="a_svOutput">An SV containing TBD.</param>
        /// <returns>TStatus indicating if the operation was successful or not.</returns>
        public TStatus OptimizeNetwork(TSmartValue a_svInput, out TSmartValue a_svOutput)
        {
            return PerformOperation(OPTIMIZE_URI, a_svInput, out a_svOutput);
        }

        /// <summary>
        /// Function to GetConfiguration.
        /// </summary>
        /// <param name="a_svInput">a_svOutput">An SV containing the request for information. Typically OP, XBS, or SKEY.</param>
        /// <param name="a_svOutput">An SV containing Configuration Information.</param>
        /// <returns>TStatus indicating if the operation was successful or not.</returns>
        public TStatus GetConfiguration(TSmartValue a_svInput, out TSmartValue a_svOutput)
        {
            return PerformOperation(GET_CONFIG_URI, a_svInput, out a_svOutput);
        }

        /// <summary>
        /// Function to Set Configuration.
        /// </summary>
        /// <param name="a_svInput">a_svOutput">An SV containing the request for information. Typically OP, XBS, or SKEY.</param>
        /// <param name="a_svOutput">An SV containing Configuration .</param>
        /// <returns>TStatus indicating if the operation was successful or not.</returns>
        public TStatus SetConfiguration(TSmartValue a_svInput, out TSmartValue a_svOutput)
        {
            return PerformOperation(SET_CONFIG_URI, a_svInput, out a_svOutput);
        }

        /// <summary>
        /// Function to AttachNode.
        /// </summary>
        /// <param name="a_svInput">a_svOutput">An SV containing the request for information. Typically OP, XBS, or SKEY.</param>
        /// <param name="a_svOutput">An SV containing TBD.</param>
        /// <returns>TStatus indicating if the operation was successful or not.</returns>
        public TStatus AttachNode(TSmartValue a_svInput, out TSmartValue a_svOutput)
        {
            return PerformOperation(ATTACH_NODE_URI, a_svInput, out a_svOutput);
        }

        /// <summary>
        /// Function to Delete Node.
        /// </summary>
        /// <param name="a_svInput">a_svOutput">An SV containing the request for information. Typically OP, XBS, or SKEY.</param>
        /// <param name="a_svOutput">An SV containing TBD.</param>
        /// <returns>TStatus indicating if the operation was successful or not.</returns>
        public TStatus DeleteNode(TSmartValue a_svInput, out TSmartValue a_svOutput)
        {
            return PerformOperation(DELETE_NODE_URI, a_svInput, out a_svOutput);
        }

        /// <summary>
        /// Function to Exit Network.
        /// </summary>
        /// <param name="a_svInput">a_svOutput">An SV containing the request for information. Typically OP, XBS, or SKEY.</param>
        /// <param name="a_svOutput">An SV containing TBD.</param>
        /// <returns>TStatus indicating if the operation was successful or not.</returns>
        public TStatus ExitNetwork(TSmartValue a_svInput, out TSmartValue a_svOutput)
        {
            return PerformOperation(EXIT_NETWORK_URI, a_svInput, out a_svOutput);
        }


        /// <summary>
        /// This function is used to perform a WCI ReFlash.
        /// </summary>
        /// <param name="a_svInput">Smart Value with input values which are |-delimited (used to create a 
        /// temporary file).</param>
        /// <param name="a_svOutput">An SV containing the network configured by the user.</param>
        /// <returns>TStatus indicating if the operation was successful or not.</returns>
        public TStatus ReFlashWCIFirmware(string a_wciReflashURI, TSmartValue a_svInput, out TSmartValue a_svOutput)
        {
            // The caller supplies the URI; the same /evox rule applies as for the fixed paths.
            return PerformOperation(a_wciReflashURI, a_svInput, out a_svOutput);
        }

        /// <summary>
        /// Function to Get WTUVersionCheck.
        /// </summary>
        /// <param name="a_svInput">a_svOutput">An SV containing the request for information. Typically OP, XBS, or SKEY.</param>
        /// <param name="a_svOutput">An SV containing WTU Version Check information.</param>
        /// <returns>TStatus indicating if the operation was successful or not.</returns>
        public TStatus WTUVersionCheck(TSmartValue a_svInput, out TSmartValue a_svOutput)
        {
            return PerformOperation(WTU_VERSION_CHECK_URI, a_svInput, out a_svOutput);
        }

        /// <summary>
        /// Function to Reset WTU.
        /// </summary>
        /// <param name="a_svInput">a_svOutput">An SV containing the request for information. Typically OP, XBS, or SKEY.</param>
        /// <param name="a_svOutput">An SV containing WTU Version Check information.</param>
        /// <returns>TStatus indicating if the operation was successful or not.</returns>
        public TStatus ResetWTU(TSmartValue a_svInput, out TSmartValue a_svOutput)
        {
            return PerformOperation(WTU_RESET, a_svInput, out a_svOutput);
        }

        public TStatus GetMACAddress(out TSmartValue a_svOutput)
        {
            return PerformOperation(WTU_GET_MAC_URI, null, out a_svOutput);
        }

        public TStatus GetShortAddress(out TSmartValue a_svOutput)
        {
            return PerformOperation(WTU_GET_SHORT_ADDRESS_URI, null, out a_svOutput);
        }

        public TStatus GetNeighbors(string EvoxLobby, string URI, out TSmartValue a_svOutput)
        {
            // This overload sends URI as given, with no /evox prefix and no input value.
            return PerformOperation(URI, out a_svOutput);
        }

        public TStatus GetNeighbors(TSmartValue Operation, out TSmartValue a_svOutput)
        {
            return PerformOperation(WTU_GET_NEIGHBORS, Operation, out a_svOutput);
        }

        public TStatus GetSourceRoutes(string EvoxLobby, string URI, out TSmartValue a_svOutput)
        {
            return PeformSingleReadOperation(EvoxLobby, URI, out a_svOutput);
        }

        public TStatus GetOpMode(out TSmartValue a_svOutput)
        {
            return PeformSingleReadOperation("/evox/wtu/", WTU_OP_Mode, out a_svOutput);
        }

        public TStatus GetSourceRoutes(out TSmartValue a_svOutput)
        {
            return PeformSingleReadOperation("/evox/wtu/", WTU_GET_SOURCE_ROUTES, out a_svOutput);
        }

        /// <summary>
        /// The status returned is always UNINITIALIZED, so callers must judge the read from the
        /// output value.
        /// </summary>
        private TStatus PeformSingleReadOperation(string EvoxLobby, string URI, out TSmartValue a_svOutput)
        {
            TStatus Status = TStatus.UNINITIALIZED;
            a_svOutput = TControllerInfo.ReadController(ServerAddress + EvoxLobby, URI);
            return Status;
        }

        private TStatus PerformOperation(string a_Href, out TSmartValue a_OutSv)
        {
            AppOperation Operation = new AppOperation();
            Operation.ServerAddress = this.ServerAddress;
            a_OutSv = null;
            TSmartValue InSv = null;
            // a_OutSv is passed by value, so the callee cannot set it; the result is read back
            // from OutputValue.
            TStatus Status = Operation.PerformOperation(a_Href, InSv, a_OutSv, null, null);
            a_OutSv = Operation.OutputValue;
            return Status;
        }


        private TStatus PerformOperation(string a_Href, TSmartValue a_InSV, out TSmartValue a_OutSv)
        {
            AppOperation Operation = new AppOperation();
            Operation.ServerAddress = this.ServerAddress;
            a_OutSv = null;

            // This is a substring test: any href containing "/evox" anywhere is left as is, and
            // others such as "/wtu/nodes" are placed under /evox.
            if (!a_Href.Contains("/evox"))
            {
                a_Href = (TOPBase.URI.Add("/evox", a_Href));
            }

            TStatus Status = Operation.PerformOperation(a_Href, a_InSV, a_OutSv, null, null);
            a_OutSv = Operation.OutputValue;
            return Status;
        }
    }
}
