/*
 * Reports an IMC's configured, duplicate and found flags, and builds a status message for a device
 * URI.
 */
namespace Melremex.TTU.Data
{
    /// <summary>
    /// IMC Status
    /// </summary>
    public interface IIMCStatus
    {
        bool Configured { get; }
        bool Duplicate { get; }
        bool Found { get; }
        string GetStatusMessage(string l_imcDeviceUri);
    }
}
