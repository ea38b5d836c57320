using System.Collections.Generic;
using System.Collections;
using Melremex.TTU.Data;
using TOPBase;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// IPointBase will be derived from IAnalogPointBase, ISecondaryPointBase,
    /// IBinaryPointBase and IMultistatePointBase. These will be derived from
    /// IPointBase. Any methods / properties common to all points should be
    /// included in IPointBase. Any methods / properties common to analog 
    /// points should be included in IAnalogPointBase. Any methods / properties
    /// common to secondary points should be included in ISecondaryPointBase.
    /// Any methods / properties common to binary points should be included in 
    /// IBinaryPointBase. Any methods / properties common to multistate points 
    /// should be included in IMultistatePointBase.
    /// </summary>
    public interface IPointBase : System.IEquatable<IPointBase>
    {
        /// <summary>
        /// The lightweight status view of this point.
        /// </summary>
        IPointBaseLight PointBaseLight { get; }
        IPointAlarmingInfo AlarmingInfo { get; set; }
        /// <summary>
        /// Maps each object that failed validation to its rule messages. It is filled by Validate.
        /// </summary>
        Dictionary<object, string[]> BrokenRuleList { get; set; } 
        /// <summary>
        /// Copies from the given point into this one, and returns a point.
        /// </summary>
        IPointBase Copy(IPointBase a_point);
        IDataLog DataLog { get; } 
        int AssociatedDataLogIndex { get; set; } 
        TStatus Delete();
        /// <summary>
        /// The permanent flag picks between a plain delete and a permanent one.
        /// </summary>
        TStatus Delete(bool a_permanent);
        string TgpProgramIndex { get; set; }
        TStatus Validate();
        /// <summary>
        /// Redeclared with new so that implementers supply value equality. Override GetHashCode so
        /// that it stays consistent with it.
        /// </summary>
        new bool Equals(object obj); 
        bool EnableSpecificIndex { get; } 
        int GetHashCode(); 
        IList<THwAttribute> GetSupportedAttributes(string a_refUri); 
        /// <summary>
        /// Returns a list of points which satisfy a_pointType and are fed back on hardware points.
        /// </summary>
        /// <param name="a_pointType">Software point type for which you need to find the points.</param>
        /// <returns></returns> 
        IEnumerable<IPointBaseLight> GetSwFeedbackPoints(TPointType a_pointType); 
        /// <summary>
        /// At this point, an AO can have an AI as a feedback.
        /// </summary>
        IEnumerable<THwPointTypes> SupportedHwFeedbackPoints { get; }
        /// <summary>
        /// This property gets the sw point types of points which can be referenced as feedbacks on hw points.
        /// </summary>
        IEnumerable<TPointType> SwFeedbackPointTypes { get; }
        System.TimeSpan UpdateInterval { get; set; }
        bool DoesNameAlreadyExist(string a_name); 
        bool IsDeleted { get; } 
        /// <summary>
        /// IsNew and IsModified track unsaved state, which Save and RevertChanges act on.
        /// </summary>
        bool IsModified { get; set; } 
        bool IsNew { get; set; } 
        bool IsReferenceConfigurable(string a_refUri); 
        bool IsValidName(string a_name); 
        void LoadDataLog(); 
        
        int Reliability { get; set; }
        float Offset { get; set; }
        IPointDevice ParentDevice { get; }
        IPoints Points { get; }
        /// <summary>
        /// When a_fromDevice is true, the values are re-read from the device rather than from the
        /// local copy.
        /// </summary>
        TOPBase.TStatus RevertChanges(bool a_fromDevice);

        string PointUri { get; set; }
        /// <summary>
        /// The status-only view. It is used where loading the full point is not needed.
        /// </summary>
        IPointBaseLight PointStatusInfo { get; }
        TOPBase.TStatus Save();

    }
    
    
    /// <summary>
    /// Operations common for all software routines
    /// </summary>
    public interface IPointBaseLight : System.IEquatable<IPointBaseLight>
    {
        /// <summary>
        /// ControlState and AWBControlState are two separate control views, and each has its own
        /// image property.
        /// </summary>
        TPointControlState ControlState { get; }
        TPointControlState AWBControlState { get; }
        bool Equals(object obj); 
        bool FactoryLock { get; }
        bool ConfigurationLock { get; }
        Dictionary<TFactoryLocks, bool> FactoryLocks { get; set; } 
        int GetHashCode(); 
        /// <summary>
        /// Works out the status from raw device data, rather than from the stored PointStatus.
        /// </summary>
        TPointStatus GetPointStatus(TObjectModel.TObjectMgr.TSmartValue a_pointData);

        string Value { get; }
        /// <summary>
        /// Writes the value straight to the device and returns a status.
        /// </summary>
        TOPBase.TStatus SetValueOnDevice(object a_value);

        System.Drawing.Image HoverImage { get; }
        System.Drawing.Image AWBHoverImage { get; }
        int Index { get; }
        bool IsDeleted { get; set; } 
        bool IsConfigured { get; } 
        TOPBase.TStatus LoadAdditionalStatusInfo(); 
        TPointMajorType MajorType { get; }
        TPointMinorType MinorType { get; }
        string Name { get; set; }
        bool OutOfService { get; set; } 
        TPointStatus PointStatus { get; set; } 
        string StatusAsString { get; }
        System.Drawing.Image PointStatusAsImage { get; }
        System.Drawing.Image AWBPointStatusAsImage { get; }
        System.Drawing.Image FactoryLockAsImage { get; }
        IPointsLight PointsLight { get; } 
        TPointType PointType { get; }
        string PointUri { get; set; }
        string Reference { get; set; }
        string ReferenceUri { get; set; }
        IPointReferenceDetails PointReferenceDetails { get; }
        /// <summary>
        /// Builds the reference from device ID, instance, point ID and type, all of them strings.
        /// </summary>
        void CreateNewReferencePoint(string deviceId, string instance, string pointId, string pointType);
        TOPBase.TStatus SetOutOfServiceOnDevice(bool a_outOfService, bool a_IsDelayRead);
        TOPBase.TStatus SetFactoryLocks(Dictionary<TFactoryLocks, bool> a_factoryLockStatus);
    }

    /// <summary>
    /// The parsed parts of a point reference, together with flags that tell whether the device and
    /// instance resolved.
    /// </summary>
    public interface IPointReferenceDetails
    {
        string DeviceName { get; set; } 
        string PointName { get; set; } 
        string DeviceId { get; set; } 
        string PointId { get; set; } 
        string Instance { get; set; } 
        string PointType { get; set; } 
        bool ValidDevice { get; set; } 
        bool ValidInstance { get; set; } 
    }
}
