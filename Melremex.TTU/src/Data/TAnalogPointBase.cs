/*
 * Holds the state shared by analog points: the minimum and maximum limits, the dimensionality, the
 * offset and two alarm objects. It moves that state between a smart value and the point. Loading
 * goes through UpdateValues, which reads the dimensionality first and then converts the limits and
 * offset from device units to display units. SetConfigDataToSmartValue reverses that conversion,
 * and then the alarm objects write their own fields. Both constructors hook two rules to the
 * validate event: minimum against maximum, and alarm low limit against high limit. Validate raises
 * that event and then returns the base validation result.
 */
using System;
using System.Collections.Generic;
using Melremex.TTU.Data;
using Melremex.TTU.Helper;
using TObjectModel;
using TOPBase;
using OPSupport;
using Functions;
using System.Globalization;
using TObjectMgr = TObjectModel.TObjectMgr;
using Utilities = Functions.Utilities;

namespace Melremex.TTU.Data
{
	/// <summary>
	/// Common base for analog points: range limits, dimensionality, offset and alarm data, stored
	/// in device units and shown in display units.
	/// </summary>
	internal abstract class TAnalogPointBase : TPointBase, IAnalogPointBase
	{
		/// <summary>
		/// The object is built empty for a new point, or from the smart value when config is
		/// loaded. Copy and the alarm-limit rule use it directly, so it must exist before either of
		/// them runs.
		/// </summary>
		private TAnalogAlarmingInfo m_analogAlarmingInfo;
        /// <summary>
        /// These defaults of -1000 and 1000 are in display units. A new point keeps them, because
        /// its constructor never calls UpdateValues.
        /// </summary>
        private float m_minValue = -1000.0f ;
        private float m_maxValue = 1000.0f ;
        private TAlarmRunProgramInfo m_alarmRunProgramInfo;

        protected override event ValidationHandlerDelegate validate;

        #region IAnalogPointBase Properties
        /// <summary>
        /// The limit rule and Copy read the raw fields. The relinquish default checks in derived
        /// points go through these getters, so the two can see different values for a sentinel
        /// limit.
        /// </summary>
        public float MinValue
        {
            get
            {
                // -1.7e+38 is treated as "no minimum" and reported as 0; the field itself keeps
                // the stored value.
                if (m_minValue == -1.7e+38f)
                    return 0.0f;
                else
                    return m_minValue;
            }
            // The setter stores the value unchanged, sentinel included.
            set { m_minValue = value; }
        }
        public float MaxValue
        {
            get
            {
                // 1.7e+38 is treated as "no maximum" and reported as 0.
                if (m_maxValue == 1.7e+38f)
                    return 0.0f;
                else
                    return m_maxValue;
            }
            set { m_maxValue = value; }
        }

		/// <summary>
		/// When the point has no light object this is null, which makes UpdateValues return at
		/// once.
		/// </summary>
		public IAnalogPointBaseLight PointStatusInfo
		{
			get
			{
				return PointStatusInfoImpl;
			}
		}
		
        internal TAnalogPointBaseLight PointStatusInfoImpl
        {
            get
            {
                // The cast throws InvalidCastException if the light object is of another type.
                return (TAnalogPointBaseLight)PointBaseLight;
            }
        }

        public IAnalogAlarmingInfo AnalogAlarmingInfo
        {
            get
            {
                return m_analogAlarmingInfo;
            }
        }

        public IAlarmRunProgramInfo AlarmRunProgramInfo
        {
            get
            {
                return m_alarmRunProgramInfo;
            }
        }	
        #endregion

        /// <summary>
        /// If no light object exists yet, UpdateValues returns early. In that case the alarm
        /// objects stay null and no limits are read.
        /// </summary>
        internal TAnalogPointBase(TPointDevice a_device, TObjectMgr.TSmartValue a_pointSV)
			: base(a_device, a_pointSV)
		{
            InitializeValidationRules();
            // Alarm info is always loaded from the smart value at construction; a new point builds
            // empty alarm objects instead.
            UpdateValues(a_pointSV, true);
		}
		
		/// <summary>
		/// A new point gets empty alarm objects and keeps the default -1000 to 1000 limits.
		/// </summary>
		internal TAnalogPointBase(TPointDevice a_device, string a_relativeURI)
			: base(a_device, a_relativeURI)
		{
            InitializeValidationRules();
			m_analogAlarmingInfo = new TAnalogAlarmingInfo(this);
            m_alarmRunProgramInfo = new TAlarmRunProgramInfo();
		}
        private void InitializeValidationRules()
        {
            //minimum value should not be greater than maximum value
            this.validate += new ValidationHandlerDelegate(IsMinLessThanMax);
            // Each rule adds messages to BrokenRuleList and never clears it.
            this.validate += new ValidationHandlerDelegate(IsAlarmLowerLimitLessThanHigherLimit);
        }

		
		protected override bool RefreshOutOfServiceValue(TObjectMgr.TSmartValue a_svValue)
        {
            if (a_svValue != null &&
                a_svValue.State == TObjectMgr.TSmartValue.TPropertyStatus.OUT_OF_SERVICE)
            {
                // Only an out-of-service value updates the actual value; this always returns true.
                PointStatusInfoImpl.ActualValue = (double)a_svValue.GetValue();
            }
            return true;
        }

