/*
 * Models an analog output point that keeps four settings (relinquish default, heartbeat interval,
 * update priority and multiplier), loads them from a configuration smart value, writes them back
 * to one, and checks them. Points are built either from an existing smart value or, through
 * Create, from a new URI with default settings. Validation rules are delegates registered at
 * construction; they add messages to the inherited BrokenRuleList, and Validate then combines
 * those with the linked hardware point's own rules. Refresh, save, revert and validate all reach
 * that hardware point through ParentDevice.GetHwPoint.
 */
using System;
using System.Collections.Generic;
using Melremex.TTU.Data;

using TObjectModel;
using TOPBase;

using OPSupport;
using Functions;
using Melremex.TTU.Helper;
using System.Globalization;
using TObjectMgr = TObjectModel.TObjectMgr;
using Utilities = Functions.Utilities;

namespace Melremex.TTU.Data
{
	internal class TAnalogOutputPoint : TAnalogPointBase, IAnalogOutputPoint
	{
        /// <summary>
        /// Backing field for RelinquishDefault, held in display units: loading converts with
        /// GetValueForDisplay and SetConfigDataToSmartValue converts back with GetValueForDevice.
        /// </summary>
        float m_RelinquishDefault = 0.0f;
			
		/// <summary>
		/// Explicit cast of the shared light object, so a light object of another type throws here;
		/// most members below rely on its Dimensionality and ReferenceUri.
		/// </summary>
		public IAnalogOutputPointLight PointStatusInfo
		{
			get
			{
				return (IAnalogOutputPointLight)PointBaseLight;
			}
		}

        /// <summary>
        /// May return null; Save, RefreshValue and Validate test for that before using the result.
        /// </summary>
        public IHardwarePointBase GetHwPoint() { return ParentDevice.GetHwPoint(this); }	
		
		
        // This dictionary property will have the list of the BrokenRules in the 
        // Hw Point that is referenced by this Analog Output Point.
        //
        public  Dictionary<Object, String[]> HwPointBrokenRuleList
        {
            get;
            // Assigned only in Validate, when a hardware point exists and the result is INVALID;
            // it then refers to the hardware point's own dictionary rather than a copy, and a
            // later passing validation does not reset it.
            private set;
        }

        public TimeSpan HeartBeatInterval
        {
            get;
            set;
        }
        public int UpdatePriority
        {
            get;
            set;
        }

        public float RelinquishDefault
        {
            get { return m_RelinquishDefault; }
            // Besides storing the value, the setter mirrors it to the light object as text through
            // float.ToString, which uses the current culture, so 2.5 can appear as "2,5".
            set
            {
                m_RelinquishDefault = value;
                // Please be sure that the following code is not being executed for the several Temporary points
                // we are creating during Cut,Paste, Copy etc.
                //
                if (PointBaseLight != null)
                    ((TAnalogOutputPointLight)PointBaseLight).RelinquishDefault = m_RelinquishDefault.ToString();
            }
        }

        public Double Multiplier
        {
            get;
            set;
        }

        /// <summary>
        /// Invoked by Validate; each subscribed rule appends to BrokenRuleList, and the boolean it
        /// returns is not used by Validate.
        /// </summary>
        protected override event ValidationHandlerDelegate validate;

        /// <summary>
        /// The order matters: rules and defaults are set first, then any field present in the smart
        /// value overrides its default. The relinquish default arrives in device units and is
        /// converted for display using the dimensionality of PointStatusInfo.
        /// </summary>
        internal TAnalogOutputPoint(TPointDevice a_device, TObjectMgr.TSmartValue a_pointSV)
			: base(a_device, a_pointSV)
		{
            InitializeValidationRules(a_device);
			InitializeProperties();
            if (a_pointSV.Contains("relinquishDefault"))
            {
                Double defaultValue = (double)a_pointSV.ConstituantSmartValues["relinquishDefault"].GetValue();
                RelinquishDefault = Convert.ToSingle(TUnitsHelper.GetValueForDisplay(PointStatusInfo.Dimensionality, defaultValue), CultureInfo.InvariantCulture); 
            }
            if (a_pointSV.Contains("heartbeatInterval"))
            {
                this.HeartBeatInterval = (TimeSpan)a_pointSV.ConstituantSmartValues["heartbeatInterval"].GetValue();
            }
            if (a_pointSV.Contains("updatePriority"))
            {
                this.UpdatePriority = (int)a_pointSV.ConstituantSmartValues["updatePriority"].GetValue();
            }
            if (a_pointSV.Contains("multiplier"))
            {
                this.Multiplier = (double)a_pointSV.ConstituantSmartValues["multiplier"].GetValue();
            }

		}
		
