/*
 * Adds, looks up and re-keys URI-identified devices, each holding a smart value and a
 * binary-support flag; AddDevice either hands these back through out parameters or accepts them as
 * inputs.
 */
using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;

namespace TOPKernel.TCommunicationMgr
{
    public interface IMelremexObix
    {
        TStatus AddDevice(URI a_DeviceId, out TSmartValue a_DeviceSV, out bool a_SupportsBinary);
        TStatus AddDevice(URI a_DeviceId, TSmartValue a_DeviceSV, bool a_SupportsBinary);
        /// <summary>
        /// a_KeepOriginal defaults to false when the caller omits it.
        /// </summary>
        TStatus ChangeDeviceId(URI a_FromDeviceId, URI a_ToDeviceId, bool a_KeepOriginal = false);
        TStatus GetDevice(URI a_DeviceId, out TSmartValue a_DeviceSV, out bool a_SupportsBinary);
    }
}
