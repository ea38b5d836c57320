namespace Melremex.TTU.Data
{
    /// <summary>
    /// Dimensionalities used for hardware values that have no unit of their own; a 4-20 mA
    /// output's Y values are a percentage.
    /// </summary>
    internal enum TUnitType
    {
        I4Percentage = (int)OPSupport.Dimensionality.Percentage
    }
}
