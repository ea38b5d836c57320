/*
 * Describes one unit by contract string, symbol, scale and offset; units are comparable through
 * IEquatable<IUnit>.
 */
namespace OPSupport
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;
    using TOPBase;
    using TMetadata;
    using TObjectModel;

    public interface IUnit : IEquatable<IUnit>
    {
        string UnitContract { get; }
        string Symbol { get; }
        double Scale { get; }
        double Offset { get; }
    }
}
