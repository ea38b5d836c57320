/*
 * Models an analog value point, which adds a relinquish default and a heartbeat interval to the
 * limit, unit and alarm handling of the analog base. Both constructors set the defaults first. The
 * one that reads stored config then takes the two settings from the smart value, converting the
 * relinquish default with the dimensionality the base constructor loaded. RefreshValue and
 * SetConfigDataToSmartValue run the base step first and then handle the two extra fields,
 * converting between device and display units. Validate clears the broken rule list, runs the
 * range rule if it was hooked up, and then calls the base validation.
 */
using System;
using System.Collections.Generic;
using Melremex.TTU.Data;
using Melremex.TTU;

using TObjectModel;
using TOPBase;

using OPSupport;
using System.Resources;
using Melremex.TTU.Helper;
using Functions;
using System.Globalization;
using TObjectMgr = TObjectModel.TObjectMgr;
using Utilities = Functions.Utilities;

namespace Melremex.TTU.Data
{
	/// <summary>
	/// Analog value point: adds relinquish default and heartbeat to the analog base; it has no
	/// hardware link.
	/// </summary>
	internal class TAnalogVariablePoint : TAnalogPointBase, IAnalogVariablePoint
	{
        /// <summary>
        /// The value is kept here as well as in the light object's string copy, so it is held even
        /// when no light object exists.
        /// </summary>
        float m_RelinquishDefault = 0.0f;
			
		/// <summary>
		/// The cast throws InvalidCastException if the light object is of another type, and gives
		/// null when there is none.
		/// </summary>
		public IAnalogValuePointLight PointStatusInfo
		{
			get
			{
				return (IAnalogValuePointLight)PointBaseLight;
			}
		}

        public float RelinquishDefault
        {
            get { return m_RelinquishDefault; }
            set
            {
                // The light object receives the value as text from float.ToString, which formats
                // with the current culture.
                m_RelinquishDefault = value;
                //Please be sure that the following code is not being executed for the several Temporary points
                // we are creating during Cut,Paste, Copy etc.
                if (PointBaseLight != null)
                    ((TAnalogValuePointLight)PointBaseLight).RelinquishDefault = m_RelinquishDefault.ToString();
            }
        }

        /// <summary>
        /// This is zero until the defaults or the smart value set it. It is stored and written back
        /// as a TimeSpan with no unit conversion.
        /// </summary>
        public TimeSpan HeartBeatInterval
        {
            get;
            set;
        }


        protected override event ValidationHandlerDelegate validate;

        internal TAnalogVariablePoint(TPointDevice a_device, TObjectMgr.TSmartValue a_pointSV)
			: base(a_device, a_pointSV)
		{
			// Defaults are set before the smart value is read, so values present in it overwrite
			// them.
			InitializeProperites();
            // The rule is hooked up once, at construction, from the device's About data. A later
            // change of product name does not add or remove it.
            InitializeValidationRules(a_device);
            if (a_pointSV.Contains("relinquishDefault"))
            {
                // The stored value must be boxed as a double. The conversion uses the
                // dimensionality that UpdateValues set in the base constructor.
                Double defaultValue = (double)a_pointSV.ConstituantSmartValues["relinquishDefault"].GetValue();
                RelinquishDefault = Convert.ToSingle(TUnitsHelper.GetValueForDisplay(PointStatusInfo.Dimensionality, defaultValue), CultureInfo.InvariantCulture);
                
            }
            if (a_pointSV.Contains("heartbeatInterval"))
            {
                this.HeartBeatInterval = (TimeSpan)a_pointSV.ConstituantSmartValues["heartbeatInterval"].GetValue();
            }
		}
		
		/// <summary>
		/// A new point gets only the defaults and is flagged new but not modified.
		/// </summary>
		internal TAnalogVariablePoint(TPointDevice a_device, string a_relativeURI)
			: base(a_device, a_relativeURI)
		{
			InitializeProperites();
            InitializeValidationRules(a_device);
			IsNew = true;
			IsModified = false;
		}

        private void InitializeValidationRules(TPointDevice a_device)
        {
            // The range check applies to every device except "BCI-R"; when the device has no About
            // data it is not added.
            if (a_device.About != null)
            {
                // The product name comparison is exact and case-sensitive.
                if (a_device.About.ProductName.Value.ToString() != "BCI-R")
                this.validate += new ValidationHandlerDelegate(IsValidRelinquishDefault);
            }
        }

