using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using OPSupport;
using TObjectModel.TObjectMgr;
using OPSupport.App;
using System.Reflection;
using TOPBase;
using System.Text.RegularExpressions;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// this class is the base class for all point classes
    /// </summary>
    internal abstract class TPointBase : IPointBase, IEquatable<IPointBase>
    {
        /// <summary>
        /// This is set only by the device-bound constructors. An instance made with the
        /// parameterless constructor has no points collection, no validators and a null broken-rule
        /// list.
        /// </summary>
        private readonly TPoints m_points;

        private TPointAlarmingInfo m_alarmingInfo;

        /// <summary>
        /// URI of this point
        /// </summary>
        private string m_uri;

        /// <summary>
        /// Empty and "0" both mean no program.
        /// </summary>
        private string m_tgpProgram;

        private bool m_modified;

        /// <summary>
        /// delegate: vlaidation handler for checking any objects that should be done before Saving or deleting point.
        /// </summary>
        /// <param name="e">object cotaining error description</param>
        /// <returns>true if no error occured</returns>
        internal delegate bool ValidationHandlerDelegate(ValidationEventArgs e);

        /// <summary>
        /// brokenRuleList
        /// dictionary containing list of Errors for the object this class represents
        /// </summary>
        protected Dictionary<object, string[]> brokenRuleList;

        /// <summary>
        /// Abstract Function to check if the out of service Value is allowed for the point.
        /// </summary>
        /// <param name="a_svValue">object cotaining Out of Service value</param>
        /// <returns>true if No Error Occured</returns>
        protected abstract bool RefreshOutOfServiceValue(TSmartValue a_svValue);

        /// <summary>
        /// Holds all the validation rules that should be applied before point is Saved/Deleted
        /// </summary>
        protected virtual event ValidationHandlerDelegate validate;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TPointBase"/> class.
        /// </summary>
        internal TPointBase()
        {
        }

        /// <summary>
        /// Initializes a new point with default configuration at the given URI.
        /// </summary>
        /// <param name="a_device">The parent device.</param>
        /// <param name="a_relativeURI">The relative URI of the point.</param>
        internal TPointBase(TPointDevice a_device, string a_relativeURI)
        {
            // Subscribed in this order in both device-bound constructors, so the validators run as
            // name, calibration, update interval, collection frequency.
            validate += new ValidationHandlerDelegate(IsValidName);
            validate += new ValidationHandlerDelegate(IsValidCalibrationFactor);
            validate += new ValidationHandlerDelegate(IsValidUpdateInterval);
            validate += new ValidationHandlerDelegate(IsValidCollectionFrequency);
            brokenRuleList = new Dictionary<object, string[]>();

            // PointUri always ends with "/" because equality and hashing compare it exactly, and
            // lookups build keys with a trailing slash.
            m_uri = a_relativeURI;
            if (!m_uri.EndsWith("/"))
            {
                m_uri += "/";
            }

            // This must be set before ParentDevice is used, since ParentDevice is reached through
            // Points.
            m_points = a_device.PointsImpl;
            // Ten seconds lies inside both update-interval ranges checked by
            // IsValidUpdateInterval.
            UpdateInterval = new TimeSpan(0, 0, 10);
            m_tgpProgram = string.Empty;
            Offset = 0f;
            AlarmingInfoImpl = new TPointAlarmingInfo();

            // Registration comes last, once the URI that identifies the point for Equals and
            // GetHashCode is set.
            ParentDevice.Points.AddPoint(this);
            ParentDevice.SwPointAdded(PointUri);
        }

        /// <summary>
        /// Initializes a new point from its configuration smart value.
        /// </summary>
        /// <param name="a_device">The parent device.</param>
        /// <param name="a_pointSV">The point SV.</param>
        internal TPointBase(TPointDevice a_device, TSmartValue a_pointSV)
        {
            validate += new ValidationHandlerDelegate(IsValidName);
            validate += new ValidationHandlerDelegate(IsValidCalibrationFactor);
            validate += new ValidationHandlerDelegate(IsValidUpdateInterval);
            validate += new ValidationHandlerDelegate(IsValidCollectionFrequency);
            brokenRuleList = new Dictionary<object, string[]>();

            m_points = a_device.PointsImpl;
            m_uri = a_pointSV.RelativeURI;
            if (!m_uri.EndsWith("/"))
            {
                m_uri += "/";
            }

            // Loaded before registration. Alarm settings are always replaced from the SV.
            LoadConfigInformation(a_pointSV);

            ParentDevice.Points.AddPoint(this);
            ParentDevice.SwPointAdded(PointUri);
        }

        #endregion

        #region IPointBase Member

        /// <summary>
        /// if True, point is marked as reverting back
        /// </summary>
        private bool m_isRevert;

        /// <summary>
        /// Gets or sets the broken rule list.
        /// </summary>
        /// <value>The broken rule list.</value>
        public Dictionary<object, string[]> BrokenRuleList
        {
            // Validators use this list without a null check. A null list makes a failing validator
            // throw, which Validate turns into RuleBroken.
            get { return brokenRuleList; }
            set { brokenRuleList = value; }
        }

        /// <summary>
        /// Gets the point base light.
        /// </summary>
        /// <value>The point base light.</value>
        public IPointBaseLight PointBaseLight
        {
            // Looked up by the current PointUri on every access, so it reflects whichever light is
            // stored under that URI now.
            get { return ParentDeviceImpl.PointsLightImpl.GetPointImpl(PointUri); }
        }

        /// <summary>
        /// Gets the point status info.
        /// </summary>
        /// <value>The point status info.</value>
        public IPointBaseLight PointStatusInfo
        {
            get { return PointBaseLight; }
        }

        /// <summary>
        /// Gets the data log.
        /// </summary>
        /// <value>The data log.</value>
        public IDataLog DataLog
        {
            get
            {
                IDataLog lLog;
                // The index is used only when one is set and the device has logs. Otherwise the
                // log is found by its source URI: "/evox/point/ai/3/" becomes "/point/ai/3/"
                // before URI.Add combines it with "value".
                if (AssociatedDataLogIndex > 0 && ParentDevice.Datalogs.DataLogs.Count > 0)
                {
                    lLog = ParentDevice.Datalogs.GetDataLog(AssociatedDataLogIndex);
                }
                else
                {
                    // if there is no log index, search datalog using point uri.
                    lLog = ((TDataLogs)ParentDevice.Datalogs).GetDataLog(URI.Add(PointUri.Replace("/evox/", "/"), "value"));
                }

                if (lLog == null)
                {
                    // A failed lookup never yields null here: a new log is created and its index
                    // stored. Callers test AssociatedDataLogIndex > 0 before reading DataLog, so
                    // that a simple check does not create a log.
                    lLog = ParentDevice.Datalogs.CreateDatalog();
                }

                // This also stores an index that was found by URI. A point with index 0 can become
                // linked to an existing log just by reading this property.
                AssociatedDataLogIndex = lLog.LogIndex;
                return lLog;
            }
        }

        /// <summary>
        /// Gets or sets the index of the associated DataLog.
        /// </summary>
        /// <value>The index of the data log.</value>
        public int AssociatedDataLogIndex { get; set; }

        /// <summary>
        /// Gets or sets the URI of this point
        /// </summary>
        /// <value>URI of this point</value>
        public string PointUri
        {
            get
            {
                return m_uri;
            }
            set
            {

                //check if the give index is valid for the given pointtype or not
                IndexValidationEventArgs lIndexValidationEventArgs = new IndexValidationEventArgs(value);
                // A rejected index leaves the URI unchanged and throws nothing. Only a
                // BrokenRuleList entry records the rejection.
                if (HasValidSpecificIndex(lIndexValidationEventArgs))
                {
                    // The order matters here. PointBaseLight is looked up by the current m_uri, so
                    // the light's URI must change before m_uri. Otherwise the lookup would search
                    // under the new URI.
                    PointBaseLight.PointUri = value;
                    m_uri = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is modified.
        /// </summary>
        /// <value>True if the point is modified</value>
        public bool IsModified
        {
            get
            {
                // The index test comes first so that reading this does not create a datalog. A
                // modified log sets m_modified, and the getter never clears it again; only the
                // setter does.
                if (AssociatedDataLogIndex > 0)
                {
                    if (DataLog != null && DataLog.IsModified)
                    {
                        m_modified = true;
                    }
                }
                return m_modified;
            }
            set { m_modified = value; }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is new.
        /// </summary>
        /// <value><c>true</c> if this instance is new; otherwise, <c>false</c>.</value>
        public bool IsNew { get; set; }

        /// <summary>
        /// Gets a value indicating whether [enable specific index].
        /// </summary>
        /// <value>
        /// <c>true</c> if [enable specific index]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableSpecificIndex
        {
            get
            {
                // Reading IsModified may set m_modified from the datalog. The index is therefore
                // editable only on a new point with no edits to it or its log.
                return (IsModified == false && IsNew);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is deleted.
        /// </summary>
        /// <value><c>true</c> if this instance is deleted; otherwise, <c>false</c>.</value>
        public bool IsDeleted
        {
            get
            {
                return PointBaseLight.IsDeleted;
            }
        }

        /// <summary>
        /// Gets or sets the UPDATE interval for this point in DEVICE
        /// </summary>
        /// <value>The update interval.</value>
        public TimeSpan UpdateInterval { get; set; }

        /// <summary>
        /// Gets or sets the index of the TGP program associated with this point.
        /// </summary>
        /// <value>The index of the TGP program.</value>
        public string TgpProgramIndex
        {
            get
            {
                // A stored "0" and an empty string both mean no program. "0" is rewritten to empty
                // on read, so Save writes an empty string for it.
                if (m_tgpProgram == "0")
                {
                    m_tgpProgram = string.Empty;
                }
                return m_tgpProgram;
            }
            set { m_tgpProgram = value; }
        }

        /// <summary>
        /// Gets or sets the offset/callibration factor for this point in DEVICE
        /// </summary>
        /// <value>The offset.</value>
        public float Offset { get; set; }

        internal TPoints PointsImpl
        {
            get { return m_points; }
        }

        /// <summary>
        /// Gets the Points object to which is object is attached
        /// </summary>
        /// <value>parent Points object</value>
        public IPoints Points
        {
            get { return m_points; }
        }

        /// <summary>
        /// Gets or sets the alarming info.
        /// </summary>
        /// <value>The alarming info.</value>
        public IPointAlarmingInfo AlarmingInfo
        {
            get { return AlarmingInfoImpl; }
            // Throws InvalidCastException for any implementation other than TPointAlarmingInfo;
            // null is stored as is.
            set { m_alarmingInfo = (TPointAlarmingInfo)value; }
        }

        internal TPointAlarmingInfo AlarmingInfoImpl
        {
            get { return m_alarmingInfo; }
            set { m_alarmingInfo = value; }
        }

        /// <summary>
        /// Loads the data log.
        /// </summary>
        public void LoadDataLog()
        {
            // Let subclass override and implement (if appropriate)
        }

        internal TPointDevice ParentDeviceImpl
        {
            get { return PointsImpl.ParentdeviceImpl; }
        }

        /// <summary>
        /// Gets the device to which is object is attached
        /// </summary>
        /// <value>parent device</value>
        public IPointDevice ParentDevice
        {
            get { return Points.Parentdevice; }
        }

        /// <summary>
        /// Gets or sets the reliability specified in Evox.
        /// </summary>
        /// <value>The reliability.</value>
        public int Reliability { get; set; }


        #endregion 

        #region Object comparision

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"></see> to compare with the current <see cref="T:System.Object"></see>.</param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Points are equal when their PointUri strings match ordinally and case-sensitively.
            // IsSamePoint is the looser comparison that ignores prefix and leading zeros.
            return obj is IPointBase && Equals(obj as IPointBase);
        }

        /// <summary>
        /// Determines whether the specified point has the same URI as this point.
        /// </summary>
        /// <param name="a_point">The point to compare with.</param>
        /// <returns><c>true</c> if both points have the same URI; otherwise, <c>false</c>.</returns>
        public bool Equals(IPointBase a_point)
        {
            // a_point must not be null, since its PointUri is dereferenced.
            return PointUri.Equals(a_point.PointUri);
        }

        /// <summary>
        /// Determines whether the specified URI is the URI of this point.
        /// </summary>
        /// <param name="a_pointUri">The a_point URI.</param>
        /// <returns></returns>
        internal bool Equals(string a_pointUri)
        {
            return PointUri.Equals(a_pointUri);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"></see>.
        /// </returns>
        public override int GetHashCode()
        {
            // Throws for an empty URI. The device-bound constructors always leave at least "/",
            // but the parameterless one leaves it null. Because the hash follows PointUri, a point
            // used as a key must not change its URI while stored.
            if (string.IsNullOrEmpty(PointUri))
            {
                throw new ArgumentException("Point Uri cannot be null");
            }

            return PointUri.GetHashCode();
        }
        #endregion

        #region State Text Maintenance
        /// <summary>
        /// Sets, if the point needs state texts.
        /// </summary>
        public virtual void SetHasRegisteredStateText()
        {
            // The index test comes first so that reading DataLog does not create a log.
            if (AssociatedDataLogIndex > 0 && DataLog != null)
            {
                IDataLogs _dataLogs = ((TDataLogs)ParentDevice.Datalogs);
                if (DataLog.HasRegisteredStateText != _dataLogs.GetRegisteredStateText(DataLog.LogIndex))
                {
                    ((TDataLog)DataLog).HasRegisteredStateText = _dataLogs.GetRegisteredStateText(DataLog.LogIndex);
                }
            }
        }
        #endregion

        #region Static Defintion

        /// <summary>
        /// Only the first match counts. The type must be lowercase a, b or m followed by i, o or v.
        /// An index too large for Int32 makes Convert.ToInt32 throw OverflowException.
        /// </summary>
        private static readonly Regex m_regExPointUri = new Regex("point/(?<PointType>(?<MajorPointType>[abm])(?<PointSubType>[iov]))/(?<PointIndex>[\\d]+)", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private static bool IsSamePoint(string a_uri1, string a_uri2)
        {
            var lRetVal = false;

            // An exact match, including two nulls, is the same point. Otherwise both URIs must
            // match the pattern; the type is compared exactly and the index numerically. So
            // "/point/ai/007" and "/evox/point/ai/7/" are the same point.
            if (string.Compare(a_uri1, a_uri2, StringComparison.Ordinal) == 0)
            {
                lRetVal = true;
            }
            else if (!String.IsNullOrEmpty(a_uri1) && !String.IsNullOrEmpty(a_uri2))
            {
                var lCaptures = m_regExPointUri.Matches(a_uri1);
                var lCaptures2 = m_regExPointUri.Matches(a_uri2);
                if (lCaptures.Count > 0 && lCaptures2.Count > 0)
                {
                    Match lMatch1 = lCaptures[0], lMatch2 = lCaptures2[0];

                    lRetVal = (string.Compare(lMatch1.Result("${PointType}"), lMatch2.Result("${PointType}"), StringComparison.Ordinal) == 0 &&
                              Convert.ToInt32(lMatch1.Result("${PointIndex}")) == Convert.ToInt32(lMatch2.Result("${PointIndex}")));
                }
            }

            return lRetVal;
        }
        #endregion

        #region Validation

        /// <summary>
        /// this function executes all the rules defined
        /// </summary>
        /// <returns>TStatus.Ok if succeeded otherwise TStatus.RuleBroken</returns>
        /// <remarks>Precondition: none
        /// Effect: fires all the delegates defined for this. error information is stored in  <c>brokenRuleList</c>.
        ///     </remarks>
        public virtual TStatus Validate()
        {
            // Any exception from a validator is logged and reported as RuleBroken without adding a
            // BrokenRuleList entry. This includes a failed device query made by the duplicate-name
            // check.
            try
            {
                var lResult = TStatus.Ok;
                if (validate != null)
                {
                    // Invoking the multicast delegate runs every validator in subscription order
                    // but yields only the last one's return value. A failure in an earlier
                    // validator therefore shows up here only through BrokenRuleList.
                    if (validate(new ValidationEventArgs()))
                    {
                        lResult = TStatus.Ok;
                    }
                    else
                    {
                        lResult = TStatus.Failed;
                    }
                }

                //if any warnings or error occured during validation return rule broken
                if (BrokenRuleList != null && BrokenRuleList.Count > 0)
                {
                    // RuleBroken overrides Failed. Every validator here adds an entry before it
                    // returns false, and nothing here clears the list. Entries from earlier runs,
                    // or from a rejected PointUri assignment, keep this returning RuleBroken until
                    // the caller clears or replaces the list.
                    lResult = TStatus.RuleBroken;
                }

                return lResult;
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog("TPointBase.Validate: - " + ex.Message, Functions.Utilities.LogType.Error);
                return TStatus.RuleBroken;
            }
        }

        #region Validation related methods/delegates

        /// <summary>
        /// Function checks for Duplicate point names
        /// </summary>
        /// <param name="a_name">Point Name</param>
        /// <returns>true if Point name already exists on controller</returns>
        public bool IsValidName(string a_name)
        {
            // Counts live points of the same type, other than this one, whose names match
            // case-insensitively under the current culture. Both branches below accept only a
            // count of zero, so IsNew does not change the result.
            var lIndex = 0;

            foreach (TPointBaseLight lPointLight in PointBaseLight.PointsLight.GetPointList(PointStatusInfo.PointType))
            {
                if ((lPointLight != PointStatusInfo) && (lPointLight.Name.ToLower() == a_name.ToLower()) && (lPointLight.IsDeleted == false))
                    lIndex++;
            }
            if (IsNew)
            {
                if (lIndex == 0)
                    return true;
            }
            else
            {
                if (lIndex < 1)
                    return true;
            }

            return false;
        }


        /// <summary>
        /// this function is a delegate which will be called to check for correct Point Name
        /// </summary>
        /// <param name="e">class containing information about validation</param>
        /// <returns>true if no error occurs</returns>
        /// <remarks>Precondition: none
        /// Effect: This will search on the SW Device if there is any other point with same name, data log with same name, 
        /// hw point with same name, screen defintion with same name, etc, if found then return ruleBroke
        /// so that validation does not fail
        ///     </remarks>
        /// <returns></returns>
        private bool IsValidName(ValidationEventArgs e)
        {
            // Each failing check overwrites e.ErrorDescription, so one entry per call holds only
            // the last failure. The checks run empty, length, duplicate, leading whitespace, so a
            // leading space outranks a duplicate name. A null name throws at the StartsWith checks
            // at the latest.
            bool lIsValid = true;

            //check for empty PointName
            if (string.Equals(PointStatusInfo.Name, String.Empty, StringComparison.Ordinal))
            {
                e.ErrorDescription = "Point Name should not be an empty value";
                lIsValid = false;
            }

            //chek if the length of the Point Name exceeds the 60
            if (Functions.Utilities.Utilities_String.GetByteCount(PointStatusInfo.Name) > 60)
            {
                e.ErrorDescription =
                    "Point name has exceeded the maximum length of characters. Please revise the name before saving this point.";
                lIsValid = false;
            }
            //check if the PointName already exists
            if (IsDuplicatePointName(PointStatusInfo.Name))
            {
                e.ErrorDescription = "There is already an object exist on controller with name \"" + PointStatusInfo.Name + "\".";
                lIsValid = false;
            }
            else if (lIsValid && AssociatedDataLogIndex > 0 && (DataLog != null))
            {
                // This is reached only when no earlier check failed and the name is not a
                // duplicate. The index is tested before DataLog so that no log gets created.
                if (DataLog.IsDuplicateLogName(DataLog.DataLogName))
                {
                    e.ErrorDescription = "There is already an datalog in controller with name \"" + DataLog.DataLogName + "\".";
                    lIsValid = false;
                }
            }
            //checks that PointName can not have a space in the beginning
            if (PointStatusInfo.Name.StartsWith(" ") || PointStatusInfo.Name.StartsWith("\n") ||
                PointStatusInfo.Name.StartsWith("\t") || PointStatusInfo.Name.StartsWith("\r"))
            {
                e.ErrorDescription = "The Point Name should not start with a space or other unprintable character";
                lIsValid = false;
            }

            if (!lIsValid)
            {
                // Entries are keyed by this point, whose hash is its PointUri. If the URI changed
                // after an entry was added, ContainsKey misses it and Add creates a second entry
                // for the same point. Otherwise the message is appended, e.g. ["a"] becomes ["a",
                // "b"].
                if (BrokenRuleList.ContainsKey(this))
                {
                    var _lStringArr = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(_lStringArr, 0);
                    _lStringArr[_lStringArr.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = _lStringArr;
                }
                else
                    brokenRuleList.Add(this, new[] { e.ErrorDescription });
                return false;
            }

            e.ErrorDescription = "No Error !";
            return lIsValid;
        }

        /// <summary>
        /// Determines whether [is valid specific index] [the specified e].
        /// </summary>
        /// <param name="e">The <see cref="Melremex.TTU.Data.IndexValidationEventArgs"/> instance containing the event data.</param>
        /// <returns>
        /// 	<c>true</c> if [is valid specific index] [the specified e]; otherwise, <c>false</c>.
        /// </returns>
        private bool HasValidSpecificIndex(IndexValidationEventArgs e)
        {
            // Only the nine point types with a short name are checked. Any other type accepts
            // every index.
            var lIsShortNameForPt = GetShortNameForPointType();
            var lIsValid = true;
            if (!String.IsNullOrEmpty(lIsShortNameForPt))
            {
                // MAX_POINTSLIST is keyed by the type's base URI, e.g. "/evox/point/ai/", the same
                // string UriPointBase builds.
                var lMaxIndex = (int)ParentDevice.Points.AppConfig.MAX_POINTSLIST[("/evox/point/"
                    + lIsShortNameForPt + "/")];
                if (e.Index > lMaxIndex)
                {
                    e.ErrorDescription = "Specified Index is greater than the maximum limit";
                    lIsValid= false;
                }

                // Indexes start at 1; zero and negatives are rejected.
                if (e.Index <= 0)
                {
                    e.ErrorDescription = "Invalid Point Index";
                    lIsValid = false;
                }

                // The last failing check supplies the message. An index that is both out of range
                // and already taken is reported as already used.
                if (PointBaseLight.PointsLight.IsValidPointIndex(e.Index, this) == false)
                {
                    e.ErrorDescription = "Specified Index is already used";
                    lIsValid = false;
                }

                if (!lIsValid)
                {
                    if (BrokenRuleList.ContainsKey(this))
                    {
                        var _lStringArr = new string[BrokenRuleList[this].Length + 1];
                        BrokenRuleList[this].CopyTo(_lStringArr, 0);
                        _lStringArr[_lStringArr.Length - 1] = e.ErrorDescription;
                        BrokenRuleList[this] = _lStringArr;
                    }
                    else
                        brokenRuleList.Add(this, new[] { e.ErrorDescription });
                    return false;
                }
            }

            e.ErrorDescription = "No Error !";
            return lIsValid;
        }

        /// <summary>
        /// Determines whether [is valid calibration factor] [the specified e].
        /// </summary>
        /// <param name="e">The <see cref="Melremex.TTU.Data.ValidationEventArgs"/> instance containing the event data.</param>
        /// <returns></returns>
        private bool IsValidCalibrationFactor(ValidationEventArgs e)
        {
            var lIsValid = true;

            //check if the Calibration factor is within the allowed range
            if (Offset < -3.402823E+38 || Offset > 3.402823E+38)
            {
                e.ErrorDescription = "The value for the Calibration Factor must be within the range of -3.402823E+38 to 3.402823E+38";
                lIsValid = false;
            }


            if (!lIsValid)
            {
                if (BrokenRuleList.ContainsKey(this))
                {
                    var _lStringArr = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(_lStringArr, 0);
                    _lStringArr[_lStringArr.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = _lStringArr;
                }
                else
                    brokenRuleList.Add(this, new[] { e.ErrorDescription });

                return false;
            }

            e.ErrorDescription = "No Error !";
            return lIsValid;
        }

        /// <summary>
        /// Gets the name of the short.
        /// </summary>
        /// <returns></returns>
        private string GetShortNameForPointType()
        {
            var lShortName = string.Empty;

            // Unlisted types return an empty string, which switches off index validation.
            // UriElement throws for the same types instead.
            switch (PointStatusInfo.PointType)
            {
                case TPointType.AnalogInput:
                    lShortName = "ai";
                    break;
                case TPointType.AnalogOutput:
                    lShortName = "ao";
                    break;
                case TPointType.AnalogValue:
                    lShortName = "av";
                    break;
                case TPointType.BinaryInput:
                    lShortName = "bi";
                    break;
                case TPointType.BinaryOutput:
                    lShortName = "bo";
                    break;
                case TPointType.BinaryValue:
                    lShortName = "bv";
                    break;
                case TPointType.MultistateInput:
                    lShortName = "mi";
                    break;
                case TPointType.MultistateOutput:
                    lShortName = "mo";
                    break;
                case TPointType.MultistateValue:
                    lShortName = "mv";
                    break;
            }
            return lShortName;
        }

        private bool IsValidUpdateInterval(ValidationEventArgs e)
        {
            bool bIsValid = true;
            // The hardware kind comes only from substrings of the reference URI. An empty
            // reference gives NONE and the general range.
            THwPointTypes hwPointType = GetHwPointType(PointStatusInfo.ReferenceUri);

            /*10/13/2008 - HVAC Redesign - Modified XM Logic*/
            //The below validation is corresponds to RFE-0516. Refer for more details.
            if (hwPointType == THwPointTypes.IMCPointBo || hwPointType == THwPointTypes.IMCPointBi || hwPointType == THwPointTypes.XM70)
            {
                // IMC binary and XM70 references allow 1 to 120 seconds: 00:02:00 passes and
                // 00:02:01 (121 s) fails. Fractions below one second also fail.
                if (UpdateInterval.TotalSeconds < 1 || UpdateInterval.TotalSeconds > 120)
                {
                    e.ErrorDescription = "Update Interval value should be within the range of 00:00:01 to 00:02:00 (HH:MM:SS) for XM's";
                    bIsValid = false;
                }
            }
            else
            {

                // NCIdatalogs are created with 00:00:00 as a sampling rate and UpdateInterval range is limited.

                if ((PointStatusInfo.MinorType != TPointMinorType.NCIdatalog))
                {

                    // Other references allow 1 to 43200 seconds (12 hours). NCIdatalog points skip
                    // the check entirely, so their zero interval passes.
                    if (UpdateInterval.TotalSeconds < 1 || UpdateInterval.TotalSeconds > 43200)
                    {
                        e.ErrorDescription = "Update Interval value should be within the range of 00:00:01 to 12:00:00 (HH:MM:SS)";
                        bIsValid = false;
                    }
                }
            }

            if (!bIsValid)
            {
                if (BrokenRuleList.ContainsKey(this))
                {
                    var _lStringArr = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(_lStringArr, 0);
                    _lStringArr[_lStringArr.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = _lStringArr;
                }
                else
                {
                    brokenRuleList.Add(this, new[] { e.ErrorDescription });
                }
                return false;
            }

            e.ErrorDescription = "No Error !";
            return bIsValid;
        }

        /// <summary>
        /// Determines whether [is duplicate point name] [the specified name].
        /// </summary>
        /// <param name="a_name">The name.</param>
        /// <returns><c>true</c> if a duplicate dataLog name found, <c>false</c> otherwise.</returns>
        public bool DoesNameAlreadyExist(string a_name)
        {
            var lIndex = 0;
            // Both loops stop at the first match, so lIndex is 0 or 1, and any match counts as a
            // duplicate for new and existing points alike. The SOS loop scans lights of every
            // type. The other loop scans full points and looks up each one's light to skip deleted
            // points.
            if (ParentDevice.ConnectionInfo.ConnectionType == ConnectionType.SITEOPTIONSERVER)
            {
                foreach (IPointBaseLight lPointLight in PointBaseLight.PointsLight)
                {
                    if ((lPointLight != PointStatusInfo) && (lPointLight.Name != null && (lPointLight.Name.ToLower() == a_name.ToLower())) && (lPointLight.IsDeleted == false))
                    {
                        lIndex++;
                        break;
                    }
                }
            }
            else
            {
                foreach (TPointBase lTPoint in Points.PointList)
                {
                    //HVAC Bug 10_3_1500
                    //10/3/2008 - these strings were earlier compared using position independent Equals method.
                    //In Chinese Language it was throwing the ArgumentException as it is unable to compare unicode
                    //strings with position independent rule. Hence replaced with currentculture rules.
                    // Other observation is that, TryParse method supports character strings that are in Position Independent mode.
                    // Hence these issues i.e, unsupported strings for some specific methods is detected.
                    if ((lTPoint.PointUri != PointUri) && (lTPoint.PointStatusInfo.Name.ToLower() == a_name.ToLower()) && ParentDevice.PointsLight.GetPoint(lTPoint.PointUri).IsDeleted == false)
                    {
                        lIndex++;
                        break;
                    }
                }
            }
            if (IsNew)
            {
                if (lIndex == 0)
                    return false;
            }
            else
            {
                if (lIndex < 1)
                    return false;
            }
            return true;// so that validation fails
        }

        /// <summary>
        /// Determines whether [will duplicate name in device] [the specified name].
        /// </summary>
        /// <param name="a_name">The name.</param>
        /// <returns><c>true</c> if [will dupication name in device] [the specified name]; otherwise, <c>false</c>.</returns>
        private bool DoesCreatesDuplicateNameInDevice(string a_name)
        {
            bool isDuplicate = false;

            //Skip this if connection type is Site Option Server (SOS) mode.
            if (ParentDevice.ConnectionInfo.ConnectionType != ConnectionType.SITEOPTIONSERVER)
            {
                //If DuplicateNameQuery service actually detects a duplicate, 
                //it will tell us where that service actually exists and then we check when the service exists then also it indicates
                //a duplicate name, then the object found by this search is not the point itself. So this method will return true.                                
                var _lInput = new AppOperation { ServerAddress = ParentDevice.ConnectionInfo.Address, RelativeLocation = @"/evox/registry/queryForName/", InputValue = TConnectionManager.UniqueInstance.CreateStringSmartValue() };
                // A failed request, an output error or a missing objectOwned member all count as
                // no duplicate.
                _lInput.InputValue.SetValue(a_name);
                if ((_lInput.PerformOperation(null, null) == TStatus.Ok) && (!_lInput.HasOutputError()) && _lInput.OutputValue.ConstituantSmartValues.Contains("objectOwned"))
                {
                    string _lOutputString = _lInput.OutputValue.ConstituantSmartValues["objectOwned"].GetValue() as string;
                    // An owner containing "trend" names a datalog, and the text after the last "/"
                    // is its index: ".../trend/12" gives 12. A trailing "/" leaves an empty
                    // string, and Convert.ToInt32 throws FormatException; a null owner also
                    // throws. Log names are compared after Trim and case-sensitively.
                    if (_lOutputString.Contains("trend"))
                    {
                        if ((ParentDevice.Datalogs.GetDataLog(Convert.ToInt32(_lOutputString.Substring(_lOutputString.LastIndexOf("/") + 1))).DataLogName).Trim().Equals(a_name.Trim()))
                        {
                            isDuplicate = true;
                        }
                    }
                    else
                    {
                        // Other owners are taken as point paths: "/point/ai/3" is looked up as
                        // "/evox/point/ai/3/". A deleted owner frees the name. A live owner is a
                        // duplicate unless IsSamePoint says it is this point.
                        if (ParentDevice.PointsLight.GetPoint("/evox" + _lOutputString + "/").IsDeleted)
                        {
                            isDuplicate = false;
                        }
                        else
                        {
                            isDuplicate = (!IsSamePoint(_lOutputString, PointUri));
                        }
                    }
                }
            }

            return isDuplicate;
        }

        /// <summary>
        /// Determines whether [is duplicate point name] [the specified name].
        /// </summary>
        /// <param name="a_name">The name.</param>
        /// <returns>
        ///   <c>true</c> if [is duplicate point name] [the specified name]; otherwise, <c>false</c>.
        /// </returns>        
        private bool IsDuplicatePointName(string a_name)
        {
            var isDuplicate = false;
            if (ParentDevice.ConnectionInfo.ConnectionType == ConnectionType.SITEOPTIONSERVER)
            {
                // SOS mode checks only the local lists. Otherwise the controller query runs first,
                // and on a hit the local search is skipped.
                isDuplicate = DoesNameAlreadyExist(a_name);
            }
            else if (DoesCreatesDuplicateNameInDevice(a_name) || DoesNameAlreadyExist(a_name))
            {
                isDuplicate = true;
            }

            return isDuplicate;
        }

        /// <summary>
        /// Determines whether [is valid collection frequency] [the specified e].
        /// </summary>
        /// <param name="e">The <see cref="Melremex.TTU.Data.ValidationEventArgs"/> instance containing the event data.</param>
        /// <returns></returns>
        private bool IsValidCollectionFrequency(ValidationEventArgs e)
        {
            var lIsValid = true;

            // There is no check without a linked log. The index test comes before DataLog so that
            // none is created.
            if (AssociatedDataLogIndex > 0 && DataLog != null)
            {
                // CCM needs at least one second. CGM needs at least one minute except in SOS mode,
                // so 00:00:30 fails there. Other device types have no minimum.
                if (ParentDevice.DeviceType == DeviceType.CCM)
                {
                    if (DataLog.SamplingPeriod < new TimeSpan(0, 0, 1))
                    {
                        e.ErrorDescription = "The minimum allowable value for Collection Frequency is one second.";
                        lIsValid = false;
                    }
                }
                else if ((ParentDevice.DeviceType == DeviceType.CGM) && ParentDevice.ConnectionInfo.ConnectionType != ConnectionType.SITEOPTIONSERVER)
                {
                    if (DataLog.SamplingPeriod < new TimeSpan(0, 1, 0))
                    {
                        e.ErrorDescription = "The minimum allowable value for Collection Frequency is one minute.";
                        lIsValid = false;
                    }
                }
            }

            if (!lIsValid)
            {
                if (BrokenRuleList.ContainsKey(this))
                {
                    var _lStringArr = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(_lStringArr, 0);
                    _lStringArr[_lStringArr.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = _lStringArr;
                }
                else
                {
                    brokenRuleList.Add(this, new[] { e.ErrorDescription });
                }

                return false;
            }

            e.ErrorDescription = "No Error !";
            return lIsValid;
        }

        #endregion

        #endregion

        #region Services

        /// <summary>
        /// Saves this object.
        /// </summary>
        /// <returns></returns>
        public virtual TStatus Save()
        {
            try
            {
                TSmartValue lPointSV;
                // A new point starts from an SV built for its type's contract, while an existing
                // point edits the SV already stored in AppConfig. Either way, members the SV lacks
                // are never written.
                if (IsNew)
                    lPointSV = TPointUtilitiesInternal.CreatePointSVByContract(PointBaseLight.PointType);
                else
                    lPointSV = ParentDevice.AppConfig.GetDataForPt(this.PointUri);

                // This must run before UpdateDataForSoftwarePt so the stored SV holds the current
                // values. For new points it also registers the URI and SV in AppConfig.
                SetConfigDataToSmartValue(ref lPointSV);
                ParentDevice.AppConfig.UpdateDataForSoftwarePt(PointUri, lPointSV);

                ParentDevice.RegisterAddedPoint(this);
                // After a successful save the point counts as modified. IsNew is not cleared here.
                IsModified = true;
                ((TPointBaseLight)PointBaseLight).IsConfigured = true;

                if (IsNew)
                {
                    ParentDevice.SwPointAdded(PointUri);
                }
                else
                {
                    ParentDevice.SwPointUpdated(PointUri);
                }

                return TStatus.Ok;
            }
            catch (Exception ex)
            {
                // Steps completed before the exception stay applied; the caller only sees Failed.
                TPointUtilities.Log.writeLog("TPointBase.Save: - " + ex.Message, Functions.Utilities.LogType.Error);
                return TStatus.Failed;
            }
        }

        /// <summary>
        /// Sets the config data to smart value.
        /// </summary>
        /// <param name="a_pointSV">The point SV.</param>
        /// <returns></returns>
        protected virtual TStatus SetConfigDataToSmartValue(ref TSmartValue a_pointSV)
        {
            // Each member is written only if the SV already contains it. This base version always
            // returns Ok.
            var lStatus = TStatus.Ok;
            // Save point name
            if (a_pointSV.Contains("name"))
                a_pointSV.ConstituantSmartValues["name"].SetValue(PointStatusInfo.Name);

            // Save TGP program index, if available.
            if (a_pointSV.Contains("tgpProgram"))
                a_pointSV.ConstituantSmartValues["tgpProgram"].SetValue(TgpProgramIndex);

            // Save Offset, if available.
            if (a_pointSV.Contains("offset"))
                a_pointSV.ConstituantSmartValues["offset"].SetValue(Offset);

            if (a_pointSV.Contains("updateInterval"))
                a_pointSV.ConstituantSmartValues["updateInterval"].SetValue(UpdateInterval);

            // cOutOfServiceConfigStateAttribute
            if (a_pointSV.Contains("outOfService"))
                a_pointSV.ConstituantSmartValues["outOfService"].SetValue(PointStatusInfo.OutOfService);

            // The spec says that OOS points go to a Unreliable state
            if (PointStatusInfo.OutOfService && a_pointSV.Contains("reliability"))
                a_pointSV.ConstituantSmartValues["reliability"].SetValue(0);

            // statusFlags.outOfService mirrors the outOfService member. Reliability is set to 0
            // only while out of service; clearing the flag leaves the stored reliability
            // unchanged.
            if (a_pointSV.Contains("statusFlags") && a_pointSV.GetSmartValue("statusFlags").Contains("outOfService"))
                a_pointSV.GetSmartValue("statusFlags").ConstituantSmartValues["outOfService"].SetValue(PointStatusInfo.OutOfService);

            // Save AlarmInfo, this will save selected AlarmInfo to PointSV - NOT DEVICE.
            if (AlarmingInfo != null)
            {
                AlarmingInfoImpl.SetDataToSmartValue(ref a_pointSV);
            }

            // If this is a new configured point we need to add this point into AppConfiguration object.
            // AppConfig class uses /evox/point/ as Datatype of this point.
            if (IsNew)
            {
                // Add New URI
                var lURI = PointUri;
                // Both adds are skipped when the entry is already present. Saving a new point
                // repeatedly keeps one URI and the first SV stored under it in SWPointData.
                if (!Points.AppConfig.PointURIs.Contains(lURI))
                    Points.AppConfig.PointURIs.Add(lURI);
                if (!Points.AppConfig.SWPointData.ConstituantSmartValueKeys.Contains(lURI))
                    Points.AppConfig.SWPointData.AddSmartValue(lURI, a_pointSV);
            }

            return lStatus;
        }

        /// <summary>
        /// Loads the config information.
        /// </summary>
        /// <param name="a_pointSV">The point SV.</param>
        private void LoadConfigInformation(TSmartValue a_pointSV)
        {
            // Members are read only when present. A missing updateInterval leaves TimeSpan.Zero,
            // which IsValidUpdateInterval rejects except for NCIdatalog points on non-XM
            // references. The casts unbox exactly, so a stored value of another type throws
            // InvalidCastException. Offset goes through Convert with the invariant culture, so a
            // string such as "1.5" is accepted.
            if (a_pointSV.Contains("updateInterval"))
                UpdateInterval = (TimeSpan)a_pointSV.ConstituantSmartValues["updateInterval"].GetValue();

            // If this member is absent, m_tgpProgram stays null and TgpProgramIndex returns null.
            if (a_pointSV.Contains("tgpProgram"))
                m_tgpProgram = a_pointSV.ConstituantSmartValues["tgpProgram"].GetValue().ToString();

            if (a_pointSV.Contains("offset"))
                Offset = Convert.ToSingle(a_pointSV.ConstituantSmartValues["offset"].GetValue(), CultureInfo.InvariantCulture);

            if (a_pointSV.Contains("reliability"))
                Reliability = (int)a_pointSV.ConstituantSmartValues["reliability"].GetValue();

            // Load AlarmInfo
            AlarmingInfoImpl = new TPointAlarmingInfo(a_pointSV);
        }

        #endregion

        #region Copy

        /// <summary>
        /// Copies the specified a_point.
        /// </summary>
        /// <param name="a_point">The a_point.</param>
        /// <returns></returns>
        public virtual IPointBase Copy(IPointBase a_point)
        {
            if (a_point != null)
            {
                // Name, update interval, out-of-service flag and TGP program are copied onto
                // a_point. Alarm settings follow only when both points have them.
                var lName = PointStatusInfo.Name;
                a_point.PointStatusInfo.Name = lName;
                a_point.UpdateInterval = UpdateInterval;
                a_point.PointStatusInfo.OutOfService = PointStatusInfo.OutOfService;
                a_point.TgpProgramIndex = TgpProgramIndex;

                if (AlarmingInfo != null && a_point.AlarmingInfo != null)
                {
                    a_point.AlarmingInfo = AlarmingInfoImpl.Copy();
                }

                var lRefCopied = true;

                // The reference rules apply only to UC400 and UC600 devices, and only to a
                // reference in use (not "None" and present in UsedHwPtList). Elsewhere the
                // reference is copied as is.
                if (ParentDevice is IUC400Device || ParentDevice is IUC600Device)
                {
                    if (String.CompareOrdinal(PointStatusInfo.Reference, "None") != 0 && ParentDevice.Points.UsedHwPtList.ContainsValue(PointStatusInfo.ReferenceUri))
                    {
                        if (PointStatusInfo.PointType == TPointType.AnalogInput || PointStatusInfo.PointType == TPointType.BinaryInput || PointStatusInfo.PointType == TPointType.MultistateInput)
                        {
                            // IsReferenceConfigurable is asked of the target, so the target's
                            // point type decides. For input points a non-configurable reference is
                            // still copied; the message appears only for AO or BO terminations.
                            if (!(a_point.IsReferenceConfigurable(PointStatusInfo.ReferenceUri)))
                            {
                                var lTermType = THwIOTypes.GetHwTerminationType(PointStatusInfo.ReferenceUri);
                                if (String.CompareOrdinal(lTermType, "AO") == 0 || (String.CompareOrdinal(lTermType, "BO") == 0))
                                    MessageBox.Show(
                                        string.Format(
                                            TPointUtilities.GetResourceString("AI_Copy_Msg"),
                                            ParentDevice.GetReferenceName(PointStatusInfo.ReferenceUri,
                                                                          PointStatusInfo.PointType)),
                                        TPointUtilities.GetResourceString("s100168"), MessageBoxButtons.OK,
                                        MessageBoxIcon.Exclamation);
                            }
                        }

                        if (PointStatusInfo.PointType == TPointType.AnalogOutput || PointStatusInfo.PointType == TPointType.BinaryOutput || PointStatusInfo.PointType == TPointType.MultistateOutput)
                        {
                            // AO(Copies a reference only to another AO or BO or MO)
                            lRefCopied = false;

                            // An output reference is never copied to the target. The message names
                            // the reference and the source's point type.
                            var lPtTypeString = TPointUtilities.GetResourceString(TEnumDescription.GetDescription(PointStatusInfo.PointType));
                            MessageBox.Show(
                                string.Format(
                                    TPointUtilities.GetResourceString("AO_Copy_Msg"),
                                    ParentDevice.GetReferenceName(PointStatusInfo.ReferenceUri,
                                                                  a_point.PointStatusInfo.PointType), lPtTypeString),
                                TPointUtilities.GetResourceString("s100168"), MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
                        }
                    }
                }

                if (lRefCopied)
                    a_point.PointStatusInfo.ReferenceUri = PointStatusInfo.ReferenceUri;

                //copy datalog
                if (AssociatedDataLogIndex > 0 && DataLog != null)
                {
                    // Advanced logs are not copied; the user is told, and the target keeps its own
                    // index. Otherwise the target is linked to a new copy of the log.
                    if (DataLog.IsAdvanced)
                    {
                        MessageBox.Show(TPointUtilities.GetResourceString("s100115"),
                                        TPointUtilities.GetResourceString("s100092"), MessageBoxButtons.OK,
                                        MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        a_point.AssociatedDataLogIndex = DataLog.Copy().LogIndex;
                    }
                }

                return a_point;
            }

            return null;
        }

        #endregion

        #region Delete
     
        /// <summary>
        /// Deletes this instance.
        /// </summary>
        /// <returns></returns>
        public TStatus Delete()
        {
            // The non-permanent delete runs with the reference still set, and the reference is
            // cleared afterwards.
            var lStatus = Delete(false);
            PointStatusInfo.ReferenceUri = string.Empty;
            return lStatus;
        }

        /// <summary>
        /// Deletes the specified a_permanent.
        /// </summary>
        /// <param name="a_permanent">if set to <c>true</c> [a_permanent].</param>
        /// <returns></returns>
        public virtual TStatus Delete(bool a_permanent)
        {
            // A permanent delete clears the reference before anything else.
            if (PointStatusInfo.ReferenceUri != null)
            {
                if (a_permanent == true)
                    PointStatusInfo.ReferenceUri = string.Empty;
            }

            //datalog action
            if (DataLog != null && (AssociatedDataLogIndex > 0 && ((IsNew && !IsModified) || (DataLog.IsNew && !DataLog.IsModified))))
            {
                // DataLog is read before the index test in the condition above, so a point without
                // a log gets one created and linked there. Logs are removed here when the point or
                // its log is new and unmodified. Reverting an existing point that has a new log
                // drops only that log; every other case drops all logs sourced from this point.
                if (IsNew == false && DataLog.IsNew && m_isRevert)
                {
                    ParentDevice.Datalogs.DeleteDatalog(DataLog);
                }
                else
                {
                    (ParentDevice.Datalogs as TDataLogs).DeleteAllDataLogsRelatedToPoint(URI.Add(PointUri.Replace("/evox/", "/"), "value"), AssociatedDataLogIndex);
                }
                // This unlinks the log, so a later DataLog read searches by URI again.
                AssociatedDataLogIndex = 0;
            }

            else if (!m_isRevert)
            {
                (ParentDevice.Datalogs as TDataLogs).DeleteAllDataLogsRelatedToPoint(URI.Add(PointUri.Replace("/evox/", "/"), "value"), AssociatedDataLogIndex);
                // Outside a revert, every log sourced from the point is removed. During a revert
                // that did not match the case above, the logs and the index are kept.
                AssociatedDataLogIndex = 0;
            }

            //point action
            TStatus lResult;
            // A permanent delete removes the config data and URI from AppConfig, and removes the
            // light before the full point. In both branches the status comes from removing the
            // light.
            if (a_permanent)
            {
                Points.AppConfig.RemoveDataForPt(PointUri);
                if (Points.AppConfig.PointURIs.Contains(PointUri))
                    Points.AppConfig.PointURIs.Remove(PointUri);

                lResult = ParentDeviceImpl.PointsLightImpl.RemovePoint(PointBaseLight, true);
                ParentDeviceImpl.PointsImpl.RemovePoint(this, true);
            }
            else
            {
                // A non-permanent delete removes the full point first, then the light.
                ParentDeviceImpl.PointsImpl.RemovePoint(this);
                lResult = ParentDeviceImpl.PointsLightImpl.RemovePoint(PointBaseLight);
            }

            Points.Parentdevice.SwPointDeleted(PointUri);
            ParentDevice.RegisterRemovedPoint(this);
            // Only a permanent delete unsubscribes the validators. After that, Validate reports Ok
            // unless BrokenRuleList already has entries. GetInvocationList returns a copy, so the
            // removals do not disturb the loop.
            if (validate != null & a_permanent)
            {
                var lDelegates = validate.GetInvocationList();
                foreach (ValidationHandlerDelegate lDelegate in lDelegates)
                    validate -= lDelegate;
            }

            // This ends revert mode; only this method clears the flag.
            m_isRevert = false;
            return lResult;
        }


        #endregion

        #region Revert Changes

        /// <summary>
        /// Reverts the changes.
        /// </summary>
        /// <returns></returns>
        internal TStatus RevertChanges()
        {
            return RevertChanges(false);
        }

        /// <summary>
        /// Reverts the changes.
        /// </summary>
        /// <param name="a_fromDevice">if set to <c>true</c> [from device].</param>
        /// <returns></returns>
        public virtual TStatus RevertChanges(bool a_fromDevice)
        {
            try
            {
                // This is set before Delete so that Delete's datalog handling follows the revert
                // rules. Only Delete(bool) clears it. If RevertModifiedPoint does not end in a
                // Delete, the next Delete still runs in revert mode.
                m_isRevert = true;

                // A new point is removed outright when reverting from the device, when it has no
                // edits, or when it is already marked deleted. An existing point is restored by
                // the device.
                if (IsNew && (a_fromDevice || (!(IsModified) || IsDeleted)))
                {
                    return Delete(true); // Must be passed with true to delete all datalogs and alarms associated with this point.
                }

                //revert to latest saved if BD side is on, else discard current changes
                return ParentDeviceImpl.RevertModifiedPoint(this, a_fromDevice);
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog("TPointBase.RevertChanges: - " + ex.Message, Functions.Utilities.LogType.Error);
                return TStatus.Failed;
            }
        }

        #endregion

        #region Point Reference Uri Information

        /// <summary>
        /// Gets the supported attributes & HWPoints for a_refUri
        /// </summary>
        /// <param name="a_refUri">The a_ref URI.</param>
        /// <returns>IList(THwAttributes)</returns>
        public IList<THwAttribute> GetSupportedAttributes(string a_refUri)
        {
            // Attributes are checked against UsedHwPtList, which maps point URI to reference URI,
            // to decide whether each is locked or hidden. The result keeps the sorted name order.
            IList<THwAttribute> result = new List<THwAttribute>();
            IList<string> lSupportedPropertyList = new List<string>();

            var lHwPointType = GetHwPointType(a_refUri);
            var lSwPointType = PointStatusInfo.PointType;

            // Lets first collect properties based on type of HW Reference selected.
            if (lHwPointType == THwPointTypes.HardwareAi)
            {
                lSupportedPropertyList = ProcessAttributes(typeof(TAnalogHwInputPoint), lSwPointType);
            }
            else if (lHwPointType == THwPointTypes.HardwareAo)
            {
                lSupportedPropertyList = ProcessAttributes(typeof(TAnalogHwOutputPoint), lSwPointType);
            }
            else if (lHwPointType == THwPointTypes.HardwareBi)
            {
                lSupportedPropertyList = ProcessAttributes(typeof(TBinaryHwInputPoint), lSwPointType);
            }
            else if (lHwPointType == THwPointTypes.HardwareBo)
            {
                lSupportedPropertyList = ProcessAttributes(typeof(TBinaryHwOutputPoint), lSwPointType);
            }
            else if (lHwPointType == THwPointTypes.HardwareUi)
            {
                if (ParentDevice is IUC400Device)
                {
                    lSupportedPropertyList = ProcessAttributes(typeof(TUniversalHwInput), lSwPointType);
                }
                else if (ParentDevice is IUC600Device)
                {
                    lSupportedPropertyList = ProcessAttributes(typeof(TUC600UniversalHwInput), lSwPointType);
                }
            }
            else if (lHwPointType == THwPointTypes.HardwareUio)
            {
                lSupportedPropertyList = ProcessAttributes(typeof(TUC600UniversalHwInputOutput), lSwPointType);
            }
            else if (lHwPointType == THwPointTypes.HardwareOutSelect)
            {
                lSupportedPropertyList = ProcessAttributes(typeof(TOutSelect), lSwPointType);
            }
            else if (lHwPointType == THwPointTypes.HardwareModTri)
            {
                lSupportedPropertyList = ProcessAttributes(typeof(TModTriacOutputPoint), lSwPointType);
            }
            else if (lHwPointType == THwPointTypes.HardwarePress)
            {
                lSupportedPropertyList = ProcessAttributes(typeof(TPressureHwInputPoint), lSwPointType);
            }
            else if (lHwPointType == THwPointTypes.XM70)
            {
                Type lPointType = ParentDevice.HwSupport.XMSupport.GetXM70HwPointType(a_refUri);
                lSupportedPropertyList = ProcessAttributes(lPointType, lSwPointType);
            }
            else if ((lHwPointType == THwPointTypes.IMCPointAi) || (lHwPointType == THwPointTypes.IMCPointBi) || (lHwPointType == THwPointTypes.IMCPointBo))
            {
                lSupportedPropertyList = ProcessAttributes(typeof(TIMCHwInput), lSwPointType);
            }

            foreach (string lAttributeName in lSupportedPropertyList)
            {
                // a_refUri must end with "/": "/evox/hardware/ai/1/" plus "analogValue" gives
                // "/evox/hardware/ai/1/analogValue/".
                var lRefUri = a_refUri + lAttributeName + "/";
                var lIsAttributeLocked = false;
                var lAttributePresentInAssignedHwPointReferences = false;
                var lIOType = THwIOTypes.GetHwTerminationType(a_refUri, ParentDevice);
                var lSwPointTypeToCheck = default(TPointType);
                var lOtherPtReferencingRefUri = default(TPointType);

                // mode and rawValue are never locked; they are only hidden or shown below.
                if (!lAttributeName.Equals("mode") && !lAttributeName.Equals("rawValue"))
                {
                    //This logic applies when the reference Selected is AO type.
                    //The HW-Point list contains points of type available to AO's.
                    //Also, some HW-Points are locked when unavailable.
                    if ((lIOType == "AO") &&
                        ((lSwPointType == TPointType.BinaryInput) ||
                        (lSwPointType == TPointType.AnalogOutput) ||
                        (lSwPointType == TPointType.MultistateOutput)))
                    {
                        foreach (KeyValuePair<string, string> lEntry in Points.UsedHwPtList)
                        {
                            //Get the actual ref URI if it is a IO Point; Refer to function header for more info.
                            lRefUri = TPointUtilities.GetActualRefUri(lRefUri);

                            //find the entry with this reference already configured.
                            if (TPointUtilities.GetActualRefUri(lEntry.Value) == lRefUri)
                            {
                                lSwPointTypeToCheck = TPointUtilities.GetPointTypeByUri(lEntry.Key);

                                // On an AO termination only a BI sharing with another BI stays
                                // open; any other user locks it. The first match decides.
                                if ((lSwPointType == TPointType.BinaryInput) && (lSwPointTypeToCheck == TPointType.BinaryInput))
                                {
                                    lIsAttributeLocked = false;
                                    lOtherPtReferencingRefUri = TPointUtilities.GetPointTypeByUri(lEntry.Key);
                                }
                                else
                                {
                                    lIsAttributeLocked = true;
                                    lOtherPtReferencingRefUri = TPointUtilities.GetPointTypeByUri(lEntry.Key);
                                }
                                break;
                            }
                        }
                    }
                    //This logic applies for user-interface ref points.
                    else if (((lIOType == "UI") ||
                         (lIOType == "UC600UI") ||
                         (lIOType == "UIO") ||
                         (lIOType == "UC600UIO")
                         ) &&
                         ((lSwPointType == TPointType.AnalogInput) ||
                          (lSwPointType == TPointType.BinaryInput)))
                    {
                        foreach (KeyValuePair<string, string> lEntry in Points.UsedHwPtList)
                        {
                            //Get the actual ref URI if it is a IO Point; Refer to function header for more info.
                            lRefUri = TPointUtilities.GetActualRefUri(lRefUri);

                            //find the entry with this reference already configured.
                            if (TPointUtilities.GetActualRefUri(lEntry.Value) == lRefUri)
                            {
                                lSwPointTypeToCheck = TPointUtilities.GetPointTypeByUri(lEntry.Key);

                                // On UI and UIO terminations the attribute stays open for BI with
                                // BI, and for AI with AI or AO. It also stays open whenever the
                                // other user is MI or MO, whatever this point's type.
                                if (((lSwPointType == TPointType.BinaryInput) && (lSwPointTypeToCheck == TPointType.BinaryInput)) ||
                                    ((lSwPointType == TPointType.AnalogInput) &&
                                     (lSwPointTypeToCheck == TPointType.AnalogInput || lSwPointTypeToCheck == TPointType.AnalogOutput)) ||
                                    (lSwPointTypeToCheck == TPointType.MultistateInput || lSwPointTypeToCheck == TPointType.MultistateOutput))
                                {
                                    lIsAttributeLocked = false;
                                }
                                else
                                {
                                    lIsAttributeLocked = true;
                                }

                                break;
                            }
                        }
                    }
                    //This logic applies for output points.
                    //modTris are locked unless only input points reference them.
                    else if ((lSwPointType == TPointType.AnalogOutput) ||
                             (lSwPointType == TPointType.BinaryOutput) ||
                             (lSwPointType == TPointType.MultistateOutput))
                    {
                        foreach (KeyValuePair<string, string> lEntry in Points.UsedHwPtList)
                        {
                            //Get the actual ref URI if it is a IO Point; Refer to function header for more info.
                            lRefUri = TPointUtilities.GetActualRefUri(lRefUri);

                            if (TPointUtilities.GetActualRefUri(lEntry.Value) == lRefUri)
                            {
                                lSwPointTypeToCheck = TPointUtilities.GetPointTypeByUri(lEntry.Key);
                                // On a modTri, AI and MI users leave the attribute open and the
                                // scan continues. Any other user locks it and ends the scan. Other
                                // output terminations lock on the first user.
                                if (lIOType == "MODTRI")
                                {
                                    if ((lSwPointTypeToCheck == TPointType.AnalogInput)
                                        || (lSwPointTypeToCheck == TPointType.MultistateInput))
                                    {
                                        lIsAttributeLocked = false;
                                        continue;
                                    }
                                }

                                lIsAttributeLocked = true;
                                break;
                            }
                        }
                    }
                    //This logic applies for XM ref URI.
                    else if (lIOType == "XM" || lIOType == "XM70")
                    {
                        var lCurrentUsedPoints = Points.UsedHwPtList;

                        if (lSwPointType == TPointType.BinaryInput)
                        {
                            foreach (var lEntry in lCurrentUsedPoints)
                            {
                                //Get the actual ref URI if it is a IO Point; Refer to function header for more info.
                                lRefUri = TPointUtilities.GetActualRefUri(lRefUri);

                                if (TPointUtilities.GetActualRefUri(lEntry.Value) == lRefUri)
                                {
                                    // An XM binary input stays open when the other user is BO or
                                    // BI and is locked otherwise; the first match decides.
                                    if (((TPointUtilities.GetPointTypeByUri(lEntry.Key) == TPointType.BinaryOutput) && (lSwPointType == TPointType.BinaryInput))
                                        || TPointUtilities.GetPointTypeByUri(lEntry.Key) == TPointType.BinaryInput)
                                    {
                                        lIsAttributeLocked = false;
                                        lOtherPtReferencingRefUri = TPointUtilities.GetPointTypeByUri(lEntry.Key);
                                    }
                                    else
                                    {
                                        lIsAttributeLocked = true;
                                        lOtherPtReferencingRefUri = TPointUtilities.GetPointTypeByUri(lEntry.Key);
                                    }
                                    break;
                                }
                            }
                        }
                        else if (lSwPointType == TPointType.AnalogInput)
                        {
                            foreach (var lEntry in lCurrentUsedPoints)
                            {
                                //Get the actual ref URI if it is a IO Point; Refer to function header for more info.
                                lRefUri = TPointUtilities.GetActualRefUri(lRefUri);

                                // There is no break here: any user other than AI, AO, MO or MI
                                // locks the attribute, and the last such user is reported.
                                if (TPointUtilities.GetActualRefUri(lEntry.Value) == lRefUri &&
                                    TPointUtilities.GetPointTypeByUri(lEntry.Key) != TPointType.AnalogInput &&
                                    TPointUtilities.GetPointTypeByUri(lEntry.Key) != TPointType.AnalogOutput &&
                                    TPointUtilities.GetPointTypeByUri(lEntry.Key) != TPointType.MultistateOutput &&
                                    TPointUtilities.GetPointTypeByUri(lEntry.Key) != TPointType.MultistateInput)
                                {
                                    lIsAttributeLocked = true;
                                    lSwPointTypeToCheck = TPointUtilities.GetPointTypeByUri(lEntry.Key);
                                }
                            }
                        }
                    }
                }

                var lNewAttributData = new THwAttribute(lAttributeName, lIsAttributeLocked, lSwPointTypeToCheck,
                    TPointUtilities.GetResourceString(lAttributeName));
                foreach (var lEntry in Points.UsedHwPtList)
                {
                    //cRawValueProperty is needed to be restricted to a single use for Pressure type SW-Points
                    if ((lAttributeName.Equals("mode")) ||
                        (lAttributeName.Equals("rawValue")))
                    {
                        // For mode and rawValue an assignment counts when any analogValue
                        // reference resolves to the same actual URI.
                        if ((lEntry.Value.Contains("analogValue") &&
                             (TPointUtilities.GetActualRefUri(lRefUri) == TPointUtilities.GetActualRefUri(lEntry.Value))))
                        {
                            lAttributePresentInAssignedHwPointReferences = true;
                            lOtherPtReferencingRefUri = TPointUtilities.GetPointTypeByUri(lEntry.Key);
                            break;
                        }
                    }
                    else
                    {
                        // lRefUri may have been replaced by GetActualRefUri in the loops above,
                        // which changes what this exact match finds.
                        if (lRefUri == lEntry.Value)
                        {
                            lAttributePresentInAssignedHwPointReferences = true;
                            lOtherPtReferencingRefUri = TPointUtilities.GetPointTypeByUri(lEntry.Key);
                            break;
                        }
                    }
                }

                //hide unassigned analogValue/rawValue elements for multistate input points.
                if ((lAttributeName.Equals("analogValue") || lAttributeName.Equals("rawValue")) &&
                    PointStatusInfo.PointType == TPointType.MultistateInput && lAttributePresentInAssignedHwPointReferences == false)
                    continue;

                //rawValue is not available for PWM hardware points.
                if ((ParentDevice.GetHwPoint(a_refUri, default(TPointType))).UsedByPWMType && lAttributeName.Equals("rawValue"))
                    continue;

                //hide unassigned mode/rawValue elements for analog input points.
                if ((lAttributeName.Equals("mode") || lAttributeName.Equals("rawValue")) &&
                    PointStatusInfo.PointType == TPointType.AnalogInput && lAttributePresentInAssignedHwPointReferences == false)
                    continue;

                if (!lIsAttributeLocked)
                {
                    // On an open attribute, a BO binaryValue offered to a BI point, or an AO
                    // analogValue offered to an AI point, is hidden unless a point of another type
                    // already uses it.
                    if ((lAttributeName.Equals("binaryValue") && lHwPointType == THwPointTypes.HardwareBo &&
                         PointStatusInfo.PointType == TPointType.BinaryInput &&
                         (!lAttributePresentInAssignedHwPointReferences || lOtherPtReferencingRefUri == TPointType.BinaryInput)) ||
                        (lAttributeName.Equals("analogValue") && lHwPointType == THwPointTypes.HardwareAo &&
                         PointStatusInfo.PointType == TPointType.AnalogInput &&
                         (!lAttributePresentInAssignedHwPointReferences || lOtherPtReferencingRefUri == TPointType.AnalogInput)))
                        continue;

                    if (lHwPointType == THwPointTypes.XM70)
                    {
                        Type lXm70PointType = ParentDevice.HwSupport.XMSupport.GetXM70HwPointType(a_refUri);
                        // The same rule applies to XM70 references whose hardware type is a binary
                        // output, where a BO user also keeps the attribute shown.
                        if (lOtherPtReferencingRefUri != TPointType.BinaryOutput && lAttributeName.Equals("binaryValue") &&
                            lXm70PointType == typeof(TBinaryHwOutputPoint) && PointStatusInfo.PointType == TPointType.BinaryInput &&
                            (!lAttributePresentInAssignedHwPointReferences || lOtherPtReferencingRefUri == TPointType.BinaryInput))
                            continue;
                    }

                    // An AI point does not see rawValue once another point uses it.
                    if (lAttributePresentInAssignedHwPointReferences && lAttributeName.Equals("rawValue") &&
                        PointStatusInfo.PointType == TPointType.AnalogInput)
                        continue;
                }

                result.Add(lNewAttributData);
            }
            return result;
        }

        /// <summary>
        /// check if the hw point selected is non-configurable or not
        /// </summary>
        /// <param name="a_refUri"></param>
        /// <returns></returns>
        public bool IsReferenceConfigurable(string a_refUri)
        {
            // Only the listed termination types and only analog input points are checked;
            // everything else is configurable.
            var lTermType = THwIOTypes.GetHwTerminationType(a_refUri, ParentDevice);
            var lOldPointType = PointStatusInfo.PointType;
            var lIsConfigurable = true;

            if (lTermType == "XM" || lTermType == "AI" || lTermType == "UI" || lTermType == "UIO" ||
                lTermType == "AO" || lTermType == "XM70" || lTermType == "UC600UI" || lTermType == "XM70" ||
                lTermType == "UC600UIO" || lTermType == "PRESS" || lTermType == "ECMVar" || lTermType == "WCI")
            {
                var lDict = Points.UsedHwPtList;
                if (lOldPointType == TPointType.AnalogInput)
                {
                    foreach (KeyValuePair<string, string> lEntry in lDict)
                    {
                        if (lEntry.Value == a_refUri)
                        {
                            // Another point on the same reference blocks it unless that point is
                            // MI. This point's own reference blocks it when it is a rawValue or
                            // mode reference.
                            if (lEntry.Key != PointUri)
                            {
                                if (TPointUtilities.GetPointTypeByUri(lEntry.Key) != TPointType.MultistateInput)
                                {
                                    lIsConfigurable = false;
                                }
                            }
                            else if (a_refUri != null)
                            {
                                if (a_refUri.Contains("rawValue") || a_refUri.Contains("mode"))
                                {
                                    lIsConfigurable = false;
                                }
                            }
                        }
                        if (lTermType == "UI" || lTermType == "UIO")
                        {
                            // analogValue and binaryValue of one terminal exclude each other
                            // across points. ".../ui/2/analogValue/" is blocked by another point
                            // on ".../ui/2/binaryValue/", and the reverse.
                            if (a_refUri.Contains("analogValue"))
                            {
                                var lValRefUri = a_refUri.Replace("analogValue", "binaryValue");
                                if ((lEntry.Value == lValRefUri) && (lEntry.Key != PointUri))
                                {
                                    lIsConfigurable = false;
                                }
                                continue;
                            }
                        }

                        if (lTermType == "UI" || lTermType == "UIO")
                        {
                            if (a_refUri.Contains("binaryValue"))
                            {
                                var lValRefUri = a_refUri.Replace("binaryValue", "analogValue");
                                if (lEntry.Value == lValRefUri && lEntry.Key != PointUri)
                                {
                                    lIsConfigurable = false;
                                }
                            }
                        }
                    }
                }
            }
            return (lIsConfigurable);
        }

        /// <summary>
        /// Function to process params passed.
        /// </summary>
        /// <param name="a_typeToProcess"></param>
        /// <param name="a_pointType"></param>
        private IList<string> ProcessAttributes(Type a_typeToProcess, TPointType a_pointType)
        {
            var resultList = new List<string>();

            // Only public properties are scanned. Each TSupports attribute that supports the point
            // type adds its EvoxPropertyName, so duplicates are possible. Sort uses the current
            // culture's string comparison.
            foreach (var lPropInfo in a_typeToProcess.GetProperties())
            {
                foreach (var lAttri in lPropInfo.GetCustomAttributes(true))
                {
                    var lCurAttri = lAttri as TSupports;
                    if ((lCurAttri != null) && (lCurAttri.Supports(a_pointType)))
                    {
                        resultList.Add(lCurAttri.EvoxPropertyName);
                    }
                }
            }
            //Sort the properties
            resultList.Sort();
            return resultList;
        }

        /// <summary>
        /// Gets the type of the hw point.
        /// </summary>
        /// <param name="a_refUri">The a_ref URI.</param>
        /// <returns></returns>
        private THwPointTypes GetHwPointType(string a_refUri)
        {
            var lHwPointType = THwPointTypes.NONE;

            if (!(string.IsNullOrEmpty(a_refUri)))
            {
                // The first match wins. Each pattern ends with "/", so "/hardware/ui/" does not
                // match a "/hardware/uio/" reference.
                if (a_refUri.Contains("/hardware/ai/"))
                {
                    lHwPointType = THwPointTypes.HardwareAi;
                }
                else if (a_refUri.Contains("/hardware/ao/"))
                {
                    lHwPointType = THwPointTypes.HardwareAo;
                }
                else if (a_refUri.Contains("/hardware/bi/"))
                {
                    lHwPointType = THwPointTypes.HardwareBi;
                }
                else if (a_refUri.Contains("/hardware/bo/"))
                {
                    lHwPointType = THwPointTypes.HardwareBo;
                }
                else if (a_refUri.Contains("/hardware/ui/"))
                {
                    lHwPointType = THwPointTypes.HardwareUi;
                }
                else if (a_refUri.Contains("/hardware/uio/"))
                {
                    lHwPointType = THwPointTypes.HardwareUio;
                }
                else if (a_refUri.Contains("/hardware/press/"))
                {
                    lHwPointType = THwPointTypes.HardwarePress;
                }
                else if (a_refUri.Contains("/hardware/modTri/"))
                {
                    lHwPointType = THwPointTypes.HardwareModTri;
                }
                else if (a_refUri.Contains("/hardware/outSelect/"))
                {
                    lHwPointType = THwPointTypes.HardwareOutSelect;
                }
                else if (a_refUri.Contains("/imc/devices/"))
                {
                    // lData[2] is the third non-empty segment: "/imc/devices/5/bi/" gives "5" and
                    // the key "/evox/imc/config/5/". Fewer than three segments throw
                    // IndexOutOfRangeException.
                    var lData = a_refUri.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    XMDeviceTypes lDeviceType = ParentDevice.AppConfig.IMCDeviceConfig.IMCDevicesReferenceList["/evox/imc/config/" + lData[2] + "/"];

                    if (lDeviceType == XMDeviceTypes.XM70)
                    {
                        lHwPointType = THwPointTypes.XM70;
                    }
                    else if (lDeviceType == XMDeviceTypes.XM520_BI)
                    {
                        lHwPointType = THwPointTypes.IMCPointBi;
                    }
                    else if (lDeviceType == XMDeviceTypes.XM520_BO)
                    {
                        lHwPointType = THwPointTypes.IMCPointBo;
                    }
                    else
                    {
                        // Any IMC device type other than XM70, XM520_BI or XM520_BO is treated as
                        // an analog input.
                        lHwPointType = THwPointTypes.IMCPointAi;
                    }
                }
            }

            return lHwPointType;
        }
        

        #endregion

        #region Sw Feedback Points
        /// <summary>
        /// Gets the supported list of supported Hardware feedback points, if any, for a BO / MO Point.
        /// </summary>
        /// <value>The supported HW feedback points.</value>
        public IEnumerable<THwPointTypes> SupportedHwFeedbackPoints
        {
            get
            {
                var lResult = new List<THwPointTypes>();

                // Only BO and MO points have feedback points; other types get an empty list.
                switch (PointStatusInfo.PointType)
                {
                    case TPointType.BinaryOutput:
                        ParentDevice.GetSupportedBOHwFeedbackPoints(lResult);
                        break;
                    case TPointType.MultistateOutput:
                        ParentDevice.GetSupportedMOHwFeedbackPoints(lResult);
                        break;
                }

                return lResult;
            }
        }

        /// <summary>
        /// Gets the supported point types for a ssw feedback of this point.
        /// </summary>
        /// <value>The sw feedback point types.</value>
        public IEnumerable<TPointType> SwFeedbackPointTypes
        {
            get { return GetSwFeedbackPointTypes(PointStatusInfo.PointType); }
        }

        /// <summary>
        /// A BO takes binary feedback and an MO multistate feedback, including points of its own
        /// type. Other types get none.
        /// </summary>
        internal static List<TPointType> GetSwFeedbackPointTypes(TPointType a_pointType)
        {
            var lResult = new List<TPointType>();
            if (a_pointType == TPointType.BinaryOutput)
            {
                lResult.Add(TPointType.BinaryInput);
                lResult.Add(TPointType.BinaryOutput);
                lResult.Add(TPointType.BinaryValue);
            }
            else if (a_pointType == TPointType.MultistateOutput)
            {
                lResult.Add(TPointType.MultistateInput);
                lResult.Add(TPointType.MultistateOutput);
                lResult.Add(TPointType.MultistateValue);
            }
            return lResult;
        }

        /// <summary>
        /// Gets the supported list of supported Hardware feedback points, if any, for a BO / MO Point.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IPointBaseLight> GetSwFeedbackPoints(TPointType a_pointType)
        {
            ICollection<IPointBaseLight> lResultList = new List<IPointBaseLight>();
            // Returns every point of the type in the light list, without excluding deleted points
            // or this one. Each item must be a TPointBaseLight.
            foreach (TPointBaseLight lPointBase in ParentDevice.PointsLight.GetPointList(a_pointType))
            {
                lResultList.Add(lPointBase);
            }

            return lResultList;
        }

        /// <summary>
        /// URIs the element.
        /// </summary>
        /// <param name="a_pointType">Type of the a_point.</param>
        /// <returns></returns>
        public static string UriElement(TPointType a_pointType)
        {
            string lResult;

            switch (a_pointType)
            {
                case TPointType.AnalogInput:
                    lResult = "ai";
                    break;
                case TPointType.AnalogOutput:
                    lResult = "ao";
                    break;
                case TPointType.AnalogValue:
                    lResult = "av";
                    break;
                case TPointType.BinaryInput:
                    lResult = "bi";
                    break;
                case TPointType.BinaryOutput:
                    lResult = "bo";
                    break;
                case TPointType.BinaryValue:
                    lResult = "bv";
                    break;
                case TPointType.MultistateInput:
                    lResult = "mi";
                    break;
                case TPointType.MultistateOutput:
                    lResult = "mo";
                    break;
                case TPointType.MultistateValue:
                    lResult = "mv";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return lResult;
        }

        /// <summary>
        /// Uris the point base.
        /// </summary>
        /// <param name="a_pointType">Type of the a_point.</param>
        /// <returns></returns>
        public static string UriPointBase(TPointType a_pointType)
        {
            // AnalogInput gives "/evox/point/ai/". Other unlisted types make UriElement throw
            // ArgumentOutOfRangeException.
            string lResult = string.Format("/evox/point/{0}/", UriElement(a_pointType));

            return lResult;
        }
        #endregion
    }
}
