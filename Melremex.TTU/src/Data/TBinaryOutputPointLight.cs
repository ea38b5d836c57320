using System;
using System.Collections;
using OPSupport.App;
using TOPBase;
using TObjectModel.TObjectMgr;
using TObjectModel;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Used to create a lightweight representation of a BinaryOutputPoint.
    /// </summary>
    internal class TBinaryOutputPointLight : TBinaryPointBaseLight, IBinaryOutputPointLight
    {
        private IPointOverride m_overrideInfo;
        private TPointReference m_reference;
        private string m_feedbackReference;
        private string m_feedbackValue;


        #region public methods

        /// <summary>
        /// Gets the point type for the binary output point.
        /// </summary>
        public override TPointType PointType
        {
            get { return TPointType.BinaryOutput; }
        }

        /// <summary>
        /// Gets the minor point type for the binary output point.
        /// </summary>
        public override TPointMinorType MinorType
        {
            get { return TPointMinorType.Output; }
        }

        public override string StatusAsString
        {
            get
            {
                // A point built without override info falls back to the base status. ControlState
                // and AWBControlState have no such fallback.
                if (m_overrideInfo != null)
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

        internal static TBinaryOutputPointLight Create(TPointDevice a_device, string a_pointUri, string a_pointName)
        {
            return new TBinaryOutputPointLight(a_device, a_pointUri, a_pointName);
        }
        #endregion

        #region protectedMethods

        /// <summary>
        /// Creates the uris list that are unique to Binary Output points.
        /// </summary>
        protected override TStatus LoadAdditionalStatusInfo_Before(ref ArrayList a_dataUri)
        {
            // The base adds the COS and active-time URIs first, so one batch read fetches all four
            // values.
            base.LoadAdditionalStatusInfo_Before(ref a_dataUri);

            string l_dataUri = TOPBase.URI.Add(this.PointUri, "feedbackReference");
            a_dataUri.Add(l_dataUri);

            l_dataUri = TOPBase.URI.Add(this.PointUri, "feedback");
            a_dataUri.Add(l_dataUri);

            return TStatus.OK;
        }

        /// <summary>
        /// Reads/assign the additional properties.
        /// </summary>
        protected override TStatus LoadAdditionalStatusInfo_After(
            ref ArrayList a_dataUriList, ref TSmartData a_dataSV)
        {
            try
            {
                // The base fills the counters first. Its UNKNOWN result is ignored, and this
                // method still reports on its own loop.
                base.LoadAdditionalStatusInfo_After(ref a_dataUriList, ref a_dataSV);

                foreach (string l_dataUri in a_dataUriList)
                {
                    TSmartValue l_dataSV = a_dataSV.GetSmartValue(l_dataUri);
                    if (TPointUtilitiesInternal.IsValidSmartValue(l_dataSV))
                    {
                        // "feedbackReference" must be tested before "feedback", because it
                        // contains that substring and would otherwise match the shorter name.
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
              
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="a_device">Device that has this point.</param>
        /// <param name="a_pointSV">Smartvalue for this point.</param>
        internal TBinaryOutputPointLight(TPointDevice a_device, TSmartValue a_pointSV)
            :base(a_device, a_pointSV)
        {
            // The reference is kept only for points built from a smart value. The URI-based
            // constructor creates override info but no reference.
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
        private TBinaryOutputPointLight(TPointDevice a_device, string a_pointUri, string a_pointName)
            : base(a_device, a_pointUri, a_pointName)
        {
            m_overrideInfo = new TPointOverride((TPointBaseLight)this);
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
                // RelinquishDefaultValue must parse as a bool. Other text throws FormatException.
                // False maps to InactiveText, and true maps to ActiveText.
                if (!bool.Parse(((IPointOverrideable)this).OverrideInfo.RelinquishDefaultValue))
                {
                    return this.InactiveText;
                }
                else
                {
                    return this.ActiveText;
                }
            }
            // This stores the raw string unchanged. The getter later requires that it parse as a
            // bool.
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
        /// <param name="a_value">The value to be overrided</param>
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
            // While no feedback has been loaded, this passes a null reference to GetReferenceName.
            get { return PointsLight.ParentDevice.GetReferenceName(m_feedbackReference, PointType); }
        }

        #endregion
    }
}
