/*
 * Declares the contract for a device that owns points. It exposes the device's point collections,
 * configuration, data logs, hardware support, unit conversion and TGP access, and declares methods
 * to create, look up, register, load, save, reset and clear points. Because it extends IDevice and
 * IFirmwareInfo, an implementer must also supply their members. The clearing, resetting, loading
 * and saving methods report back through TStatus or bool results. Several of them take a
 * BackgroundWorker and DoWorkEventArgs, which fits them to run inside a worker's DoWork handler.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using OPSupport;
using OPSupport.App;
using OPSupport.Roles.Documents;
using TOPBase;
using TObjectModel.TObjectMgr;
using Melremex.TTU.Data.Config;
using Melremex.TTU.Data.TGP;
using Melremex.TTU.TTUFramework.Interface;

namespace Melremex.TTU.Data
{
    public interface IPointDevice :IDevice, IFirmwareInfo
    {
        string GetReferenceName(string a_referenceUri, TPointType a_pointType);
        string GetFileName();
        bool IsUnlockableDevice { get; }
        UC400_Configurator_Type ConfigurationType { get; }
        string ConfigurationPath { get; }
        IRepositoryManager RepositoryManager { get;}
        IDataLogs Datalogs { get; }
        IConfig Config { get; }
        IPointsConfigurationFile PointsConfigurationFile { get; }
        IPoints Points { get; }
        IPointsLight PointsLight { get; }
        /// <summary>
        /// USed to get the Unit Converter instance from the device.
        /// </summary>
        IUnitConverter UnitConverter { get; }
        /// <summary>
        /// Used to get the System Summary for the device
        /// </summary>
        IUnitSummary UnitSummary { get; }
        IEnumerable<THwPointTypes> GetSupportedHwPoints(IPointBase a_point);
        Dictionary<string, string> NotificationClassList { get; }
        void RefreshUserCreatedObjects();
        /// <summary>
        /// Returns whether complete factory level Configuration is loaded.
        /// </summary>
        bool IsFactoryConfigurationLoaded { get; }
        ITimeConfig GetTimeConfigInstance();
        IHwSupport HwSupport { get; }
        IAppPointConfig AppConfig { get; }
        ITGP TGP { get; }
        IRole EquipmentRole { get; }
        /// <summary>
        /// Should be called after device configuration changes.
        /// </summary>
        void SetAbsoluteDimensions(List<IDimension> a_dimensions);
        /// <summary>
        /// A point can be created from a point type alone or from a TSmartValue; a light point is
        /// created only from a TSmartValue.
        /// </summary>
        IPointBase CreatePoint(TPointType a_PointType);
        IPointBase CreatePoint(TSmartValue a_pointSV);
        IPointBaseLight CreatePointLight(TSmartValue a_pointSv);
        /// <summary>
        /// When a_pointType is omitted, TPointType.Unknown is passed. C# takes this default from
        /// the interface the caller compiles against, not from the implementing class.
        /// </summary>
        IHardwarePointBase GetHwPoint(string a_referenceUri, TPointType a_pointType = TPointType.Unknown);
        IHardwarePointBase GetHwPoint(IPointBase a_point);
        IHardwarePointBase CreatePointByRefUri(string a_referenceUri);
        string ConvertUri(string a_ReferenceUri, string a_RefName);
        void RegisterAddedPoint(IPointBase point);
        void RegisterRemovedPoint(IPointBase point);
        /// <summary>
        /// PreUpdateReference gets the referencing point object, while PostUpdateReference gets
        /// only URI strings. An implementation therefore cannot get the point object from the
        /// second call's arguments.
        /// </summary>
        void PreUpdateReference(IPointBaseLight a_ReferencingPoint);
        void PostUpdateReference(string a_PointUri, string a_ReferenceUri);
        void CheckDeviceUnitsChanged();
        TStatus ClearDeviceDb();
        bool SaveDimensions();
        TStatus ResetPoints();
        bool SaveConfig();
        string GetSymbolForDimension(int a_Dimensionality);
        TStatus ClearSoftwarePointsData();
        IDictionary<int, string> GetSupportedDimensionList();
        IDictionary<int, string> GetSupportedDimensionList(string a_terminationType, int a_selType, TPointType a_pointType);
        int GetDefaultDimension(string a_terminationType, int a_selType);
        int GetRawValueAssociateDimensionality(string a_terminationType, int a_sensorType);
        /// <summary>
        /// This returns nothing, so its outcome reaches the caller only through evtArgs, the
        /// worker, side effects or exceptions.
        /// </summary>
        void BreakPointsFactorySeal(BackgroundWorker bgWorker, DoWorkEventArgs evtArgs);
        TStatus LoadPointsData(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs);
        TStatus LoadPointsLight(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs);
        /// <summary>
        /// Both SavePoints overloads default a_saveToFile to false, so calling SavePoints() with no
        /// arguments selects this overload.
        /// </summary>
        TStatus SavePoints(bool a_saveToFile = false);
        TStatus SavePoints(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs, bool a_saveToFile = false);
        TStatus SaveImcDeviceDetailsToConfigFile();

        event BreakSeal BreakPointsSeal;

        ProgramOrigination GetProgramOrigination(string programName);
        ProgramUpdateStatus GetProgramUpdate(string programName);

        string GetPointValueUsingRoleKey(string a_key);
        string GetPointPropertyValueUsingRoleKey(string a_key, string a_property);

        /// <summary>
        /// The non-generic ArrayList gives back its elements as object, so callers must cast them.
        /// </summary>
        ArrayList GetUsedIndexList(TPointType a_pointType);
        int GetEquipUIType(string a_equipUri);
        /// <summary>
        /// These return void, so any result must come back through the collection the caller passes
        /// in, unless an exception is thrown.
        /// </summary>
        void GetSupportedBOHwFeedbackPoints(ICollection<THwPointTypes> a_SupportedPoints);
        void GetSupportedMOHwFeedbackPoints(ICollection<THwPointTypes> a_SupportedPoints);
        bool Tgp2ProgramSupportForReference();
    }
}