        /// <summary>
        /// If the alarm objects are null, which happens for a point loaded without a light object,
        /// this refresh does not create them either.
        /// </summary>
        public virtual void RefreshValue(TObjectMgr.TSmartValue a_pointSV)
        {
            // Alarm config is reloaded only when alarm info already exists.
            UpdateValues(a_pointSV, (AnalogAlarmingInfo != null)  );
        }


        /// <summary>
        /// The order of steps matters. Dimensionality is read first because every conversion below
        /// uses it. For example, a stored dimensionless code is swapped for the percent code, so
        /// the limits read next are converted as percent.
        /// </summary>
        private void UpdateValues(TObjectMgr.TSmartValue a_pointSV, bool a_loadConfigInformation)
        {
            if (PointStatusInfo == null)
            {
                return;
            }
            if (a_pointSV.Contains("dimensionality"))
            {
                // The stored value is unboxed as int, so a boxed value of any other type throws
                // InvalidCastException.
                Int32 dim = (int)a_pointSV.ConstituantSmartValues["dimensionality"].GetValue();
                // A dimensionless point is shown and stored as percent.
                if (dim == Convert.ToInt32(Dimensionality.DIMENSIONLESS))
                {
                    dim = Convert.ToInt32(Dimensionality.PERCENT);
                }
                PointStatusInfo.Dimensionality = dim;

            }

            if (a_pointSV.Contains("maximumValue"))
            {
                Double value = Convert.ToDouble(a_pointSV.ConstituantSmartValues["maximumValue"].GetValue(), CultureInfo.InvariantCulture);
                // The limits are set on the fields directly, so sentinel values are kept as they
                // are, and converted to display units with the dimensionality read above.
                m_maxValue = Convert.ToSingle(TUnitsHelper.GetValueForDisplay(PointStatusInfo.Dimensionality, value), CultureInfo.InvariantCulture);
            }

            // Minimum and maximum are read separately, so a smart value that holds only one of
            // them updates only that one.
            if (a_pointSV.Contains("minimumValue"))
            {
                Double value = Convert.ToDouble(a_pointSV.ConstituantSmartValues["minimumValue"].GetValue(), CultureInfo.InvariantCulture);
                m_minValue = Convert.ToSingle(TUnitsHelper.GetValueForDisplay(PointStatusInfo.Dimensionality, value), CultureInfo.InvariantCulture);

            }

            if (a_pointSV.Contains("offset"))
            {
                Double value = Convert.ToDouble(a_pointSV.ConstituantSmartValues["offset"].GetValue(), CultureInfo.InvariantCulture);
                // Offsets for dimensionality 1 and 2 are both converted with unit 2, so they share
                // one scale.
                if ((PointStatusInfo.Dimensionality == 1) || (PointStatusInfo.Dimensionality == 2))
                {
                    value = TUnitsHelper.GetValueForDisplay(2, value);
                }
                else
                {
                    value = TUnitsHelper.GetValueForDisplay(PointStatusInfo.Dimensionality, value);
                }

                // The offset goes through its property setter, while the limits are written to the
                // fields.
                Offset = Convert.ToSingle(value, CultureInfo.InvariantCulture);
            }
      
            // New alarm objects replace the old ones, so alarm edits held only on the old objects
            // are lost.
            if (a_loadConfigInformation)
            {
                m_analogAlarmingInfo = new TAnalogAlarmingInfo(this, a_pointSV);
                m_alarmRunProgramInfo = new TAlarmRunProgramInfo(a_pointSV);
            }
        }

