/*
 * Declares a settable integer Dimensionality, inherited by the analog hardware input and output
 * point interfaces.
 */
namespace Melremex.TTU.Data
{
    public interface IDimensionality
    {
        int Dimensionality { get; set; }
    }
}