		/// <summary>
		/// Used by Create for a brand-new point; IsModified is cleared after InitializeProperties
		/// has assigned the defaults.
		/// </summary>
		internal TAnalogOutputPoint(TPointDevice a_device, string a_relativeURI)
			: base(a_device, a_relativeURI)
		{
            InitializeValidationRules(a_device);
			InitializeProperties();
			IsNew = true;
			IsModified = false;
		}
        private void InitializeValidationRules(TPointDevice a_device)
        {
            //RELINQUISH DEFAULT CHECK : MANDATORY FOR ALL BUT BCI-R
            if (a_device.About != null )
            {
                // With a null About no relinquish-default rule is added, and for the product name
                // "BCI-R" it is skipped as well; the multiplier rule below is added in every case.
                if(a_device.About.ProductName.Value.ToString()!="BCI-R")
            this.validate += new ValidationHandlerDelegate(IsValidRelinquishDefault);
            }
            //Multiplier check 
            this.validate += new ValidationHandlerDelegate(IsValidMultiplier);

        }
		
		private void InitializeProperties()
		{
			// Defaults are a zero heartbeat, relinquish default 0, priority 16 and multiplier 1,
			// which is the smallest round value that passes IsValidMultiplier.
			HeartBeatInterval = new TimeSpan(0, 0, 0);
            RelinquishDefault = 0.0f;
			UpdatePriority = 16;
            Multiplier = 1.0;
		}
        public override void RefreshValue(TObjectMgr.TSmartValue a_pointSV)
        {
            // The base refresh runs first, then the relinquish default is reloaded, then the
            // linked hardware point is refreshed from configuration data.
            base.RefreshValue(a_pointSV);
            if (a_pointSV.Contains("relinquishDefault"))
            {
                Double defaultValue = (double)a_pointSV.ConstituantSmartValues["relinquishDefault"].GetValue();
                RelinquishDefault = Convert.ToSingle(TUnitsHelper.GetValueForDisplay(PointStatusInfo.Dimensionality, defaultValue), CultureInfo.InvariantCulture);
            }
            // IMC-108
            IHardwarePointBase temphwPointBase = GetHwPoint();

            if (temphwPointBase != null)
            {
                TObjectMgr.TSmartValue hwPointSvToRefreshFrom = null;

                // IMC hardware is recognised by type or by "/imc/" in its URI, and its data is
                // found through the point's Reference name in the IMC device list.
                if (temphwPointBase is IIMCHwInput ||
                    temphwPointBase.ReferenceUri.Contains("/imc/"))
                {
                    hwPointSvToRefreshFrom = Points.AppConfig.IMCDeviceConfig.IMCConfigDeviceList.GetSmartValue(
                    OPSupport.App.AppIMCDeviceConfig.GetConfigUriForReferenceName(PointStatusInfo.Reference));
                }
                // Refer to IMC-108 | (SAT/MAT, EVOEC, BCI) I/O reference is via the Reference propery in the analog output point
                // and not via the reference field in the HW Refer point.
                //
                    else if (PointStatusInfo.ReferenceUri != null)                
                    {
                        // Builds the hardware data key from the point reference. For example,
                        // "/hw/ao/1/analogValue/" ends with "analogValue/", which is removed, and
                        // the "/evox" prefix gives "/evox/hw/ao/1/".
                        String HardWareReferenceURi = "/evox" + (PointStatusInfo.ReferenceUri.EndsWith("analogValue/") ? PointStatusInfo.ReferenceUri.Replace("analogValue/", "") : PointStatusInfo.ReferenceUri); 
                        hwPointSvToRefreshFrom = Points.AppConfig.HWPointData.GetSmartValue(HardWareReferenceURi);
                    }

                // When no configuration entry is found, the hardware point is left as it was.
                if (hwPointSvToRefreshFrom != null)
                {
                    //IMC-236: This does not Refresh the output multiplier value.
                    temphwPointBase.Refresh(hwPointSvToRefreshFrom);
                }
            }
        }

