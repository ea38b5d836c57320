/*
 * Provides the behaviour shared by the binary point types shown. It reads reverse polarity and the
 * nested active and inactive enable flags from config data, and keeps a two-entry map from true
 * and false to display text. It writes the text, polarity and flags back into a smart value,
 * copies them onto another binary point, and checks the active and inactive texts. In the
 * subclasses shown, SetConfigDataToSmartValue calls this class's version before adding their own
 * fields. Their Copy and Validate overrides do their own work first and call this class's version
 * last.
 */
using System;
using System.Collections.Generic;
using Functions.Utilities;
using OPSupport;
using TObjectModel;
using TObjectModel.TObjectMgr;
using TOPBase;

namespace Melremex.TTU.Data {

    /// <summary>
    /// Represents the base class for Binary Points
    /// </summary>
    internal class TBinaryPointBase : 
        TPointBase,
        IBinaryPointBase
    {
        #region Events        
        /// <summary>
        /// The active/inactive text rule is added through this event in InitializeValidationRules.
        /// </summary>
        protected override event ValidationHandlerDelegate validate;
        #endregion Event
        
        #region IBinaryPointBase Members
        /// <summary>
        /// Gets point status information.
        /// </summary>
        public new IBinaryPointBaseLight PointStatusInfo
        {
            // The cast to the public interface goes through PointStatusInfoImpl.
            get { return this.PointStatusInfoImpl; }
        }

        /// <summary>
        /// Gets point status information.
        /// </summary>
        internal TBinaryPointBaseLight PointStatusInfoImpl
        {
            // A direct cast, so a PointBaseLight that is not a TBinaryPointBaseLight throws
            // InvalidCastException.
            get { return (TBinaryPointBaseLight)PointBaseLight; }
        }        
        #endregion IBinaryPointBase Members

        #region IBinaryPointBase Members
        /// <summary>
        /// Gets or sets available value list.
        /// </summary>
        public Dictionary<bool, string> AvailableValueList { get; private set; }
        #endregion IBinaryPointBase Members

        #region IBinaryValue Members
        /// <summary>
        /// Gets or sets true if enable reverse polarity
        /// </summary>
        public bool ReversePolarity { get; set; }
        /// <summary>
        /// Gets or sets active state
        /// </summary>
        public bool Active { get; set; }
        /// <summary>
        /// Gets or sets inactive state
        /// </summary>
        public bool InActive { get; set; }
        /// <summary>
        /// Refresh the actual value from the read smart value
        /// and retun whether its value is changed or not
        /// </summary>
        /// <param name="a_svValue">TSmartValue instance</param>
        /// <returns>true if value get changed otherwise false</returns>
        protected override bool RefreshOutOfServiceValue(TSmartValue a_svValue)
        {
            // Returns false, and leaves the actual value as it was, unless the value exists and
            // its read succeeded.
            bool retVal = false;
            if(
                a_svValue != null && 
                a_svValue.State == TSmartValue.TPropertyStatus.BeingReadSucceeded)
            {
                // The cast expects the smart value to hold a bool.
                PointStatusInfoImpl.ActualValue = (bool)a_svValue.GetValue();
                retVal = true;
            }

            return retVal;
        }   

       protected override TStatus SetConfigDataToSmartValue(ref TSmartValue a_pointSV)
        {
            // When the base returns a non-OK status it is passed on and none of the binary fields
            // are written.
            TStatus retVal = base.SetConfigDataToSmartValue(ref a_pointSV);
            if (retVal != TStatus.OK)
            {
                return retVal;
            }

            if (a_pointSV.Contains("activeText"))
            {
                // The texts come from the light status object, not from AvailableValueList.
                a_pointSV.ConstituantSmartValues["activeText"].SetValue(PointStatusInfo.ActiveText);
            }
            if (a_pointSV.Contains("inactiveText"))
            {
                a_pointSV.ConstituantSmartValues["inactiveText"].SetValue(PointStatusInfo.InactiveText);
            }
            if (a_pointSV.Contains("reversePolarity"))
            {
                a_pointSV.ConstituantSmartValues["reversePolarity"].SetValue(ReversePolarity);
            }
            if (a_pointSV.Contains("tgpBinaryEnable"))
            {
                // The enable flags sit in a nested smart value, so they are written through
                // SetTgpBinaryEnable.
                SetTgpBinaryEnable(a_pointSV.GetSmartValue("tgpBinaryEnable"));
            }
            // Reaching this point always yields OK; fields missing from the smart value are
            // skipped silently.
            return TStatus.OK;
        }

        /// <summary>
        /// Get the string representation of a_value 
        /// </summary>
        /// <param name="a_value">boolean value to convert as string</param>
        /// <returns>Value's string representation</returns>
        public string GetValueText(bool a_value)
        {
            // false maps to the inactive text and true to the active text, without falling back to
            // "True" or "False" the way AvailableValueList does.
            if (false == a_value)
            {
                return PointStatusInfo.InactiveText;
            }

            return PointStatusInfo.ActiveText;
        }

        /// <summary>
        /// Each flag is read only when the nested value contains it; a missing flag keeps its
        /// previous value.
        /// </summary>
        private void GetTgpBinaryEnable(TSmartValue a_svBinaryEnable)
        {
            if (a_svBinaryEnable.ConstituantSmartValues.Contains("active"))
            {
                Active = (bool)a_svBinaryEnable.ConstituantSmartValues["active"].GetValue();
            }
            if (a_svBinaryEnable.ConstituantSmartValues.Contains("inactive"))
            {
                InActive = (bool)a_svBinaryEnable.ConstituantSmartValues["inactive"].GetValue();
            }
        }
        /// <summary>
        /// Mirrors GetTgpBinaryEnable, writing Active and InActive back into the same nested
        /// fields.
        /// </summary>
        private void SetTgpBinaryEnable(TSmartValue a_svBinaryEnable)
        {
            if (a_svBinaryEnable.ConstituantSmartValues.Contains("active"))
            {
                a_svBinaryEnable.ConstituantSmartValues["active"].SetValue(Active);
            }
            if (a_svBinaryEnable.ConstituantSmartValues.Contains("inactive"))
            {
                a_svBinaryEnable.ConstituantSmartValues["inactive"].SetValue(InActive);
            }
        }
        #endregion IBinaryPointBase Members

        /// <summary>
        /// Copy the Point
        /// </summary>
        /// <param name="point">Instance of the Point from which to copy </param>
        /// <returns>Point instance</returns>
        public override IPointBase Copy(IPointBase point)
        {
            // Fields are copied only when the target is a binary point; ActualValue is copied
            // along with the texts and flags.
            IBinaryPointBase pp = point as IBinaryPointBase;
            if (pp != null)
            {
                pp.Active = this.Active;
                pp.PointStatusInfo.ActiveText = this.PointStatusInfo.ActiveText;
                pp.PointStatusInfo.ActualValue = this.PointStatusInfo.ActualValue;
                pp.InActive = this.InActive;
                pp.PointStatusInfo.InactiveText = this.PointStatusInfo.InactiveText;
                pp.ReversePolarity = this.ReversePolarity;
            }

            return base.Copy(point);
        }

        /// <summary>
        /// This method does not clear BrokenRuleList; the subclass overrides shown clear it before
        /// running their rules.
        /// </summary>
        public override TStatus Validate()
        {
            try
            {
                // execute validation specific to this class
                if (validate != null)
                {
                    this.validate(new ValidationEventArgs());
                }

                return base.Validate();
            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported as TStatus.BAD.
                TPointUtilities.Log.writeLog(string.Format("TBinaryPointBase.Validate: - {0}", ex.Message), Functions.Utilities.LogType.FILE);
                return TStatus.BAD;
            }
        }
        
        /// <summary>
        ///  Check whether ActiveInactive Text  is valid or not
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool IsValidActiveInActiveText(ValidationEventArgs e)
        {
            bool isValid = true;
            // An empty text on either side gives one message, and then the length test is skipped.
            if (string.IsNullOrEmpty(PointStatusInfo.ActiveText) || string.IsNullOrEmpty(PointStatusInfo.InactiveText))
            {
                e.ErrorDescription = @"Active/Inactive Text Should not be empty";
                isValid = false;
            }
            else if (Functions.Utilities.Utilities_String.GetByteCount(PointStatusInfo.InactiveText) > 32 || Functions.Utilities.Utilities_String.GetByteCount(PointStatusInfo.ActiveText) > 32)
            {
                // The limit is a byte count from Utilities_String.GetByteCount, not a character
                // count: 33 bytes fails and 32 passes.
                e.ErrorDescription = "Active Or Inactive text has exceeded maximum length of characters.Please revise the name before saving this point.";
                isValid = false;
            }
            if (!isValid)
            {
                // Messages are added to this point's existing entry in the same way as in the
                // other rule methods.
                if (this.BrokenRuleList.ContainsKey(this))
                {
                    // enlarge the allocated space
                    string[] errDesc = new string[this.BrokenRuleList[this].Length + 1];
                    this.BrokenRuleList[this].CopyTo(errDesc, 0);
                    errDesc[errDesc.Length - 1] = e.ErrorDescription;
                    this.BrokenRuleList[this] = errDesc;
                }
                else
                {
                    this.brokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }
            }
            else
            {
                e.ErrorDescription = "No Error";
            }
            return isValid;
        }

        #region Constructor
        /// <summary>
        /// Default constructor
        /// equired to display/edit point
        /// </summary>
        /// <param name="a_device">TBASDevice instance</param>
        /// <param name="a_pointSV">TSmartValue instance</param>
        internal TBinaryPointBase(TPointDevice a_device, TSmartValue a_pointSV)
            : base(a_device, a_pointSV)
        {
            // Errors while reading config are logged and swallowed, so construction goes on with
            // whatever was already set.
            try
            {
                // Rules are registered before InitializeProperties, which reads the status texts.
                InitializeValidationRules();

                InitializeProperties();

                if (a_pointSV.Contains("reversePolarity"))
                {
                    // The cast expects a bool in the smart value.
                    ReversePolarity = (bool)a_pointSV.ConstituantSmartValues["reversePolarity"].GetValue();
                }
                if (a_pointSV.Contains("tgpBinaryEnable"))
                {
                    this.GetTgpBinaryEnable(a_pointSV.GetSmartValue("tgpBinaryEnable"));
                }
            }
            catch (Exception e)
            {
                TPointUtilities.Log.writeLog(string.Format("TBinaryPointBase.Constructor: - {0}", e.Message), Functions.Utilities.LogType.FILE);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TBinaryPointBase"/> class.
        /// Required to create point
        /// </summary>
        /// <param name="a_device">TBASDevice instance</param>
        /// <param name="a_relativeURI">Relative URI of the point</param>
        internal TBinaryPointBase(TPointDevice a_device, string a_relativeURI)
            : base(a_device, a_relativeURI)
        {
            // The URI constructor runs the same setup but reads no config data.
            this.InitializeValidationRules();
            
            this.InitializeProperties();
        }

        #endregion Constructor

        
        /// <summary>
        /// Built once at construction, so later edits to the texts do not update this map. For
        /// example, ActiveText "On" with an empty InactiveText gives true→"On" and false→"False".
        /// </summary>
        private void InitializeProperties()
        {
            // Fill available value list
            AvailableValueList = new Dictionary<bool, string>(2);
            AvailableValueList.Add(true, this.PointStatusInfo == null || PointStatusInfo.ActiveText.Length == 0 ? bool.TrueString : PointStatusInfo.ActiveText);
            AvailableValueList.Add(false, this.PointStatusInfo == null || PointStatusInfo.InactiveText.Length == 0 ? bool.FalseString : PointStatusInfo.InactiveText);
        }

        private void InitializeValidationRules()
        {
            // Registers the active/inactive text check as a validation handler.
            this.validate += IsValidActiveInActiveText;
        }
    }
}
