/*
 * Wraps a multistate point and keeps its configuration in step with a stored smart value. The
 * constructors read the number of states, the state names and the per-state analog values from the
 * smart value, and SetConfigDataToSmartValue writes them back in the same shape. State names live
 * on the light status object reached through PointStatusInfo, while the analog values are held
 * here in m_stateValue. Both are keyed from 1 in read order, whereas the smart value children are
 * named from 0. Two validation handlers are subscribed at construction and run when Validate
 * raises the validate event, each recording a message in BrokenRuleList.
 */
#region Using directives

using System;
using System.Collections.Generic;
using Functions.Utilities;
using OPSupport;
using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;

#endregion

namespace Melremex.TTU.Data
{
    internal class TMultistatePointBase : TPointBase, IMultistatePointBase
    {
        #region Private Fields

        /// <summary>
        /// Analog value text per state, keyed 1..n in the order the analogValueTable children were
        /// read; empty after construction from a relative URI.
        /// </summary>
        private Dictionary<int, string> m_stateValue;

        /// <summary>
        /// Starts at 1, and a stored numberOfStates of 0 is also turned into 1, so the count read
        /// from the smart value is never 0.
        /// </summary>
        private int m_noOfStates;

        #endregion

        #region Constructors and Destructor

        /// <summary>Initializes a new instance of the TMultistatePointBase class.</summary>
        internal TMultistatePointBase(TPointDevice a_device, TSmartValue a_pointSV)
            : base(a_device, a_pointSV)
        {

            m_noOfStates = 1;

            // Both state name checks are subscribed, in this order, and run each time Validate
            // raises the event.
            validate += AreStateNamesValid;
            validate += AreStateNamesLengthValid;

            // State text and the value table are both read from the stored smart value.
            SetStateText(a_pointSV);
            SetStateValue(a_pointSV);

            // If numberOfStates is absent the count stays at 1; for example a stored 4 gives 4 and
            // a stored 0 gives 1.
            if (a_pointSV.Contains("numberOfStates"))
            {
                if ((int)a_pointSV.ConstituantSmartValues["numberOfStates"].GetValue() != 0)
                {
                    this.m_noOfStates = (int)a_pointSV.ConstituantSmartValues["numberOfStates"].GetValue();
                }
                else
                {
                    this.m_noOfStates = 1;
                }
            }
        }