        /// <summary>
        /// The base data is written first, and a status other than OK from the base stops here.
        /// Only fields the smart value already contains are written.
        /// </summary>
        protected override TStatus SetConfigDataToSmartValue(ref TObjectMgr.TSmartValue a_pointSV)
        {
            TStatus status = base.SetConfigDataToSmartValue(ref a_pointSV);
            if (status != TStatus.STATUS_OK)
            {
                return status;
            }

            if (a_pointSV.Contains("minimumValue"))
            {
                // The raw field is used, so a sentinel limit is converted and written, not the 0
                // that the getter reports.
                Double minValue = TUnitsHelper.GetValueForDevice(PointStatusInfo.Dimensionality, m_minValue);
                a_pointSV.ConstituantSmartValues["minimumValue"].SetValue(minValue);
            }

            if (a_pointSV.Contains("maximumValue"))
            {
                Double maxValue = TUnitsHelper.GetValueForDevice(PointStatusInfo.Dimensionality, m_maxValue);
                a_pointSV.ConstituantSmartValues["maximumValue"].SetValue(maxValue);
            }

            if (a_pointSV.Contains("dimensionality"))
            {
                // This writes the dimensionality now on the light object. For a point loaded as
                // dimensionless, that is the percent code.
                a_pointSV.ConstituantSmartValues["dimensionality"].SetValue(Convert.ToInt32(this.PointStatusInfo.Dimensionality));
            }

            if (a_pointSV.Contains("offset"))
            {
                Double offset;
                if ((PointStatusInfo.Dimensionality == 1) || (PointStatusInfo.Dimensionality == 2))
                {
                    // Uses the same unit-2 rule as on load, so the offset round-trips.
                    offset = TUnitsHelper.GetValueForDevice(2, this.Offset);
                }
                else
                {
                    offset = TUnitsHelper.GetValueForDevice(PointStatusInfo.Dimensionality, this.Offset);
                }
                a_pointSV.ConstituantSmartValues["offset"].SetValue(offset);
            }

            // The alarm objects write their fields after the limits and offset. A null alarm
            // object is skipped.
            if (AnalogAlarmingInfo != null)
            {
                m_analogAlarmingInfo.SetDataToSmartValue(ref a_pointSV);
            }

            if (AlarmRunProgramInfo != null)
            {
                m_alarmRunProgramInfo.SetDataToSmartValue(ref a_pointSV);
            }
            return TStatus.STATUS_OK;
        }

		/// <summary>
		/// The symbol depends only on the code passed in, not on this point's own dimensionality.
		/// </summary>
		public string GetUnitDimensionSymbol(int a_dimension)
        {
            return TUnitsHelper.GetSymbolForDisplay(a_dimension);
        }

		public override IPointBase Copy(IPointBase point)
		{
			// Throws InvalidCastException if the target is not an analog point; alarm data is
			// copied before the base copy.
			IAnalogPointBase analogPoint = (IAnalogPointBase)point;
			// The raw fields go through the target's setters, so sentinel limits carry over
			// unchanged.
			analogPoint.MaxValue = this.m_maxValue;
			analogPoint.MinValue = this.m_minValue;
			analogPoint.PointStatusInfo.Dimensionality = this.PointStatusInfo.Dimensionality;

			// Both objects write into the target point, and both must exist on this point.
			AnalogAlarmingInfo.Copy(point);
			AlarmRunProgramInfo.Copy(point);
			
			return base.Copy(point);
		}
		
		public override TStatus Validate()
		{
            try
            {
                // The rule list is not cleared here, so derived classes clear it before calling
                // this.
                if (validate != null)
                {
                    validate(new ValidationEventArgs());
                }

                // The result is whatever the base validation returns. Broken rules found above are
                // only recorded in BrokenRuleList.
                return base.Validate();
            }
            catch (Exception e)
            {
                TPointUtilities.Log.writeLog(String.Format("TAnalogPointBase.Validate: - {0}", e.Message), Utilities.LogType.ERROR_LOG);
                return TStatus.INVALID;
            }
		}

        /// <summary>
        /// This compares the raw fields. With the sentinels -1.7e+38 and 1.7e+38 the rule passes,
        /// even though both getters report 0.
        /// </summary>
        bool IsMinLessThanMax(ValidationEventArgs e)
        {
            if (m_minValue > m_maxValue)
            {
                e.ErrorDescription = "Minimum Value should not be greater than the Maximum Value";
                // Example: if the point already has one message, its array grows from 1 to 2
                // entries and the new text goes last.
                if (BrokenRuleList.ContainsKey(this))
                {
                    String[] tempErrorDesc = new String[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(tempErrorDesc, 0);
                    tempErrorDesc[(tempErrorDesc.Length) - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = tempErrorDesc;

                }
                else
                {
                    brokenRuleList.Add(this, new String[] { e.ErrorDescription });
                }
                return false;
            }
            else
            {
                e.ErrorDescription = "No Error";
                return true;
            }
        }

        bool IsAlarmLowerLimitLessThanHigherLimit(ValidationEventArgs e)
        {

            // The rule applies only when both limits are enabled; equal limits fail.
            if ((AnalogAlarmingInfo.LowLimitEnable)
                && (AnalogAlarmingInfo.HighLimitEnable)
                && (AnalogAlarmingInfo.LowLimit >= AnalogAlarmingInfo.HighLimit))
            {
                e.ErrorDescription = "Alarm High Limit value must be greater than Alarm Low Limit value.";
                // Messages are kept as one array per point key; this rule adds its text to this
                // point's array.
                if (BrokenRuleList.ContainsKey(this))
                {
                    String[] tempErrorDesc = new String[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(tempErrorDesc, 0);
                    tempErrorDesc[(tempErrorDesc.Length) - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = tempErrorDesc;

                }
                else
                {
                    brokenRuleList.Add(this, new String[] { e.ErrorDescription });
                }
                return false;
            }
            else
            {
                e.ErrorDescription = "No Error !";
                return true;
            }
        }

    }
}
