namespace Melremex.TTU.Data
{
    public interface INLCSupport
    {
        /// <summary>
        /// The A to D coefficients for points that use non-linear scaling.
        /// </summary>
        INonLinearCoefficients NonLinearCoefficients { get; }
    }

    /// <summary>
    /// Interface to SC Points for NLC Coefficients
    /// </summary>
    public interface INonLinearCoefficients
    {
        double A { get; set; }
        double B { get; set; }
        double C { get; set; }
        double D { get; set; }
    }

}