        /// <summary>
        /// Builds a point from a relative URI with no stored configuration: state names stay as the
        /// light object holds them, the analog table is empty and the count is 1.
        /// </summary>
        internal TMultistatePointBase(TPointDevice a_device, string a_relativeURI)
            : base(a_device, a_relativeURI)
        {
            m_noOfStates = 1;

            validate += AreStateNamesValid;
            validate += AreStateNamesLengthValid;

            // SetStateText returns at once on null, so the light object's StateText is not
            // replaced here, while SetStateValue still creates an empty table.
            SetStateText(null);
            SetStateValue(null);

            NoOfStates = 1;
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Exposes the light status object held by the base class, viewed through the multistate
        /// interface that carries StateText.
        /// </summary>
        public IMultistatePointBaseLight PointStatusInfo => this.PointStatusInfoImpl;

        /// <summary>
        /// Same object as PointStatusInfo, cast to the concrete light type so
        /// RefreshOutOfServiceValue can set ActualValue.
        /// </summary>
        internal TMultistatePointBaseLight PointStatusInfoImpl => (TMultistatePointBaseLight)(object)PointBaseLight;

        public int NoOfStates
        {
            get { return m_noOfStates; }
            set { m_noOfStates = value; }
        }

        public Dictionary<int, string> StateValue
        {
            get { return m_stateValue; }
            set
            {
                // A table of a different size is always taken; one of the same size is taken only
                // when some state's value text differs, so assigning an equal table keeps the
                // current instance. For example {1:"0",2:"5"} against {1:"0",2:"7"} is replaced
                // because key 2 differs.
                if (m_stateValue.Count != value.Count)
                {
                    m_stateValue = value;
                }
                else
                {
                    foreach (int stateKey in m_stateValue.Keys)
                    {
                        if (!m_stateValue[stateKey].ToString().Equals(value[stateKey].ToString()))
                        {
                            m_stateValue = value;
                            break;
                        }
                    }
                }
            }
        }
        #endregion Public Methods


        #region Protected Methods

        protected override event ValidationHandlerDelegate validate;

        /// <summary>Refreshes the out of service value.</summary>
        /// <param name="a_svValue">
        ///     <paramref name="a_svValue">a_svValue</paramref>.
        /// </param>
        /// <returns>
        ///     <paramref name="System.Boolean"/>
        /// </returns>
        protected override bool RefreshOutOfServiceValue(TSmartValue a_svValue)
        {
            var val = false;
            // Only a present smart value in the Valid state updates ActualValue, as an integer;
            // the return value tells the caller whether that happened.
            if ((a_svValue != null)
                && (a_svValue.State == TSmartValue.TPropertyStatus.Valid))
            {
                PointStatusInfoImpl.ActualValue = (int)a_svValue.GetValue();
                val = true;
            }

            return val;
        }

        /// <summary>This Function will read the stateText from the Smart Value and
        /// will return the StateText Dictionary Object.</summary>
        /// <param name="a_pointSv">a_pointSv.</param>
        /// <returns>
        ///     <paramref name="Dictionary&lt;System.Int32, System.String&gt;"/>
        /// </returns>
        internal static Dictionary<int, string> GetStateText(TSmartValue a_pointSv)
        {
            var stateText = new Dictionary<int, string>();
            // Same reading as SetStateText but into a new dictionary that is returned, leaving the
            // point untouched; a null smart value raises an exception instead of giving an empty
            // result.
            if (a_pointSv == null)
            {
                throw new Exception("");
            }

            if (a_pointSv.Contains("stateText"))
            {
                var stateTextSmartValue = a_pointSv.ConstituantSmartValues["stateText"];
                // Keys count up from 1 in enumeration order, and a blank name falls back to its
                // own key: children "Off", "", "On" give {1:"Off", 2:"2", 3:"On"}.
                int i = 0;
                foreach (TSmartValue textSmartValue in stateTextSmartValue.ConstituantSmartValues.Values)
                {
                    i++;
                    var text = ((TSmartValue)(TSmartString)textSmartValue).GetValue().ToString();
                    if (text.Length == 0)
                    {
                        text = i.ToString();
                    }

                    stateText.Add(i, text);
                }
            }
            return stateText;
        }
        /// <summary>
        /// This Function will read the stateText from the Smart Value and
        /// will set the StateText Dictionary Object
        /// </summary>
        private void SetStateText(TSmartValue a_pointSv)
        {
            // On null the existing StateText on the light object is kept; otherwise it is replaced
            // by a fresh dictionary even when no stateText child exists.
            if (a_pointSv == null)
            {
                return;
            }
            this.PointStatusInfo.StateText = new Dictionary<int, string>();
            if (a_pointSv.Contains("stateText"))
            {
                var stateTextSmartValue = a_pointSv.ConstituantSmartValues["stateText"];
                int i = 0;
                foreach (TSmartValue textSmartValue in stateTextSmartValue.ConstituantSmartValues.Values)
                {
                    i++;
                    var text = ((TSmartValue)(TSmartString)textSmartValue).GetValue().ToString();
                    if (text.Length == 0)
                    {
                        text = i.ToString();
                    }

                    this.PointStatusInfo.StateText.Add(i, text);
                }
            }
        }

        private void SetStateValue(TSmartValue a_pointSv)
        {
            // The table is recreated first, so it is empty rather than null when the smart value
            // is null or has no analogValueTable.
            m_stateValue = new Dictionary<int, string>();
            if (a_pointSv == null)
            {
                return;
            }

            if (a_pointSv.Contains("analogValueTable"))
            {
                var analogValueSmartValue = a_pointSv.ConstituantSmartValues["analogValueTable"];
                int i = 0;
                // Each entry is read as a TSmartDouble and stored as its value text, keyed from 1
                // in read order like the state names.
                foreach (TSmartDouble textSmartValue in analogValueSmartValue.ConstituantSmartValues.Values)
                {
                    i++;
                    var text = ((TSmartValue)textSmartValue).GetValue().ToString();
                    if (text.Length == 0)
                    {
                        text = string.Empty;
                    }

                    m_stateValue.Add(i, text);
                }
            }
        }

        /// <summary>
        /// Writes this point's state configuration into the smart value after the base class has
        /// written its own part; a failing base status is returned unchanged and nothing of this
        /// class is written.
        /// </summary>
        protected override TStatus SetConfigDataToSmartValue(ref TSmartValue a_pointSV)
        {
            var result = base.SetConfigDataToSmartValue(ref a_pointSV);
            if (TStatus.OK != result)
            {
                return result;
            }

            if (a_pointSV.Contains("numberOfStates"))
            {
                a_pointSV.ConstituantSmartValues["numberOfStates"].SetValue(NoOfStates);
            }

            // Update State Text
            TSmartValue stateText = null;
            TSmartValue analogValueTable = null;

            // Both lists are rebuilt from scratch: their children are cleared and then re-added
            // from the current state names, so states removed since the last save disappear from
            // the stored value.
            if (a_pointSV.ConstituantSmartValues.Contains("stateText"))
            {
                stateText = a_pointSV.GetSmartValue("stateText");
            }
            if (a_pointSV.ConstituantSmartValues.Contains("analogValueTable"))
            {
                analogValueTable = a_pointSV.GetSmartValue("analogValueTable");
            }
            // Delete the Existing state text
            if (stateText != null)
            {
                // Clear the existing states
                stateText.ConstituantSmartValues.Clear();
            }
            if (analogValueTable != null)
            {
                analogValueTable.ConstituantSmartValues.Clear();
            }
            foreach (KeyValuePair<int, string> stateTextListItem in PointStatusInfo.StateText)
            {

                // Children are named from 0 while the dictionaries are keyed from 1, so state key
                // 1 is stored as child "0".
                var stateKey = (stateTextListItem.Key - 1).ToString();
                var stateTextListItemValue = stateTextListItem.Value;
                string mappedStateValue = null;

                if (StateValue.ContainsKey(stateTextListItem.Key))
                {
                    mappedStateValue = StateValue[stateTextListItem.Key];
                }

                var stateTextValue = TConnectionManager.UniqueInstance.CreateStringSmartValue();
                var analogValueTableValue = TConnectionManager.UniqueInstance.CreateRealSmartValue();

                ((TSmartValue)stateTextValue).SetValue((object)stateTextListItemValue);
                if (stateText != null)
                {
                    stateText.ConstituantSmartValues.Add(stateKey, stateTextValue);
                }

                // An analog entry is written only where StateValue holds non-empty text for that
                // key, so the table can have fewer children than stateText: names {1:"Off",2:"On"}
                // with values {1:"0"} give stateText children "0" and "1" but analogValueTable
                // only "0".
                if (analogValueTable != null && !string.IsNullOrEmpty(mappedStateValue))
                {
                    ((TSmartValue)analogValueTableValue).SetValue((object)mappedStateValue);
                    analogValueTable.ConstituantSmartValues.Add(stateKey, analogValueTableValue);
                }
            }

            return TStatus.OK;
        }

        /// <summary>
        /// Reads an integer list from a smart value's children in enumeration order, skipping null
        /// children; a null smart value yields an empty list.
        /// </summary>
        protected static IList<int> GetIntValues(TSmartValue a_svIntList)
        {
            IList<int> valueList = new List<int>();

            if (a_svIntList != null)
            {
                foreach (TSmartValue sval in a_svIntList.ConstituantSmartValues.Values)
                {
                    if (sval != null)
                    {
                        int value = (int)sval.GetValue();
                        valueList.Add(value);
                    }
                }
            }

            return valueList;
        }

        /// <summary>
        /// Replaces the children of an integer list smart value with one obix:int per element,
        /// indexed from 0 in collection order; if either argument is null the smart value is left
        /// untouched, and an empty collection leaves it with no children.
        /// </summary>
        protected static void SetIntValues(ICollection<int> a_intValues, TSmartValue a_svIntList)
        {
            if ((a_intValues == null) || (a_svIntList == null))
            {
                return;
            }

            a_svIntList.ConstituantSmartValues.Clear();
            if (a_intValues.Count > 0)
            {
                var index = 0;
                foreach (int intValue in a_intValues)
                {
                    TSmartValue newValue = TSmartValueFactory.CreateSmartValue("obix:int");
                    newValue.SetValue(intValue);
                    a_svIntList.AddSmartValue(index, newValue);

                    index++;
                }
            }
        }

        #endregion Protected Methods
        #region Public Methods

        /// <summary>
        /// Pushes the state count, names and analog values onto the target before the base class
        /// copies the rest; the target must implement IMultistatePointBase.
        /// </summary>
        public override IPointBase Copy(IPointBase point)
        {
            (point as IMultistatePointBase).NoOfStates = NoOfStates;
            (point as IMultistatePointBase).PointStatusInfo.StateText = PointStatusInfo.StateText;
            (point as IMultistatePointBase).StateValue = StateValue;
            return base.Copy(point);
        }

        /// <summary>
        /// This function will check the validity of the properties of the point.
        /// </summary>
        /// <returns>Returns the error or OK</returns>
        public override TStatus Validate()
        {
            // Runs the subscribed state name checks and then the base validation; any exception on
            // the way is logged and reported as NOK instead of being thrown.
            try
            {
                if (validate != null)
                {
                    validate(new ValidationEventArgs());
                }

                return base.Validate();
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TMultistatePointBase.Validate: - {0}", ex.Message),
                    Functions.Utilities.LogType.ERROR);
                return TStatus.NOK;
            }
        }


