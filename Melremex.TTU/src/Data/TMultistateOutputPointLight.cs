using System;
using System.Collections;
using OPSupport.App;
using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Used to create a lightweight representation of a MultistateOutputPoint.
    /// </summary>
    internal class TMultistateOutputPointLight : TMultistatePointBaseLight, IMultistateOutputPointLight
    {
        #region Private Methods

        /// <summary>
        /// Constructor that is responsible to create light weight object
        /// based on just the input provided.
        /// </summary>
        /// <param name="a_device">Parent device object.</param>
        /// <param name="a_pointSV">Smart Value Snap for this object.</param>
        internal TMultistateOutputPointLight(TPointDevice a_device, TSmartValue a_pointSV)
            :base(a_device, a_pointSV)
        {
            // The override info is built before the reference. Both read the same point smart
            // value.
            m_overrideInfo = new TPointOverride(a_pointSV, (TPointBaseLight)this);
            m_reference = new TPointReference(a_pointSV, (IPointDevice)a_device);
        }

        /// <summary>
        /// Constructor that is responsible to create light weight object
        /// based on just the input provided.
        /// </summary>
        /// <param name="a_device">Parent device object.</param>
        /// <param name="a_pointUri">Point uri</param>
        /// <param name="a_pointName">Point name</param>
        private TMultistateOutputPointLight(TPointDevice a_device, string a_pointUri, string a_pointName)
            : base(a_device, a_pointUri, a_pointName)
        {
            m_overrideInfo = new TPointOverride((TPointBaseLight)this);
        }

        /// <summary>
        /// Factory method for lightweight multistate output value object creation
        /// </summary>
        /// <param name="a_device">device</param>
        /// <param name="a_pointUri">point uri</param>
        /// <param name="a_pointName">point name</param>
        internal static TMultistateOutputPointLight Create(TPointDevice a_device, string a_pointUri, string a_pointName)
        {
            return new TMultistateOutputPointLight(a_device, a_pointUri, a_pointName);
        }

        #endregion

        #region public methods

        /// <summary>
        /// Gets the point type for the multistate output point.
        /// </summary>
        public override TPointType PointType
        {
            get { return TPointType.MultistateOutput; }
        }

        /// <summary>
        /// Gets the minor point type for the multistate output point.
        /// </summary>
        public override TPointMinorType MinorType
        {
            get { return TPointMinorType.Output; }
        }

        public override string StatusAsString
        {
            get
            {
                // Points built by either constructor get override info, so this null check only
                // guards a later change.
                if(m_overrideInfo != null)
                {
                    return m_overrideInfo.GetPointStatusAsString();
                }
                else
                {
                    return base.StatusAsString;
                }
            }
        }

        public override TPointControlState ControlState
        {
            get { return m_overrideInfo.GetControlState(); }
        }

        public override TPointControlState AWBControlState
        {
            get { return m_overrideInfo.GetAWBControlState(); }
        }

        #endregion

        /// <summary>
        /// Added implementation for point specific loading.
        /// </summary>
        protected override TStatus LoadAdditionalStatusInfo_Before(ref ArrayList a_dataUri)
        {
            // Unlike the binary output point, this does not call the base. The base adds nothing
            // for multistate points.
            string l_dataUri = URI.Add(this.PointUri, 
                "feedbackReference");
            a_dataUri.Add(l_dataUri);
            
            l_dataUri = URI.Add(this.PointUri, 
                "feedback");
            a_dataUri.Add(l_dataUri);

            return TStatus.OK;
        }

        /// <summary>
        /// Added implementation for point specific loading.
        /// </summary>
        protected override TStatus LoadAdditionalStatusInfo_After(ref ArrayList a_dataUriList, ref TSmartData a_dataSV)
        {
            try
            {
                foreach (string l_dataUri in a_dataUriList)
                {
                    TSmartValue l_dataSV = a_dataSV.GetSmartValue(l_dataUri);
                    if (TPointUtilitiesInternal.IsValidSmartValue(l_dataSV))
                    {
                        // The longer name is checked first, because "feedback" is a substring of
                        // "feedbackReference".
                        if (l_dataUri.Contains("feedbackReference"))
                        {
                            m_feedbackReference = l_dataSV.GetValue().ToString();
                        }
                        else if (l_dataUri.Contains("feedback"))
                        {
                            m_feedbackValue = l_dataSV.GetValue().ToString();
                        }
                    }
                }
                return TStatus.OK;
            }
            catch (Exception)
            {
                return TStatus.UNKNOWN;
            }
        }

        #region IPointOverridable Members
        IPointOverride IPointOverrideable.OverrideInfo
        {
            get { return this.m_overrideInfo; }
        }

        /// <summary>
        /// Gets the default value to be set while relinquishing the control from the override state
        /// </summary>
        public string RelinquishDefault
        {
            get
            {
                // The default must parse as a short. Any value above 0 gives its state text, or an
                // empty string when it has none. A value of 0 or below shows the fault text.
                int l_value = short.Parse(((IPointOverrideable)this).OverrideInfo.RelinquishDefaultValue);
                if (l_value > 0)
                {
                    return this.GetStateTextForValue(l_value);
                }
                else
                {
                    return TPointUtilities.GetResourceString("FaultState");
                }
            }
            internal set
            {
                ((TPointOverride)m_overrideInfo).RelinquishDefaultValue = value;
            }
        }

        TStatus IPointOverrideable.Override(object a_value, string a_priority, TimeSpan a_ctlTimeRem, bool a_IsDelayRead)
        {
            return m_overrideInfo.OverridePoint(a_value,
                                                    a_priority,
                                                    a_ctlTimeRem,
                                                    a_IsDelayRead);
        }

        /// <summary>
        /// Overrides the existing priority array on Device for the current point
        /// </summary>
        /// <param name="a_value">The parameter to be overrided</param>
        /// <param name="a_priority">The new priority with which the property is to be overrided</param>
        /// <param name="a_owner">The new owner with which the parameter is to be overrided</param>
        /// <param name="a_ctlTimeRem">The redefined control time</param>
        /// <param name="a_IsDelayRead">Whether or not to delay readback after override</param>
        /// <returns>Status of the override</returns>
        public TStatus Override(object a_value, int a_priority, string a_owner, TimeSpan a_ctlTimeRem, bool a_IsDelayRead)
        {
            return m_overrideInfo.OverridePoint(a_value,
                                                    a_priority,
                                                    a_owner,
                                                    a_ctlTimeRem,
                                                    a_IsDelayRead);
        }
        #endregion

        #region IFeedbackData Members

        public string FeedbackReference
        {
            get { return m_feedbackReference; }
        }

        public string FeedbackValue
        {
            get { return m_feedbackValue; }
        }

        public string FeedbackReferenceName
        {
            get { return PointsLight.ParentDevice.GetReferenceName(m_feedbackReference, PointType); }
        }
        /// <summary>
        /// These are read by LoadAdditionalStatusInfo. They stay null until a read succeeds.
        /// </summary>
        private IPointOverride m_overrideInfo;
        private TPointReference m_reference;
        private string m_feedbackReference;
        private string m_feedbackValue;

        #endregion
    }
}
