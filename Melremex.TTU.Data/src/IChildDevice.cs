/*
 * Describes a device listed under another: its kind, name, index, XM device type and WCI number,
 * with a settable reference to an IDevice. IDevice.ChildDeviceList holds these.
 */
namespace Melremex.TTU.Data
{
    using OPSupport.App;

    public interface IChildDevice
    {
        #region Properties

        ChildDeviceType ChildDeviceType { get; set; }

        string Name { get; set; }

        string IMCIndex { get; set; }

        XMDeviceTypes DeviceType { get; set; }

        string WciNumber { get; set; }

        IDevice Device { get; set; }

        #endregion
    }
}
