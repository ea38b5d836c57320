/*
 * Holds an analog point's value read from the device and converts it between device units and
 * display units according to the point's dimensionality. The abstract base parses dimensionality
 * and the initial value from a smart value at construction and refreshes the value on later reads.
 * On a write, it converts the value back to device units before adding it to a write batch. Input,
 * output and value subclasses fix the point type and minor type. The output and value subclasses
 * add override handling through a TPointOverride, which also holds the relinquish default,
 * converted to display units and stored as an invariant-culture string.
 */
using System;
using System.Diagnostics;
using TObjectModel.TObjectMgr;
using OPSupport.App;
using TOPBase;
using System.Globalization;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Stores the value in device units and converts only on read, so a change to Dimensionality
    /// alters what ActualValue and Value report without another device read.
    /// </summary>
    abstract class TAnalogPointBaseLight : TPointBaseLight, IAnalogPointBaseLight
    {

        /// <summary>
        /// Null marks an unavailable value (NaN or a failed read). The initial 0 means a point that
        /// never received a value still reports a number rather than an empty string.
        /// </summary>
        private double? m_value = 0;
        public string Units
        {
            get
            {
                // A dimensionality of zero or less, including the default set by
                // InitializeProperties, has no unit symbol.
                if( Dimensionality <= 0)
                {
                    return string.Empty;
                }
                return Helper.TUnitsHelper.GetSymbolForDisplay(Dimensionality);
            }
        }
        public int Dimensionality { get; set; }

        public override string Value
        {
            // Empty string for an unavailable value; otherwise the display-unit value, formatted
            // with the current culture by double.ToString.
            get { return m_value.HasValue ? ActualValue.ToString() : string.Empty; }
        }
        
        public override TPointMajorType MajorType
        {
            get { return TPointMajorType.Analog; }
        }

        public double ActualValue
        {
            get
            {
                // A null value, that is, after a NaN or failed read, is returned as NaN.
                if (!m_value.HasValue)
                {
                    return double.NaN;
                }
                return Helper.TUnitsHelper.GetValueForDisplay(this.Dimensionality, (double)m_value);
            }
            // The setter stores the number without conversion; the getter later converts it for
            // display as a device-unit value.
            internal set
            {
                m_value = value;
            }
        }
        /// <summary>
        /// Builds a point from a URI and name with no value read, so Dimensionality stays at zero.
        /// </summary>
        protected TAnalogPointBaseLight(TPointDevice a_device, string a_pointUri, string a_pointName)
            : base(a_device, a_pointUri, a_pointName)
        {
            InitializeProperties();
        }

        internal TAnalogPointBaseLight(TPointDevice a_device, TSmartValue a_pointSv)
            : base(a_device, a_pointSv)
        {
            // Dimensionality is reset before parsing, so a smart value without a dimensionality
            // entry leaves the point unitless.
            InitializeProperties();
            try
            {
                if (a_pointSv.Contains("dimensionality"))
                {
                    // The cast unboxes, so the entry must hold a boxed int; anything else throws
                    // into the catch below, which also clears the value.
                    int l_dimensionality = (int)a_pointSv.ConstituantSmartValues["dimensionality"].GetValue();

                    // Counted dimensionless values are folded into plain Dimensionless before
                    // being stored.
                    if (l_dimensionality == Convert.ToInt32(OPSupport.Dimensionality.DimensionlessWithCount))
                        l_dimensionality = Convert.ToInt32(OPSupport.Dimensionality.Dimensionless);

                    this.Dimensionality = l_dimensionality;
                }

                if (a_pointSv.ConstituantSmartValues.Contains("value"))
                {
                    // Each cast here requires a boxed double, so a float or int value throws and
                    // the point ends up with a null value.
                    if (Double.IsNaN((double)a_pointSv.ConstituantSmartValues["value"].GetValue()))
                    {
                        m_value = null;
                    }
                    else
                    {
                        m_value = (double)a_pointSv.ConstituantSmartValues["value"].GetValue();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while parsing leaves the value unavailable and writes a debug log
                // line, but construction still completes.
                m_value = null;
                TPointUtilities.Log.writeLog(String.Format("TAnalogPointLightBase.SetValue: - {0}", ex.Message), Functions.Utilities.LogType.Debug);
            }
        }

        private void InitializeProperties()
        {
            this.Dimensionality = 0;
        }

        /// <summary>
        /// Parses the written value with the invariant culture, so "21.5" reads as twenty-one and a
        /// half on any machine. It then converts the value to device units before queuing it under
        /// a_uri in the write batch. Text that does not parse throws a FormatException out of this
        /// method.
        /// </summary>
        protected override void SetValueOnDevice(AppObjectWrite a_appWrite, string a_uri, object a_value)
        {
            a_appWrite.AddObject(a_uri, Helper.TUnitsHelper.GetValueForDevice(this.Dimensionality, double.Parse(a_value.ToString(), CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Stores the refreshed device-unit value, with NaN becoming null, and returns OK. An
        /// exception, such as a value that is not a boxed double, clears the value, logs it and
        /// returns BadComm.
        /// </summary>
        protected override TStatus RefreshValue(TSmartValue a_pointSV)
        {
            try
            {
                if (Double.IsNaN((double)a_pointSV.GetValue()))
                {
                    m_value = null;
                }
                else
                {
                    m_value = (double)a_pointSV.GetValue();
                }
                return TStatus.OK;
            }
            catch (Exception ex)
            {
                m_value = null;
                TPointUtilities.Log.writeLog(String.Format("TAnalogPointBase.SetValue: - {0}", ex.Message), Functions.Utilities.LogType.Debug);
                return TStatus.BadComm;
            }
        }
    }

    /// <summary>
    /// Read-only analog input that adds nothing beyond its type; both construction paths go through
    /// the static Create methods.
    /// </summary>
    class TAnalogInputPointLight : TAnalogPointBaseLight, IAnalogInputPointLight
    {
        /// <summary>
        /// return PointType
        /// </summary>
        public override TPointType PointType { get { return TPointType.AnalogInput; } }
        public override TPointMinorType MinorType { get { return TPointMinorType.Input; } }

        private TAnalogInputPointLight(TPointDevice a_device, TSmartValue a_pointSV)
            : base(a_device, a_pointSV)
        {
        }

        private TAnalogInputPointLight(TPointDevice a_device, string a_pointUri, string a_pointName)
            : base(a_device, a_pointUri, a_pointName)
        {
        }

        internal static TAnalogInputPointLight Create(TPointDevice a_device, string a_pointUri, string a_pointName)
        {
            return new TAnalogInputPointLight(a_device, a_pointUri, a_pointName);
        }

        internal static TAnalogInputPointLight Create(TPointDevice a_device, TSmartValue a_pointSV)
        {
            return new TAnalogInputPointLight(a_device, a_pointSV);
        }
    }

    /// <summary>
    /// Writable analog output whose status text and control states come from its override
    /// information.
    /// </summary>
    class TAnalogOutputPointLight : TAnalogPointBaseLight, IAnalogOutputPointLight
    {
        /// <summary>
        /// return PointType
        /// </summary>
        public override TPointType PointType { get { return TPointType.AnalogOutput; } }
        public override TPointMinorType MinorType { get { return TPointMinorType.Output; } }
        
        /// <summary>
        /// Falls back to the base status text only while OverrideInfo is unset.
        /// </summary>
        public override string StatusAsString
        {
            get
            {
                if (OverrideInfo == null)
                {
                    return base.StatusAsString;
                }

                return OverrideInfo.GetPointStatusAsString();
            }
        }

        /// <summary>
        /// Both constructors set OverrideInfo, which this getter and AWBControlState read directly.
        /// </summary>
        public override TPointControlState ControlState
        {
            get { return OverrideInfo.GetControlState(); }
        }

        public override TPointControlState AWBControlState
        {
            get { return OverrideInfo.GetAWBControlState(); }
        }
        
        /// <summary>
        /// The base constructor runs first, so Dimensionality is already parsed when the relinquish
        /// default is converted below. OverrideInfo must exist before RelinquishDefault is set,
        /// because the setter writes into it.
        /// </summary>
        private TAnalogOutputPointLight(TPointDevice a_device, TSmartValue a_pointSV)
            : base(a_device, a_pointSV)
        {            
            OverrideInfo = new TPointOverride(a_pointSV, this);
            
            //relinquish default value
            if (a_pointSV.ConstituantSmartValues.Contains("relinquishDefault"))
            {
                // The stored default is in device units and must be a boxed double. It is
                // converted with the point's dimensionality and kept as an invariant-culture
                // string; for example, a display value of 21.5 is stored as "21.5" whatever the
                // machine's decimal separator.
                double l_devicevalue = (double)a_pointSV.GetSmartValue("relinquishDefault").GetValue();
                double l_displayValue = Helper.TUnitsHelper.GetValueForDisplay(Dimensionality,l_devicevalue);
                RelinquishDefault = Convert.ToString(l_displayValue, CultureInfo.InvariantCulture);
            }
        }

        private TAnalogOutputPointLight(TPointDevice a_device, string a_pointUri, string a_pointName)
            : base(a_device, a_pointUri, a_pointName)
        {
            // Without a smart value, the override is built from the point alone and no relinquish
            // default is read.
            OverrideInfo = new TPointOverride(this);
        }

        internal static TAnalogOutputPointLight Create(TPointDevice a_device, string a_pointUri, string a_pointName)
        {
            return new TAnalogOutputPointLight(a_device, a_pointUri, a_pointName);
        }

        internal static TAnalogOutputPointLight Create(TPointDevice a_device, TSmartValue a_pointSV)
        {
            return new TAnalogOutputPointLight(a_device, a_pointSV);
        }

        #region IPointOverrideable
        /// <summary>
        /// Set only by the constructors. The RelinquishDefault setter casts it to TPointOverride,
        /// which holds because both constructors assign that class.
        /// </summary>
        public IPointOverride OverrideInfo
        { get; private set; }

        public string RelinquishDefault
        {
            get { return OverrideInfo.RelinquishDefaultValue; }
            internal set { ((TPointOverride)OverrideInfo).RelinquishDefaultValue = value; }
        }

        /// <summary>
        /// Both Override overloads delegate to the matching OverridePoint overload on OverrideInfo
        /// and return its status: one takes a string priority, the other a numeric priority with an
        /// owner.
        /// </summary>
        public TStatus Override(object a_value, string a_priority, TimeSpan a_ctlTimeRem, bool a_IsDelayRead)
        {
            return OverrideInfo.OverridePoint(a_value, a_priority, a_ctlTimeRem, a_IsDelayRead);
        }

        public TStatus Override(object a_value, int a_priority, string a_owner, TimeSpan a_ctlTimeRem, bool a_IsDelayRead)
        {
            return OverrideInfo.OverridePoint(a_value, a_priority, a_owner, a_ctlTimeRem, a_IsDelayRead);
        }
        #endregion
    }

    /// <summary>
    /// Analog value point with the same override and relinquish-default handling as the output
    /// point. Its smart-value constructor is internal so the factory calls it directly, while
    /// Create covers only the URI-and-name path.
    /// </summary>
    class TAnalogValuePointLight : TAnalogPointBaseLight, IAnalogValuePointLight
    {
        #region public properties
        /// <summary>
        /// return PointType
        /// </summary>
        public override TPointType PointType { get { return TPointType.AnalogVariable; } }
        public override TPointMinorType MinorType { get { return TPointMinorType.Value; } }

        public override string StatusAsString
        {
            get
            {
                if (OverrideInfo == null)
                {
                    return base.StatusAsString;
                }

                return OverrideInfo.GetPointStatusAsString();
            }
        }
        public override TPointControlState ControlState
        {
            get { return OverrideInfo.GetControlState(); }
        }
        public override TPointControlState AWBControlState
        {
            get { return OverrideInfo.GetAWBControlState(); }
        }
        #endregion

        #region constructors
        internal TAnalogValuePointLight(TPointDevice a_device, TSmartValue a_pointSV)
            : base(a_device, a_pointSV)
        {
            // Created after the base constructor, so OverrideInfo exists before the
            // RelinquishDefault setter below writes into it.
            OverrideInfo = new TPointOverride(a_pointSV, this);

            //relinquish default value            
            if (a_pointSV.ConstituantSmartValues.Contains("relinquishDefault"))
            {
                double l_devicevalue = (double)a_pointSV.GetSmartValue("relinquishDefault").GetValue();
                double l_displayValue = Helper.TUnitsHelper.GetValueForDisplay(Dimensionality, l_devicevalue);
                RelinquishDefault = Convert.ToString(l_displayValue, CultureInfo.InvariantCulture);
            }
        }

        private TAnalogValuePointLight(TPointDevice a_device, string a_pointUri, string a_pointName)
            : base(a_device, a_pointUri, a_pointName)
        {
            OverrideInfo = new TPointOverride(this);
        }

        internal static TAnalogValuePointLight Create(TPointDevice a_device, string a_pointUri, string a_pointName)
        {
            return new TAnalogValuePointLight(a_device, a_pointUri, a_pointName);
        }
        #endregion

        #region IPointOverrideable
        public IPointOverride OverrideInfo
        {
            get;
            private set;
        }

        public string RelinquishDefault
        {
            get { return OverrideInfo.RelinquishDefaultValue; }
            internal set { ((TPointOverride)OverrideInfo).RelinquishDefaultValue = value; }
        }

        /// <summary>
        /// Implemented explicitly, so the string-priority override is reachable only through an
        /// IPointOverrideable reference, unlike the public numeric-priority overload below.
        /// </summary>
        TStatus IPointOverrideable.Override(object a_value, string a_priority, TimeSpan a_ctlTimeRem, bool a_IsDelayRead)
        {
            return OverrideInfo.OverridePoint(a_value, a_priority, a_ctlTimeRem, a_IsDelayRead);
        }

        public TStatus Override(object a_value, int a_priority, string a_owner, TimeSpan a_ctlTimeRem, bool a_IsDelayRead)
        {
            return OverrideInfo.OverridePoint(a_value, a_priority, a_owner, a_ctlTimeRem, a_IsDelayRead);
        }
        #endregion
    }
}
