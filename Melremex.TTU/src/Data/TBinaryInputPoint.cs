using System;
using OPSupport;
using TObjectModel.TObjectMgr;
using TOPBase;
using TObjectModel;

namespace Melremex.TTU.Data {

    /// <summary>
    /// Binary input point. Adds an alarm value and a hardware point link to the binary base, and
    /// remaps feedback references on load.
    /// </summary>
    internal class TBinaryInputPoint:
        TBinaryPointBase,
        IBinaryInputPoint
    {
        #region Events
        protected override event ValidationHandlerDelegate validate;
        #endregion Event
        
        internal TBinaryInputPoint(TPointDevice a_device, TSmartValue a_pointSV) : base(a_device, a_pointSV)
        {
            // When loaded, a reference of "AO1" becomes "BI4" and "AO2" becomes "BI5". Any other
            // non-empty reference is left as it is, and an empty or null reference is never
            // touched.
            if (!String.IsNullOrEmpty(PointStatusInfo.Reference))
            {
                if (PointStatusInfo.Reference == "AO1")
                {
                    PointStatusInfo.Reference = "BI4";
                }
                else if (PointStatusInfo.Reference == "AO2")
                {
                    PointStatusInfo.Reference = "BI5";
                }
            }

            // CC-1088- To display invivisble property- Alarm Value on Input Binary Point Editor.
            if (a_pointSV.Contains("alarmValue"))
            {
                // The alarm value is read only when the smart value carries "alarmValue".
                // Otherwise it keeps the default false, and the cast assumes the stored value is a
                // bool.
                this.AlarmValue = (bool)a_pointSV.ConstituantSmartValues["alarmValue"].GetValue();
            }
        }

        /// <summary>
        /// Used when creating a point. It is flagged as new so that SetConfigDataToSmartValue
        /// builds a fresh smart value instead of reading one from the device or the offline config.
        /// </summary>
        internal TBinaryInputPoint(TPointDevice a_device, string a_relativeURI) : base(a_device, a_relativeURI)
        {
            IsNew = true;
            IsModified = false;
        }
        
        /// <summary>
        /// Get the object with point status info
        /// </summary>
        public new IBinaryInputPointLight PointStatusInfo 
        { 
            get
            {
                // This cast assumes the light object behind the point implements
                // IBinaryInputPointLight. If it does not, this throws.
                return (IBinaryInputPointLight)PointBaseLight;
            }
         }

        /// <summary>
        /// Gets or sets alarm value.
        /// </summary>
        public bool AlarmValue { get; set; }
        #region IBinaryInputPoint Members
        /// <summary>
        /// Get the associated harware point
        /// </summary>
        public IHardwarePointBase HwPoint
        {
            get
            {
                return ParentDeviceImpl.GetHwPoint(this);
            }
        }
        #endregion IBinaryInputPoint Members
        /// <summary>
        /// Picks the source smart value before the base fills it. A new point gets a fresh
        /// "melremex:binaryInput_v2" value. An existing point reads from the offline config data
        /// when the connection is offline, and from the device when it is online.
        /// </summary>
        protected override TStatus SetConfigDataToSmartValue(ref TSmartValue a_pointSV)
        {
            if (IsNew)
            {
                a_pointSV = TSmartValueFactory.CreateSmartValue("melremex:binaryInput_v2");  
            }
            else
            {
                if (ParentDevice.ConnectionInfo.ConnectionType == ConnectionType.ConnectionOfflineConfig)
                {
                    a_pointSV = ParentDevice.AppConfig.SWPointData.GetSmartValue(PointUri);
                    
                }
                else
                {
                    a_pointSV = ParentDevice.ReadSingleURI(PointUri);
                }              
            }

            // A null smart value here means nothing could be read or created. The point is not
            // written, and BADPARAM is returned before any base step runs.
            if (a_pointSV == null)
            {
                TPointUtilities.Log.writeLog(string.Format("TBinaryInputPoint.SetConfigDataToSmartValue: - {0}", "Cannot retrieve the Smart Value instance of this point"), Functions.Utilities.LogType.FILE);
                return TStatus.BADPARAM;
            }

            // The base writes its fields first. Any non-OK status from it is returned as is, so
            // the fields for this class are skipped.
            TStatus retVal = base.SetConfigDataToSmartValue(ref a_pointSV);
            if (retVal != TStatus.OK) // Error handling inside
            {
                return retVal;
            }

            if (a_pointSV.Contains("reference"))
            {
                // An analog-value reference is rewritten to its binary-value form before it is
                // stored. For example, a URI containing "analogValue" gets "binaryValue" in its
                // place. A null or empty reference is stored unchanged.
                string reference = this.PointStatusInfo.ReferenceUri;
                if(!String.IsNullOrEmpty(reference))
                {
                    reference = reference.Replace("analogValue", "binaryValue");
                }

                a_pointSV.ConstituantSmartValues["reference"].SetValue(reference);
            }
            
            if (a_pointSV.Contains("alarmValue"))
            {
                a_pointSV.ConstituantSmartValues["alarmValue"].SetValue(AlarmValue);
            }
            return retVal;
        }
            
        /// <summary>
        /// Save all the information held buy the Point and the hardware points that depend on it.
        /// </summary>
        public override TStatus Save()
        {
            TStatus retVal;

            try
            {
                // Any exception from the base save or from the hardware bookkeeping below is
                // logged and reported as BADPARAM instead of being thrown.
                retVal = base.Save();
                if (retVal == TStatus.OK)
                {   
                    //If the save was OK set the hardware point to modified.
                    HwPoint.Modified = true;
                    // Only references whose hardware termination type is "AO" are recorded in
                    // UsedReference. The Contains check keeps each reference in the list once.
                    if(THwIOTypes.GetHwTerminationType(this.PointBaseLight.ReferenceUri) == "AO")
                    {
                        if(!Points.UsedReference.Contains(this.PointBaseLight.ReferenceUri))
                        {
                            Points.UsedReference.Add(this.PointBaseLight.ReferenceUri);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TPointUtilities.Log.writeLog(string.Format("TBinaryInputPoint.Save: - {0}", e.Message), Functions.Utilities.LogType.FILE);
                return TStatus.BADPARAM;
            }
            return retVal;
        }

        /// <summary>
        /// Copy the Point
        /// </summary>
        /// <param name="point">Instance of the Point from which to copy </param>
        /// <returns>Point instance</returns>
        public override IPointBase Copy(IPointBase point)
        {
            // The incoming point argument is ignored. A fresh point of the same type is created on
            // the parent device and filled instead, so the result is a new point and not the one
            // passed in.
            point = ParentDevice.CreatePoint((this.PointStatusInfo as TPointBaseLight).PointType);

            ((IBinaryInputPoint)point).AlarmValue = this.AlarmValue;
                              
            return base.Copy(point);
        }

        /// <summary>
        /// Validate the objects and all associated objects to ensure integrity of the collection of points
        /// </summary>
        /// <returns>TStatus</returns>
        public override TStatus Validate()
        {
            try
            {
                // Old broken rules are cleared first, so only the results of this run are
                // reported. Base validation runs after the handlers for this class.
                if (this.BrokenRuleList != null)
                {
                    this.BrokenRuleList.Clear();
                }
                // execute validation specific to this class
                if (validate != null)
                {
                    validate(new ValidationEventArgs());
                }

                return base.Validate();
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("TBinaryInputPoint.Validate: - {0}", ex.Message), Functions.Utilities.LogType.FILE);
                return TStatus.BAD;
            }
        }

        #region Create
        /// <summary>
        /// Create a Binary Input Point.
        /// </summary>
        /// <param name="a_device"> Device where the point belongs.</param>
        /// <returns>TBinaryInputPoint instance</returns>
        internal static TBinaryInputPoint Create(TPointDevice a_device)
        {
            // The available index is used both as the number in the new point's URI and as its
            // default name. For example, index 3 gives "/evox/point/bi/" with 3 and the name
            // "Binary Input 3".
            var availablePoints = a_device.PointsLightImpl.GetAvailPointIndex(TPointType.POINT_BINARYINPUT);
            var maxBinaryInputPoints = (int)a_device.Points.AppConfig.MAX_POINTSLIST["/evox/point/bi/"];

            // Creation throws when the index is greater than the device maximum, so an index equal
            // to the maximum is still allowed.
            if (availablePoints > maxBinaryInputPoints)
            {
                throw new Exception(string.Format(TPointUtilities.GetResourceString("s100076"), maxBinaryInputPoints));
            }

            string strPointURL = TTUFrameworkUtility.FomatUri("/evox/point/bi/", availablePoints.ToString());
            string strPointDefaultName = string.Format("Binary Input {0}", availablePoints);

            // The point object is built before its light record is registered for the same URI.
            TBinaryInputPoint BI = new TBinaryInputPoint(a_device, strPointURL);

            TBinaryInputPointLight.Create(a_device, strPointURL, strPointDefaultName);

            return BI;
        }
        #endregion Create
    }
}
