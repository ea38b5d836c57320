/*
 * Declares one dimensionality's unit choices: SI and IP defaults, supported unit lists and a
 * settable CurrentUnit, with an optional AbsoluteDimension link and an event reporting its unit
 * changes.
 */
namespace OPSupport
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;
    using TOPBase;
    using TMetadata;
    using TObjectModel;

    /// <summary>
    /// Takes no arguments, so handlers are told nothing about what changed.
    /// </summary>
    public delegate void UserDimensionsChangedHandler();

    public interface IDimension
    {
        IDimension AbsoluteDimension { get; set; }
        Dimensionality Dimensionality { get; }
        IUnit DefaultSIUnit { get; }
        IUnit DefaultIPUnit { get; }
        IUnit CurrentUnit { get; set; }
        IList<IUnit> SupportedSIUnits { get; }
        IList<IUnit> SupportedIPUnits { get; }
        IList<IUnit> SupportedUnits { get; }
        bool IsNonShowDimension { get; }
        event AbsoluteDimensionUnitChangeHandler AbsoluteDimensionUnitChanged;
        bool IsUnitSupported(string a_UnitContract);
        string ProductType { get; set; }
    }
}