        /// <summary>
        /// Fails on the first state name that is exactly an empty string; names made only of spaces
        /// pass.
        /// </summary>
        private bool AreStateNamesValid(ValidationEventArgs e)
        {
            var brokenRule = false;
            foreach (var x in PointStatusInfo.StateText)
            {
                if (x.Value.ToString() == string.Empty)
                {
                    brokenRule = true;
                    e.ErrorDescription = "State Name should not be left blank/empty";
                    break;
                }
            }

            if (brokenRule)
            {
                // The message is appended by copying this point's existing array into one a slot
                // longer, so messages already recorded by other checks are kept.
                if (BrokenRuleList.ContainsKey(this))
                {
                    var itemCount = BrokenRuleList[this].Length;

                    var err = new string[itemCount + 1];

                    BrokenRuleList[this].CopyTo(err, 0);

                    err[err.Length - 1] = e.ErrorDescription;

                    BrokenRuleList[this] = err;
                }
                else
                {
                    brokenRuleList.Add(this, new string[1] { e.ErrorDescription });
                }

                return false;
            }
            e.ErrorDescription = "No Error";
            return true;
        }

        /// <summary>
        /// Fails when any state name is over 64 bytes as counted by Utilities_String.GetByteCount,
        /// so exactly 64 passes; the broken rule is recorded the same way as in AreStateNamesValid.
        /// </summary>
        private bool AreStateNamesLengthValid(ValidationEventArgs e)
        {
            var retVal = true;

            foreach (var x in PointStatusInfo.StateText)
            {
                if (Utilities_String.GetByteCount(x.Value) > 64)
                {
                    retVal = false;
                    break;
                }
            }

            var brokenRule = !retVal;
            if (brokenRule)
            {
                e.ErrorDescription = "State Name exceeded the maximum length of characters. Please revise the name before saving this point.";
                if (BrokenRuleList.ContainsKey(this))
                {
                    var itemCount = BrokenRuleList[this].Length;
                    var err = new string[itemCount + 1];
                    BrokenRuleList[this].CopyTo(err, 0);
                    err[err.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = err;
                }
                else
                {
                    brokenRuleList.Add(this, new string[1] { e.ErrorDescription });
                }

                return false;
            }
            e.ErrorDescription = "No Error";
            return true;
        }
        #endregion Public Methods
    }
}
