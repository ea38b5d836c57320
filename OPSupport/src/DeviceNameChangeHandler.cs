namespace OPSupport
{
    /// <summary>
    /// This delegate will contain a method to inform device name is changed by user.
    /// </summary>
    /// <param name="name">This is a new Device Name which needs to be informed.</param>
    public delegate void DeviceNameChangedHandler(string name);
}
