/*
 * Declares a read-only analog value and units string, plus a settable integer dimensionality, on
 * top of IPointBaseLight.
 */
namespace Melremex.TTU.Data
{

    public interface IAnalogPointBaseLight : IPointBaseLight, System.IEquatable<IPointBaseLight>
    {
        #region Properties

        double ActualValue { get; }

        int Dimensionality { get; set; }

        string Units { get; }
        #endregion Properties
    }
}
