/*
 * Holds how the tool reaches a device: a display name, a connection type, a host address and an
 * optional file name. Local connections get a fixed loopback address, which switches to a
 * different port when the static UseFiddlerReverseProxy flag is set before construction; offline
 * connections get empty strings. DeviceURI turns the address into an http URI on first read and
 * keeps it. Clone copies only the plain fields, so the copy builds its own URI later.
 */
using System;

using TOPBase;

namespace OPSupport
{
    public class ConnectionInfo : IConnectionInfo
    {
        #region Properties

        /// <summary>
        /// Cache behind DeviceURI. It is built once on first read, so later changes to Address are
        /// not reflected in it.
        /// </summary>
        private TEvoxURI m_instanceURI;

        /// <summary>
        /// Static, so it affects every ConnectionInfo built afterwards with ConnectionType.Local,
        /// not ones already built.
        /// </summary>
        public static bool UseFiddlerReverseProxy { get; set; }
        public string ConnectionName { get; set; }
        public ConnectionType ConnectionType { get; set; }
        public string Address { get; set; }
        public string FileName { get; set; }

        public TEvoxURI DeviceURI
        {
            get
            {
                if (m_instanceURI == null)
                {
                    String apiURI = String.Empty;

                    if (String.IsNullOrEmpty(this.Address))
                    {
                        throw new ArgumentNullException("Address");
                    }

                    if (!Address.StartsWith("http://", StringComparison.Ordinal))
                    {
                        apiURI = String.Format("http://{0}", Address);
                    }
                    else
                    {
                        apiURI = Address;
                    }

                    m_instanceURI = new TEvoxURI(apiURI);
                }
                return m_instanceURI;
            }
        }
        #endregion

        public ConnectionInfo(String a_connectionName, ConnectionType a_connectionType, String a_address)
        {
            this.ConnectionName = a_connectionName;
            this.ConnectionType = a_connectionType;
            this.Address = a_address;
        }

        /// <summary>
        /// Only Local and Offline fill in the name and address. Any other type leaves them null, so
        /// DeviceURI throws until Address is assigned.
        /// </summary>
        public ConnectionInfo(ConnectionType a_connectionType)
        {
            this.ConnectionType = a_connectionType;
            if (ConnectionType == ConnectionType.Local)
            {
                this.ConnectionName = "Local USB";
                this.Address = "127.0.0.1:44789";//Evox proxy port

                if (ConnectionInfo.UseFiddlerReverseProxy == true)
                {
                    this.Address = "127.0.0.1:8888";//Fiddler reverse proxy port, for debugging purposes ONLY.
                }
            }
            else if (ConnectionType == ConnectionType.Offline)
            {
                this.ConnectionName = this.Address = String.Empty;
            }
        }

        public IConnectionInfo Clone()
        {
            // FileName is not a constructor argument, so it is copied separately. The cached URI
            // is not copied and is rebuilt on demand.
            var l_ConnectionInfo = new ConnectionInfo(this.ConnectionName, this.ConnectionType, this.Address);
            l_ConnectionInfo.FileName = this.FileName;
            return l_ConnectionInfo;
        }
    }
}
