/*
 * Adds one settable bool value to the hardware point contract.
 */
namespace Melremex.TTU.Data
{
    public interface IBinaryHwPointBase : IHardwarePointBase
    {
        bool BinaryValue { get; set; }
    }
}
