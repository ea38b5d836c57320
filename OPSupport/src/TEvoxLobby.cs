using TObjectModel.TObjectMgr;

namespace OPSupport
{
    /// <summary>
    ///  A class to query which services are supported in an Evox devices.
    /// </summary>
    public class TEvoxLobby : TObixLobby
    {
        /// <summary>
        ///  Query whether event logs is supported by the Evox devices.
        /// 
        ///  @return  True if event logs service is supported, false otherwise.
        /// </summary>
        public bool IsEventLogsSupported
        {
            // Every query here follows the base rule: the lobby must be non-null and must contain
            // the named constituent.
            get
            {
                return ((m_LobbySV!=null) && (m_LobbySV.Contains("eventLogs")));
            }
        }

        /// <summary>
        ///  Query whether file transfer is supported by the Evox devices.
        /// 
        ///  @return  True if file transfer service is supported, false otherwise.
        /// </summary>
        public bool IsFileTransferSupported
        {
            get
            {
                // Either constituent name counts, so devices that expose "fileService" and devices
                // that expose "fileTransfer" both report true.
                return ((m_LobbySV != null) && ((m_LobbySV.Contains("fileService")  || (m_LobbySV.Contains("fileTransfer")))));
            }
        }

        /// <summary>
        ///  Query whether configuration service is supported by the OBIX devices.
        /// 
        ///  @return  True if configuration service is supported, false otherwise.
        /// </summary>
        public bool IsConfigSupported
        {
            get
            {
                return ((m_LobbySV != null) && (m_LobbySV.Contains("config")));
            }
        }

        /// <summary>
        ///  Query whether IMC is supported by the OBIX devices.
        /// 
        ///  @return  True if IMC is supported, false otherwise.
        /// </summary>
        public bool IsIMCSupported
        {
            get
            {
                return ((m_LobbySV != null) && (m_LobbySV.Contains("imc")));
            }
        }

        /// <summary>
        ///  Query whether TGP is supported by the OBIX devices.
        /// 
        ///  @return  True if TGP is supported, false otherwise.
        /// </summary>
        public bool IsTGPSupported
        {
            get
            {
                return ((m_LobbySV != null) && (m_LobbySV.Contains("tgp")));
            }
        }

        /// <summary>
        ///  Query whether trend log is supported by the OBIX devices.
        /// 
        ///  @return  True if trend log is supported, false otherwise.
        /// </summary>
        public bool IsTrendSupported
        {
            get
            {
                // Either "dataLogs" or "trend" marks trend support. Removing one name would hide
                // trends on devices that expose only the other.
                return ((m_LobbySV != null) && ((m_LobbySV.Contains("dataLogs")) || m_LobbySV.Contains("trend")));
            }
        }

        /// <summary>
        ///  Query whether Diagnostic/Alarm is supported by the Evox devices.
        /// 
        ///  @return  True if Diagnostic/Alarm is supported, false otherwise.
        /// </summary>
        public bool isAlarmSupported
        {
            get
            {
                // Either "diagnostic" or "alarm" marks alarm support.
                return ((m_LobbySV != null) && (m_LobbySV.Contains("diagnostic") || m_LobbySV.Contains("alarm")));
            }
        }

        /// <summary>
        /// This is true only when the lobby has a "backup" constituent.
        /// </summary>
        public bool IsBackupSupported
        {
            get
            {
                return ((m_LobbySV != null) && (m_LobbySV.Contains("backup")));
            }
        }

        /// <summary>
        ///  Query whether Schedule is supported by the Evox devices.
        /// 
        ///  @return  True if Schedule is supported, false otherwise.
        /// </summary>
        public bool IsScheduleSupported
        {
            get
            {
                return ((m_LobbySV != null) && (m_LobbySV.Contains("schedule")));
            }
        }

        /// <summary>
        ///  Query whether Area is supported by the Evox devices.
        /// 
        ///  @return  True if Area is supported, false otherwise.
        /// </summary>
        public bool IsAreaSupported
        {
            get
            {
                return ((m_LobbySV != null) && (m_LobbySV.Contains("area")));
            }
        }

        /// <summary>
        ///  Query whether VAS is supported by the Evox devices.
        /// 
        ///  @return  True if VAS is supported, false otherwise.
        /// </summary>
        public bool IsVasSupported
        {
            get
            {
                return ((m_LobbySV != null) && (m_LobbySV.Contains("vas")));
            }
        }

        ///<summary>
        ///  Query whether Bacnet is supported by the Evox devices,
        /// 
        ///</summary>
        ///<returns>True if Bacnet is supported, false  otherwise</returns>
        public bool IsBacnetSupported
        {
            get
            {
                return ((m_LobbySV != null) && (m_LobbySV.Contains("bacnet")));
            }
        }

        /// <summary>
        /// Constructor.   Instantiates only via OPCONopen Evox lobby objects.
        /// 
        /// <param name="a_LobbySV">SmartValue containing the lobby</param>
        /// </summary>
        internal TEvoxLobby(TSmartValue a_LobbySV)
            : base (a_LobbySV)
        {
        }
    }
}
