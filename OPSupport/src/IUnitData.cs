/*
 * Declares editable unit identification items (order, model, serial and tag numbers), a read-only
 * BACnet time source, and calls to read them from the lobby and to save them.
 */
namespace OPSupport
{
    using System.Diagnostics.CodeAnalysis;
    using TOPBase;
    using TOPKernel;
    using TMetadata;
    using TObjectModel;

    public interface IUnitData
    {
        TUnitData.UnitDataItem OrderNumber { get; set; }
        TUnitData.UnitDataItem ModelNumber { get; set; }
        TUnitData.UnitDataItem SerialNumber { get; set; }
        TUnitData.UnitDataItem TagNumber { get; set; }
        TUnitData.UnitDataItem BACnetTimeSource { get; }
        bool SaveUnitData();
        void ReadLobbyUnitData();
    }
}
