using System;
using OPSupport.App;
using TOPBase;
using TObjectModel;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Used to create a lightweight representation of a BinaryValuePoint.
    /// </summary>
    internal class TBinaryValuePointLight : TBinaryPointBaseLight, IBinaryValuePointLight
    {
        /// <summary>
        /// Override info is created in both constructors, so ControlState can rely on it for
        /// objects built here.
        /// </summary>
        private IPointOverride m_overrideInfo;

        #region public methods

        /// <summary>
        /// Gets the point type for the Binary value point.
        /// </summary>
        public override TPointType PointType
        {
            get { return TPointType.BinaryValue; }
        }

        /// <summary>
        /// Gets the minor type for the Binary value point.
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
        internal TBinaryValuePointLight(TPointDevice a_device, TSmartValue a_pointSV)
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
        private TBinaryValuePointLight(TPointDevice a_device, string a_pointUri, string a_pointName)
            : base(a_device, a_pointUri, a_pointName)
        {
            m_overrideInfo = new TPointOverride((TPointBaseLight)this);
        }
        /// <summary>
        /// Factory method for lightweight state binary value object creation
        /// </summary>
        /// <param name="a_device">device</param>
        /// <param name="a_pointUri">point uri</param>
        /// <param name="a_pointName">point name</param>
        internal static TBinaryValuePointLight Create(TPointDevice a_device, string a_pointUri, string a_pointName)
        {
            return new TBinaryValuePointLight(a_device, a_pointUri, a_pointName);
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
                // The relinquish default is held as text and must parse as a bool. Anything else
                // throws. True shows ActiveText, and false shows InactiveText.
                if (!bool.Parse(((IPointOverrideable)this).OverrideInfo.RelinquishDefaultValue))
                {
                    return this.InactiveText;
                }
                else
                {
                    return this.ActiveText;
                }
            }
            internal set
            {
                ((TPointOverride)m_overrideInfo).RelinquishDefaultValue = value;
            }
        }

        /// <summary>
        /// The explicit interface version takes the priority as a string. The public overload takes
        /// an int priority together with an owner.
        /// </summary>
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
        /// <param name="a_value">The parameter to be overridden</param>
        /// <param name="a_priority">The new priority with which the property is to be overridden</param>
        /// <param name="a_owner">The new owner with which the parameter is to be overridden</param>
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