        public override TStatus Save()
        {
            try
            {
                TStatus status = base.Save();

                // The hardware point is flagged Modified only after a successful base save, so a
                // failed save leaves it untouched.
                if (status == TStatus.STATUS_OK)//if point save success,then Set hardware Modified=true
                {
                    IHardwarePointBase hwPoint = this.GetHwPoint();
                    if (hwPoint != null)
                        hwPoint.Modified = true;     
                }
                return status;
            }
            catch (Exception e)
            {
                TPointUtilities.Log.writeLog(String.Format("TAnalogInputPoint.Save: - {0}", e.Message), Utilities.LogType.ERROR_LOG);
                // Any exception is logged and turned into STATUS_ERROR instead of being passed on.
                return TStatus.STATUS_ERROR;
            }
        }
        public override TStatus Delete(bool a_permanent)
        {
           THwIOTypes.GetHwTerminationType(this.PointStatusInfo.ReferenceUri);
            return base.Delete(a_permanent);
        }   

        public override TStatus RevertChanges(bool a_permanent)
        {
            try
            {
                // The hardware point is reverted only for a permanent revert and only when its
                // HardwarePoints is not null. An exception in this block is logged, STATUS_ERROR
                // is returned, and the base revert is not reached.
                if (GetHwPoint().HardwarePoints != null)
                {
                    if (a_permanent)
                        GetHwPoint().RevertChanges();
                  
                }
                return base.RevertChanges(a_permanent);
            }
            catch (Exception e)
            {
                TPointUtilities.Log.writeLog(String.Format("TAnalogOutputPoint.RevertChanges: - {0}", e.Message), Utilities.LogType.ERROR_LOG);
                return TStatus.STATUS_ERROR;
            }
        }

        protected override TStatus SetConfigDataToSmartValue(ref TObjectMgr.TSmartValue a_pointSV)
        {
            // A base failure is returned at once, before any field of this class is written.
            TStatus status = base.SetConfigDataToSmartValue(ref a_pointSV);
            if (status != TStatus.STATUS_OK)
            {
                return status;
            }

            // Each field is written only if the smart value already has that entry; no entries are
            // added. The relinquish default goes back to device units here.
            if (a_pointSV.Contains("relinquishDefault"))
            {
                Double relinDefaultValue = TUnitsHelper.GetValueForDevice(PointStatusInfo.Dimensionality, this.RelinquishDefault);
                a_pointSV.ConstituantSmartValues["relinquishDefault"].SetValue(relinDefaultValue);                
            }

            if (a_pointSV.Contains("reference"))
            {
                a_pointSV.ConstituantSmartValues["reference"].SetValue(this.PointStatusInfo.ReferenceUri);
            }
            
            if (a_pointSV.Contains("heartbeatInterval"))
            {
                a_pointSV.ConstituantSmartValues["heartbeatInterval"].SetValue(this.HeartBeatInterval);
            }

            if(a_pointSV.Contains("updatePriority"))
            {
                a_pointSV.ConstituantSmartValues["updatePriority"].SetValue(this.UpdatePriority);
            }

            if (a_pointSV.Contains("multiplier"))
            {
                a_pointSV.ConstituantSmartValues["multiplier"].SetValue(this.Multiplier);
            }

            return TStatus.STATUS_OK;
        }

		public override IPointBase Copy(IPointBase point)
		{
			// The passed-in point is replaced by a fresh point of the same type made by the parent
			// device. The four settings are copied before base.Copy, and the RelinquishDefault
			// setter updates the new light object.
			point = ParentDevice.CreatePoint(this.PointStatusInfo.PointType);
			IAnalogOutputPoint analogOutputPoint = point as IAnalogOutputPoint;
			if (analogOutputPoint != null)
			{
				analogOutputPoint.HeartBeatInterval = this.HeartBeatInterval;
				analogOutputPoint.RelinquishDefault = this.RelinquishDefault;
				analogOutputPoint.UpdatePriority = this.UpdatePriority;
				analogOutputPoint.Multiplier = this.Multiplier;
			}
			
			return base.Copy(point);
		}
		
