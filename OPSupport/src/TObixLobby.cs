using TObjectModel.TObjectMgr;

namespace OPSupport
{
    /// <summary>
    ///  A class to query which services are supported in an OBIX controller.
    /// </summary>
    public class TObixLobby
    {
        /// <summary>
        /// Every support query tests this for a named constituent. While it is null, every query
        /// answers false.
        /// </summary>
        protected  TSmartValue m_LobbySV;

        /// <summary>
        ///  Get/Set Smart value of the lobby.
        /// </summary>
        public TSmartValue LobbySV { 
            get 
            {
                return m_LobbySV;
            }
            set
            {
                m_LobbySV=value;
            }
        }
        
        /// <summary>
        ///  Query whether batch service is supported by the OBIX controller.
        /// 
        ///  @return  True if batch service is supported, false otherwise.
        /// </summary>
        public bool IsBatchSupported
        {
            get
            {
                // Support means the lobby has a constituent with this exact name. The value of
                // that constituent is never read.
                return ((m_LobbySV != null) && (m_LobbySV.Contains("batch")));
            }
            
        }

        /// <summary>
        ///  Query whether watch service is supported by the OBIX controller.
        /// 
        ///  @return  True if watch service is supported, false otherwise.
        /// </summary>
        public bool IsWatchSupported
        {
            get
            {
                return (m_LobbySV != null) && (m_LobbySV.Contains("watch"));
            }

        }

        /// <summary>
        /// Constructor.   Instantiates only via OPCONopen OBIX lobby objects.
        /// 
        /// <param name="a_LobbySV">SmartValue containing the lobby</param>
        /// </summary>
        internal TObixLobby(TSmartValue a_LobbySV)
        {
            // This may be null. The queries then report nothing as supported instead of throwing.
            m_LobbySV = a_LobbySV;
        }

        /// <summary>
        ///  Query whether given URI is contained in link file.  This method
        ///  can be used to find out whether (for example) the trend history
        ///  is supported in the controller.
        /// 
        /// <param name="a_URI">The URI to check, for example
        ///                     "obix:IOSocket/CPU%20Board%20A2/Channel/SAI-0001/feedback/" or "obix:dataLogs/"
        /// </param>
        /// <returns>  True if URI is contained in the link file,
        ///           false otherwise.
        /// </returns>
        /// </summary>
        public bool ContainsThisURI(string a_URI)
        {
            // A null URI is passed straight to Contains when the lobby is set.
            return ((m_LobbySV != null) && (m_LobbySV.Contains(a_URI)));
        }

        /// <summary>
        /// Lobby supports binary.
        /// </summary>
        public bool SupportsBinary { get; set; }
    }
}
