/*
 * Keeps a multistate output point in memory. Its relinquish default, deadband, heartbeat interval,
 * update priority and feedback reference are loaded from a configuration smart value and written
 * back after the base class's fields. Validate runs the state order rule and the feedback
 * reference rule subscribed in the constructors, then the base checks, then the linked hardware
 * point's checks. Save marks the hardware point as modified after a successful base save, and a
 * permanent Delete resets the hardware point before the base deletion runs. Create reserves the
 * next free output index and builds the point with its light counterpart.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Functions;
using Melremex.TTU.Data;
using TObjectModel;
using TOPBase;
using LogType = Functions.Utilities.LogType;
using TObjectMgr = TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// A multistate point with output settings and feedback data; its hardware point is resolved
    /// through the parent device.
    /// </summary>
    internal class TMultistateOutputPoint : TMultistatePointBase, IMultistateOutputPoint, IFeedbackData
    {
        /// <summary>
        /// Backing field for RelinquishDefault; the setter also copies it to the light object.
        /// </summary>
        private int m_RelinquishDefault;

        #region Private events

        /// <summary>
        /// An event to hook up other validation methods that specific to BasePoint.
        /// </summary>
        protected override event TPointBase.ValidationHandlerDelegate validate;

        #endregion Private events

        #region Public Properties

        /// <summary>
        /// Gets or sets the Type property of the object.
        /// </summary>
        public Int32 Type { get; set; }

        /// <summary>
        /// Reference of the point that gives feedback; the feedback rule requires it whenever
        /// off-normal event alarming is enabled.
        /// </summary>
        public string FeedbackReference { get; set; }

        /// <summary>
        /// Resolved by the parent device from FeedbackReference and this point's type on every
        /// read.
        /// </summary>
        public string FeedbackReferenceName
        {
            get { return ParentDevice.GetReferenceName(FeedbackReference, PointStatusInfo.PointType); }
        }

        /// <summary>
        /// Can be set only within this assembly; Copy carries it over to the new point.
        /// </summary>
        public string FeedbackValue { get; internal set; }

        public IHardwarePointBase HwPoint
        {
            get { return ParentDeviceImpl.GetHwPoint(this); }
        }

        public int RelinquishDefault
        {
            get { return m_RelinquishDefault; }
            set
            {
                m_RelinquishDefault = value;
                // The value is also written as a string to the light object when one exists, so
                // both views show the same relinquish default.
                if (PointBaseLight != null)
                {
                    ((TMultistateOutputPointLight)PointBaseLight).RelinquishDefault = m_RelinquishDefault.ToString();
                }
            }
        }

        /// <summary>
        /// Kept as text; loaded with ToString from the smart value and copied as is.
        /// </summary>
        public String Deadband { get; set; }

        public TimeSpan HeartBeatInterval { get; set; }

        public int UpdatePriority { get; set; }

        #endregion Public Properties

        #region Constructors

        internal TMultistateOutputPoint(TPointDevice a_device, TObjectMgr.TSmartValue a_pointSV)
            : base(a_device, a_pointSV)
        {
            // Defaults are set first, so keys missing from the smart value leave HeartBeatInterval
            // at zero and UpdatePriority at 16.
            InitializeProperties();
            InitializeValidationRules();
            if ((a_pointSV.Contains("deadband")))
                Deadband = a_pointSV.ConstituantSmartValues["deadband"].GetValue().ToString();
            // The unboxing casts require relinquishDefault and updatePriority to be stored as int
            // and heartbeatInterval as TimeSpan.
            if ((a_pointSV.Contains("relinquishDefault")))
                RelinquishDefault = (int)a_pointSV.ConstituantSmartValues["relinquishDefault"].GetValue();
            if ((a_pointSV.Contains("heartbeatInterval")))
                HeartBeatInterval = (TimeSpan)a_pointSV.ConstituantSmartValues["heartbeatInterval"].GetValue();
            if ((a_pointSV.Contains("updatePriority")))
                UpdatePriority = (int)a_pointSV.ConstituantSmartValues["updatePriority"].GetValue();
            if ((a_pointSV.Contains("feedbackReference")))
                FeedbackReference = a_pointSV.ConstituantSmartValues["feedbackReference"].GetValue().ToString();
        }

        internal TMultistateOutputPoint(TPointDevice a_device, string a_relativeURI)
            : base(a_device, a_relativeURI)
        {
            //Initialize members with default values
            InitializeProperties();
            // Subscribes the two rules once; the order check runs before the feedback check.
            InitializeValidationRules();
            // A point built from a URI is flagged as not yet stored and as having no pending
            // edits.
            IsNew = true;
            IsModified = false;
        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Initializes members with default values.
        /// </summary>
        private void InitializeProperties()
        {
            HeartBeatInterval = new TimeSpan(0, 0, 0);
            UpdatePriority = 16;
        }

        /// <summary>
        /// Initializes the validation rules
        /// </summary>
        private void InitializeValidationRules()
        {
            validate += AreStateValuesInOrder;
            validate += IsValidFeedbackReference;
        }

        #endregion Private Methods

        #region Protected Methods

        /// <summary>
        /// Overridden SetDataToSmartValue in base class.
        /// Maps the data from base class , class properties to SmartValue.
        /// </summary>
        /// <param name="a_pointSV">SmartValue that holds a_point data</param>
        protected override TStatus SetConfigDataToSmartValue(ref TObjectMgr.TSmartValue a_pointSV)
        {
            #region Setting Data from BaseClass

            // Base fields are written first; a non-OK status is returned before any of this
            // class's fields are written.
            TStatus l_status = base.SetConfigDataToSmartValue(ref a_pointSV);
            if (l_status != TStatus.OK)
                return l_status;

            #endregion Setting Data from BaseClass

            #region preserving reference and HwRef

            // Each value is written only under a key the smart value already has; absent keys are
            // not added.
            if (a_pointSV.Contains("relinquishDefault"))
                a_pointSV.ConstituantSmartValues["relinquishDefault"].SetValue(RelinquishDefault);
            if ((a_pointSV.Contains("reference")))
                a_pointSV.ConstituantSmartValues["reference"].SetValue(PointStatusInfo.ReferenceUri);
            if ((a_pointSV.Contains("heartbeatInterval")))
                a_pointSV.ConstituantSmartValues["heartbeatInterval"].SetValue(HeartBeatInterval);
            if ((a_pointSV.Contains("updatePriority")))
                a_pointSV.ConstituantSmartValues["updatePriority"].SetValue(UpdatePriority);
            if ((a_pointSV.Contains("feedbackReference")))
                a_pointSV.ConstituantSmartValues["feedbackReference"].SetValue(FeedbackReference);

            #endregion preserving reference and HwRef
            return l_status;
        }

        /// <summary>
        /// Deletes the point from the underlying database
        /// </summary>
        /// <param name="a_permanent">if true, permanently deletes the point from underlying database</param>
        /// <returns>TStatus value indicating the status of the operation</returns>
        public override TStatus Delete(bool a_permanent)
        {
            // The termination type is read from the reference before base.Delete runs.
            string hwTermination = THwIOTypes.GetHwTerminationType(PointStatusInfo.ReferenceUri);

            // Only a permanent delete resets the hardware point; a non-permanent one leaves it
            // unchanged.
            if (a_permanent)
                HwPoint.ResetHwPoint(hwTermination);

            return base.Delete(a_permanent);
        }

        /// <summary>
        /// Saves the point to the underlying database
        /// </summary>
        /// <returns>TStatus value indicating this status of the operation</returns>
        public override TStatus Save()
        {
            TStatus status;
            try
            {
                status = base.Save();
                // The hardware point is marked modified only after the base save returns OK.
                if (status == TStatus.OK)
                    HwPoint.Modified = true;
            }
            catch (Exception ex)
            {
                // An exception is logged and reported as E_FAILED instead of propagating.
                TPointUtilities.Log.writeLog(string.Format("TPointBase.Save: - {0}", ex.Message), LogType.Error);
                status = TStatus.E_FAILED;
            }

            return status;
        }

        /// <summary>
        /// Overridden Copy in base class.
        /// Copies the data from this instance to passed MultistateOutput object instance .
        /// </summary>
        /// <param name="point">MultistateOutput object instance where data to be copied .</param>
        public override IPointBase Copy(IPointBase point)
        {
            // The point argument is replaced by a new point of this type from the parent device.
            // The values are copied onto it only when it is a TMultistateOutputPoint, and
            // base.Copy returns the result.
            point = ParentDevice.CreatePoint(PointStatusInfo.PointType);
            TMultistateOutputPoint temp = point as TMultistateOutputPoint;
            if (temp != null)
            {
                temp.Deadband = Deadband;
                temp.FeedbackReference = FeedbackReference;
                temp.FeedbackValue = FeedbackValue;
                temp.HeartBeatInterval = HeartBeatInterval;
                // Set through the property, so the new point's light object receives the value as
                // well.
                temp.RelinquishDefault = RelinquishDefault;
                temp.Type = Type;
                temp.UpdatePriority = UpdatePriority;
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
                    // Cleared first so that only this run's messages count.
                    if (BrokenRuleList != null)
                        BrokenRuleList.Clear();

                    ValidationEventArgs e = new ValidationEventArgs();
                    validate(e);

                    // The base rules, then the hardware point's rules, follow this class's rules.
                    base.Validate();

                    HwPoint.Validate();
                }
                //Return appropriate status depending upon objects BrokenRuleCollection count .
                if ((BrokenRuleList != null && HwPoint.BrokenRuleList != null))
                    if ((BrokenRuleList.Count > 0 || HwPoint.BrokenRuleList.Count > 0))
                        returnStatus = TStatus.E_INVALID_DATA;
                // E_INVALID_DATA is returned only when both lists exist and at least one has
                // entries.
                return returnStatus;
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported as invalid data.
                TPointUtilities.Log.writeLog(string.Format("TMultiStateOutputPoint.Validate: - {0}", ex.Message), LogType.Error);
                return TStatus.E_INVALID_DATA;
            }
        }

        #region Private methods

        ///<summary>
        ///Validation rule to validate the order of the state values
        ///</summary>
        private bool AreStateValuesInOrder(ValidationEventArgs e)
        {
            // On failure the message is appended to this point's broken-rule entry by growing its
            // array by one, or added as a new one-element entry.
            if (!CheckStateValuesOrder())
            {
                e.ErrorDescription = "State Values should be either Ascending or Descending order";
                if (BrokenRuleList.ContainsKey(this))
                {
                    string[] temp = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(temp, 0);
                    temp[temp.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = temp;
                }
                else
                {
                    brokenRuleList.Add(this, new[] { e.ErrorDescription });
                }
                return false;
            }
            e.ErrorDescription = "No Error";
            return true;
        }

        /// <summary>
        /// Fails only when off-normal event alarming is enabled and FeedbackReference is null or
        /// empty; otherwise the rule passes.
        /// </summary>
        private bool IsValidFeedbackReference(ValidationEventArgs e)
        {
            bool returnStatus = true;

            if ((AlarmingInfo.EventEnableOffNormal))
            {
                if (FeedbackReference == null)
                {
                    e.ErrorDescription = "Feedback Reference must be configured in order for the point to not be in a fault condition";
                    returnStatus = false;
                }
                else if (FeedbackReference.Equals(String.Empty))
                {
                    e.ErrorDescription = "Feedback Reference must be configured in order for the point to not be in a fault condition";
                    returnStatus = false;
                }
            }

            // The message is recorded the same way as in AreStateValuesInOrder.
            if (!returnStatus)
            {
                if (BrokenRuleList.ContainsKey(this))
                {
                    string[] temp = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(temp, 0);
                    temp[temp.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = temp;
                }
                else
                {
                    brokenRuleList.Add(this, new[] { e.ErrorDescription });
                }
                return false;
            }

            e.ErrorDescription = "No Error !";
            return returnStatus;
        }

        /// <summary>
        /// Checked only when there is more than one state. The first pass takes the direction of
        /// the last non-equal pair (i, i+1), and the second fails on any pair against it. Empty
        /// states are not skipped and parse as 0: for 3, empty, 1 the pair 0, 1 sets Ascending, and
        /// then the pair 3, 0 fails.
        /// </summary>
        private bool CheckStateValuesOrder()
        {
            bool returnStatus = true;
            string currentSequence = string.Empty;

            try
            {
                if (StateValue.Count > 1)
                {
                    #region Determine whether the state values are ascending or descending

                    for (int i = 1; i <= StateValue.Count; i++)
                    {
                        // Stops at i = Count, so the last pair read is (Count - 1, Count).
                        if (i >= StateValue.Count)
                            break;

                        double cVal1;
                        Double.TryParse(StateValue[i], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out cVal1);
                        double cVal2;
                        Double.TryParse(StateValue[i+1], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out cVal2);
                        if (cVal1 < cVal2)
                            currentSequence = "Ascending";
                        else if (cVal1 > cVal2)
                            currentSequence = "Descending";
                        else if (cVal1 == cVal2)
                        {
                            // Equal neighbours end the pass with no direction, which fails the
                            // check below.
                            currentSequence = string.Empty;
                            break;
                        }
                    }

                    // No direction means the values are not strictly ordered, so the rule fails at
                    // once.
                    if (currentSequence.Equals(string.Empty))
                        return false;

                    #endregion Determine whether the state values are ascending or descending

                    #region Check for the state value order

                   for (int i = 1; i <= StateValue.Count; i++)
                    {
                        if (i >= StateValue.Count)
                            break;
                        
                        double cVal1;
                        double cVal2;
                        Double.TryParse(StateValue[i], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out cVal1);
                        Double.TryParse(StateValue[i+1], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out cVal2);

                        // Under Ascending any drop fails; otherwise any rise fails.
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

                    #endregion Check for the state value order
                }

                // With zero or one state the result stays true.
                return returnStatus;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and the check fails.
                TPointUtilities.Log.writeLog(string.Format("TMultiStateOutputPoint.Validate: - {0}", ex.Message), LogType.Error);
                return false;
            }
        }

        #endregion Private methods

        #endregion Protected Methods

        /// <summary>
        /// Takes the next free output index. It may equal the configured maximum but not exceed it:
        /// with a maximum of 32, index 32 is accepted and index 33 throws with the formatted
        /// resource message.
        /// </summary>
        internal static TMultistateOutputPoint Create(TPointDevice a_device)
        {
            var availPointIndex = a_device.PointsLightImpl.GetAvailPointIndex(TPointType.multistateOutput);
            var maxPoints = (int)a_device.Points.AppConfig.MAX_POINTSLIST["/evox/point/mo/"];
            if (availPointIndex > maxPoints)
            {
                throw new Exception(string.Format(TPointUtilities.GetResourceString("s100079"),
                    (int)maxPoints)); // maximum MO points numbers
            }
            // The URI and the name share the index; for example, index 4 gives Multistate Output
            // 4.
            var l_pointRelativeUri = TTUFrameworkUtility.FomatUri("/evox/point/mo/", availPointIndex.ToString());
            var l_pointName = $"Multistate Output {availPointIndex}";

            // The new point is flagged new, and its light counterpart is then created under the
            // same URI and name.
            var pointObj = new TMultistateOutputPoint(a_device, l_pointRelativeUri);

            TMultistateOutputPointLight.Create(a_device, l_pointRelativeUri, l_pointName);
            return pointObj;
        }
    }
}
