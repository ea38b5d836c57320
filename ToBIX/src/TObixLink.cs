/*
 * Acts as the oBIX communication link. It creates command objects bound to itself, forwards device
 * registration, credential and device lookup calls to an owned protocol stack keyed by each URI's
 * identifier, and exposes the link's configuration values. It also raises device, link and
 * protocol events to subscribers. Initialize must run first, since it creates the stack and fills
 * the parameter set that later calls read.
 */
using System;
using System.Collections.Generic;
using TObjectModel;
using TOPBase;
using TOPKernel;
using System.Net;
using System.Xml;
using System.Collections.ObjectModel;
using BrilaLio;
using ToBIX.Properties;
using TObjectModel.TObjectMgr;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX
{
    /// <summary>
    /// The stack field stays null until Initialize runs, so any member that goes through ObixStack
    /// before then dereferences null.
    /// </summary>
    internal class TObixLink : TOPKernel.TCommunicationMgr.ILink, BrilaLio.IComponentConfig, BrilaLio.IComponentParameters, IManagedProtocolComponent, IMelremexObix
    {
        /// <summary>
        /// Created in Initialize; every forwarding call here and every command's Execute goes
        /// through this object.
        /// </summary>
        private TObixProtocolStack m_obixStack;

        /// <summary>
        /// Starts with the defaults TObixParameters declares. Initialize overwrites it from the
        /// configuration, and the IComponentParameters getters read it back.
        /// </summary>
        private TObixParameters m_LinkParamters = new TObixParameters();
        private TCommunicationManager m_manager;

        public event EventHandler<DeviceStateChangeEventArgs> OnDeviceStateChange;

        public event EventHandler<LinkStateChangeEventArgs> OnLinkStateChange;
        public event EventHandler<ProtocolEventArgs> OnProtocolEvent;

        public TObixLink()
        {
        }

        /// <summary>
        /// Order matters: the stack is created first so ObixStack is non-null, the local parameter
        /// copy is filled, and then the same configuration goes to the stack, whose status is
        /// returned. A second call replaces the stack with a fresh one, and the link no longer
        /// refers to the old one.
        /// </summary>
        public TStatus Initialize(IComponentParameters a_configParams)
        {
            this.m_obixStack = new TObixProtocolStack();
            this.m_LinkParamters.SetFrom(a_configParams);
            return this.m_obixStack.Initialize(a_configParams);
        }


        public TOPBase.TStatus TimeSync(TOPBase.URI device, DateTime time, TAddress address)
        {
            return TStatus.STATUS_OK;
        }

        public TOPBase.TStatus ReinitializeDevice(TOPBase.URI device, int state, string password)
        {
            throw new NotImplementedException();
        }

        #region ILink Members

        public TOPBase.TProtocolType ProtocolType
        {
            get { return TProtocolType.PROTOCOL_OBIX; }
        }

        /// <summary>
        /// Each command keeps a reference to this link so its Execute can reach ObixStack. A
        /// command type with no case here yields null, so callers must check the result.
        /// </summary>
        public TOPKernel.TCommand CreateCommand(TOPKernel.TCommand.CommandType commandType)
        {
            TCommand result = null;
            switch (commandType)
            {
                case TOPKernel.TCommand.CommandType.CT_READ:
                    result = new TObixReadCommand(this);
                    break;
                case TOPKernel.TCommand.CommandType.CT_READ_FILE:
                    result = new TObixReadFileCommand(this);
                    break;
                case TOPKernel.TCommand.CommandType.CT_WRITE:
                    result = new TObixWriteCommand(this);
                    break;
                case TOPKernel.TCommand.CommandType.CT_WRITE_FILE:
                    result = new TObixWriteFileCommand(this);
                    break;
                case TOPKernel.TCommand.CommandType.CT_OPERATION:
                    result = new TObixOperationCommand(this);
                    break;
                case TOPKernel.TCommand.CommandType.CT_COMPOSITE:
                    result = new TObixCompositeCommand(this);
                    break;
            }
            return result;
        }


        /// <summary>
        /// Checks only that the local machine's host name resolves to at least one address; no
        /// device is contacted. A non-empty address list gives STATUS_OK and an empty one gives
        /// STATUS_NOT_IMPLEMENTED. If resolution itself fails, Dns.GetHostEntry throws instead.
        /// </summary>
        public TOPBase.TStatus Connect()
        {
            return (Dns.GetHostEntry(Dns.GetHostName()).AddressList.Length > 0) ?
                TStatus.STATUS_OK : TStatus.STATUS_NOT_IMPLEMENTED;
        }

        public TOPBase.TStatus Disconnect()
        {
            return TStatus.STATUS_NOT_IMPLEMENTED;
        }

        public TOPBase.TStatus BindDevice(TOPBase.URI deviceId, string address)
        {
            return this.BindDevice(deviceId, address, false);
        }

        /// <summary>
        /// The vendor id is not passed on; this ends in the isStatic overload with isStatic false,
        /// the same as the two-argument form.
        /// </summary>
        public TOPBase.TStatus BindDevice(TOPBase.URI deviceId, string address, int vendorId)
        {
            return this.BindDevice(deviceId, address, false);
        }

        public TOPBase.TStatus BindDevice(TOPBase.URI deviceId, string address, bool isStatic)
        {
            return TStatus.STATUS_NOT_IMPLEMENTED;
        }

        public TOPBase.TStatus BindDevice(TOPBase.URI deviceId, string address, bool isStatic, int vendorId)
        {
            return TStatus.STATUS_NOT_IMPLEMENTED;
        }

        public TOPBase.TStatus RemoveDevice(TOPBase.URI deviceId)
        {
            return TStatus.STATUS_NOT_IMPLEMENTED;
        }

        /// <summary>
        /// Registers the device with the stack by its URI identifier alone; the vendor-id overload
        /// below does the same.
        /// </summary>
        public TOPBase.TStatus AddDevice(TOPBase.URI deviceId)
        {
            return ObixStack.AddDevice(deviceId.Identifier);
        }

        public TOPBase.TStatus UpdateDevice(TObjectModel.TSmartData device)
        {
            return TStatus.STATUS_NOT_IMPLEMENTED;
        }

        public TOPBase.TStatus AddDevice(TOPBase.URI deviceId, int vendorId)
        {
            return ObixStack.AddDevice(deviceId.Identifier);
        }

        public TOPBase.TStatus SetNetworkCredentials(TOPBase.URI deviceId, string userId, string password)
        {
            // Passes the device identifier together with both credential strings to the stack and
            // returns its status unchanged.
            return ObixStack.SetNetworkCredentials(deviceId.Identifier, userId, password);
        }

        #endregion

        public TOPBase.TStatus Destroy()
        {
            return TStatus.STATUS_NOT_IMPLEMENTED;
        }

        /// <summary>
        /// The event is raised only when a handler is attached; the same holds for the two
        /// methods below.
        /// </summary>
        public void DeviceStateChangeEvent(DeviceStateChangeEventArgs e)
        {
            // The delegate is copied to a local before the null test so that a subscriber removed
            // on another thread between the test and the call cannot leave a null to invoke.
            EventHandler<DeviceStateChangeEventArgs> handler = OnDeviceStateChange;
            if (handler != null) handler(this, e);
        }

        public void LinkStateChangeEvent(LinkStateChangeEventArgs e)
        {
            EventHandler<LinkStateChangeEventArgs> handler = OnLinkStateChange;
            if (handler != null) handler(this, e);
        }

        public void ProtocolNotificationEvent(ProtocolEventArgs e)
        {
            EventHandler<ProtocolEventArgs> handler = OnProtocolEvent;
            if (handler != null) handler(this, e);
        }

        public void ProtocolEvent(ProtocolEventArgs e)
        {
            throw new NotImplementedException();
        }

        public TOPBase.TStatus AcknowledgeAlarm(uint a_DeviceId, AcknowledgeAlarmParameters a_ServiceParameters)
        {
            throw new NotImplementedException();
        }


        public TOPBase.URI GetDeviceUri(TAddress a_Address)
        {
            throw new NotImplementedException();
        }

        public IDictionary<int, TAddress> GetDeviceAddressTable()
        {
            throw new System.NotImplementedException();
        }

        #region IComponentConfig Members

        bool IComponentConfig.Load(System.Xml.XmlReader inputStream)
        {
            throw new NotImplementedException(String.Format(Resources.NotImplemented, "Load"));
        }

        public IComponentParameters Parameters
        {
            get
            {
                throw new NotImplementedException(String.Format(Resources.NotImplemented, "Parameters"));
            }
            set
            {
                throw new NotImplementedException(String.Format(Resources.NotImplemented, "Parameters"));
            }
        }

        bool IComponentConfig.Save(System.Xml.XmlWriter outputStream)
        {
            throw new NotImplementedException(String.Format(Resources.NotImplemented, "Save"));
        }

        #endregion

        #region IComponentParameters Members

        public string BlockName
        {
            // The read-side parameter members answer from the copy that Initialize filled, not
            // from the configuration object itself.
            get { return m_LinkParamters.BlockName; }
        }

        public bool GetAsBoolean(string paramName)
        {
            return m_LinkParamters.GetAsBoolean(paramName);
        }

        public int GetAsInt(string paramName)
        {
            return m_LinkParamters.GetAsInt(paramName);
        }

        public object GetParameter(string paramName)
        {
            return m_LinkParamters.GetParameter(paramName);
        }

        bool IComponentParameters.Load(System.Xml.XmlReader inputStream)
        {
            throw new NotImplementedException(String.Format(Resources.NotImplemented, "Load"));
        }

        bool IComponentParameters.Save(System.Xml.XmlWriter outputStream)
        {
            throw new NotImplementedException(String.Format(Resources.NotImplemented, "Save"));
        }

        public bool SetFrom(IComponentParameters otherParams)
        {
            throw new NotImplementedException(String.Format(Resources.NotImplemented, "SetFrom"));
        }

        public bool SetParameter(string paramName, object paramValue)
        {
            throw new NotImplementedException(String.Format(Resources.NotImplemented, "SetParameter"));
        }

        public Type ParameterType(string paramName)
        {
            return m_LinkParamters.ParameterType(paramName);
        }

        public ReadOnlyCollection<string> ParameterNames
        {
            // ReadOnlyCollection wraps the shared static array without copying it, so these names
            // are always those of TObixParameters.ParamNames.
            get { return new ReadOnlyCollection<string>(TObixParameters.ParamNames); }
        }

        #endregion

        public TCommunicationManager Manager
        {
            get{
                return m_manager;
            }
            set{
                m_manager = value;
            }
        }

        internal TObixProtocolStack ObixStack
        {
            // Null until Initialize runs.
            get { return m_obixStack; }
        }

        #region IMelremexObix Members


        public TOPBase.TStatus AddDevice(TOPBase.URI a_DeviceId, out TSmartValue a_DeviceSV, out bool a_SupportsBinary)
        {
            // The out values come straight from the stack; the link stores neither of them.
            return ObixStack.AddDevice(a_DeviceId.Identifier, out a_DeviceSV, out a_SupportsBinary);
        }

        public TStatus AddDevice(TOPBase.URI a_DeviceId, TSmartValue a_DeviceSV, bool a_SupportsBinary)
        {
            return ObixStack.AddDevice(a_DeviceId.Identifier, a_DeviceSV, a_SupportsBinary);
        }

        public TOPBase.TStatus ChangeDeviceId(TOPBase.URI a_FromDeviceId, TOPBase.URI a_ToDeviceId, bool a_KeepOriginal = false)
        {
            // a_KeepOriginal defaults to false and goes to the stack unchanged, together with both
            // identifiers.
            return ObixStack.ChangeDeviceId(a_FromDeviceId.Identifier, a_ToDeviceId.Identifier, a_KeepOriginal);
        }

        public TOPBase.TStatus GetDevice(TOPBase.URI a_DeviceId, out TSmartValue a_DeviceSV, out bool a_SupportsBinary)
        {
            return ObixStack.GetDevice(a_DeviceId.Identifier, out a_DeviceSV, out a_SupportsBinary);
        }

        #endregion
    }
}
