using System;
using OPSupport.App;
using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Used to create a lightweight representation of a MultistateValuePoint.
    /// </summary>
    internal class TMultistateValuePointLight : TMultistatePointBaseLight, IMultistateValuePointLight
    {
        #region + Private members +

        /// <summary>
        /// Typed as the concrete class so the setter can assign RelinquishDefaultValue without a
        /// cast.
        /// </summary>
        private TPointOverride m_overrideInfo;

        #endregion

        #region public methods

        /// <summary>
        /// Gets the point type for the multistate value point.
        /// </summary>
        public override TPointType PointType
        {
            get { return TPointType.MultistateValue; }
        }

        /// <summary>
        /// Gets the minor type for the multistate value point.
        /// </summary>
        public override TPointMinorType MinorType
        {
            get { return TPointMinorType.Value; }
        }

        public override string StatusAsString
        {
            get
            {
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

        #endregion
        
        /// <summary>
        /// Constructor that is responsible to create light weight object
        /// based on the input provided.
        /// </summary>
        /// <param name="a_device">Parent device object.</param>
        /// <param name="a_pointSV">point Smart Value</param>
        internal TMultistateValuePointLight(TPointDevice a_device, 
            TSmartValue a_pointSV)
            :base(a_device, a_pointSV)
        {
            m_overrideInfo = new TPointOverride(a_pointSV, (TPointBaseLight)this);
        }

        /// <summary>
        /// Constructor that is responsible to create light weight object
        /// based on the input provided.
        /// </summary>
        /// <param name="a_device">Parent device object.</param>
        /// <param name="a_pointUri">Point uri</param>
        /// <param name="a_pointName">Point name</param>
        private TMultistateValuePointLight(TPointDevice a_device, string a_pointUri, string a_pointName)
            : base(a_device, a_pointUri, a_pointName)
        {
            m_overrideInfo = new TPointOverride((TPointBaseLight)this);
        }

        /// <summary>
        /// Factory method for lightweight multistate value point object creation
        /// </summary>
        /// <param name="a_device">device</param>
        /// <param name="a_pointUri">point uri</param>
        /// <param name="a_pointName">point name</param>
        internal static TMultistateValuePointLight Create(TPointDevice a_device, string a_pointUri, string a_pointName)
        {
            return new TMultistateValuePointLight(a_device, a_pointUri, a_pointName);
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
                // The default is parsed as a short. A positive index gives its state text, or an
                // empty string when it has none, while 0 or below shows the fault text.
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
                // The raw text is stored unchecked. A value that does not parse as a short fails
                // only when it is read back.
                m_overrideInfo.RelinquishDefaultValue = value;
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
    }
}