		protected void InitializeProperites()
		{
            // This goes through the setter, so an existing light object also receives the zero as
            // text.
            RelinquishDefault = 0.0f;
			HeartBeatInterval = new TimeSpan(0, 0, 0);
		}
        public override void RefreshValue(TObjectMgr.TSmartValue a_pointSV)
        {
            // The base refresh runs first, so the conversion below uses the newly read
            // dimensionality. Fields missing from the smart value keep their current values.
            base.RefreshValue(a_pointSV);
            if (a_pointSV.Contains("relinquishDefault"))
            {
                Double defaultValue = (double)a_pointSV.ConstituantSmartValues["relinquishDefault"].GetValue();
                RelinquishDefault = Convert.ToSingle(TUnitsHelper.GetValueForDisplay(PointStatusInfo.Dimensionality, defaultValue), CultureInfo.InvariantCulture);
            }
            if (a_pointSV.Contains("heartbeatInterval"))
            {
                this.HeartBeatInterval = (TimeSpan)a_pointSV.ConstituantSmartValues["heartbeatInterval"].GetValue();
            }
        }

        protected override TStatus SetConfigDataToSmartValue(ref TObjectMgr.TSmartValue a_pointSV)
        {
            // Limits, offset and alarm data are written by the base first; the two fields of this
            // type follow.
            TStatus status = base.SetConfigDataToSmartValue(ref a_pointSV);
            if (status != TStatus.STATUS_OK)
            {
                return status;
            }

            if (a_pointSV.Contains("relinquishDefault"))
            {
                // The value is converted back to device units with the point's current
                // dimensionality before it is written.
                Double relinDefaultValue = TUnitsHelper.GetValueForDevice(this.PointStatusInfo.Dimensionality , this.RelinquishDefault);
                a_pointSV.ConstituantSmartValues["relinquishDefault"].SetValue(relinDefaultValue);
            }

            if (a_pointSV.Contains("heartbeatInterval"))
            {
                a_pointSV.ConstituantSmartValues["heartbeatInterval"].SetValue(this.HeartBeatInterval);
            }
            // The status here is always STATUS_OK, because any other status returned earlier.
            return status;
        }

		public override IPointBase Copy(IPointBase point)
		{
			// The argument is replaced by a fresh point created on the parent device;
			// dimensionality is copied again by the base copy.
			point = ParentDevice.CreatePoint(this.PointStatusInfo.PointType);
			// If the created point is of another type, this cast gives null and only the base copy
			// runs.
			IAnalogVariablePoint analogVarPoint = point as IAnalogVariablePoint;
			if (analogVarPoint != null)
			{
                analogVarPoint.RelinquishDefault = this.RelinquishDefault;
                analogVarPoint.HeartBeatInterval = this.HeartBeatInterval;
                analogVarPoint.PointStatusInfo.Dimensionality = this.PointStatusInfo.Dimensionality;
			}
			return base.Copy(point);
		}

        public override TStatus Validate()
        {
            try
            {
                if (validate != null)
                {
                    // The list is cleared before the rules run, so messages from an earlier run do
                    // not pile up.
                    if(BrokenRuleList != null)
                        BrokenRuleList.Clear();
                    validate(new ValidationEventArgs());
                }

                // The base Validate does not clear the list, so its rule messages join the ones
                // added above.
                return base.Validate();
            }
            catch (Exception e)
            {
                TPointUtilities.Log.writeLog(String.Format("TAnalogVariablePoint.Validate: - {0}", e.Message), Utilities.LogType.ERROR_LOG);
                return TStatus.INVALID;
            }
        }

        /// <summary>
        /// This reads the limits through the getters. Example: with a minimum of 0 and the sentinel
        /// maximum 1.7e+38, MaxValue reports 0, so a relinquish default of 5 fails.
        /// </summary>
        bool IsValidRelinquishDefault(ValidationEventArgs e)
        {
            if (RelinquishDefault < MinValue || RelinquishDefault > MaxValue)
            {
                e.ErrorDescription = "The value for the RelinquishDefault/StartUp Value must be within the range of MIN/MAX Values";
                // A second broken rule for this point grows its message array by one entry.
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

        internal static TAnalogVariablePoint Create(TPointDevice a_device)
        {
            // Next free AV index; an index above the configured maximum throws.
            int availablePointIndex = a_device.PointsLightImpl.GetAvailPointIndex(TPointType.ANALOG_VALUE_POINT);
            int maxPoints = (int)(a_device.Points.AppConfig.MAX_POINTSLIST["/evox/point/av/"]);
            if (availablePointIndex > maxPoints)
            {
                throw new Exception(String.Format(TPointUtilities.GetResourceString("s100080"), maxPoints)); 
            }

            // Example: index 3 gives the name "Analog Value 3" and a URI built from the
            // /evox/point/av/ prefix and the index.
            string analogVariablePointUri = TTUFrameworkUtility.FomatUri("/evox/point/av/", availablePointIndex.ToString());
            string analogVariablePointName = string.Format("Analog Value {0}", availablePointIndex);

            TAnalogVariablePoint analogVariablePoint = new TAnalogVariablePoint(a_device, analogVariablePointUri);

            // The light object is created after the point, under the same URI and with the
            // generated name.
            TAnalogValuePointLight.Create(a_device, analogVariablePointUri, analogVariablePointName);

            return analogVariablePoint;
        }


    }
}
