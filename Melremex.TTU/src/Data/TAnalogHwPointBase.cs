/*
 * Holds the shared state of analog hardware points: the analog value, the dimensionality and a
 * linear point set. The constructors subscribe a validation handler and create default linear
 * points, which a smart value can then replace. Refresh updates those points in place, and
 * SetHwConfigDataToSmartValue writes all three back into the entries that already exist.
 */
namespace Melremex.TTU.Data
{
    using System.Collections.Generic;

    /// <summary>
    /// Derived classes reach the primary points through LinearPointsImpl, which is never null after
    /// construction.
    /// </summary>
    class TAnalogHwPointBase : THardwarePointBase, IAnalogHwPointBase
    {
        private int m_dimensionality;

        internal override event ValidationHandlerDelegate validate;

        /// <summary>
        /// Default linear points exist before any config is read, so Refresh and save always have
        /// an object to work with.
        /// </summary>
        internal TAnalogHwPointBase(string a_referenceUri, IHwPoints a_hwPoints, TPointType a_pointType)
            : base(a_referenceUri, a_hwPoints, a_pointType)
        {
            InitializeValidationRules();
            LinearPointsImpl = new TLinearPoints(this);
        }

        /// <summary>
        /// Chains through the URI constructor, which sets up the rules and default points, and then
        /// overwrites them with the stored config.
        /// </summary>
        internal TAnalogHwPointBase(TObjectModel.TObjectMgr.TSmartValue a_hwPointSV, IHwPoints a_hwPoints, TPointType a_pointType)
            : this(a_hwPointSV.RelativeURI, a_hwPoints, a_pointType)
        {
            UpdateConfigFromSmartValue(a_hwPointSV);
        }

        private void InitializeValidationRules()
        {
            this.validate += new ValidationHandlerDelegate(TAnalogHwPointBase_validate);
        }

        
        /// <summary>
        /// Keys that are missing keep their defaults. Values are converted with the invariant
        /// culture, so the stored number "1.5" reads as 1.5 under any locale.
        /// </summary>
        private void UpdateConfigFromSmartValue(TObjectModel.TObjectMgr.TSmartValue a_hwPointSV)
        {
            if (a_hwPointSV.Contains("analogValue"))
            {
                AnalogValue = System.Convert.ToDouble(
                                a_hwPointSV.ConstituantSmartValues["analogValue"].GetValue(),
                                System.Globalization.CultureInfo.InvariantCulture
                              );
            }

            if (a_hwPointSV.Contains("dimensionality"))
            {
                m_dimensionality = System.Convert.ToInt32(
                                        a_hwPointSV.ConstituantSmartValues["dimensionality"].GetValue(),
                                        System.Globalization.CultureInfo.InvariantCulture
                                    );
            }

            if (a_hwPointSV.Contains("linearPts"))
            {
                // Replaces the default point set with one built from the stored entry.
                LinearPointsImpl = new TLinearPoints(this, a_hwPointSV.ConstituantSmartValues["linearPts"]);
            }
        }

        /// <summary>
        /// Updates only the linear points, in place; a null value or a missing "linearPts" entry
        /// changes nothing.
        /// </summary>
        public override void Refresh(TObjectModel.TObjectMgr.TSmartValue a_hwPointSV)
        {
            if (a_hwPointSV != null)
            {
                if (a_hwPointSV.Contains("linearPts"))
                {
                    TObjectModel.TObjectMgr.TSmartValue linearSV = a_hwPointSV.GetSmartValue("linearPts");
                    LinearPointsImpl.UpdateLinearPoints(linearSV);
                }
            }
        }

        /// <summary>
        /// The base writes its data first; after that, only entries that already exist in the smart
        /// value are written.
        /// </summary>
        protected override void SetHwConfigDataToSmartValue(ref TObjectModel.TObjectMgr.TSmartValue a_hwPointSV)
        {
            base.SetHwConfigDataToSmartValue(ref a_hwPointSV);

            if (a_hwPointSV.Contains("analogValue"))
            {
                a_hwPointSV.ConstituantSmartValues["analogValue"].SetValue(AnalogValue);
            }

            if (a_hwPointSV.Contains("linearPts"))
            {
                LinearPointsImpl.SetHwConfigDataToSmartValue(a_hwPointSV.ConstituantSmartValues["linearPts"]);
            }

            if (a_hwPointSV.Contains("dimensionality"))
            {
                a_hwPointSV.ConstituantSmartValues["dimensionality"].SetValue(Dimensionality);
            }
        }

        #region Validation Routines

        /// <summary>
        /// Invokes the subscribed handlers, then lets THardwarePointBase decide the status; any
        /// exception is logged and reported as INCOMPLETE.
        /// </summary>
        public override TOPBase.TStatus Validate()
        {
            try
            {
                if (validate != null)
                {
                    ValidationEventArgs vArgs = new ValidationEventArgs();
                    validate(vArgs);
                }
                if (brokenRuleList != null)
                {
                    int ruleCount = brokenRuleList.Count;
                }
                return base.Validate();
            }
            catch (System.Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TAnalogHwPointBase.Validate: - {0}", ex.Message), Functions.Utilities.LogType.eDebug);
                return TOPBase.TStatus.INCOMPLETE;
            }
        }

        /// <summary>
        /// Has no checks, so it always passes and sets the "No Error !" description.
        /// </summary>
        private bool TAnalogHwPointBase_validate(ValidationEventArgs e)
        {
            bool isValid = true;
            if (!isValid)
            {
                if (this.BrokenRuleList.ContainsKey(this))
                {
                    int count = this.BrokenRuleList[this].Length;
                    string[] brokenMemberList = new string[count + 1];
                    this.BrokenRuleList[this].CopyTo(brokenMemberList, 0);
                    brokenMemberList[brokenMemberList.Length - 1] = e.ErrorDescription;
                    this.BrokenRuleList[this] = brokenMemberList;
                }
                else
                {
                    this.BrokenRuleList.Add(this, new string[] { e.ErrorDescription });
                }
                return false;
            }
            else
            {
                e.ErrorDescription = "No Error !";
            }
            return isValid;
        }

        #endregion Validation Routines

        #region V3 specific support

        /// <summary>
        /// AnalogValue
        /// PV
        /// writable
        /// </summary>

        [TSupports("AI,MI,AO,MO", "analogValue")]
        public double AnalogValue
        {
            get;
            set;
        }
        /// <summary>
        /// Marks the point Modified only when the value actually changes.
        /// </summary>
        public int Dimensionality
        {
            get
            {
                return this.m_dimensionality;
            }

            set
            {
                if (m_dimensionality != value)
                {
                    this.m_dimensionality = value;
                    Modified = true;
                }
            }
        }

        /// <summary>
        /// Read-only interface view of LinearPointsImpl.
        /// </summary>
        public ILinearPoints LinearPoints
        {
            get
            {
                return LinearPointsImpl;
            }

        }

        internal TLinearPoints LinearPointsImpl
        {
            get;
            set;
        }
        #endregion
    }
}
