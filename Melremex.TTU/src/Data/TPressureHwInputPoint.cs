/*
 * Models a pressure input point that carries a filter weight and a dimensionality value, read from
 * and written back to a TSmartValue tree. Loading writes the backing fields directly, while the
 * public setters flag the point Modified on change. Validate raises one filter-range rule through
 * the validate event and then calls the base validation. Broken rules are only recorded in
 * BrokenRuleList, and nothing is reverted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Functions.Utilities;
using OPSupport;
using TObjectModel.TObjectMgr;
using TOPBase;
using Melremex.TTU.Helper;

namespace Melremex.TTU.Data
{
    internal class TPressureHwInputPoint : THardwarePointBase, IPressureHwInputPoint
    {
        internal override event ValidationHandlerDelegate validate;

        public override THwPointTypes HwPointType
        {
            get { return THwPointTypes.PRESSURE_INPUT; }
        }

        [TSupports("AI,MI", "analogValue")]
        public double AnalogValue { get; set; }

        [TSupports("AI,MI", "rawValue")]
        public double RawValue { get; set; }

        /// <summary>
        /// Filter weight. IsValidFilterValue accepts 0 to 100 inclusive.
        /// </summary>
        private int m_filter;
        public int Filter
        {
            get { return m_filter; }
            set
            {
                if(m_filter == value)
                    return;

                m_filter = value;
                Modified = true;
            }
        }

        private int m_dimensionality;
        public int Dimensionality
        {
            get { return m_dimensionality; }
            set
            {
                if(m_dimensionality == value)
                    return;
                m_dimensionality = value;
                Modified = true;
            }
        }

        public TPressureHwInputPoint(string a_referenceUri, IHwPoints a_hwPoints)
            : base(a_referenceUri, a_hwPoints, TPointType.BASIC_POINT)
        {
            InitializeValidationRules();
        }

        public TPressureHwInputPoint(TSmartValue a_hwPointSV, IHwPoints a_hwPoints)
            : this(a_hwPointSV.RelativeURI, a_hwPoints)
        {
            // Runs after the chained constructor, so the validation rule is already attached.
            UpdateConfigFromSmartValue(a_hwPointSV);
        }

        private void InitializeValidationRules()
        {
            validate += IsValidFilterValue;
        }

        private void UpdateConfigFromSmartValue(TSmartValue a_hwPointSV)
        {
            int iTemp;

            // A missing key or unparsable text keeps m_filter at its current value.
            if (a_hwPointSV.Contains("filter") &&
                int.TryParse(a_hwPointSV.ConstituantSmartValues["filter"].GetValue().ToString(), out iTemp) == true)
            {
                m_filter = iTemp;
            }

            if (a_hwPointSV.Contains("dimensionality"))
            {
                // Convert.ToInt32 throws on a value it cannot convert, unlike the TryParse used
                // for the filter. Since this method runs only from the constructor, that exception
                // escapes construction.
                m_dimensionality = Convert.ToInt32(
                    a_hwPointSV.ConstituantSmartValues["dimensionality"].GetValue());
            }
        }

        protected override void SetHwConfigDataToSmartValue(ref TSmartValue a_hwPointSV)
        {
            base.SetHwConfigDataToSmartValue(ref a_hwPointSV);
            // Only keys already present are written, so nothing is added to the smart value.
            if (a_hwPointSV.Contains("filter"))
                a_hwPointSV.ConstituantSmartValues["filter"].SetValue(Filter);

            if (a_hwPointSV.Contains("dimensionality"))
                a_hwPointSV.ConstituantSmartValues["dimensionality"].SetValue(Dimensionality);
        }

        public override TOPBase.TStatus Validate()
        {
            try
            {
                // Broken rules are recorded but not reverted; the base validation runs next.
                if (validate != null)
                    validate(new ValidationEventArgs());

                return base.Validate();
            }
            catch (Exception excp)
            {
                TPointUtilities.Log.writeLog("TPressureHwInputPoint.Validate: - " + excp.Message,
                    Functions.Utilities.LogType.ERROR_LOG);
                return TOPBase.TStatus.VALS_ERR_VALIDATION;
            }
        }

        bool IsValidFilterValue(ValidationEventArgs e)
        {
            // This is the only rule, so clearing here drops the messages from the previous
            // Validate call.
            if (BrokenRuleList != null)
                BrokenRuleList.Clear();

            bool bResult = true;

            // Both bounds are inclusive: 0 and 100 pass, while -1 and 101 fail.
            if (Filter < 0 || Filter > 100)
            {
                e.ErrorDescription = "The value for the Filter Weight must be within the range of 0 to 100";
                bResult = false;
            }

            if (bResult != true)
            {
                // Appends to any existing messages for this point by copying them into an array
                // one slot longer.
                if (BrokenRuleList.ContainsKey(this))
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
            return bResult;
        }

    }
}
