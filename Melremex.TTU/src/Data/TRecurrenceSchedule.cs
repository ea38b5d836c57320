/*
 * Holds one recurrence rule: frequency, interval, end date and by-minute/hour/month/day/month-day
 * filters. It converts the rule to and from the structured TSmartValue that the object model uses.
 * Populate reads each named constituent, and UpdateSmartValue writes them back. An absent value
 * (null frequency or end date, empty filter string) is stored as an InError constituent, and
 * Populate skips InError constituents, so absent values survive a round trip. Interval defaults to
 * 1 and the filters default to empty strings, both on construction and after Clear.
 */
using System;
using TObjectModel;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    internal class TRecurrenceSchedule : IRecurrenceSchedule
    {
        #region Constructor

        internal TRecurrenceSchedule()
        {
            // Interval 1 and empty filters are the neutral defaults; UpdateSmartValue marks empty
            // filters InError rather than writing empty text.
            Interval = 1;
            ByMinute = String.Empty;
            ByHour = String.Empty;
            ByMonth = String.Empty;
            ByDay = String.Empty;
            ByMonthDay = String.Empty;            
        }
        #endregion

        public int Interval
        {
            get;
            set;
        }

        public DateTime? Until
        {
            get;
            set;
        }



        public string ByMinute
        {
            get;
            set;
        }

        public string ByHour
        {
            get;
            set;
        }

        public string ByMonth
        {
            get;
            set;
        }

        public string ByDay
        {
            get;
            set;
        }

        public string ByMonthDay
        {
            get;
            set;
        }


        /// <summary>
        /// Null means no frequency is set; UpdateSmartValue then marks the frequency constituent
        /// InError.
        /// </summary>
        public RecurrenceFrequency? RecurFrequency
        {
            get;
            set;
        }


        /// <summary>
        /// Not set anywhere in this class; Clear and Copy leave it at its current value or default.
        /// </summary>
        public bool IsModified
        {
            get;
            set;
        }


        /// <summary>
        /// TRUE if this recurrence schedule is an advanced schedule 
        /// as opposed to a default schedule.
        /// </summary>
        public bool IsAdvanced
        {
            get;
            set;
        }

        /// <summary>
        /// Resets the rule fields to the constructor defaults; IsAdvanced and IsModified are left
        /// unchanged.
        /// </summary>
        public void Clear()
        {
            Until = null;
            Interval = 1;
            ByMinute = String.Empty;
            ByHour = String.Empty;
            ByMonth = String.Empty;
            ByDay = String.Empty;
            ByMonthDay = String.Empty;
            RecurFrequency = null;
        }

        /// <summary>
        /// A null argument, or one with no constituents and no type metadata, leaves every property
        /// unchanged. Each constituent that is null or InError is also skipped, so its property
        /// keeps its previous value.
        /// </summary>
        public void Populate( TObjectModel.TObjectMgr.TSmartValue a_svRecurrence )
        {
            if ( null != a_svRecurrence )
            {
                if ( 0 == a_svRecurrence.ConstituantSmartValues.Count )
                {
                    //Patch for programs created offline - if the smart value does not have the required constituents, 
                    //get the constituents from the smart value definition of the property.
                    if ( null != a_svRecurrence.Metadata && null != a_svRecurrence.Metadata.Is )
                    {
                        // Builds a default instance of the declared type and copies its
                        // constituents into the argument, so the reads below find the expected
                        // keys.
                        TSmartValueDictionary svConstituants = TSmartValueFactory.CreateSmartValue( a_svRecurrence.Metadata.Is ).ConstituantSmartValues;
                        foreach ( string key in svConstituants.Keys )
                        {
                            a_svRecurrence.ConstituantSmartValues.Add( key, svConstituants[ key ] );
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                TSmartValue svProperty = a_svRecurrence.ConstituantSmartValues[ "frequency" ];
                if ( null != svProperty )
                {
                    String strValue = svProperty.GetValue().ToString();
                    // A non-empty frequency is what marks the schedule as advanced; the text must
                    // match a RecurrenceFrequency member name, or Enum.Parse throws.
                    if ( TSmartValue.TPropertyStatus.InError != svProperty.State )
                    {
                        if ( false == String.IsNullOrEmpty( strValue ) )
                        {
                            IsAdvanced = true;
                            RecurFrequency = (RecurrenceFrequency)Enum.Parse( typeof( RecurrenceFrequency ), strValue );
                        }
                    }
                }
                svProperty = a_svRecurrence.ConstituantSmartValues[ "until" ];
                if ( null != svProperty )
                {
                    if ( TSmartValue.TPropertyStatus.InError != svProperty.State )
                    {
                        // The casts below expect the stored values to be a DateTime, an int and
                        // strings; any other type throws InvalidCastException.
                        Until = (DateTime)svProperty.GetValue();
                    }
                }
                svProperty = a_svRecurrence.ConstituantSmartValues[ "interval" ];
                if ( null != svProperty )
                {
                    if ( TSmartValue.TPropertyStatus.InError != svProperty.State )
                    {
                        Interval = (int)svProperty.GetValue();
                    }
                }
                svProperty = a_svRecurrence.ConstituantSmartValues[ "byMinute" ];
                if ( null != svProperty )
                {
                    if ( TSmartValue.TPropertyStatus.InError != svProperty.State )
                    {
                        ByMinute = (string)svProperty.GetValue();
                    }
                }
                svProperty = a_svRecurrence.ConstituantSmartValues[ "byHour" ];
                if ( null != svProperty )
                {
                    if ( TSmartValue.TPropertyStatus.InError != svProperty.State )
                    {
                        ByHour = (string)svProperty.GetValue();
                    }
                }
                svProperty = a_svRecurrence.ConstituantSmartValues[ "byMonth" ];
                if ( null != svProperty )
                {
                    if ( TSmartValue.TPropertyStatus.InError != svProperty.State )
                    {
                        ByMonth = (string)svProperty.GetValue();
                    }
                }
                svProperty = a_svRecurrence.ConstituantSmartValues[ "byDay" ];
                if ( null != svProperty )
                {
                    if ( TSmartValue.TPropertyStatus.InError != svProperty.State )
                    {
                        ByDay = (string)svProperty.GetValue();
                    }
                }
                svProperty = a_svRecurrence.ConstituantSmartValues[ "byMonthDay" ];
                if ( null != svProperty )
                {
                    if ( TSmartValue.TPropertyStatus.InError != svProperty.State )
                    {
                        ByMonthDay = (string)svProperty.GetValue();
                    }
                }
            }
        }


        /// <summary>
        /// Writes only into a smart value that already has constituents; a null argument or one
        /// with no constituents is left untouched.
        /// </summary>
        public void UpdateSmartValue( TSmartValue a_svScheduledRecurrence )
        {
            if ( null != a_svScheduledRecurrence )
            {
                if ( 0 < a_svScheduledRecurrence.ConstituantSmartValues.Count )
                {

                    if ( RecurFrequency != null )
                    {
                        // IsAdvanced is set here but never cleared when there is no frequency, so
                        // a schedule keeps the flag once it is set.
                        IsAdvanced = true;  //Set IsAdvanced to true if we have a frequency, which indicates an advanced schedule
                        a_svScheduledRecurrence.GetSmartValue( "frequency" ).SetValue( RecurFrequency );
                    }
                    else
                    {
                        a_svScheduledRecurrence.GetSmartValue( "frequency" ).State = TSmartValue.TPropertyStatus.InError;
                    }

                    if ( Until != null )
                    {
                        a_svScheduledRecurrence.GetSmartValue( "until" ).SetValue( Until );
                    }
                    else
                    {
                        a_svScheduledRecurrence.GetSmartValue( "until" ).State = TSmartValue.TPropertyStatus.InError;
                    }

                    // Interval is always written because it always has a value, 1 by default.
                    a_svScheduledRecurrence.GetSmartValue( "interval" ).SetValue( Interval );

                    // An empty filter becomes InError, for example an empty ByDay marks byDay
                    // InError, and Populate later skips that constituent.
                    if ( String.IsNullOrEmpty( ByMinute ) )
                    {
                        a_svScheduledRecurrence.ConstituantSmartValues[ "byMinute" ].State = TSmartValue.TPropertyStatus.InError;
                    }
                    else
                    {
                        a_svScheduledRecurrence.GetSmartValue( "byMinute" ).SetValue( ByMinute );
                    }

                    if ( String.IsNullOrEmpty( ByHour ) )
                    {
                        a_svScheduledRecurrence.ConstituantSmartValues[ "byHour" ].State = TSmartValue.TPropertyStatus.InError;
                    }
                    else
                    {
                        a_svScheduledRecurrence.GetSmartValue( "byHour" ).SetValue( ByHour );
                    }

                    if ( String.IsNullOrEmpty( ByMonth ) )
                    {
                        a_svScheduledRecurrence.ConstituantSmartValues[ "byMonth" ].State = TSmartValue.TPropertyStatus.InError;
                    }
                    else
                    {
                        a_svScheduledRecurrence.GetSmartValue( "byMonth" ).SetValue( ByMonth );
                    }

                    if ( String.IsNullOrEmpty( ByDay ) )
                    {
                        a_svScheduledRecurrence.ConstituantSmartValues[ "byDay" ].State = TSmartValue.TPropertyStatus.InError;
                    }
                    else
                    {
                        a_svScheduledRecurrence.GetSmartValue( "byDay" ).SetValue( ByDay );
                    }

                    if ( String.IsNullOrEmpty( ByMonthDay ) )
                    {
                        a_svScheduledRecurrence.ConstituantSmartValues[ "byMonthDay" ].State = TSmartValue.TPropertyStatus.InError;
                    }
                    else
                    {
                        a_svScheduledRecurrence.GetSmartValue( "byMonthDay" ).SetValue( ByMonthDay );
                    }
                }
            }

        }

        /// <summary>
        /// Copies the rule fields into a new instance; IsModified and IsAdvanced are not copied and
        /// start as false.
        /// </summary>
        public IRecurrenceSchedule Copy()
        {
            TRecurrenceSchedule objLogSchedule = new TRecurrenceSchedule
            {
                ByDay = this.ByDay,
                ByHour = this.ByHour,
                ByMinute = this.ByMinute,
                ByMonth = this.ByMonth,
                ByMonthDay = this.ByMonthDay,
                Interval = this.Interval,
                RecurFrequency = this.RecurFrequency,
                Until = this.Until,
            };

            return objLogSchedule;
        }
    }
}