		public override TStatus Validate()
		{
            try
            {
                TStatus validationStatus = TStatus.STATUS_OK;
                IHardwarePointBase hwPoint = GetHwPoint();
                // Clearing, the rule handlers, base validation and hardware validation all run
                // only while some rule is subscribed; the constructors always subscribe the
                // multiplier rule.
                if (validate != null)
                {
                    if (BrokenRuleList != null)
                    {
                        BrokenRuleList.Clear();
                    }

                    validate(new ValidationEventArgs());
                    base.Validate();
                    if (hwPoint != null)
                        hwPoint.Validate();
                }

                // With a hardware point, a non-empty list on either side makes the result INVALID
                // and exposes the hardware list through HwPointBrokenRuleList.
                if ((BrokenRuleList != null) && (hwPoint != null) && (hwPoint.BrokenRuleList != null))
                {
                    if (BrokenRuleList.Count > 0 || hwPoint.BrokenRuleList.Count > 0)
                    {
                        validationStatus = TStatus.INVALID;
                        HwPointBrokenRuleList = hwPoint.BrokenRuleList;
                    }
                }
                else if ((hwPoint == null) && (BrokenRuleList != null) && (BrokenRuleList.Count > 0))
                {
                    // Without a hardware point, only this point's own broken rules decide the
                    // result.
                    validationStatus = TStatus.INVALID;
                }
                return validationStatus;
            }
            catch (Exception e)
            {
                TPointUtilities.Log.writeLog(String.Format("TAnalogOutputPoint.Validate: - {0}", e.Message), Utilities.LogType.ERROR_LOG);
                // An exception during validation is logged and reported as INVALID.
                return TStatus.INVALID;
            }
		}

        bool IsValidRelinquishDefault(ValidationEventArgs e)
        {
            // The range check is inclusive against the inherited MinValue and MaxValue. With a
            // minimum of 0 and a maximum of 100, 100 passes and 100.5 fails.
            if (RelinquishDefault < MinValue || RelinquishDefault > MaxValue)
            {
                e.ErrorDescription = "The value for the RelinquishDefault/StartUp Value must be within the range of MIN/MAX Values";
                if (BrokenRuleList.ContainsKey(this))
                {
                    // Grows the message array by one, so messages already recorded for this point
                    // by other rules are kept; for example, an array of one message becomes an
                    // array of two.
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

        bool IsValidMultiplier(ValidationEventArgs e)
        {
            // Zero and negative values fail, while any positive value such as 0.001 passes; the
            // message is appended in the same way as for the relinquish default.
            if (Multiplier <= 0)
            {
                e.ErrorDescription = "Multiplier Value should not be a negative value or Zero";
                if (BrokenRuleList.ContainsKey(this))
                {
                    String[] tempErrorDesc = new String[BrokenRuleList[this].Length + 1];
                    BrokenRuleList[this].CopyTo(tempErrorDesc, 0);
                    tempErrorDesc[(tempErrorDesc.Length) - 1] = e.ErrorDescription;
                    BrokenRuleList[this] = tempErrorDesc;
                }
                else 
                {
                    BrokenRuleList.Add(this, new String[] { e.ErrorDescription });
                }
                return false;
            }
            else
            {
                e.ErrorDescription = "No Error";
                return true;
            }
        }
        internal static TAnalogOutputPoint Create(TPointDevice a_device)
        {
            // Takes the next free analog output index and checks it against the configured maximum
            // for "/evox/point/ao/". The check is strict, so with a maximum of 32, index 32 is
            // accepted and index 33 throws.
            int availablePointIndex = a_device.PointsLightImpl.GetAvailPointIndex(TPointType.ANALOG_OUTPUT_POINT);
            int maxPoints = (int)(a_device.Points.AppConfig.MAX_POINTSLIST["/evox/point/ao/"]);
            if (availablePointIndex > maxPoints)
            {
                throw new Exception(String.Format(TPointUtilities.GetResourceString("s100075"), maxPoints));
            }
           
            string analogOutputPointUri = TTUFrameworkUtility.FomatUri("/evox/point/ao/", availablePointIndex.ToString());
            // The display name follows the index, so index 5 gives "Analog Output 5".
            string analogOutputPointName = string.Format("Analog Output {0}", availablePointIndex);

            TAnalogOutputPoint analogOutputPoint = new TAnalogOutputPoint(a_device, analogOutputPointUri);

            // The light object for the same URI and name is created after the point object.
            TAnalogOutputPointLight.Create(a_device, analogOutputPointUri, analogOutputPointName);
            
            return analogOutputPoint;
        }

      
    }
}
