/*
 * Holds two unit sets, a source list and a destination list of IDimension, and converts values
 * between them per dimensionality. Each operation has overloads by Dimensionality enum and by
 * integer ID, and conversion also has overloads on a single TSmartValue or on a TSmartData passed
 * by ref.
 */
namespace OPSupport
{
    using System.Collections;
    using System.Collections.Generic;
    using TOPBase;
    using TObjectModel;
    using TObjectMgr = TObjectModel.TObjectMgr;
    using TMetadata;
    using ToBIX;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    public interface IUnitConverter
    {
        /// <summary>
        /// The int overloads take a plain number where the enum overloads take Dimensionality; enum
        /// values run from None = 0, so Temperature is 1.
        /// </summary>
        void AddToSource(Dimensionality a_Dimensionality, string a_UnitContract);
        void AddToSource(int a_DimensionID, string a_UnitContract);
        void AddToSource(IList<IDimension> a_Dimension);
        IList<IDimension> SourceList { get; }
        void AddToDestination(Dimensionality a_Dimensionality, string a_UnitContract);
        void AddToDestination(int a_DimensionID, string a_UnitContract);
        void AddToDestination(IList<IDimension> l_Dimensions);
        IList<IDimension> DestinationList { get; }
        double ConvertToSource(Dimensionality a_Dimensionality, double a_ValueToConvert);
        double ConvertToSource(int a_DimensionID, double a_ValueToConvert);
        /// <summary>
        /// Smart-value overloads return bool rather than a double, and the TSmartData form is
        /// passed by ref, so the call can change the caller's variable.
        /// </summary>
        bool ConvertToSource(TObjectMgr.TSmartValue a_SmartValueToConvert);
        bool ConvertToSource(ref TSmartData a_SmartDataToConvert);
        double ConvertToDestination(Dimensionality a_Dimensionality, double a_ValueToConvert);
        double ConvertToDestination(int a_DimensionID, double a_ValueToConvert);
        bool ConvertToDestination(TObjectMgr.TSmartValue a_SmartValueToConvert);
        bool ConvertToDestination(ref TSmartData a_SmartDataToConvert);
        string GetUnitSymbolFromSource(int a_DimensionalityID);
        string GetUnitSymbolFromSource(Dimensionality a_Dimensionality);
        string GetUnitSymbolFromDestination(int a_DimensionalityID);
        string GetUnitSymbolFromDestination(Dimensionality a_Dimensionality);
        void Clear();
    }
}
