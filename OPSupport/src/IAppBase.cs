/*
 * Declares the settable settings a device-facing app shares: device type, batch size,
 * communication link, server address and a timeout in milliseconds.
 */
namespace OPSupport
{
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using TOPBase;
    using TOPKernel;
    using TMetadata;
    using TObjectModel;

    public interface IAppBase
    {
        DeviceType _DeviceType { get; set; }
        int BatchSize { get; set; }
        TOPKernel.TCommunicationMgr.ILink CommunicationLink { get; set; }
        string ServerAddress { get; set; }
        int TimeoutInMilliseconds { get; set; }
    }
}
