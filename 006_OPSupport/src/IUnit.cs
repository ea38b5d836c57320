namespace OPSupport
{
    /// <summary>
    /// Describes a measurement unit by its contract name, display symbol, and the scale and offset
    /// read from its definition.
    /// </summary>
    public interface IUnit
    {
        string UnitContract { get; }

        string Symbol { get; }

        double Scale { get; }

        double Offset { get; }
    }
}
