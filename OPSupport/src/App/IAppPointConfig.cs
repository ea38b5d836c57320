/*
 * Declares the shared vocabulary and contract for point configuration. Enums name point
 * properties, config file sections, per-point error codes and device types. ISWPoint is a
 * read-only record of one software point value that ties two of these enums together through its
 * PointProperty and SWPointError, and lists of it go to UpdateSWPointValues. IAppPointConfig keeps
 * software, hardware, log and dimension point data as TSmartData and declares reading it from a
 * device or file, comparing and merging it, and sending it back. Most operations report through
 * TStatus, while a few return bool or Int32 or fill ref arguments.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;

using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;

namespace OPSupport.App
{
    /// <summary>
    /// Members take implicit values from 0 in declared order, so inserting or reordering one
    /// changes the number of every member after it; the Description gives a lower-camel text key
    /// beside each member name.
    /// </summary>
    public enum PointProperty
    {
        [System.ComponentModel.Description("name")]
        Name,
        [System.ComponentModel.Description("value")]
        Value,
        [System.ComponentModel.Description("dimensionality")]
        Dimensionality,
        [System.ComponentModel.Description("eventState")]
        EventState,
        [System.ComponentModel.Description("minimumValue")]
        MinimumValue,
        [System.ComponentModel.Description("maximumValue")]
        MaximumValue,
        [System.ComponentModel.Description("lowLimit")]
        LowLimit,
        [System.ComponentModel.Description("highLimit")]
        HighLimit,
        [System.ComponentModel.Description("deadBand")]
        DeadBand,
        [System.ComponentModel.Description("notificationClass")]
        NotificationClass,
        [System.ComponentModel.Description("covIncrement")]
        COVIncrement,
        [System.ComponentModel.Description("relinquishDefault")]
        RelinquishDefault,
        /// <summary>
        /// Text lookups must match the description exactly as written, here and on
        /// HearbeatInterval.
        /// </summary>
        [System.ComponentModel.Description("refrence")]
        Refrence,
        [System.ComponentModel.Description("updateInterval")]
        UpdateInterval,
        [System.ComponentModel.Description("updatePriority")]
        UpdatePriority,
        [System.ComponentModel.Description("multiplier")]
        Multiplier,
        [System.ComponentModel.Description("offset")]
        Offset,
        [System.ComponentModel.Description("hearbeatInterval")]
        HearbeatInterval,
        /// <summary>
        /// Has no Description and takes value 18, after the eighteen named properties, so anything
        /// reading the attribute finds none for it.
        /// </summary>
        Undefined
    };

    /// <summary>
    /// Values 1 to 10 number the sections of a point config file; the last three names reuse values
    /// 5, 7 and 10.
    /// </summary>
    public enum TPtConfigInfo
    {
        ControllerInfo = 1,
        SoftwarePoints = 2,
        HardwarePoints = 3,
        DataLogs = 4,
        DimensionList = 5,
        IMCDeviceDetails = 6,
        TD7DisplaySettings = 7,
        CustomReports = 8,
        Security = 9,       // Pt Config File section for User Accounts
        TD7HomePageSettings = 10,
        PTCONFIGINFO_DIM = DimensionList,
        TPtConfig_ODPreferences = TD7DisplaySettings,
        TPtConfig_HomePage = TD7HomePageSettings,
    }

    /// <summary>
    /// None is 0, so a default-initialized SWPointError means no error.
    /// </summary>
    public enum SWPointError
    {
        None = 0,
        UriNotFound = 1,
        PropertyNotFound = 2,
        BadDataFormat = 3
    }

    /// <summary>
    /// Only the first six members have explicit values; Unsupported through expansion count on from
    /// Undefined, so Unsupported is 13790903 and expansion is 13790907, and inserting a member
    /// there shifts them.
    /// </summary>
    public enum XMDeviceTypes
    {
        [System.ComponentModel.Description("XM30")]
        XM30 = 13651469, // "XM30"
        [System.ComponentModel.Description("XM32")]
        XM32 = 13651465, // "XM32"
        [System.ComponentModel.Description("XM70")]
        XM70 = 13651551, // "XM70"
        [System.ComponentModel.Description("ECM")]
        ECM = 13651565, // "ECM"
        [System.ComponentModel.Description("WCI")]
        WCI = 13790901, // "WCI."
        /// <summary>
        /// Unknown and INVALID below are other names for this value, so comparisons treat all three
        /// as equal.
        /// </summary>
        [System.ComponentModel.Description("XM")]
        Undefined = 13790902, // "XM"
        Unsupported,
        ECMEngMdl,
        XM520_BI,
        XM520_BO,
        expansion,

        // Other names for the members above.
        Xm30 = XM30,
        /// <summary>
        /// An alias has the same value as its target, so a switch cannot have case labels for both,
        /// and Enum.ToString on that value may return either name.
        /// </summary>
        Xm32 = XM32,
        Xm70 = XM70,
        Ecm = ECM,
        Unknown = Undefined,
        INVALID = Undefined,
        standard = XM70
    }


    /// <summary>
    /// Read-only view of one software point update: Uri picks the point, Property picks which of
    /// its properties, Value carries the new value as object, and Error holds an SWPointError for
    /// it.
    /// </summary>
    public interface ISWPoint
    {
        string Uri { get; }
        PointProperty Property { get; }
        object Value { get; }
        SWPointError Error { get; }
    }

    /// <summary>
    /// Holds the point data for the device set in _TDevice in TSmartData properties and declares
    /// its transfer between the application, a point config file and that device.
    /// </summary>
    public interface IAppPointConfig : IAppBase
    {
        IDevice _TDevice { get; set; }
        DeviceType ControllerType { get; set; }
        AppIMCDeviceConfig IMCDeviceConfig { get; }
        AppTGP2Info TGP2Info { get; }

        // I&M Dimensions
        bool IsControllerDimensionsUsed { get; set; }
        /// <summary>
        /// Read-only, unlike IsControllerDimensionsUsed, so only the implementation can change it.
        /// </summary>
        bool IsDimensionsChanged { get; }

        // Used for setting the Hardware configuration file path.
        string Hardware_URI { get; set; }
        string PointConfigFileName { get; set; }

        //point data
        TSmartData DimensionDataList { get; }
        TSmartData HWPointData { get; set; }
        TSmartData LogData { get; set; }
        TSmartData SWPointDataForTgp2Editor { get; }
        TSmartData SWPointData { get; set; }
        TSmartData SWPointLightData { get; }
        List<string> PointURIs { get; }
        ArrayList UsedHardwarePoints { get; set; }
        IList<TDimension> MergedDimension { get; }
        /// <summary>
        /// Keys are pairs of strings; KeyValuePair has no Equals override, so lookups compare both
        /// Key and Value with default struct equality.
        /// </summary>
        Dictionary<KeyValuePair<string, string>, string> RawValueDimensionalityMapping { get; }
        Hashtable MAX_POINTSLIST { get; }

        ArrayList GetSwPtReferenceList();
        ArrayList GetUsedHardwarePointsFromDevice();
        Dictionary<string, string> GetNotificationClassList();
        Dictionary<string, string> GetPointsNameListByType(ArrayList a_pointsTypeURI);
        Dictionary<string, string> GetUsedHardwarePoints();
        IList<string> GetUriListForPtType(string ptTypeURI);
        /// <summary>
        /// Results come back through the ref dictionary rather than a return value, so the caller's
        /// variable may be filled or replaced.
        /// </summary>
        void GetDatalogPointURI(ref Dictionary<string, string> a_datalogPointUriList, ArrayList a_pointTypeUriList);

        TSmartData GetDataForHwPtTypeFromDevice(string curr_uri);
        TSmartData GetDataForPtType(string ptTypeURI);
        TSmartData GetDataForSwPtTypeFromDevice(string curr_uri);
        TSmartData GetSwPointDataFromDevice(ArrayList a_pointTypeUriList);
        /// <summary>
        /// Takes the sender and DoWorkEventArgs of a BackgroundWorker DoWork handler, so it can be
        /// called from such a handler with its own arguments.
        /// </summary>
        void GetDataForPts(ArrayList a_points_URIs, object sender, DoWorkEventArgs e);

        TSmartValue GetDataForPt(string ptName);
        TSmartValue GetDataForPt(string ptName, bool a_refresh);
        TSmartValue ProcessDimensionsForPoint(TSmartValue tsV_Point);
        TSmartValue ReadSinglePointFromFile(string a_pointUri);
 
        /// <summary>
        /// Conflicting point names are collected in the ref list the caller passes.
        /// </summary>
        bool CompareSmartData(TSmartData cmp_tsmartData, TSmartData cmpto_tsmartData, ref List<string> a_conflictingPtList);
        /// <summary>
        /// Reads into the ref argument and returns bool, while SetDeviceTime returns Int32, so
        /// success checks differ between the two.
        /// </summary>
        bool GetDeviceTime(ref DateTime deviceTime);
        bool IsAlteastSinglePointExistInDevice();
        bool IsChangeInDimensionsForPoints();
        bool IsSinglePointDimensionsChanged(TSmartValue tsV_Point);
        bool ISSwPointAvailableInDevice(string a_pointTypeURI);
        bool PointExistsInDevice(string pointUri);
        Int32 SetDeviceTime(DateTime dtTimetoSet);

        TStatus CleanDeviceConfiguration();

        TStatus CreateHowardsPtListFile(string ptConfigFilePath, bool replaceExisting);

        TStatus CreateNewPoint(string ptUri);
        TStatus CreateNewPoint(string ptUri, string ptIndex);

        TStatus CreatePtConfigFile(string ptConfigFilePath, bool replaceExisting);
        TStatus DeletePoints(string uri);
        TStatus DeletePointsFromDevice(string uri);
        TStatus GetHwPointFromDeviceByPointUri(ArrayList a_pointUriList);
        TStatus GetPointInstancesFromDevice();

        /// <summary>
        /// Fills the ref dictionary, with one ArrayList per string key, besides returning TStatus.
        /// </summary>
        TStatus GetPointsList(ref IDictionary<string, ArrayList> a_ListOfPointUris);
        // Asynchronous reading of points values from hardware
        TStatus GetSWPointFromDeviceByPointUri(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs, ArrayList a_pointUriList);
        // Asynchronous reading of limited point information values from hardware
        TStatus GetSWPointLimitedFromDeviceByPointUri(BackgroundWorker a_worker, DoWorkEventArgs a_evtArgs, ArrayList a_pointUriList);
        
        /// <summary>
        /// Parameter order differs from the two methods above: the point type list comes first, and
        /// the worker and its arguments come last.
        /// </summary>
        TStatus GetSwPointLimitedDataFromDevice(ArrayList a_pointTypeUriList, BackgroundWorker a_worker , DoWorkEventArgs a_evtArgs  );
        TStatus GetLimitedDataForUriCollection(ArrayList a_pointUris);
        TStatus MergePtConfigFromFile(string a_ptConfigFilePath, ref List<string> a_conflictingPtList);
        TStatus RemoveDataForPt(string ptName);
        TStatus ReadHWPtConfigFromDevice();
        TStatus ReadHwPtConfigFromFile(string ptConfigFileName);
        TStatus ReadPtConfigFromDevice();
        TStatus ReadPtConfigFromFile(string ptConfigFileName);
        TStatus ReadSWPtConfigFromDevice();

        TStatus RefreshMultiTypeSWPtStatusInfo(IEnumerable<string> a_pointTypeUriList);
        TStatus RefreshSwPointLimitedDataFromDevice(ArrayList a_pointUriList);
        TStatus RefreshSWPtStatusInfo(ArrayList a_pointTypeUriList);

        TStatus RefreshUserCreatedPts();
        TStatus SaveDimensionsToConfigFile(string a_ptConfigFilePath, IDevice a_device);
        TStatus SaveHwPtsToConfigFile(string a_ptConfigFilePath, IDevice a_device);

        TStatus SaveIMCDeviceDetailsToConfigFile(string a_ptConfigFilePath, IDevice a_device);

        TStatus SaveSwPtsInfoToFile(string a_ptConfigFilePath, IDevice a_device);
        TStatus SendConfigLocksToDevice();
        TStatus SendConfigLocksToDevice(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs);

        /// <summary>
        /// ArrayList and string overloads both accept null, so a call with a literal null is
        /// ambiguous and needs a cast; the SendSWPtConfigToDevice overloads below behave the same.
        /// </summary>
        TStatus SendHWPtConfigToDevice();
        TStatus SendHWPtConfigToDevice (BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs);
        TStatus SendHWPtConfigToDevice(ArrayList pointsUriList);
        TStatus SendHWPtConfigToDevice(bool checkChanges);
        TStatus SendHWPtConfigToDevice(bool checkChanges, BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs);
        TStatus SendHWPtConfigToDevice(string ptTypeUri);
        TStatus SendHWPtConfigToDevice(TSmartData hwPtData);

        TStatus SendPointConfigToDevice();
        TStatus SendPointConfigToDevice(bool checkChanges);
        TStatus SendPointConfigToDevice(string ptConfigFileName);
        TStatus SendPointConfigToDevice(string ptConfigFileName, bool checkChanges);
        TStatus SendPointConfigToDeviceWithoutLocks();
        TStatus SendPointConfigToDeviceWithoutLocks(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs);
        TStatus SendPointConfigToDeviceWithoutLocks(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs, List<string> a_PointUriList);
        TStatus SendPointConfigToDeviceWithoutLocksNoEcho();

        TStatus SendSWPtConfigToDevice();
        TStatus SendSWPtConfigToDevice(ArrayList pointsUriList);
        TStatus SendSWPtConfigToDevice(bool checkChanges);
        TStatus SendSWPtConfigToDevice(string ptTypeUri);
        TStatus SendSWPtConfigToDevice(TSmartData swPtData);
		
        TStatus SendPointConfigToDeviceUsingBatchNoEcho();
        TStatus SendPointConfigToDeviceUsingBatchNoEcho(int batchSize);
        
        TStatus UpdateDataForHardwarePt(string ptUri, string ptData);
        TStatus UpdateDataForHardwarePt(string ptUri, TSmartValue ptData);
        TStatus UpdateDataForSoftwarePt(string ptUri, string ptData);
        TStatus UpdateDataForSoftwarePt(string ptUri, TSmartValue ptData);
        /// <summary>
        /// Takes the ISWPoint items declared above and returns bool rather than TStatus like its
        /// neighbours.
        /// </summary>
        bool UpdateSWPointValues(IList<ISWPoint> a_ListofPoints);
		
        TStatus SendAlarmConfigToDevice(ArrayList pointsUriList);
    }
}
