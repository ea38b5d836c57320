/*
 * Models a lightweight point that belongs to a point device. It holds the point's URI, name,
 * status flags, out-of-service flag, reference URI and factory locks, and maps that state onto a
 * set of shared status icons. A point is built either from a device, URI and name, or from a
 * TSmartValue read from the device, and both constructors register the new point with the device's
 * PointsLightImpl collection. GetPointStatus derives the status from the fault, inAlarm and
 * outOfService elements of a statusFlags smart value; ControlState and AWBControlState turn that
 * status into a control state, and the static image helpers turn a control state into an icon.
 * Writes to the device go through AppObjectWrite, and a successful write is followed by an
 * AppObjectRead of statusFlags and value, so local status and the subclass's RefreshValue follow
 * the device.
 */
namespace Melremex.TTU.Data
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    using Functions.Utilities;
    using OPSupport.App;
    using TOPBase;
    using TObjectModel;
    using TObjectModel.TObjectMgr;

    /// <summary>
    /// Defines methods and properties for the point data lightweight object. 
    /// </summary>
    internal abstract class TPointBaseLight : IPointBaseLight, IEquatable<IPointBaseLight>
    {
        /// <summary>
        /// Points collection of the owning device, taken from PointsLightImpl in both constructors.
        /// Its ParentDevice is the route to the connection address, the app configuration and
        /// reference-name lookup.
        /// </summary>
        private IPointsLight m_points;

        private string m_name;

        /// <summary>
        /// Relative URI of the point. It is the identity used by Equals and GetHashCode and the
        /// prefix for every device element read or written, such as value, statusFlags,
        /// outOfService and factoryLocks.
        /// </summary>
        private string m_uri;

        private string m_referenceUri;

        private string m_reference;

        /// <summary>
        /// Set through the OutOfService property, and also directly by GetPointStatus whenever a
        /// statusFlags value carries an outOfService element.
        /// </summary>
        private bool m_outOfService;

        /// <summary>
        /// Starts as Normal and changes only when a result of GetPointStatus, or any other value,
        /// is assigned through PointStatus.
        /// </summary>
        private TPointStatus m_pointStatus = TPointStatus.Normal;
        /// <summary>
        /// Stays null until CreateNewReferencePoint sets it.
        /// </summary>
        private IPointReferenceDetails m_pointReferenceDetails;

        /// <summary>
        /// Maps each factory lock kind to whether it is set. If this is null, the FactoryLocks
        /// getter recreates it with all four kinds false.
        /// </summary>
        private Dictionary<TFactoryLocks, bool> m_factoryLocks;

        /// <summary>
        /// Icons shared by every point. The static constructor assigns each one once, and the
        /// static helpers return these same Image instances to every caller.
        /// </summary>
        private static readonly Image m_lockedImage;

        private static readonly Image m_overrideImage;

        private static readonly Image m_outofServiceImage;

        private static readonly Image m_timedOverrideImage;

        private static readonly Image m_normalImage;

        private static readonly Image m_faultImage;

        private static readonly Image m_alarmImage;

        private static readonly Image m_overrideHoverImage;

        private static readonly Image m_outofServiceHoverImage;

        private static readonly Image m_timedOverrideHoverImage;

        private static readonly Image m_normalHoverImage;

        private static readonly Image m_faultHoverImage;

        private static readonly Image m_alarmHoverImage;

        private static readonly Image m_inServiceImage;

        /// <summary>
        /// Loads each icon from the assembly at SkinControlsDllPath by its embedded resource name.
        /// A static constructor runs once, before the type is first used, so every instance and
        /// static helper sees the same images.
        /// </summary>
        static TPointBaseLight()
        {
            m_overrideImage = Utilities_Assembly.getImageFromAssembly(Functions.Utilities.Utilities_Directory.SkinControlsDllPath,
                @"SkinControls.icon_graphic_files.override_icons.ind_override_16.gif");

            m_outofServiceImage = Utilities_Assembly.getImageFromAssembly(Functions.Utilities.Utilities_Directory.SkinControlsDllPath,
                @"SkinControls.icon_graphic_files.override_icons.ind_generic_16.png");

            m_normalImage = Utilities_Assembly.getImageFromAssembly(Functions.Utilities.Utilities_Directory.SkinControlsDllPath,
                @"SkinControls.icon_graphic_files.override_icons.ind_not_overridden_16.gif");

            m_timedOverrideImage = Utilities_Assembly.getImageFromAssembly(Functions.Utilities.Utilities_Directory.SkinControlsDllPath,
                @"SkinControls.icon_graphic_files.override_icons.ind_timedoverride_16.png");

            m_lockedImage = Utilities_Assembly.getImageFromAssembly(Functions.Utilities.Utilities_Directory.SkinControlsDllPath,
                @"SkinControls.icon_graphic_files.override_icons.lock_16.gif");

            m_alarmImage =
                Utilities_Assembly.getImageFromAssembly(Functions.Utilities.Utilities_Directory.SkinControlsDllPath,
                @"SkinControls.icon_graphic_files.alarm_icons.alarm_lowpriority_16.gif");

            m_faultImage =
                Utilities_Assembly.getImageFromAssembly(Functions.Utilities.Utilities_Directory.SkinControlsDllPath,
                @"SkinControls.icon_graphic_files.alarm_icons.alarm_immediate_16.png");

            m_overrideHoverImage =
                Utilities_Assembly.getImageFromAssembly(Functions.Utilities.Utilities_Directory.SkinControlsDllPath,
                @"SkinControls.icon_graphic_files.override_icons.override_on_16.png");

            m_outofServiceHoverImage =
                Utilities_Assembly.getImageFromAssembly(Functions.Utilities.Utilities_Directory.SkinControlsDllPath,
                @"SkinControls.icon_graphic_files.override_icons.ind_generic_16_on.png");

            m_normalHoverImage =
                Utilities_Assembly.getImageFromAssembly(Functions.Utilities.Utilities_Directory.SkinControlsDllPath,
                @"SkinControls.icon_graphic_files.override_icons.ind_not_overridden_on_16.png");

            m_timedOverrideHoverImage =
                Utilities_Assembly.getImageFromAssembly(Functions.Utilities.Utilities_Directory.SkinControlsDllPath,
                @"SkinControls.icon_graphic_files.override_icons.ind_timedoverride_on_16.png");

            m_alarmHoverImage =
                Utilities_Assembly.getImageFromAssembly(Functions.Utilities.Utilities_Directory.SkinControlsDllPath,
                @"SkinControls.icon_graphic_files.alarm_icons.alarm_lowpriority_16_on.png");

            m_faultHoverImage =
                Utilities_Assembly.getImageFromAssembly(Functions.Utilities.Utilities_Directory.SkinControlsDllPath,
                @"SkinControls.icon_graphic_files.alarm_icons.alarm_immed_on_16.png");

            // Icon that GetOutofServiceImage returns for every control state other than
            // OutOfService.
            m_inServiceImage =
               Utilities_Assembly.getImageFromAssembly(Functions.Utilities.Utilities_Directory.SkinControlsDllPath,
               @"SkinControls.icon_graphic_files.override_icons.ind_generic_16_inactive.png");
        }

        #region COnstructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="a_pointDevice">Device owning the point</param>
        /// <param name="a_pointUri">Uri of the point</param>
        /// <param name="a_pointName">Name of the point</param>
        protected TPointBaseLight(
            TPointDevice a_pointDevice,
            string a_pointUri,
            string a_pointName)
        {
            // Order matters here. PointUri goes through its setter, so a missing trailing '/' is
            // added. The lock flags and status are then set, and only then is the initialised
            // point added to the device's collection.
            m_points = a_pointDevice.PointsLightImpl;
            this.PointUri = a_pointUri;
            m_name = a_pointName;
            m_reference = "None";
            this.OutOfService = false;
            m_factoryLocks = new Dictionary<TFactoryLocks, bool>();
            // The FactoryLocks getter sees the dictionary just created, so these four writes fill
            // it with every lock off. FactoryLock indexes all four keys, so each must be present.
            this.FactoryLocks[TFactoryLocks.FactoryLock] = false;
            this.FactoryLocks[TFactoryLocks.ForceableDisableLock] = false;
            this.FactoryLocks[TFactoryLocks.ConfigurationLock] = false;
            this.FactoryLocks[TFactoryLocks.ReferenceLock] = false;
            this.PointStatus = TPointStatus.Normal;
            a_pointDevice.PointsLightImpl.AddPoint(this);
        }

        /// <summary>
        /// Builds a point from a smart value read from the device. Each element (name, statusFlags,
        /// factoryLocks, reference) is applied only when present, so a missing one keeps its
        /// default: null name, Normal status, all locks off, no reference. The URI is stored as
        /// given, without the trailing-slash step of the PointUri setter. Unlike the other
        /// constructor, this one sets IsConfigured.
        /// </summary>
        internal TPointBaseLight(TPointDevice a_pointDevice, TSmartValue a_pointSV)
        {
            //Set the IPointsLight
            m_points = a_pointDevice.PointsLightImpl;
            
            //Set the uri
            m_uri = a_pointSV.RelativeURI;

            //Get the type of point
            TPointType pointType = TPointUtilities.GetPointTypeByUri(PointUri);

            //Set Name
            if (a_pointSV.Contains("name"))
            {
                // The name is stored as read, without the trimming that the Name setter applies.
                m_name = a_pointSV.ConstituantSmartValues["name"].GetValue().ToString();
            }

            //Set Point Status
            if (a_pointSV.Contains("statusFlags"))
            {
                // GetPointStatus also copies statusFlags.outOfService into m_outOfService, so the
                // out-of-service flag is loaded by this step too.
                TSmartValue statusData = a_pointSV.GetSmartValue("statusFlags");
                this.PointStatus = GetPointStatus(statusData);
            }

            //Set the factory lock status
            if (a_pointSV.Contains("factoryLocks"))
            {                
                TSmartValue factoryLock = a_pointSV.ConstituantSmartValues["factoryLocks"];
                if (factoryLock != null)
                {
                    // Looks up each TFactoryLocks name in lower case, e.g. ConfigurationLock as
                    // configurationlock, and parses it back to the enum ignoring case. The first
                    // FactoryLocks access creates the dictionary with all four locks false, so
                    // locks absent from the smart value stay off. A found value that is not a bool
                    // makes the cast throw InvalidCastException.
                    foreach (var item in Enum.GetNames(typeof(TFactoryLocks)))
                    {
                        var l_itemStr = item.ToLower();
                        if (factoryLock.ConstituantSmartValues.Contains(l_itemStr))
                        {
                            this.FactoryLocks[(TFactoryLocks)Enum.Parse(typeof(TFactoryLocks), item, true)] =
                                (bool)factoryLock.ConstituantSmartValues[l_itemStr].GetValue();
                        }
                    }
                }
            }

            //Sets the reference point for software and virtual points
            if (a_pointSV.Contains("reference"))
            {
                // Goes through the ReferenceUri setter, so the parent device's PreUpdateReference
                // and PostUpdateReference run before this point has been added to the collection.
                this.ReferenceUri = a_pointSV.ConstituantSmartValues["reference"].GetValue().ToString();
               
            }


            // Registration comes last, so the device receives a point whose name, status, locks
            // and reference are already filled in.
            m_points.AddPoint(this);
            this.IsConfigured = true;

        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the Parent Device from where the point belongs. 
        /// </summary>
        public IPointsLight PointsLight
        {
            get
            {
                return m_points;
            }
        }

        /// <summary>
        /// Gets/Sets the name of the point. 
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }

            set
            {
                // Trims surrounding whitespace. A null value throws NullReferenceException.
                m_name = value.Trim();
            }
        }

        public string PointUri
        {
            get
            {
                return m_uri;
            }

            // Appends a trailing '/' when missing, e.g. 'points/av/3' becomes 'points/av/3/'. A
            // null value throws NullReferenceException. The device element URIs in this class are
            // built from the stored form.
            set
            {
                m_uri = value;
                //Uri should end with '/'
                if (!m_uri.EndsWith("/"))
                {
                    m_uri = m_uri + "/";
                }
            }
        }

        /// <summary>
        /// Takes the last path segment as the index. For 'points/av/12/', trimming gives
        /// 'points/av/12', the text after the last '/' is '12', and the result is 12. With no '/',
        /// or with the only '/' as the first character, the result is 0. A non-numeric last segment
        /// makes Convert.ToInt32 throw FormatException.
        /// </summary>
        public int Index
        {
            get
            {
                string l_uri = PointUri.TrimEnd(new char[] { '/' });
                int l_indexOfLastSlash = l_uri.LastIndexOf('/');
                int l_index = 0;
                if (l_indexOfLastSlash > 0)
                {
                    l_index = Convert.ToInt32(l_uri.Substring(l_indexOfLastSlash + 1));
                }
                return l_index;
            }
        }

        public bool IsDeleted { get; set; }

        /// <summary>
        /// Gets/Sets the property value which indicates if all the point 
        /// information has been populated for user configured points.
        /// </summary>
        public bool IsConfigured { get;  internal set; }

        /// <summary>
        /// Gets the FactoryLock
        /// </summary>
        public Dictionary<TFactoryLocks, bool> FactoryLocks
        {
            // Lazily rebuilds the dictionary with all four lock kinds false when the field is
            // null, e.g. after the setter was given null. The setter keeps the caller's dictionary
            // itself, so later changes the caller makes to it show up here.
            get
            {
                if (m_factoryLocks == null)
                {
                    m_factoryLocks = new Dictionary<TFactoryLocks, bool>();
                    this.FactoryLocks[TFactoryLocks.FactoryLock] = false;
                    this.FactoryLocks[TFactoryLocks.ForceableDisableLock] = false;
                    this.FactoryLocks[TFactoryLocks.ConfigurationLock] = false;
                    this.FactoryLocks[TFactoryLocks.ReferenceLock] = false;
                }
                return m_factoryLocks;
            }
            set
            {
                m_factoryLocks = value;
            }
        }

        /// <summary>
        /// Returns the factory lock status
        /// </summary>
        public bool FactoryLock
        {
            get
            {
                // True when any of the four locks is set. If a dictionary assigned through the
                // setter lacks one of the four keys, indexing throws KeyNotFoundException.
                if (this.FactoryLocks[TFactoryLocks.FactoryLock] || this.FactoryLocks[TFactoryLocks.ForceableDisableLock] ||
                   this.FactoryLocks[TFactoryLocks.ConfigurationLock] || this.FactoryLocks[TFactoryLocks.ReferenceLock])
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the configuration lock status
        /// </summary>
        public bool ConfigurationLock
        {
            get
            {
                // Reflects only the ConfigurationLock entry, whereas FactoryLock also counts the
                // other three kinds.
                if (FactoryLocks[TFactoryLocks.ConfigurationLock])
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the lock image
        /// </summary>
        public Image FactoryLockAsImage
        {
            get
            {
                Image lockImage;
                // One lock icon stands for any set lock. A null result means there is no icon to
                // draw.
                if (this.FactoryLock)
                {
                    lockImage = m_lockedImage;
                }
                else
                {
                    lockImage = null;
                }
                return lockImage;
            }
        }

        /// <summary>
        /// Returns the point status image
        /// </summary>
        public virtual Image PointStatusAsImage
        {
            get
            {
                // Uses the full status icon mapping, including alarm, fault and lock icons, chosen
                // from ControlState.
                return GetOverrideImage(this.ControlState);
            }
        }

        /// <summary>
        /// Returns the override image
        /// </summary>
        public virtual Image OverrideImage
        {
            get
            {
                // Input point types get no override icon. For other types, only Override and
                // TimedOverride get their own icons, and every other state gets the normal icon.
                if (TPointUtilities.isInputType(this.PointType))
                {
                    return null;
                }
                return GetOverrideImageIcon(this.ControlState); 
            }
        }

        /// <summary>
        /// returns the alarm image
        /// </summary>
        public virtual Image AlarmImage
        {
            get
            {
                // Null unless the control state is Alarm, so a Fault state also yields null here.
                return GetAlarmImage(this.ControlState);
            }
        }

        /// <summary>
        /// returns the out of service image 
        /// </summary>
        public virtual Image OutOfServiceAsImage
        {
            get
            {
                // Gives the out-of-service icon when ControlState is OutOfService, otherwise the
                // inactive in-service icon.
                return GetOutofServiceImage(this.ControlState); 
            }
        }

        /// <summary>
        /// Returns the AWB point status image
        /// </summary>
        public virtual Image AWBPointStatusAsImage
        {
            get
            {
                // Same mapping as PointStatusAsImage, but driven by AWBControlState. A point that
                // is both faulted and out of service shows the fault icon here and the
                // out-of-service icon in PointStatusAsImage.
                return GetOverrideImage(this.AWBControlState);
            }
        }

        /// <summary>
        /// Gets the HoverImage
        /// </summary>
        public virtual Image HoverImage
        {
            get
            {
                // Hover variant of PointStatusAsImage, chosen from the same ControlState.
                return GetHoverImage(this.ControlState);
            }
        }

        /// <summary>
        /// Gets the AWB HoverImage
        /// </summary>
        public virtual Image AWBHoverImage
        {
            get
            {
                return GetHoverImage(this.AWBControlState);
            }
        }

        /// <summary>
        /// Determines the control state ( Normal /Override/ TimedOverride/ Alarm/ Fault/ LOCK)
        /// based on the point data.
        /// </summary>
        public virtual TPointControlState ControlState
        {
            get
            {
                // Priority is out of service first, then alarm, then fault, otherwise NoOverride.
                // GetPointStatus never yields Alarm while fault is set, so the alarm and fault
                // checks never compete, but out of service hides both. This base getter never
                // returns Override, TimedOverride or Lock.
                if (this.OutOfService)
                {
                    return TPointControlState.OutOfService;
                }
                else if (m_pointStatus == TPointStatus.Alarm)
                {
                    return TPointControlState.Alarm;
                }
                else if (m_pointStatus == TPointStatus.Fault)
                {
                    return TPointControlState.Fault;
                }

                return TPointControlState.NoOverride;
            }
        }

        /// <summary>
        /// Determines the control state ( Normal /Override/ TimedOverride/ Alarm/ Fault/ LOCK)
        /// based on the point data.
        /// </summary>
        public virtual TPointControlState AWBControlState
        {
            get
            {
                // The priority is reversed here: fault first, then alarm, then out of service. For
                // example, statusFlags with fault=true and outOfService=true gives Fault here but
                // OutOfService from ControlState.
                if (m_pointStatus == TPointStatus.Fault)
                {
                    return TPointControlState.Fault;
                }
                else if (m_pointStatus == TPointStatus.Alarm)
                {
                    return TPointControlState.Alarm;
                }

                else if (this.OutOfService)
                {
                    return TPointControlState.OutOfService;
                }
                return TPointControlState.NoOverride;
            }
        }

        /// <summary>
        /// Gets/Sets the property to determine the fault/alarm status of the point
        /// </summary>
        public TPointStatus PointStatus
        {
            get
            {
                return m_pointStatus;
            }

            set
            {
                // Plain assignment with no notification. The device methods in this class that
                // change the status call SwPointUpdated themselves afterwards.
                m_pointStatus = value;
            }
        }

        /// <summary>
        /// Returns the status of the point as a string
        /// </summary>
        public virtual string StatusAsString
        {
            get
            {
                // Either way, the text is the resource string keyed by the enum description of the
                // current PointStatus, whether or not the point is out of service.
                if (this.OutOfService)
                {
                    if (this.PointStatus == TPointStatus.Normal || this.PointStatus == TPointStatus.Fault || this.PointStatus == TPointStatus.Alarm)
                    {
                        return string.Format("{0}", TPointUtilities.GetResourceString(TEnumDescription.GetDescription(m_pointStatus)));
                    }
                }

                return TPointUtilities.GetResourceString(TEnumDescription.GetDescription(this.PointStatus));
            }
        }

        /// <summary>
        /// Gets/Sets the OutOfService status
        /// </summary>
        public bool OutOfService
        {
            get
            {
                return m_outOfService;
            }

            set
            {
                // Changes only the local flag. SetOutOfServiceOnDevice is the path that also
                // writes the device and the app configuration.
                m_outOfService = value;
            }
        }


        /// <summary>
        /// References name
        /// </summary>
        public string Reference
        {
            get
            {
                // Resolved on every read by the parent device's GetReferenceName from the raw
                // m_referenceUri and PointType. It uses the field, so the getter's trailing-slash
                // step does not apply.
                return this.PointsLight.ParentDevice.GetReferenceName(m_referenceUri, PointType);
            }
            set
            {
                m_reference = value;

            }

        }

        /// <summary>
        /// Gets/Sets the reference uri
        /// </summary>
        public string ReferenceUri
        {
            get
            {
                // Appends a trailing '/' on read and stores it back, except when the parent device
                // is an ISCDevice, whose reference URIs are left as they are. A null or empty URI
                // is returned unchanged.
                if (!string.IsNullOrEmpty(m_referenceUri) && !m_referenceUri.EndsWith("/") && !(this.PointsLight.ParentDevice is ISCDevice))
                    m_referenceUri = m_referenceUri + "/";

                return m_referenceUri;
            }

            set
            {
                // An unchanged value skips the device callbacks. Otherwise the device sees the
                // point before the change through PreUpdateReference, then the point URI with the
                // new reference through PostUpdateReference. The parent device must be an
                // IPointDevice, or the cast throws InvalidCastException.
                if (m_referenceUri == value)
                {
                    return;
                }
                var l_device = (IPointDevice)this.PointsLight.ParentDevice;
                l_device.PreUpdateReference(this);
                m_referenceUri = value;
                l_device.PostUpdateReference(this.PointUri, m_referenceUri);
            }
        }

        public IPointReferenceDetails PointReferenceDetails
        {
            get
            {
                return m_pointReferenceDetails;
            }
        }

        #endregion

        #region  Point Methods

        /// <summary>
        /// Returns the icon for Override/Normal 
        /// </summary>
        /// <param name="a_controlType"> Point's ControlType</param>
        internal static Image GetOverrideImage(TPointControlState a_controlType)
        {
            // Maps each TPointControlState to its status icon, Lock included. Any other value
            // falls back to the normal icon.
            Image icon;

            //Set the status image
            switch (a_controlType)
            {
                case TPointControlState.OutOfService:
                    icon = m_outofServiceImage;
                    break;
                case TPointControlState.NoOverride:
                    icon = m_normalImage;
                    break;
                case TPointControlState.Override:
                    icon = m_overrideImage;
                    break;
                case TPointControlState.TimedOverride:
                    icon = m_timedOverrideImage;
                    break;
                case TPointControlState.Alarm:
                    icon = m_alarmImage;
                    break;
                case TPointControlState.Fault:
                    icon = m_faultImage;
                    break;
                case TPointControlState.Lock:
                    icon = m_lockedImage;
                    break;
                default:
                    icon = m_normalImage;
                    break;
            }

            return icon;
        }

        /// <summary>
        /// Returns the hover image
        /// </summary>
        internal static Image GetHoverImage(TPointControlState a_controlType)
        {
            // Hover counterpart of GetOverrideImage. There is no lock hover icon, so Lock and any
            // unlisted state get the normal hover icon.
            Image hoverImage;

            //Set the status image
            switch (a_controlType)
            {
                case TPointControlState.OutOfService:
                    hoverImage = m_outofServiceHoverImage;
                    break;
                case TPointControlState.NoOverride:
                    hoverImage = m_normalHoverImage;
                    break;
                case TPointControlState.Override:
                    hoverImage = m_overrideHoverImage;
                    break;
                case TPointControlState.TimedOverride:
                    hoverImage = m_timedOverrideHoverImage;
                    break;
                case TPointControlState.Alarm:
                    hoverImage = m_alarmHoverImage;
                    break;
                case TPointControlState.Fault:
                    hoverImage = m_faultHoverImage;
                    break;
                default:
                    hoverImage = m_normalHoverImage;
                    break;
            }

            return hoverImage;
        }

        /// <summary>
        /// Returns the icon for the out of service
        /// </summary>
        /// <param name="a_controlType"> Point's ControlType</param>
        internal static Image GetOutofServiceImage(TPointControlState a_controlType)
        {
            Image icon;

            // Two-way choice: OutOfService gets the out-of-service icon, and every other state
            // gets the inactive in-service icon.
            if (a_controlType == TPointControlState.OutOfService)
            {
                icon = m_outofServiceImage;
            }
            else
            {
                icon = m_inServiceImage;
            }

            return icon;
        }

      
        /// <summary>
        /// Returns the override / timed override icon
        /// </summary>
        /// <param name="a_controlType"> Point's ControlType</param>
        internal static Image GetOverrideImageIcon(TPointControlState a_controlType)
        {
            // Only Override and TimedOverride have their own icons here. Alarm, Fault, Lock and
            // OutOfService all show the normal icon, unlike in GetOverrideImage.
            Image icon;

            //Set the status image
            switch (a_controlType)
            {
                case TPointControlState.Override:
                    icon = m_overrideImage;
                    break;
                case TPointControlState.TimedOverride:
                    icon = m_timedOverrideImage;
                    break;
                default:
                    icon = m_normalImage;
                    break;
            }

            return icon;
        }


        /// <summary>
        /// Returns the alarm icon only for Alarm, and null for every other state, Fault included.
        /// </summary>
        internal static Image GetAlarmImage(TPointControlState a_controlType)
        {
            Image icon;

            if (a_controlType == TPointControlState.Alarm)
            {
                icon = m_alarmImage;
            }
            else
            {
                icon = null;
            }

            return icon;
        }

        /// <summary>
        /// Set the point value on the remote device
        /// </summary>
        public TStatus SetValueOnDevice(object a_value)
        {
            // Writes only while the point is out of service and a value is given. Otherwise NotSet
            // is returned and nothing is sent.
            TStatus status = TStatus.NotSet;
            if (this.OutOfService == false || a_value == null)
            {
                return status;
            }

            // The parent device supplies the server address for both the write and the follow-up
            // read, and it must be an IPointDevice for the cast to succeed.
            var l_device=(IPointDevice)this.PointsLight.ParentDevice;
            string l_serverAddr = l_device.ConnectionInfo.Address;
            var appWrite = new AppObjectWrite();
            appWrite.ServerAddress = l_serverAddr;

            // The write targets the value element under the point URI.
            string l_valueUri = URI.Add(this.PointUri, "value");

            // The subclass overload puts a_value onto the request in its own form before the base
            // sends it.
            SetValueOnDevice(appWrite, l_valueUri, a_value);

            status = appWrite.Write(null, null);

            // The device is read back only after a successful write. A failed write returns its
            // own status and leaves local state untouched.
            if (status == TStatus.OK)
            {
                var appDevice = new AppObjectRead();
                appDevice.ServerAddress = l_serverAddr;
                

                // Reads statusFlags and value in one request, so the status and the value come
                // from the same read.
                appDevice.AddObject(URI.Add(this.PointUri, "statusFlags"));
                appDevice.AddObject(URI.Add(this.PointUri, "value"));
                status = appDevice.Read(null, null);
                if (status == TStatus.OK)
                {
                   

                    //Get the latest point status
                    TSmartValue statusData = appDevice.GetObjectSmartValue(URI.Add(this.PointUri, "statusFlags"));

                    //Get the latest point status
                    PointStatus = GetPointStatus(statusData);
                    
                    // The status, and through GetPointStatus the OutOfService flag, are updated
                    // before SwPointUpdated, so the device sees the new state. The method returns
                    // RefreshValue's status, so a successful write can still end as a failure.
                    l_device.SwPointUpdated(this.PointUri);

                    var valueData = appDevice.GetObjectSmartValue(URI.Add(this.PointUri, "value"));

                    status = RefreshValue(valueData);

                }
            }

            return status;
        }

        /// <summary>
        /// Subclass hook that adds a_value for a_uri to the write request. It is called by the
        /// public SetValueOnDevice before Write.
        /// </summary>
        protected abstract void SetValueOnDevice(AppObjectWrite a_appWrite, string a_uri, object a_value);

        /// <summary>
        /// Adds/Removes the point from out of service 
        /// </summary>
        /// <param name="a_outOfService"></param>
        /// <returns>TStatus</returns>
        public TStatus SetOutOfServiceOnDevice(bool a_outOfService, bool a_IsDelayRead)
        {
            // Returns RefreshValue's status only when both the write and the read-back succeed. A
            // locked point, a failed write, a failed read or an exception all give NotSet.
            TStatus status = TStatus.NotSet;

            try
            {
                //Update Out of service only if not locked.
                if (!this.FactoryLocks[TFactoryLocks.ForceableDisableLock])
                {
                    string uri = URI.Add(this.PointUri, "outOfService");
                    var appWrite = new AppObjectWrite();
                    appWrite.ServerAddress = ((IPointDevice)this.PointsLight.ParentDevice).ConnectionInfo.Address;
                    appWrite.AddObject(uri, a_outOfService);

                    // Taking a point out of service also writes reliability as NoFaultDetected.
                    // Bringing it back into service writes only the outOfService flag.
                    if (a_outOfService)
                    {
                        string reliability = URI.Add(this.PointUri, "reliability");
                        appWrite.AddObject(reliability, (int)TReliability.NoFaultDetected);
                    }

                    status = appWrite.Write(null, null);
                    if (status == TStatus.OK)
                    {
                        // The local flag and the app configuration change as soon as the write
                        // succeeds, before the read-back, so they stay changed even if the read
                        // then fails.
                        this.OutOfService = a_outOfService;
                        this.UpdateOutOfServiceForAppPointConfig(this.OutOfService);
                        // When requested, blocks the calling thread for four seconds before the
                        // read-back.
                        if (a_IsDelayRead)
                            Thread.Sleep(TimeSpan.FromSeconds(4));
                        var appDevice = new AppObjectRead();
                        appDevice.ServerAddress = ((IPointDevice)this.PointsLight.ParentDevice).ConnectionInfo.Address;

                        appDevice.AddObject(URI.Add(this.PointUri, "statusFlags"));
                        appDevice.AddObject(URI.Add(this.PointUri, "value"));
                        status = appDevice.Read(null, null);
                        if (status == TStatus.OK)
                        {
                            //Get the latest point status
                            TSmartValue statusData = appDevice.GetObjectSmartValue(URI.Add(this.PointUri, "statusFlags"));

                            //Get the latest point status
                            this.PointStatus = this.GetPointStatus(statusData);

                            //Update the point list.
                            var l_device=((IPointDevice)this.PointsLight.ParentDevice);
                            // GetPointStatus has just overwritten m_outOfService with the flag the
                            // device reported, so that value wins over a_outOfService. The device
                            // is told of the update before the value is refreshed.
                            l_device.SwPointUpdated(this.PointUri);
                            TSmartValue pointDataSV_value = appDevice.GetObjectSmartValue(URI.Add(this.PointUri, "value"));

                            //Refresh Value
                            return this.RefreshValue(pointDataSV_value);

                        }
                    }
                }
                else
                {
                    MessageBox.Show(TPointUtilities.GetResourceString("s100061"), TPointUtilities.GetResourceString("s100062"));
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a parent device that is not an IPointDevice, is logged to
                // file and becomes NotSet.
                TPointUtilities.Log.writeLog(string.Format("TPointBase.SetOutOfServiceOnDevice: - {0}", e.Message),LogType.FILE);
                return TStatus.NotSet;
            }

            return TStatus.NotSet;
        }

        /// <summary>
        /// Mirrors an out-of-service change into the parent device's stored app configuration for
        /// this point. It sets the outOfService element, reliability when going out of service, and
        /// statusFlags.outOfService, each only where present, then saves the result with
        /// UpdateDataForSoftwarePt. Returns NotSet when the point has no configuration, or on any
        /// exception, which is logged.
        /// </summary>
        private TStatus UpdateOutOfServiceForAppPointConfig(bool a_outOfService)
        {
            try
            {
                var l_appPointConfig = this.PointsLight.ParentDevice.AppConfig.GetDataForPt(PointUri);
                if (l_appPointConfig != null)
                {
                    if (l_appPointConfig.Contains("outOfService"))
                    {
                        l_appPointConfig.ConstituantSmartValues["outOfService"].SetValue(a_outOfService);
                    }
                    if (a_outOfService && l_appPointConfig.Contains("reliability"))
                    {
                        l_appPointConfig.ConstituantSmartValues["reliability"].SetValue((int)TReliability.NoFaultDetected);
                    }
                    if (l_appPointConfig.Contains("statusFlags") &&
                        l_appPointConfig.ConstituantSmartValues["statusFlags"].Contains("outOfService"))
                    {
                        l_appPointConfig.ConstituantSmartValues["statusFlags"].ConstituantSmartValues["outOfService"].SetValue(a_outOfService);
                    }
                    this.PointsLight.ParentDevice.AppConfig.UpdateDataForSoftwarePt(this.PointUri, l_appPointConfig);
                    return TStatus.OK;
                }
                else
                    return TStatus.NotSet;
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TPointBaseLight.UpdateOutOfServiceForAppPointConfig: - {0}", ex.Message),LogType.FILE);
                return TStatus.NotSet;
            }
        }

        /// <summary>
        /// Gets the Point Status for this point.
        /// </summary>
        internal void GetPointStatus(string a_pointUri)
        {
            // Reads the statusFlags element under a_pointUri with a single device read and stores
            // the derived status. Through GetPointStatus this also updates OutOfService.
            string uri = String.Format("{0}/{1}", a_pointUri, "statusFlags");
            TSmartValue point = ((IPointDevice)this.PointsLight.ParentDevice).ReadSingleURI(uri);
            this.PointStatus = GetPointStatus(point); 
        }

        /// <summary>
        /// Gets the Point Status for this point.
        /// </summary>
        public TPointStatus GetPointStatus(TSmartValue a_pointData)
        {
            // Fault wins over alarm: fault=true with inAlarm=true gives Fault, fault=false with
            // inAlarm=true gives Alarm, and neither gives Normal. Missing elements count as false.
            // a_pointData must not be null, and each element present must hold a bool, or the cast
            // throws.
            TPointStatus status = TPointStatus.Normal;

            TSmartValue l_statusData = a_pointData;
            if (l_statusData.ConstituantSmartValues.Contains("fault"))
            {
                if ((bool)l_statusData.ConstituantSmartValues["fault"].GetValue())
                {
                    status = TPointStatus.Fault;
                }
            }
            
            if ((status != TPointStatus.Fault) && l_statusData.ConstituantSmartValues.Contains("inAlarm"))
            {
                if ((bool)l_statusData.ConstituantSmartValues["inAlarm"].GetValue())
                {
                    status = TPointStatus.Alarm;
                }
            }

            // Side effect: an outOfService element, when present, is written straight to
            // m_outOfService, so even callers that only want the status change OutOfService.
            if (l_statusData.ConstituantSmartValues.Contains("outOfService"))
            {
                this.m_outOfService = (bool)l_statusData.ConstituantSmartValues["outOfService"].GetValue();
            }

            return status;

        }

        /// <summary>
        /// Loads status information that is beyond the default elements.
        /// Subclasses can implement their own implementation.
        /// </summary>
        public virtual TStatus LoadAdditionalStatusInfo()
        {
           // The base has nothing extra to load and reports success.
           return TStatus.OK;
        }

        /// <summary>
        /// Hooks of LoadAdditionalStatusInfo: the URIs to read, then what was read. The base adds none.
        /// </summary>
        protected virtual TStatus LoadAdditionalStatusInfo_Before(ref System.Collections.ArrayList a_dataUri)
        {
            return TStatus.OK;
        }

        /// <summary>
        /// The base receives the read results and leaves them unchanged.
        /// </summary>
        protected virtual TStatus LoadAdditionalStatusInfo_After(ref System.Collections.ArrayList a_dataUriList, ref TSmartData a_dataSV)
        {
            return TStatus.OK;
        }
        
        /// <summary>
        /// Sets the points FactoryLock on IDevice.
        /// </summary>
        public TStatus SetFactoryLocks(Dictionary<TFactoryLocks, bool> a_factoryLockStatus)
        {
            // Copies each requested lock into the lower-case element of the point's factoryLocks
            // configuration, e.g. ReferenceLock into referencelock, skipping names the
            // configuration lacks. It then writes that whole factoryLocks element to the device
            // and saves the configuration.
            TStatus l_status = TStatus.NotSet;
            try
            {
                string l_uri = String.Format("{0}/{1}", this.PointUri, "factoryLocks");
                // If the point has no app configuration, reading its factoryLocks element throws;
                // the catch logs this and NotSet is returned.
                var l_appPointConfig = this.PointsLight.ParentDevice.AppConfig.GetDataForPt(PointUri);
                
                //Change the setting in AppPoingConfig
                var l_factoryLockSV = l_appPointConfig.ConstituantSmartValues["factoryLocks"];
                if (l_factoryLockSV != null)
                {
                    foreach (var facLock in a_factoryLockStatus)
                    {
                        var l_facLock = facLock.Key.ToString().ToLower();
                        if (l_factoryLockSV.ConstituantSmartValues.Contains(l_facLock))
                        {
                            l_factoryLockSV.GetSmartValue(l_facLock).SetValue(facLock.Value);
                        }
                    }
                }
                // The configuration is saved and FactoryLocks is replaced whatever status the
                // write returns; only an exception skips these steps. The caller's dictionary
                // becomes the point's own, so any lock kind it lacks will make FactoryLock throw
                // KeyNotFoundException.
                var appWrite = new AppObjectWrite();
                appWrite.ServerAddress = ((IPointDevice)this.PointsLight.ParentDevice).ConnectionInfo.Address; 
                appWrite.AddObject(l_uri, l_factoryLockSV);
                l_status = appWrite.Write(null, null);
                this.PointsLight.ParentDevice.AppConfig.UpdateDataForSoftwarePt(this.PointUri, l_appPointConfig);
              
                FactoryLocks = a_factoryLockStatus;
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TPointBase.SetFactoryLocks: - {0}", ex.Message),LogType.FILE);
            }
            return l_status;
        }
        
        /// <summary>
        /// Create a new IPoint reference details type for AWB when point reference is selected as "New Point".
        /// </summary>
        public void CreateNewReferencePoint(string deviceId, string instance, string pointId, string pointType)
        {
            // Replaces any earlier details. PointReferenceDetails returns this object from then
            // on.
            m_pointReferenceDetails = new TPointReferenceDetails(deviceId, instance, pointId, pointType);
        }

        #endregion

        #region IEquatable<IPointBase> Members

        /// <summary>
        /// Determines whether the two IPointBaseLight points are equal
        /// </summary>
        /// <param name="obj">IPointBaseLight to compare to the current object</param>
        /// <returns>true iff point URIs are the same</returns>
        public override bool Equals(object obj)
        {
            // Only other TPointBaseLight instances can be equal; anything else, including null,
            // gives false. Equality is by PointUri alone, so two instances for 'points/av/3/' are
            // equal even if their names or statuses differ.
            var objAsPoint = obj as TPointBaseLight;
            if (objAsPoint == null)
                return false;
            else
                return Equals(objAsPoint);
        }

        public bool Equals(IPointBaseLight a_point)
        {
            // Compares URIs with ordinal string equality, so 'points/av/3' and 'points/av/3/' are
            // different points. A null a_point throws NullReferenceException.
            if (PointUri == a_point.PointUri)
                return true;

            return false;
        }

        /// <summary>
        /// Matches this point against a raw URI string under the same ordinal rule.
        /// </summary>
        internal bool Equals(string a_pointUri)
        {
            return PointUri == a_pointUri;
        }

        /// <summary>
        /// Returns the hash code uniquely identifying the instance.
        /// Since point URI is unique for each point, uses it as the hash code.
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes the URI so hashing agrees with Equals. A null or empty URI throws
            // ArgumentException, so a point needs its URI before it goes into a hash-based
            // collection.
            var hashSource = PointUri;
            if (hashSource == null || hashSource.Length == 0)
                throw new ArgumentException("Point Uri cannot be null");

            return PointUri.GetHashCode();
        }

        #endregion

        #region IPointBaseLight Abstract

       
        public abstract string Value { get; }

        /// <summary>
        /// Subclass updates its value from a value smart value read from the device. Its status
        /// becomes the result of both SetValueOnDevice and SetOutOfServiceOnDevice.
        /// </summary>
        protected abstract TStatus RefreshValue(TSmartValue a_pointSV);

        /// <summary>
        /// Drives the input-type check in OverrideImage and the parent device's reference-name
        /// lookup in Reference.
        /// </summary>
        public abstract TPointType PointType { get; }

        public abstract TPointMajorType MajorType { get; }

        public abstract TPointMinorType MinorType { get; }
        #endregion

    }
}
