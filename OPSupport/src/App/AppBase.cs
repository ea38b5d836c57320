using System;
using TOPBase;
using TObjectModel;
using TOPKernel.TCommunicationMgr;

namespace OPSupport.App
{
    /// <summary>
    /// Basic, abstract class for all operations handled by this library.
    /// In particular, provides the necessary batch size and link 
    /// information. 
    /// </summary>
    public abstract class AppBase : IAppBase
    {
        ///<summary>
        /// Constant defining a batch size that is applied when
        /// the underlying device type cannot be determined.
        /// </summary>
        public const int BATCH_SIZE_UNKNOWN = 25;
        
        ///<summary>
        /// Constant defining a batch size that is applied to UC800 devices.
        /// </summary>
        public const int BATCH_SIZE_UC800 = 100;
        
        ///<summary>
        /// Constant defining a batch size that is applied to SC devices.
        /// </summary>
        public const int BATCH_SIZE_SC = 40;
        
        ///<summary>
        /// Constant defining a batch size that is applied to UC400 devices.
        /// </summary>
        public const int BATCH_SIZE_UC400 = 25;

        ///<summary>
        /// Constant defining a batch size that is applied to UC600 devices.
        /// </summary>
        public const int BATCH_SIZE_UC600 = 30;

        /// <summary>
        /// Constant that is used to indicate an unlimited batch size
        /// should be used.
        /// </summary>
        public const int BATCH_SIZE_UNLIMITED = -1;

        /// <summary>
        /// Stores the connection information that references the
        /// device hostname and corresponding site name.  This is
        /// used to construct uri's for use on multiple devices.
        /// </summary>
        protected IConnectionInfo m_ConnectionInfo;
        


        /// <summary>
        /// This gets and sets the ConnectionInfo object of the
        /// current connection.
        /// </summary>
        public IConnectionInfo ConnectionInfo { get { return m_ConnectionInfo; } set { m_ConnectionInfo = value; } }

        /// <summary>
        /// This stores the batch size to use when synchronizing
        /// data to and from the device.
        /// </summary>
        protected int m_iBatchSize = -1;
        /// <summary>
        /// This gets and sets the new batch size.
        /// </summary>
        public int BatchSize { get { return m_iBatchSize; } set { m_iBatchSize = value; } }

        /// <summary>
        /// This method retrieves the batch size for a given
        /// device type.
        /// </summary>
        /// <param name="a_deviceType">The device type to retrieve the batch size for.</param>
        /// <returns>The corresponding batch size.</returns>
        public static int GetBatchSizeForDevicType(DeviceType a_deviceType)
        {
            // Undefined maps to -1, meaning unlimited, while a type that has no case of its own
            // falls back to the UC400 size of 25.
            switch (a_deviceType)
            {
                case DeviceType.UC400:
                    return BATCH_SIZE_UC400;
                case DeviceType.UC600:
                    return BATCH_SIZE_UC600;
                case DeviceType.UC800:
                    return BATCH_SIZE_UC800;
                case DeviceType.SC:
                    return BATCH_SIZE_SC;
                case DeviceType.Undefined:
                    return AppBase.BATCH_SIZE_UNLIMITED;
                default:
                    return AppBase.BATCH_SIZE_UC400;
            }
        }

        /// <summary>
        /// This stores the device type.
        /// </summary>
        private DeviceType m_DeviceType = DeviceType.Undefined;

        /// <summary>
        /// This gets and sets the deviceType.
        /// </summary>
        public DeviceType _DeviceType{get {return m_DeviceType;}set{m_DeviceType = value;}}

        /// <summary>
        /// This gets and sets the timeout.
        /// </summary>
        public int TimeoutInMilliseconds { get; set; }

        private volatile string m_serverAddress;
        /// <summary>
        /// Gets or sets the server address. Always uses the http protocol prefix.
        /// </summary>
        public string ServerAddress
        {
            get { return m_serverAddress; }
            set 
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                
                string l_SvrAdr = value;
                if ((l_SvrAdr != string.Empty) && (!(l_SvrAdr.StartsWith("http://", StringComparison.Ordinal))))
                {
                    l_SvrAdr = "http://" + l_SvrAdr;
                }
                m_serverAddress = l_SvrAdr;
            }
        }

        #region Constructors

        /// <summary>
        /// Constructs an instance of the AppBase. This is
        /// the base implementation without concrete implementation.
        /// </summary>
        protected AppBase()
        {
            // The link comes from the shared connection manager when the object is built, so a
            // later change to that link is not seen unless CommunicationLink is set again.
            CommunicationLink = TConnectionManager.UniqueInstance.Link;
            // -1 is left for callers to treat as no explicit timeout.
            TimeoutInMilliseconds = -1;
        }
        #endregion

        /// <summary>
        /// This gets and sets the communicationLink object.
        /// </summary>
        public ILink CommunicationLink { get; set; }

        /// <summary>
        /// This method returns the batch size for the underlying device.
        /// If no device has been determined, an unlimited batch size is returned,
        /// this allows bulk performance improvements.  For simple connections
        /// such has bitmonitoring, the batch size will likely not be determined.
        /// This may also be overidden by setting the BatchSize property.
        /// </summary>
        /// <returns>Returns an integer value.</returns>
        protected virtual int CalculateBatchSize()
        {
            // A BatchSize of -1, the default, means the device type decides; any other value,
            // including 0, is used unchanged.
            return (AppBase.BATCH_SIZE_UNLIMITED == this.BatchSize) ? 
                GetBatchSizeForDevicType(this._DeviceType) : this.BatchSize;
        }

    }
}
