/*
 * Keeps a multistate input point in memory. Its deadband, alarm values and fault values are loaded
 * from a configuration smart value, can be edited by callers, and are written back by
 * SetConfigDataToSmartValue after the base class has written its own fields. Validate runs the two
 * rules subscribed in the constructors, then the base checks, then the linked hardware point's
 * checks, and reports E_INVALID_DATA when either broken-rule list has entries. The rules read
 * StateValue by integer keys from 1 to Count and parse each entry with the invariant culture, so
 * an entry that does not parse counts as 0. Create reserves the next free point index and builds
 * the point and its light counterpart under the same URI.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Functions;
using Melremex.TTU.Data;
using TObjectModel;
using TOPBase;
using System.Globalization;
using LogType = Functions.Utilities.LogType;
using TObjectMgr = TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// A multistate point with a deadband and sets of alarm and fault values; the hardware point it
    /// refers to is resolved through the parent device.
    /// </summary>
    internal class TMultistateInputPoint : TMultistatePointBase, IMultistateInputPoint
    {
        #region Private events

        /// <summary>
        /// An event to hook up other validation methods that specific to BasePoint.
        /// </summary>
        protected override event TPointBase.ValidationHandlerDelegate validate;

        #endregion Private events

        #region Private Members

        /// <summary>
        /// Fault values; filled from the smart value when the key exists, and afterwards either
        /// replaced by reference or cleared in place through FaultValues.
        /// </summary>
        private ICollection<int> m_falutValues = new List<int>();
        /// <summary>
        /// Alarm values, handled by the same rules as the fault values above.
        /// </summary>
        private ICollection<int> m_alarmValues = new List<int>();

        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Initializes an instance of MultistateInputPoint class with a smart value that encapsulates point data.
        /// </summary>
        /// <param name="a_device"> TDevice class Instance.</param>
        /// <param name="a_pointSV"> Smart value consist of point data.</param>
        internal TMultistateInputPoint(TPointDevice a_device, TObjectMgr.TSmartValue a_pointSV)
            : base(a_device, a_pointSV)
        {
            // Defaults are set before the smart value is read, so a smart value without the key
            // leaves DeadBand at 0.
            InitializeProperties();
            InitializeValidationRules();
            // Each key is read only when the smart value has it; the unboxing cast requires the
            // stored deadband to be a boxed double.
            if (a_pointSV.Contains("analogDeadband"))
                DeadBand = (double)a_pointSV.ConstituantSmartValues["analogDeadband"].GetValue();
            if (a_pointSV.Contains("alarmValues"))
                m_alarmValues = GetIntValues(a_pointSV.ConstituantSmartValues["alarmValues"]);
            if (a_pointSV.Contains("faultValues"))
                m_falutValues = GetIntValues(a_pointSV.ConstituantSmartValues["faultValues"]);
        }

        /// <summary>
        /// Initializes an instance of MultistateInputPoint class.
        /// </summary>
        /// <param name="a_device">TDevice class instance</param>
        /// <param name="a_relativeURI">Relative Uri of the openaccess object</param>
        internal TMultistateInputPoint(TPointDevice a_device, string a_relativeURI)
            : base(a_device, a_relativeURI)
        {
            //Initialize members with default values
            InitializeProperties();
            // Each constructor subscribes the rules once, so every rule runs once per Validate
            // call.
            InitializeValidationRules();
            // A point built from a URI is flagged as not yet stored and as having no pending
            // edits.
            IsNew = true;
            IsModified = false;
        }

        /// <summary>
        /// Initializes members with default values.
        /// </summary>
        private void InitializeProperties()
        {
            DeadBand = 0;
        }

        /// <summary>
        /// Initializes the validation rules
        /// </summary>
        private void InitializeValidationRules()
        {
            // Subscription order is run order: the state order rule records its message before the
            // deadband rule does.
            validate += AreStateValuesInOrder;
            validate += IsValidDeadBand;
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Light view of this point, read from PointBaseLight; the cast throws if that object is of
        /// another type.
        /// </summary>
        public IMultistateInputPointLight PointStatusInfo
        {
            get { return (IMultistateInputPointLight)PointBaseLight; }
        }

        /// <summary>
        /// Looked up through the parent device on every read rather than stored, so it follows
        /// whichever hardware point the device maps to this point.
        /// </summary>
        public IHardwarePointBase HwPoint
        {
            get { return ParentDeviceImpl.GetHwPoint(this); }
        }

        /// <summary>
        /// Gets or sets Deadband.
        /// </summary>
        public double DeadBand { get; set; }

        /// <summary>
        /// Gets or sets alarm values.
        /// </summary>
        public ICollection<int> AlarmValues
        {
            get { return m_alarmValues; }
            set
            {
                // Null is ignored. A non-empty collection is stored as given, so the caller and
                // this point share one instance. An empty one clears the current collection in
                // place instead of replacing it.
                if (value == null)
                    return;
                if (value.Count > 0)
                    m_alarmValues = value;
                else if (value.Count == 0)
                    m_alarmValues.Clear();
            }
        }

        /// <summary>
        /// Gets or sets falutValues.
        /// </summary>
        public ICollection<int> FaultValues
        {
            get { return m_falutValues; }
            set
            {
                // Same rules as AlarmValues: null is ignored, a non-empty collection is stored as
                // given, and an empty one clears in place.
                if (value == null)
                    return;
                if (value.Count > 0)
                    m_falutValues = value;
                else if (value.Count == 0)
                    m_falutValues.Clear();
            }
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// Overridden SetDataToSmartValue in base class.
        /// Maps the data from base class , class properties to SmartValue.
        /// </summary>
        /// <param name="a_pointSV">SmartValue that holds a_point data</param>
        protected override TStatus SetConfigDataToSmartValue(ref TObjectMgr.TSmartValue a_pointSV)
        {
            #region Setting Data from BaseClass

            // Base fields are written first; any status other than OK is returned before this
            // class writes its own fields.
            TStatus l_status = base.SetConfigDataToSmartValue(ref a_pointSV);
            if (l_status != TStatus.OK)
                return l_status;

            #endregion Setting Data from BaseClass

            #region preserving reference and HwRef

            if (a_pointSV.Contains("reference"))
            {
                // The reference comes from the light view. When that is null or empty, it falls
                // back to the hardware point's reference only if that is the comm-loss status URI,
                // with or without the trailing slash. Otherwise the null or empty value is written
                // as is.
                string reference = PointStatusInfo.ReferenceUri;
                if (String.IsNullOrEmpty(reference))
                {
                    string hwrefUri = HwPoint.ReferenceUri;
                    if (hwrefUri.Equals("/config/commLoss/status/") || hwrefUri.Equals("/config/commLoss/status"))
                        reference = hwrefUri;
                }
                a_pointSV.ConstituantSmartValues["reference"].SetValue(reference);
            }

            // Only keys the smart value already contains are written; absent keys are not added.
            if (a_pointSV.Contains("analogDeadband"))
                a_pointSV.ConstituantSmartValues["analogDeadband"].SetValue(DeadBand);
            if (a_pointSV.Contains("alarmValues"))
                SetIntValues(m_alarmValues, a_pointSV.ConstituantSmartValues["alarmValues"]);
            if (a_pointSV.Contains("faultValues"))
                SetIntValues(m_falutValues, a_pointSV.ConstituantSmartValues["faultValues"]);

            #endregion preserving reference and HwRef

            return l_status;
        }

        /// <summary>
        /// Overridden Copy in base class.
        /// Copies the data from this instance to passed MultistateInput object instance .
        /// </summary>
        /// <param name="point">MultistateInput object instance where data to be copied .</param>
        public override IPointBase Copy(IPointBase point)
        {
            // The point argument is replaced by a new point of the same type made by the parent
            // device, so the passed instance is not used. The values are copied onto the new
            // point, and base.Copy returns the result.
            point = ParentDeviceImpl.CreatePoint(PointStatusInfo.PointType);
            IMultistateInputPoint temp = point as IMultistateInputPoint;
            if (temp != null)
            {
                // The copy gets its own collections, so later edits do not affect this point.
                temp.AlarmValues = new List<int>(AlarmValues);
                temp.DeadBand = DeadBand;
                temp.FaultValues = new List<int>(FaultValues);
            }
            return base.Copy(point);
        }

        /// <summary>
        /// Validates object's state based on the rules added via BrokenRuleList.
        /// </summary>
        /// <returns>An instance of TStatus enumeration.</returns>
        public override TStatus Validate()
        {
            try
            {
                TStatus returnStatus = TStatus.OK;
                if (validate != null)
                {
                    // Clearing first means the result reflects only this run's rules, not messages
                    // left from an earlier call.
                    if (BrokenRuleList != null)
                        BrokenRuleList.Clear();

                    ValidationEventArgs e = new ValidationEventArgs();
                    // The rules run in subscription order: order check, then deadband check.
                    validate(e);

                    // The base rules run after this class's rules, and the hardware point's rules
                    // run last.
                    base.Validate();

                    // Tells the hardware point which software point type refers to it before it
                    // validates.
                    HwPoint.ReferencingSwPointType = TPointType.multistateInput;
                    HwPoint.Validate();
                }
                //Return appropriate status depending upon objects BrokenRuleCollection count .
                if ((BrokenRuleList != null && HwPoint.BrokenRuleList != null))
                    if ((BrokenRuleList.Count > 0 || HwPoint.BrokenRuleList.Count > 0))
                        returnStatus = TStatus.E_INVALID_DATA;
                // E_INVALID_DATA is returned only when both lists exist and at least one has an
                // entry; otherwise the status stays OK.
                return returnStatus;
            }
            catch (Exception ex)
            {
                // Any exception from the rules, the base or the hardware point is logged and
                // reported as invalid data.
                TPointUtilities.Log.writeLog(string.Format("TMultiStateInputPoint.Validate: - {0}", ex.Message), LogType.Error);
                return TStatus.E_INVALID_DATA;
            }
        }

        #endregion Protected Methods

        #region Private Methods-Validation rules

        ///<summary>
        ///Validation rule to validate the order of the state values
        ///</summary>
        private bool AreStateValuesInOrder(ValidationEventArgs e)
        {
            // Returns false and records a message when CheckStateValuesOrder fails; e carries
            // either that message or No Error.
            if (!CheckStateValuesOrder())
            {
                e.ErrorDescription = "State Values should be either Ascending or Descending order";
                if (BrokenRuleList.ContainsKey(this))
                {
                    
                    // A point that already has messages gets an array one slot longer, with the
                    // old messages copied first and the new one last.
                    string[] temp = new string[BrokenRuleList[this].Length + 1];
                    
                    BrokenRuleList[this].CopyTo(temp, 0);
                    temp[temp.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = temp;
                }
                else
                {
                    // A point with no entry yet gets a one-element array.
                    brokenRuleList.Add(this, new [] { e.ErrorDescription });
                }
                return false;
            }

            e.ErrorDescription = "No Error";
            return true;
        }

        /// <summary>
        /// Same recording pattern as AreStateValuesInOrder, used for the deadband rule.
        /// </summary>
        private bool IsValidDeadBand(ValidationEventArgs e)
        {
            if (!IsValidDeadBand())
            {
                e.ErrorDescription = "The difference between State values must be greater than or equal to the Deadband value.";
                if (BrokenRuleList.ContainsKey(this))
                {
                    string[] temp = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(temp, 0);
                    temp[temp.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = temp;
                }
                else
                {
                    brokenRuleList.Add(this, new [] { e.ErrorDescription });
                }
                return false;
            }
            e.ErrorDescription = "No Error";
            return true;
        }

        /// <summary>
        /// Checks that each gap between neighbouring state values is at least DeadBand, comparing
        /// values in the order StateValue.Values yields them. Example: states 0, 2, 5 with DeadBand
        /// 3 give gaps 2 and 3, and 3 &gt; 2 fails. With DeadBand 2 both gaps pass, since an equal
        /// gap is allowed.
        /// </summary>
        private bool IsValidDeadBand()
        {
            try
            {
                bool returnStatus = true;
                var lSortedStates = new System.Collections.ArrayList();
                // With fewer than two states, or with DeadBand set to -1, no gaps are checked and
                // the result is true.
                if (StateValue.Count > 1 && DeadBand != -1)
                {
                    foreach (var p in StateValue.Values)
                    {
                        double cVal;
                        // An entry that does not parse leaves cVal at 0, so it is compared as 0.
                        Double.TryParse(p, NumberStyles.Any, CultureInfo.InvariantCulture, out cVal);
                        lSortedStates.Add(cVal);
                    }

                    for (int i = 0; i < lSortedStates.Count; i++)
                    {
                        // The last entry has no successor, so pairs start at indexes 0 through
                        // Count - 2.
                        if (i != (lSortedStates.Count - 1))
                        {
                            double cVal1;
                            double cVal2;
                            cVal1 = (double)lSortedStates[i];
                            cVal2 = (double)lSortedStates[i + 1];
                            double compareResult = Math.Abs(cVal1 - cVal2);
                            // Stops at the first gap smaller than DeadBand.
                            if (DeadBand > compareResult)
                            {
                                returnStatus = false;
                                break;
                            }
                        }
                    }
                }
                return returnStatus;
            }
            catch (Exception ex)
            {
                // Any exception is logged and the rule fails.
                TPointUtilities.Log.writeLog(string.Format("TMultiStateOutputPoint.Validate: - {0}", ex.Message), LogType.Error);
                return false;
            }
        }

        /// <summary>
        /// Works in two passes. The first picks a direction from consecutive pairs (i, i+1) for i
        /// from 1 to Count - 1, and the second checks every pair against that direction. Example:
        /// 10, 20, 30 gives Ascending and passes. For 1, 5, 3 the first pass ends as Descending,
        /// taken from the last pair, and the pair 1, 5 then fails.
        /// </summary>
        private bool CheckStateValuesOrder()
        {
            bool returnStatus = true;
            string currentSequence = string.Empty;

            try
            {
                #region Determine whether the state values are ascending or descending
                for (int i = 1; i <= StateValue.Count; i++)
                {
                    // Stops once i reaches Count, since key i + 1 would be past the last state.
                    if (i >= StateValue.Count)
                        break;
                    // A pair whose second state is empty is left out of the direction.
                    if (StateValue[i + 1] == string.Empty)
                        continue;

                    double cVal1;
                    Double.TryParse(StateValue[i], NumberStyles.Any, CultureInfo.InvariantCulture, out cVal1);
                    double cVal2;
                    Double.TryParse(StateValue[i + 1], NumberStyles.Any, CultureInfo.InvariantCulture, out cVal2);
                    // Each non-equal pair overwrites the direction, so the last such pair decides
                    // it.
                    if (cVal1 < cVal2)
                        currentSequence = "Ascending";
                    else if (cVal1 > cVal2)
                        currentSequence = "Descending";
                    else if (cVal1 == cVal2)
                    {
                        // Two equal neighbours clear the direction and end the pass, which fails
                        // the check below; for example, 5, 5 fails.
                        currentSequence = string.Empty;
                        break;
                    }
                }

                // With more than one state and no direction found, including when every pair was
                // skipped, the values count as out of order. With zero or one state the check
                // passes.
                if (StateValue.Count > 1 && currentSequence.Equals(string.Empty))
                    return false;
                #endregion

                #region Check for the state value order
                for (int i = 1; i <= StateValue.Count; i++)
                {
                    if (i >= StateValue.Count)
                        break;
                    // A pair whose second state is empty is skipped, as in the direction pass.
                    if (StateValue[i + 1] == string.Empty)
                        continue;
                    double cVal1;
                    double cVal2;
                    Double.TryParse(StateValue[i], NumberStyles.Any, CultureInfo.InvariantCulture, out cVal1);
                    Double.TryParse(StateValue[i + 1], NumberStyles.Any, CultureInfo.InvariantCulture, out cVal2);

                    // Under Ascending any drop fails; under Descending any rise fails.
                    if (currentSequence.Equals("Ascending"))
                    {
                        if (cVal1 > cVal2)
                        {
                            returnStatus = false;
                            break;
                        }
                    }
                    else
                    {
                        if (cVal1 < cVal2)
                        {
                            returnStatus = false;
                            break;
                        }
                    }
                }
                #endregion

                return returnStatus;
            }
            catch (Exception ex)
            {
                // Any exception is logged and the values count as out of order.
                TPointUtilities.Log.writeLog(string.Format("TMultiStateOutputPoint.Validate: - {0}", ex.Message), LogType.Error);
                return false;
            }
        }

        #endregion Private Methods-Validation rules

        /// <summary>
        /// Builds a new multistate input at the next free index. The index may equal the configured
        /// maximum but not exceed it: with a maximum of 32, index 32 is accepted and index 33
        /// throws with the formatted resource message.
        /// </summary>
        internal static TMultistateInputPoint Create(TPointDevice a_device)
        {
            var availPointIndex = a_device.PointsLightImpl.GetAvailPointIndex(TPointType.multistateInput);
            var   maxPoints = (int)a_device.Points.AppConfig.MAX_POINTSLIST["/evox/point/mi/"];
            if (availPointIndex > maxPoints)
            {
                throw new Exception(string.Format(TPointUtilities.GetResourceString("s100078"),
                    (int)maxPoints)); // maximum MI points numbers
            }
            // The URI and the name share the index; for example, index 5 gives the name Multistate
            // Input 5.
            var l_pointRelativeUri = TTUFrameworkUtility.FomatUri("/evox/point/mi/", availPointIndex.ToString());
            var l_pointName = $"Multistate Input {availPointIndex}";

            // The point from the URI constructor is flagged new, and its light counterpart is then
            // created under the same URI and name.
            var pointObj = new TMultistateInputPoint(a_device, l_pointRelativeUri);

            TMultistateInputPointLight.Create(a_device, l_pointRelativeUri, l_pointName);
            return pointObj;
        }
    }
} 
