/*
 * Models a triac output point with an incrementing and a decrementing triac, a minimum drive time
 * and a stroke time, and moves these settings between the point and a TSmartValue tree. Building a
 * point from a smart value fills the backing fields directly and records each triac number in the
 * shared HardwarePoints.UsedHwPtList. The triac setters then keep that list current as the values
 * change. Validate raises the validate event, whose four rules run in subscription order and
 * collect messages in BrokenRuleList. If any rule is broken, RevertChanges reloads the triac pair
 * from the config file or the device before the base validation runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Functions.Utilities;
using OPSupport;
using TOPBase;
using Melremex.TTU.Helper;

using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    internal class TModTriacOutputPoint : THardwarePointBase, IModTriacOutputPoint
    {
        public override THwPointTypes HwPointType
        {
            get { return THwPointTypes.MODMUTRIAC_OUTPUT; }
        }

        [TSupports("AI,MI,AO", "analogValue")]
        public double AnalogValue { get; set; }

        public bool Enable { get; set; }

        /// <summary>
        /// Backing field for the incrementing triac number. The smart-value load path writes it
        /// directly, so loading does not set Modified.
        /// </summary>
        private int m_incrementingTriac;
        public int IncrementingTriac
        {
            get { return m_incrementingTriac; }
            set
            {
                // Only a real change touches the shared list. The entry keyed by the actual
                // reference URI plus "incTriac/" is dropped and written again to point at the new
                // triac, so a value of 3 maps to "/hardware/bo/3/". The point is then flagged
                // Modified.
                if(m_incrementingTriac != value)
                {
                    String strActualRefUri = TPointUtilities.GetActualRefUri(ReferenceUri);

                    String strTempRefUri = strActualRefUri + "incTriac" + "/";
                    if(HardwarePoints.UsedHwPtList.ContainsKey(strTempRefUri) == true)
                        HardwarePoints.UsedHwPtList.Remove(strTempRefUri);

                    m_incrementingTriac = value;
                    HardwarePoints.UsedHwPtList[strTempRefUri] = "/hardware/bo/" + m_incrementingTriac + "/";

                    Modified = true;
                }
            }
        }

        private int m_decrementingTriac;
        public int DecrementingTriac
        {
            get { return m_decrementingTriac; }
            set
            {
                // Works like IncrementingTriac but uses the "decTriac/" key, so each triac of the
                // pair has its own entry in UsedHwPtList.
                if(m_decrementingTriac != value)
                {
                    String strActualRefUri = TPointUtilities.GetActualRefUri(ReferenceUri);

                    String strTempRefUri = strActualRefUri + "decTriac" + "/";
                    if(HardwarePoints.UsedHwPtList.ContainsKey(strTempRefUri) == true)
                        HardwarePoints.UsedHwPtList.Remove(strTempRefUri);

                    m_decrementingTriac = value;
                    HardwarePoints.UsedHwPtList[strTempRefUri] = "/hardware/bo/" + m_decrementingTriac + "/";

                    Modified = true;
                }
            }
        }

        private long m_minDriveTime;
        [TSupports("AI", "minDriveTime")]
        public long MinDriveTime
        {
            get { return m_minDriveTime; }
            set
            {
                // An equal assignment returns early, so Modified only changes on a real change.
                // IsValidMinDriveTime rejects values above 65535.
                if(m_minDriveTime == value)
                    return;
                m_minDriveTime = value;
                Modified = true;
            }
        }

        private long m_strokeTime;
        [TSupports("AI", "strokeTime")]
        public long StrokeTime
        {
            get { return m_strokeTime; }
            set
            {
                // Uses the same early-return pattern. IsValidStrokeTime rejects values above
                // int.MaxValue, and IsMinDriveTimeLessThanStrokeTime requires the stroke time to
                // be at least MinDriveTime.
                if(m_strokeTime == value)
                    return;
                m_strokeTime = value;
                Modified = true;
            }
        }

        /// <summary>
        /// Multicast rule list. Each handler appends its message to BrokenRuleList on failure, and
        /// Validate does not read the bool results.
        /// </summary>
        internal override event ValidationHandlerDelegate validate;

        public TModTriacOutputPoint(string a_referenceUri, IHwPoints a_hwPoints)
            : base(a_referenceUri, a_hwPoints, TPointType.BASIC_POINT)
        {
            // Both constructors reach this call, because the smart-value constructor chains here
            // first.
            InitializeValidationRules();
        }

        public TModTriacOutputPoint(TSmartValue a_hwPointSV, IHwPoints a_hwPoints)
            : this(a_hwPointSV.RelativeURI, a_hwPoints)
        {
            // Runs after the chained constructor, so ReferenceUri and HardwarePoints are already
            // set when the used-triac entries are keyed.
            UpdateConfigFromSmartValue(a_hwPointSV);
        }

        private void InitializeValidationRules()
        {
            // Order matters here. IsValidModTriacPair clears BrokenRuleList, so it must stay
            // first, or it would erase the messages of any rule that ran before it.
            validate += IsValidModTriacPair;
            validate += IsValidMinDriveTime;
            validate += IsValidStrokeTime;
            validate += IsMinDriveTimeLessThanStrokeTime;
        }

        private void UpdateConfigFromSmartValue(TSmartValue a_hwPointSV)
        {
            // Each key is read only if it is present; a missing key keeps the current field value.
            // Writes go to the fields and bypass the setters, so Modified is left alone. The
            // (bool) cast throws if the stored value is not a boolean.
            if(a_hwPointSV.Contains("enable"))
                Enable = (bool)a_hwPointSV.ConstituantSmartValues["enable"].GetValue();

            int iTemp;

            if(a_hwPointSV.Contains("incTriac"))
            {
                // A failed parse keeps the old field value, but the UsedHwPtList entry below is
                // still written. On a fresh point that entry is "/hardware/bo/0/".
                if(int.TryParse(a_hwPointSV.ConstituantSmartValues["incTriac"].GetValue().ToString(), out iTemp) == true)
                    m_incrementingTriac = iTemp;

                // This key uses GetActualRefUri(ReferenceUri), the same as the setters use, so
                // the setters replace this entry.
                String strRefUri = TPointUtilities.GetActualRefUri(ReferenceUri) + "incTriac" + "/";
                String strIncTriacUri = "/hardware/bo/" + m_incrementingTriac + "/";
                HardwarePoints.UsedHwPtList[strRefUri] = strIncTriacUri;
            }

            if(a_hwPointSV.Contains("decTriac"))
            {
                if(int.TryParse(a_hwPointSV.ConstituantSmartValues["decTriac"].GetValue().ToString(), out iTemp) == true)
                    m_decrementingTriac = iTemp;

                String strRefUri = TPointUtilities.GetActualRefUri(ReferenceUri) + "decTriac" + "/";
                String strDecTriacUri = "/hardware/bo/" + m_decrementingTriac + "/";
                HardwarePoints.UsedHwPtList[strRefUri] = strDecTriacUri;
            }

            if(a_hwPointSV.Contains("minDriveTime"))
            {
                // The text is parsed as an int and then widened to long. A value outside the int
                // range therefore fails TryParse, and the field keeps its previous value.
                if(int.TryParse(a_hwPointSV.ConstituantSmartValues["minDriveTime"].GetValue().ToString(), out iTemp) == true)
                    m_minDriveTime = iTemp;
            }

            if(a_hwPointSV.Contains("strokeTime"))
            {
                if(int.TryParse(a_hwPointSV.ConstituantSmartValues["strokeTime"].GetValue().ToString(), out iTemp) == true)
                    m_strokeTime = iTemp;
            }
        }

        protected override void SetHwConfigDataToSmartValue(ref TSmartValue a_hwPointSV)
        {
            base.SetHwConfigDataToSmartValue(ref a_hwPointSV);

            // Triac numbers 0 and 255 are not written; the element is marked Unused instead. For
            // example, IncrementingTriac = 255 skips SetValue and only sets the element's state to
            // Unused.
            if(a_hwPointSV.Contains("incTriac"))
            {
                if(IncrementingTriac == 255 || IncrementingTriac == 0)
                    a_hwPointSV.ConstituantSmartValues["incTriac"].State = TSmartValue.TPropertyStatus.Unused;
                else
                    a_hwPointSV.ConstituantSmartValues["incTriac"].SetValue(IncrementingTriac);
            }

            if(a_hwPointSV.Contains("decTriac"))
            {
                if(DecrementingTriac == 255 || DecrementingTriac == 0)
                    a_hwPointSV.ConstituantSmartValues["decTriac"].State = TSmartValue.TPropertyStatus.Unused;
                else
                    a_hwPointSV.ConstituantSmartValues["decTriac"].SetValue(DecrementingTriac);
            }

            // Only keys already present in the smart value are written, so no new elements are
            // added.
            if(a_hwPointSV.Contains("minDriveTime"))
                a_hwPointSV.ConstituantSmartValues["minDriveTime"].SetValue(MinDriveTime);

            if(a_hwPointSV.Contains("strokeTime"))
                a_hwPointSV.ConstituantSmartValues["strokeTime"].SetValue(StrokeTime);

            if(a_hwPointSV.Contains("enable"))
                a_hwPointSV.ConstituantSmartValues["enable"].SetValue(Enable);
        }

        public override void RevertChanges()
        {
            try
            {
                // The base reverts first. The triac pair is then restored separately through the
                // setters, which also rewrite UsedHwPtList and set Modified when the values
                // differ.
                base.RevertChanges();
                String strActualRefUri = TPointUtilities.GetActualRefUri(ReferenceUri);
                // An empty actual reference URI skips the triac reload entirely.
                if(strActualRefUri != String.Empty)
                {
                    // A local-port device reads the saved point from the app config file, once per
                    // triac. Other connections read each triac URI from the device itself.
                    if(((IDevice)HardwarePoints.Parentdevice).ConnectionInfo.ConnectionType == ConnectionType.LocalPort)
                    {
                        // int.Parse throws on non-numeric text, and the catch below handles that.
                        IncrementingTriac = int.Parse(HardwarePoints.Parentdevice.AppConfig.ReadSinglePointFromFile(strActualRefUri).ConstituantSmartValues["incTriac"].GetValue().ToString());
                        DecrementingTriac = int.Parse(HardwarePoints.Parentdevice.AppConfig.ReadSinglePointFromFile(strActualRefUri).ConstituantSmartValues["decTriac"].GetValue().ToString());
                    }
                    else
                    {
                        String strIncTriac = strActualRefUri + "incTriac" + "/";
                        IncrementingTriac = int.Parse(((IDevice)HardwarePoints.Parentdevice).ReadSingleURI(strIncTriac).GetValue().ToString());

                        String strDecTriac = strActualRefUri + "decTriac" + "/";
                        DecrementingTriac = int.Parse(((IDevice)HardwarePoints.Parentdevice).ReadSingleURI(strDecTriac).GetValue().ToString());
                    }
                }
            }
            catch(Exception excp)
            {
                // Errors are logged and not rethrown. A failure after IncrementingTriac was
                // assigned leaves that triac reverted and DecrementingTriac unchanged.
                TPointUtilities.Log.writeLog("TModTriacOutputPoint.RevertChanges: - " + excp.Message, Functions.Utilities.LogType.ERROR_LOG);
            }
        }

        public override TOPBase.TStatus Validate()
        {
            try
            {
                // A failing rule that meets a null BrokenRuleList throws on ContainsKey. That
                // exception lands in the catch below, which returns VALS_ERR_VALIDATION.
                if(validate != null)
                    validate(new ValidationEventArgs());

                // Any broken rule reverts the triac pair before the base validation, so the base
                // check sees the restored triacs.
                if(brokenRuleList != null && brokenRuleList.Count > 0)
                    RevertChanges();

                return base.Validate();
            }
            catch(Exception excp)
            {
                TPointUtilities.Log.writeLog("TModTriacOutputPoint.Validate: - " + excp.Message, Functions.Utilities.LogType.ERROR_LOG);
                return TOPBase.TStatus.VALS_ERR_VALIDATION;
            }
        }

        bool IsValidModTriacPair(ValidationEventArgs e)
        {
            // Clearing here drops the results of the previous Validate call; the later rules only
            // append.
            if(BrokenRuleList != null)
                BrokenRuleList.Clear();
            bool bResult = true;
            // The cases work out as follows. Inc 2 with dec 2 gives "cannot be same". Inc 0 with
            // dec 0, inc 0 with dec 5, and inc 4 with dec 0 all give "Select a Valid Triac Pair".
            // Any two distinct non-zero numbers pass, including 255.
            if(DecrementingTriac == IncrementingTriac)
            {
                if(DecrementingTriac == 0)
                    e.ErrorDescription = "Select a Valid Triac Pair";
                else
                    e.ErrorDescription = "Open and Close Triac cannot be same";
                bResult = false;
            }
            else if(IncrementingTriac == 0)
            {
                e.ErrorDescription = "Select a Valid Triac Pair";
                bResult = false;
            }
            else if(DecrementingTriac == 0)
            {
                e.ErrorDescription = "Select a Valid Triac Pair";
                bResult = false;
            }

            if(bResult != true)
            {
                // Messages collect per point. The existing array is copied into one that is a slot
                // longer, and the new message goes last, so ["A"] becomes ["A","B"].
                if(BrokenRuleList.ContainsKey(this))
                {
                    string[] sValues = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(sValues, 0);
                    sValues[sValues.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = sValues;
                }
                else
                {
                    BrokenRuleList.Add(this, new[] { e.ErrorDescription });
                }
                return false;
            }
            // All rules share one ValidationEventArgs and each rule overwrites the description.
            // After the event, e.ErrorDescription holds only the last rule's outcome.
            e.ErrorDescription = "No Error !";
            return true;
        }

        bool IsValidMinDriveTime(ValidationEventArgs e)
        {
            bool bResult = true;
            // Only the upper bound is checked, so negative values pass this rule.
            if(MinDriveTime > 65535)
            {
                e.ErrorDescription = "MinStrokeTime Value should be less than 65.535 seconds";
                bResult = false;
            }

            if(bResult != true)
            {
                if(BrokenRuleList.ContainsKey(this))
                {
                    string[] sValues = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(sValues, 0);
                    sValues[sValues.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = sValues;
                }
                else
                {
                    BrokenRuleList.Add(this, new[] { e.ErrorDescription });
                }
                return false;
            }
            e.ErrorDescription = "No Error !";
            return true;
        }

        bool IsValidStrokeTime(ValidationEventArgs e)
        {
            bool bResult = true;
            // StrokeTime is a long, so values above int.MaxValue can be assigned; this rule
            // rejects them. Negative values pass.
            if(StrokeTime > 2147483647)
            {
                e.ErrorDescription = "TotalStrokeTime Value should be less than 2147483.647 seconds";
                bResult = false;
            }

            if(bResult != true)
            {
                if(BrokenRuleList.ContainsKey(this))
                {
                    string[] sValues = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(sValues, 0);
                    sValues[sValues.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = sValues;
                }
                else
                {
                    BrokenRuleList.Add(this, new[] { e.ErrorDescription });
                }
                return false;
            }
            e.ErrorDescription = "No Error !";
            return true;
        }

        bool IsMinDriveTimeLessThanStrokeTime(ValidationEventArgs e)
        {
            bool bResult = true;
            // Equal times pass. MinDriveTime 500 with StrokeTime 500 is valid, while 600 with 500
            // is broken.
            if(StrokeTime < MinDriveTime)
            {
                e.ErrorDescription = "MinStrokeTime should be less than TotalStrokeTime";
                bResult = false;
            }

            if(bResult != true)
            {
                if(BrokenRuleList.ContainsKey(this))
                {
                    string[] sValues = new string[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(sValues, 0);
                    sValues[sValues.Length - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = sValues;
                }
                else
                {
                    BrokenRuleList.Add(this, new[] { e.ErrorDescription });
                }
                return false;
            }
            e.ErrorDescription = "No Error !";
            return true;
        }
    }
}
