/*
 * Holds the trigger settings of one trend log and moves them between a TSmartValue and plain
 * fields. Populate fills the fields straight from a loaded smart value, editing code then goes
 * through the change-tracking setters, and UpdateSmartValue writes the fields back into a smart
 * value for saving. The optional trigger values and the condition are nullable, and
 * UpdateSmartValue gives an unset value its own handling. Nothing in this class resets IsModified,
 * so it stays true until a caller clears it.
 */
using System;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Trigger settings of a trend log; every property setter raises IsModified only when the value
    /// actually changes.
    /// </summary>
    internal class TTriggerLog : ITriggerLog
    {
        #region "Fields"

        private bool m_stopWhenFalse;
        /// <summary>
        /// Starts as an empty string rather than null, so a fresh instance writes "" as its trigger
        /// point, and assigning "" does not mark it modified.
        /// </summary>
        private string m_triggerPoint = string.Empty;

        /// <summary>
        /// Null means the value is not set; each of the three is written on its own, and none is
        /// chosen over the others here.
        /// </summary>
        private double? m_realTriggerValue;
        private int? m_intTriggerValue;
        private bool? m_boolTriggerValue;

        private TimeSpan m_preDelay;
        private TimeSpan m_postDelay;
        private bool m_allowRestart;

        /// <summary>
        /// Populate never reads the start and stop dates or times, and UpdateSmartValue never sends
        /// them, so they change only through their setters or Copy; on a new instance they hold
        /// DateTime.MinValue.
        /// </summary>
        private DateTime m_startDate;
        private DateTime m_stopDate;

        private DateTime m_startTime;
        private DateTime m_stopTime;

        /// <summary>
        /// Populate always sets this through Enum.Parse, so it is null only on an instance that was
        /// never populated or was set to null.
        /// </summary>
        private TriggerLogCondition? m_triggerCondition; 

        #endregion

        #region "Properties"

        public bool StopWhenFalse
        {
            get
            {
                return m_stopWhenFalse;
            }
            set
            {
                // An equal value returns early so that reassigning it does not mark the log
                // modified.
                if ( m_stopWhenFalse == value )
                    return;

                m_stopWhenFalse = value;

                IsModified = true;

            }
        }

        public string TriggerPoint
        {
            get
            {
                return m_triggerPoint;
            }

            set
            {
                // String == compares by value, so an equal string from another source is no
                // change; null and "" differ, so assigning null to a fresh instance marks it
                // modified.
                if ( m_triggerPoint == value )
                    return;

                m_triggerPoint = value;

                IsModified = true;
            }
        }

        public double? RealTriggerValue
        {
            get
            {
                return m_realTriggerValue;
            }
            set
            {
                // Nullable equality treats two nulls as equal and null against a number as
                // unequal, so clearing 2.5 to null marks the log modified.
                if ( m_realTriggerValue == value )
                    return;

                m_realTriggerValue = value;

                IsModified = true;
            }
        }

        public bool? BoolTriggerValue
        {
            get
            {
                return m_boolTriggerValue;
            }
            set
            {
                if ( m_boolTriggerValue == value )
                    return;

                m_boolTriggerValue = value;

                IsModified = true;
            }
        }

        public int? IntTriggerValue
        {
            get
            {
                return m_intTriggerValue;
            }
            set
            {
                if ( m_intTriggerValue == value )
                    return;

                m_intTriggerValue = value;

                IsModified = true;
            }
        }

        public TimeSpan PreDelay
        {
            get
            {
                return m_preDelay;
            }
            set
            {
                // TimeSpan equality compares ticks, so assigning TimeSpan.FromMinutes(1) over
                // TimeSpan.FromSeconds(60) counts as no change.
                if ( m_preDelay == value )
                    return;

                m_preDelay = value;
                IsModified = true;
            }
        }

        public TimeSpan PostDelay
        {
            get
            {
                return m_postDelay;
            }
            set
            {
                if ( m_postDelay == value )
                    return;

                m_postDelay = value;
                IsModified = true;

            }
        }

        public bool AllowRestart
        {
            get
            {
                return m_allowRestart;
            }
            set
            {
                if ( m_allowRestart == value )
                    return;

                m_allowRestart = value;

                IsModified = true;
            }
        }

        public DateTime StartDate
        {
            get
            {
                return m_startDate;
            }
            set
            {
                // DateTime equality compares ticks only and ignores Kind, so a UTC and a local
                // value with the same ticks count as unchanged.
                if ( m_startDate == value )
                    return;

                m_startDate = value;

                IsModified = true;
            }
        }

        public DateTime StopDate
        {
            get
            {
                return m_stopDate;
            }
            set
            {
                if ( m_stopDate == value )
                    return;

                m_stopDate = value;

                IsModified = true;
            }
        }

        public DateTime StartTime
        {
            get
            {
                return m_startTime;
            }
            set
            {
                if ( m_startTime == value )
                    return;

                m_startTime = value;

                IsModified = true;

            }
        }

        public DateTime StopTime
        {
            get
            {
                return m_stopTime;
            }
            set
            {
                if ( m_stopTime == value )
                    return;

                m_stopTime = value;

                IsModified = true;

            }
        }

        public TriggerLogCondition? TriggerCondition
        {
            get
            {
                return m_triggerCondition;
            }
            set
            {
                // Comparing two nullable enums is equal when both are null or both hold the same
                // member.
                if ( m_triggerCondition == value )
                    return;

                m_triggerCondition = value;
                IsModified = true;

            }
        }

        /// <summary>
        /// Plain auto-property with a public setter, so a caller can clear it after a save or set
        /// it directly.
        /// </summary>
        public bool IsModified
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Writes the backing fields directly, so loading from the device does not set IsModified.
        /// </summary>
        public void Populate( TSmartValue l_svTriggeredLog )
        {
            // A null or empty smart value leaves every field as it was and throws nothing.
            if ( null != l_svTriggeredLog && l_svTriggeredLog.ConstituantSmartValues.Count > 0 )
            {
                // Every constituent is read with a direct cast; a missing key or a null value for
                // a value-type cast throws.
                m_stopWhenFalse = (bool)( l_svTriggeredLog.ConstituantSmartValues["stopWhenFalse"].GetValue());
                m_triggerPoint = (string)(l_svTriggeredLog.ConstituantSmartValues["triggerPoint"].GetValue());

                //Optional Properties
                m_realTriggerValue = (double?)( l_svTriggeredLog.ConstituantSmartValues["realTriggerValue"].GetValue());
                // An unboxing cast to int? accepts only a boxed int or null; a boxed long or other
                // numeric type throws InvalidCastException.
                m_intTriggerValue = (int?)(l_svTriggeredLog.ConstituantSmartValues["intTriggerValue"].GetValue());
                m_boolTriggerValue = (bool?)(l_svTriggeredLog.ConstituantSmartValues["boolTriggerValue"].GetValue());

                // The condition is stored by name, so Enum.Parse needs the exact
                // TriggerLogCondition member name.
                m_triggerCondition = (TriggerLogCondition)Enum.Parse( typeof( TriggerLogCondition), l_svTriggeredLog.ConstituantSmartValues["triggerCondition"].GetValue().ToString() );


                // These casts need a boxed TimeSpan; a stored string or number of seconds would
                // throw.
                m_preDelay = (TimeSpan)(l_svTriggeredLog.ConstituantSmartValues["preDelay"].GetValue());
                m_postDelay = (TimeSpan)(l_svTriggeredLog.ConstituantSmartValues["postDelay"].GetValue());
                m_allowRestart = (bool)(l_svTriggeredLog.ConstituantSmartValues["allowRestart"].GetValue());

            }
        }

        /// <summary>
        /// The argument is used without a null check, so a_svTriggerSchedule must not be null.
        /// </summary>
        public void UpdateSmartValue( TSmartValue a_svTriggerSchedule )
        {
            // stopWhenFalse and triggerPoint are written without any check, and an empty trigger
            // point is sent as is.
            a_svTriggerSchedule.GetSmartValue("stopWhenFalse").SetValue( (object)m_stopWhenFalse );
            a_svTriggerSchedule.GetSmartValue("triggerPoint").SetValue( (object)m_triggerPoint );

            //Optional Properties
            if ( null != m_realTriggerValue )
            {
                // Boxing a non-null nullable boxes the plain double, so the smart value receives a
                // double and not a nullable.
                a_svTriggerSchedule.GetSmartValue( "realTriggerValue" ).SetValue( (object)m_realTriggerValue );
            }
            else
            {
                // A null optional trigger value is sent as InError to mean "not set".
                a_svTriggerSchedule.GetSmartValue( "realTriggerValue" ).State = TSmartValue.TPropertyStatus.InError;
            }

            if ( null != m_intTriggerValue )
            {
                a_svTriggerSchedule.GetSmartValue( "intTriggerValue" ).SetValue( (object)m_intTriggerValue );
            }
            else
            {
                // An unset int trigger value is marked InError in the same way as the real value.
                a_svTriggerSchedule.GetSmartValue( "intTriggerValue" ).State = TSmartValue.TPropertyStatus.InError;
            }

            if ( null != m_boolTriggerValue )
            {
                a_svTriggerSchedule.GetSmartValue( "boolTriggerValue" ).SetValue( (object)m_boolTriggerValue );
            }
            else
            {
                a_svTriggerSchedule.GetSmartValue( "boolTriggerValue" ).State = TSmartValue.TPropertyStatus.InError;
            }

            if ( null != m_triggerCondition )
            {
                // The condition is written by its name, matching the Enum.Parse in Populate, so a
                // load followed by a save keeps the same member.
                a_svTriggerSchedule.GetSmartValue( "triggerCondition" ).SetValue( (object)m_triggerCondition.ToString() );
            }
            else
            {
                // A missing condition is written as Default instead of InError, so the device
                // always gets a condition.
                a_svTriggerSchedule.GetSmartValue( "triggerCondition" ).SetValue( (object)TriggerLogCondition.Default.ToString() );
            }

            // The delays and the restart flag are always written, even when they still hold their
            // defaults.
            a_svTriggerSchedule.GetSmartValue( "preDelay" ).SetValue( (object)m_preDelay );
            a_svTriggerSchedule.GetSmartValue( "postDelay" ).SetValue( (object)m_postDelay );
            a_svTriggerSchedule.GetSmartValue( "allowRestart" ).SetValue( (object)m_allowRestart );

            // Start and stop dates and times are always sent as InError, whatever the properties
            // hold.
            a_svTriggerSchedule.GetSmartValue( "startDate" ).State = TSmartValue.TPropertyStatus.InError;
            // The date and time properties set on this object never reach the smart value, so
            // edits to them are not saved through this method.
            a_svTriggerSchedule.GetSmartValue( "stopDate" ).State = TSmartValue.TPropertyStatus.InError;

            a_svTriggerSchedule.GetSmartValue( "startTime" ).State = TSmartValue.TPropertyStatus.InError;
            a_svTriggerSchedule.GetSmartValue( "stopTime" ).State = TSmartValue.TPropertyStatus.InError;

        }

        /// <summary>
        /// Because properties are set through their setters, the copy ends with IsModified true
        /// whenever any copied value differs from its default.
        /// </summary>
        public ITriggerLog Copy()
        {
            // An all-default source with an empty trigger point gives a copy with IsModified
            // false, whatever the source's own IsModified holds.
            TTriggerLog l_objLogSchedule = new TTriggerLog ()
            {
                AllowRestart = this.AllowRestart,
                BoolTriggerValue = this.BoolTriggerValue,
                IntTriggerValue = this.IntTriggerValue,
                PostDelay = this.PostDelay,
                PreDelay = this.PreDelay,
                RealTriggerValue = this.RealTriggerValue,
                StartDate = this.StartDate,
                StartTime = this.StartTime,
                StopDate = this.StopDate,
                StopTime = this.StopTime,
                StopWhenFalse = this.StopWhenFalse,
                TriggerPoint = this.TriggerPoint,
                TriggerCondition = this.TriggerCondition
            };

            // Every field is a value type or an immutable string, so later edits to the copy or to
            // the source do not affect the other.
            return l_objLogSchedule;

        } 
    }
}
