/*
 * Extends the binary hardware point with an integer ModulatingTriac setting and a
 * TBinaryHwOutputType output type.
 */
namespace Melremex.TTU.Data
{
    public interface IBinaryHwOutputPoint : IBinaryHwPointBase, IHardwarePointBase
    {
        #region Properties

        int ModulatingTriac { get; set; }
        TBinaryHwOutputType OutputType { get; set; }

        #endregion Properties
    }
}
