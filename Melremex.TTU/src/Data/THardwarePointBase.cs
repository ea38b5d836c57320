namespace Melremex.TTU.Data
{
    using System;
    using System.Collections.Generic;
    using Functions.Utilities;
    using TObjectModel.TObjectMgr;
    using TOPBase;
    using Melremex.TTU.Helper;

    /// <summary>
    /// Common base for hardware points. Keeps the reference URI, the modified flag and the list of
    /// broken validation rules, and carries out revert, save and validate for all of them.
    /// </summary>
    class THardwarePointBase : IHardwarePointBase
    {
        /// <summary>
        /// A validation rule returns false on failure and records its message in BrokenRuleList.
        /// </summary>
        internal delegate bool ValidationHandlerDelegate(ValidationEventArgs e);

        #region Private Data Members

        virtual internal event ValidationHandlerDelegate validate;
        protected Dictionary<object, string[]> brokenRuleList = null;

        #endregion Private Data Members

        #region Constructors

        public THardwarePointBase(string a_referenceUri, IHwPoints a_hwPoints, TPointType a_pointType = TPointType.ePhysical)
        {
            Initialize(a_referenceUri, a_pointType);
            HardwarePoints = a_hwPoints;
        }

        public THardwarePointBase(string a_referenceUri, TPointType a_pointType = TPointType.ePhysical)
        {
            Initialize(a_referenceUri, a_pointType);
        }

        #endregion Constructors

        #region Public Properties

        public Dictionary<object, string[]> BrokenRuleList
        {
            get
            {
                return brokenRuleList;
            }
            set
            {
                brokenRuleList = value;
            }
        }

        public virtual THwPointTypes HwPointType
        {
            get { return THwPointTypes.eUnknown; }
        }

        /// <summary>
        /// Indicate required ReferenceSwPoint type
        /// </summary>
        public virtual TPointType ReferencingSwPointType
        {
            get;
            set;
        }

        /// <summary>
        /// Uri to get hardware point object from UC500
        /// </summary>
        public string ReferenceUri
        {
            get;
            set;
        }
        /// <summary>
        /// This would be used to make multiple server request, 
        /// and the SeverRequest for the hardware points would goes as below.
        ///  the second server request would give the output stored in this variable for this object.
        /// <serverrequest>
        ///     <point ref="." />
        ///     <point ref="$0/boot" />
        /// </serverrequest>
        /// 
        /// This would get's updated while getting the hardware points in the Framework.
        /// </summary>
        public string ActualHwPointUri
        {
            get;
            set;
        }
        public bool Modified
        {
            get;
            set;
        }

        public IHwPoints HardwarePoints
        {
            get;
            private set;
        }

        #region V3 specific, for handling linear point functionality

        public virtual bool UsedByPWMType
        {
            get { return false; }
        }

        #endregion
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Reset the hw config association in the app config file
        /// </summary>
        /// <param name="a_terminationType"></param>
        public virtual void ResetHwPoint(string a_terminationType)
        {
            this.Modified = true;
        }

        /// <summary>
        /// Discard changes applied to properties.
        /// </summary>
        public virtual void RevertChanges()
        {
            try
            {
                string actualHardwareURI;

                // The "/evox" prefix is added to ReferenceUri only when it does not already carry it.
                if (this.ReferenceUri.Contains("/evox") == false)
                    actualHardwareURI = "/evox" + this.ReferenceUri;
                else
                    actualHardwareURI = this.ReferenceUri;

                if (actualHardwareURI != string.Empty)
                {
                    TSmartValue hwPointFromAppConfig = null;

                    // When there is no connection, the saved value is read back from the app
                    // config file. Otherwise it is read from the live device.
                    if (HardwarePoints.Parentdevice.ConnectionInfo.ConnectionType == OPSupport.ConnectionType.eNone)
                    {
                        hwPointFromAppConfig = HardwarePoints.Parentdevice.AppConfig.ReadSinglePointFromFile(actualHardwareURI);
                    }
                    else
                    {
                        hwPointFromAppConfig = this.HardwarePoints.Parentdevice.ReadSingleURI(actualHardwareURI);
                    }

                    if (hwPointFromAppConfig != null)
                    {
                        // The app config data is updated first so that LoadHwPoint builds the new
                        // point from the restored data.
                        this.HardwarePoints.Parentdevice.AppConfig.UpdateDataForHardwarePt(actualHardwareURI, hwPointFromAppConfig);
                        IHardwarePointBase oldHwPoint = this.HardwarePoints.GetHwPoint(actualHardwareURI);
                        if (this.HardwarePoints.HwPointList.Contains(oldHwPoint))
                        {
                            this.HardwarePoints.HwPointList.Remove(oldHwPoint);
                        }
                        // The reloaded point is added only once, even if LoadHwPoint returns an
                        // instance already in the list.
                        oldHwPoint = this.HardwarePoints.LoadHwPoint(actualHardwareURI, this.ReferencingSwPointType);
                        if (!this.HardwarePoints.HwPointList.Contains(oldHwPoint))
                        {
                            this.HardwarePoints.HwPointList.Add(oldHwPoint);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // A revert that fails is only logged, and the point list may then be left without
                // this point.
                TPointUtilities.Log.writeLog(string.Format("THardwarePointBase.RevertChanges: - {0}", ex.Message), Functions.Utilities.LogType.eDebug);
            }
        }

        /// <summary>
        /// Refresh the point values. This function is commonly used after connecting with the controller as well as after save action. 
        /// </summary>
        public virtual void Refresh(TSmartValue a_hwPointSV)
        {
        }

        /// <summary>
        /// Save point settings
        /// </summary>
        public virtual void Save()
        {
            string referencingUri = this.ReferenceUri;
            // A point with no reference URI is not saved.
            if (string.IsNullOrEmpty(referencingUri) == false)
            {
                if (referencingUri.Contains("/evox") == false)
                    referencingUri = "/evox" + referencingUri;
                string actualUri = TPointUtilities.GetActualRefUri(referencingUri);
                // The settings are written onto the point's existing config data. If there is none
                // for the URI, nothing is saved.
                TSmartValue hwPointSV = this.HardwarePoints.Parentdevice.AppConfig.HWPointData.GetSmartValue(actualUri);
                if (hwPointSV != null)
                {
                    this.SetHwConfigDataToSmartValue(ref hwPointSV); // << Update properties to SmartValue
                    this.HardwarePoints.Parentdevice.AppConfig.UpdateDataForHardwarePt(referencingUri, hwPointSV);
                }
            }
        }

        public virtual TStatus Validate()
        {
            try
            {
                TStatus status = TStatus.OK;
                if (validate != null)
                {
                    ValidationEventArgs vArgs = new ValidationEventArgs();
                    // When several handlers are subscribed, only the last handler's return value
                    // sets the status, so each rule also has to record its own failure in
                    // brokenRuleList.
                    status = validate(vArgs) ? TStatus.OK : TStatus.ERROR;
                }
                // Any recorded broken rule makes the result INCOMPLETE, even when the last rule
                // passed.
                if (brokenRuleList != null && brokenRuleList.Count > 0)
                {
                    status = TStatus.INCOMPLETE;
                }
                return status;
            }
            catch (Exception ex)
            {
                TPointUtilities.Log.writeLog(string.Format("THardwarePointBase.Validate: - {0}", ex.Message), Functions.Utilities.LogType.eDebug);
                return TStatus.INCOMPLETE;
            }
        }

        #endregion Public Methods

        #region Private Methods

        private void Initialize(string a_referenceUri, TPointType a_pointType)
        {
            // The dictionary is always created here, so BrokenRuleList is not null after
            // construction.
            BrokenRuleList = new Dictionary<object, string[]>();
            this.ReferenceUri = a_referenceUri;
            this.ReferencingSwPointType = a_pointType;
            this.ActualHwPointUri = string.Empty;
            this.Modified = false;
        }

        protected virtual void SetHwConfigDataToSmartValue(ref TSmartValue a_hwPointSV)
        {
            // child class should overide and update the config data
        }

        /// <summary>        
        /// Return the corresponding Linear Points
        /// </summary>
        /// <param name="it"></param>
        /// <param name="Dimensionality"></param>
        /// <returns></returns>
        public ILinearPoints LinearPointsFactory(THwInputType it, int Dimensionality)
        {
            return new TLinearPoints(this, it, Dimensionality);
        }
        #endregion Private Methods
    }
}
