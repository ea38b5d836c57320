/*
 * Defines a protocol link with operations to connect and disconnect it, to add, bind, update and
 * remove devices, to sync time, to reinitialize devices, to acknowledge alarms and to create
 * commands, most of them reporting a TStatus. DeviceStateChangeEvent is called by the underlying
 * stack. The three event methods take the same argument types as the three events that subscribers
 * attach to. Through its base interfaces a link also carries configuration, parameters and a
 * settable communication manager.
 */
using System;
using System.Collections.Generic;

using TOPBase;
using TObjectModel;
using TPluginInterface;
using BrilaLio;

using TOPKernel.TCommunicationMgr.TProtocols;

namespace TOPKernel.TCommunicationMgr
{
    /// <summary>
    /// Summary description for IProtocolLink.
    /// </summary>
    public interface ILink : IComponentConfig, IComponentParameters, IManagedProtocolComponent
    {
        TStatus TimeSync(URI device, DateTime time, TAddress address);
        TStatus ReinitializeDevice(URI device, int state, string password);
        TCommand CreateCommand(TCommand.CommandType commandType);

        TStatus Connect();
        TStatus Disconnect();

        /// <summary>
        /// The BindDevice overloads pair a device URI with an address string, optionally with a
        /// static-binding flag, a vendor id or both.
        /// </summary>
        TStatus BindDevice(URI deviceId, string address);
        TStatus BindDevice(URI deviceId, string address, int vendorId);
        TStatus BindDevice(URI deviceId, string address, bool isStatic);
        TStatus BindDevice(URI deviceId, string address, bool isStatic, int vendorId);
        TStatus AddDevice(URI deviceId);
        TStatus AddDevice(URI deviceId, int vendorId);

        TStatus SetNetworkCredentials(URI deviceId, string userId, string password);

        TStatus UpdateDevice(TSmartData device);

        TStatus RemoveDevice(URI deviceId);

        TStatus Destroy();

        /// <summary>
        /// Called by underlying protocol stack whenever a device changes state.
        /// </summary>
        /// <param name="e">The details describing the changed state.</param>
        void DeviceStateChangeEvent(DeviceStateChangeEventArgs e);        

        void LinkStateChangeEvent(LinkStateChangeEventArgs e);
        void ProtocolEvent(ProtocolEventArgs e);

        TStatus AcknowledgeAlarm(uint a_DeviceId, AcknowledgeAlarmParameters a_ServiceParameters);
        /// <summary>
        /// Maps an address back to a device URI, the reverse of the bindings above.
        /// </summary>
        URI GetDeviceUri(TAddress a_Address);

        /// <summary>
        /// Returns the device addresses keyed by an integer whose meaning the implementing link
        /// defines.
        /// </summary>
        IDictionary<int, TAddress> GetDeviceAddressTable();


        #region Attributes
        TProtocolType ProtocolType { get; }
        #endregion

        event EventHandler<DeviceStateChangeEventArgs> OnDeviceStateChange;
        event EventHandler<LinkStateChangeEventArgs> OnLinkStateChange;
        event EventHandler<ProtocolEventArgs> OnProtocolEvent;
    }
}
