/*
 * Describes a connection by name, type, address and file, plus a get-only device URI.
 */
namespace OPSupport
{
    public interface IConnectionInfo
    {
        string Address { get; set; }
        string ConnectionName { get; set; }
        ConnectionType ConnectionType { get; set; }
        string FileName { get; set; }
        TOPBase.TEvoxURI DeviceURI { get; }
        IConnectionInfo Clone();
    }
}
