/*
 * Holds a device's time settings (time zone name, an integer offset, and daylight-saving start and
 * end recurrences) on top of the m_TimeSV smart value tree, and turns them into a custom
 * TimeZoneInfo used for time conversion. Setters write through to child smart values and set
 * IsDirty, and Update reads those children back in. MakeTimeZone maps the stored zone name to a
 * Windows zone for its base offset, then adds one floating daylight rule built from the two
 * recurrences. Each conversion method builds the zone again through MakeTimeZone. GetTimeOffset
 * lists each known zone next to the system zones that share its base offset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Text;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections;
using System.ComponentModel;
using Melremex.TTU.Data;
using TObjectModel;
using TObjectMgr = TObjectModel.TObjectMgr;


namespace Melremex.TTU.Data.Config
{
    internal class UC600TimeConfig : TimeConfig, IUC600TimeConfig
    {
        #region Time zone
        private string m_timeZone = null;
        public override string TimeZone
        {
            get
            {
                // Every read raises an UpdateCurrentTime event before it returns the cached value.
                // The DST and offset getters do the same.
                OnTimeConfigChanged(new TimeConfigEventArgs(TimeConfigEventType.UpdateCurrentTime, this));
                return m_timeZone;
            }
            set
            {
                m_timeZone = value;
                // A null value throws at ToString, and by then m_timeZone has already been
                // assigned.
                m_TimeSV.ConstituantSmartValues["timeZone"].SetValue(m_timeZone.ToString());
                IsDirty = true;
            }
        }
        #endregion

        #region TimezoneOffset
        private int m_tzOffset;
        public int TimeZoneOffset
        {
            get
            {
                OnTimeConfigChanged(new TimeConfigEventArgs(TimeConfigEventType.UpdateCurrentTime, this));
                return m_tzOffset;
            }
            set
            {
                m_tzOffset = value;
                // Written as a number to the "tzOffset" child, which Update reads back with an int
                // cast.
                m_TimeSV.ConstituantSmartValues["tzOffset"].SetValue(m_tzOffset);
                IsDirty = true;
            }
        }
        #endregion

        #region DayLightStart
        /// <summary>
        /// Stays null until the getter or Update creates it. MakeTimeZone reads it directly, not
        /// through the getter.
        /// </summary>
        protected IRecurrenceSchedule m_dayLightStart = null;        
        public IRecurrenceSchedule DayLightStart
        {
            get
            {
               
                // GetDayLight creates an empty schedule when the field is null, so this getter
                // never returns null.
                GetDayLight(ref m_dayLightStart);
                return m_dayLightStart;
            }
            set
            {
                SetDayLight(ref m_dayLightStart, "dstStart", value);
            }
        }
        #endregion

        #region DayLightEnd
        protected IRecurrenceSchedule m_dayLightEnd = null;
        public IRecurrenceSchedule DayLightEnd
        {
            get
            {
                GetDayLight(ref m_dayLightEnd);
                return m_dayLightEnd;
            }
            set
            {
                SetDayLight(ref m_dayLightEnd, "dstEnd", value);
            }
        }
        #endregion

        #region DayLight functions
        void GetDayLight(ref IRecurrenceSchedule a_DayLight)
        {
            if (a_DayLight == null)
            {
                a_DayLight = new TRecurrenceSchedule();
            }
            OnTimeConfigChanged(new TimeConfigEventArgs(TimeConfigEventType.UpdateCurrentTime, this));    
        }
	 
        void SetDayLight(ref IRecurrenceSchedule a_DayLight, string a_SmartValueName, IRecurrenceSchedule a_Value)
        {
            // Nothing happens, and IsDirty is not set, when the cached schedule is still null. So
            // a set before any get or Update is dropped.
            if(a_DayLight == null || a_Value == null ) return;
            a_DayLight = a_Value;
            // The named smart value ("dstStart" or "dstEnd") is copied into the new schedule. Its
            // "until" child decides Until.
            TObjectMgr.TSmartValue localSVSet = m_TimeSV.GetSmartValue(a_SmartValueName);
            if (localSVSet != null)
            {
                Nullable<DateTime> untilDateTime = null;

                TObjectMgr.TSmartValue localSV = localSVSet.ConstituantSmartValues["until"];
                if (localSV != null)
                {
                    // Until is only filled when the child's state is Valid. Otherwise it becomes
                    // null.
                    if (localSV.State == TObjectMgr.TSmartValue.TPropertyStatus.Valid)
                    {
                        // The value is parsed from its string form, so Convert.ToDateTime uses the
                        // current culture.
                        untilDateTime = Convert.ToDateTime(localSV.GetValue().ToString());
                    }
                }
                a_DayLight.UpdateSmartValue(localSVSet);
                // Until is read before UpdateSmartValue and assigned after it, so whatever
                // UpdateSmartValue put there is replaced.
                a_DayLight.Until = untilDateTime;
            }
            // Set even when the named smart value is not found, as long as both schedules were
            // non-null.
            IsDirty = true;
        }
        #endregion

        protected override void Update()
        {
            base.Update();

            // The cast needs a boxed int. Any other boxed type throws here.
            m_tzOffset = (int)m_TimeSV.ConstituantSmartValues["tzOffset"].GetValue();

            TObjectMgr.TSmartValue svdstStart = m_TimeSV.ConstituantSmartValues["dstStart"];
            if (null != svdstStart)
            {
                if (m_dayLightStart == null)
                    m_dayLightStart = new TRecurrenceSchedule();
                // The schedules are created on demand and filled from the device values. A missing
                // child leaves the previous schedule unchanged.
                m_dayLightStart.Populate(svdstStart);
            }

            TObjectMgr.TSmartValue svDstEnd = m_TimeSV.ConstituantSmartValues["dstEnd"];
            if (null != svDstEnd)
            {
                if (m_dayLightEnd == null)
                    m_dayLightEnd = new TRecurrenceSchedule();
                m_dayLightEnd.Populate(svDstEnd);
            }

            DateTime currentTime = GetCurrentTime();
            // Normalises the stored current time to UTC. For an Unspecified kind, ToUniversalTime
            // treats the value as machine-local time.
            SetCurrentTime(currentTime.ToUniversalTime());
        }

        /// <summary>
        /// MakeTimeZone gives this id and these names to every zone it builds, whatever the device
        /// zone is.
        /// </summary>
        const string c_timeZoneId = "TuDeviceTZ";
        const string c_timeZoneDisplayName = "TU Device TimeZone";
        const string c_timeZoneDisplayNameStd = "TU Device TimeZone Standard";
        const string c_timeZoneDisplayNameDst = "TU Device TimeZone Daylight Savings";

        public ICollection GetTimeZones()
        {
            // A fresh range smart value is created on each call. Its child names are TimeZones
            // enum names, which GetTimeOffset parses.
            TObjectMgr.TSmartValue timeZoneRangeSV = TSmartValueFactory.CreateSmartValue("melremex:timeZoneRange_v1");
            return timeZoneRangeSV.ConstituantSmartValues.Keys;
        }

        public Dictionary<string, string> GetTimeOffset()
        {
            ICollection defaultTimeZones = GetTimeZones();
            Dictionary<string, string> timeZoneOffsetInfo = new Dictionary<string, string>();

            // Write windows time zones
            string docDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            StringBuilder sb = new StringBuilder();

            // Write SMV time zones
            foreach (string item in defaultTimeZones)
            {
                // Each name must parse as a TimeZones value, or Enum.Parse throws. Its description
                // is a resource key.
                string citySpecitics = TEnumDescription.GetDescription((TimeZones)Enum.Parse(typeof(TimeZones), item));
                // The resource text is split on '~'. Part 0 is read as an integer offset and
                // matched against base offsets in minutes, and part 1 is the display text.
                string[] contents = TPointUtilities.GetResourceString(citySpecitics).Split('~');
               
                Collection<string> sysTimeZones = FindMatchingTimeZone(contents[0]);
                if(sysTimeZones.Count <= 0)
                {
                    sb.AppendLine(string.Format("{0} => {1}", contents[1], "not found"));
                }
                else
                {
                    foreach (var sysTimeZone in sysTimeZones)
                    {
                        sb.AppendLine(string.Format("{0} => {1}", contents[1], sysTimeZone));
                    }
                }
                // The key is "name,offset" and the value is the display text. Add throws if two
                // names give the same key.
                timeZoneOffsetInfo.Add(item + "," + contents[0], contents[1]);
            }

            // Overwrites TimeZones.txt in the Personal folder with one "text => system id" line
            // per match, or "not found".
            using (StreamWriter writer = new StreamWriter(docDirectory + "\\TimeZones.txt"))
            {
                writer.Write(sb.ToString());
            }
           
            return timeZoneOffsetInfo;
        }

        static ReadOnlyCollection<TimeZoneInfo> m_SystemTimeZones;
        private Collection<string> FindMatchingTimeZone(string offsetString)
        {
            int localOffset = 0;
            // Unparsable text leaves the offset at 0, so it matches zones with a base offset of
            // zero. For example, "-300" matches zones at UTC-5.
            int.TryParse(offsetString, out localOffset);
            if (m_SystemTimeZones == null)
            {
                // The static system list is loaded once and shared by all instances.
                m_SystemTimeZones = TimeZoneInfo.GetSystemTimeZones();
            }
            Collection<string> timeZoneIds = new Collection<string>();
            foreach (TimeZoneInfo timeZone in m_SystemTimeZones)
            {
               // Only base offsets are compared, so daylight rules play no part in the match.
               if (Convert.ToInt32(timeZone.BaseUtcOffset.TotalMinutes) == localOffset)
                    {
                        timeZoneIds.Add(timeZone.Id);
                    }
            }
            return timeZoneIds;
        }

        public string GetCurrentTimeZoneDescription(string city)
        {
            if (!string.IsNullOrEmpty(city))
            {
                // An unknown name throws from Enum.Parse. The result is the text after the first
                // '~'.
                string citySpecitics = TEnumDescription.GetDescription((TimeZones)Enum.Parse(typeof(TimeZones), city));
                return TPointUtilities.GetResourceString(citySpecitics).Split('~')[1];
            }
            return null;
        }

        public DateTime ConvertToUtcTime(DateTime timeZoneTime)
        {
            TimeZoneInfo tZone = MakeTimeZone();

	    // A time that falls in the skipped spring-forward hour is moved back one hour. For
	    // example, with a jump from 2:00 to 3:00, 2:30 becomes 1:30, which ConvertTime accepts.
	    if (tZone.IsInvalidTime (timeZoneTime)) 
	    {
	            timeZoneTime = timeZoneTime.Subtract (new TimeSpan (1, 0, 0));
	    }

            if (tZone.IsAmbiguousTime(timeZoneTime)) 
            {
                // Ambiguous fall-back times are converted with a copy of the zone whose base
                // offset is one hour larger, keeping the same names and rules.
                tZone = TimeZoneInfo.CreateCustomTimeZone (tZone.Id, tZone.BaseUtcOffset.Add (new TimeSpan (1, 0, 0)), tZone.DisplayName, tZone.StandardName, tZone.DaylightName, tZone.GetAdjustmentRules ());
            }

            return TimeZoneInfo.ConvertTime(timeZoneTime, tZone, TimeZoneInfo.Utc);
        }

        /// <summary>
        /// This method converts a UTC time to the time of the UC600 device's time zone.
        /// </summary>
        public DateTime ConvertUtcToTimeZoneTime(DateTime utcTime)
        {
            TimeZoneInfo tZone = MakeTimeZone();
            return TimeZoneInfo.ConvertTime(utcTime, TimeZoneInfo.Utc, tZone);
        }

        private string GetWindowsTimeZoneId() {
            //determine windows equivalent
            string timeZonE = m_timeZone;
            string windowstimeZone = null;

            if (!string.IsNullOrEmpty(timeZonE))
            {
                try
                {
                    // Returns null when m_timeZone is empty, or when parsing or mapping throws,
                    // because the exception is swallowed.
                    windowstimeZone = TWindowsTimeZone.GetWindowsTimeZoneId((TimeZones)Enum.Parse(typeof(TimeZones), timeZonE));
                }
                catch
                {
                }
            }
            return windowstimeZone;
        }

        private TimeZoneInfo CreateDefaultTimeZone() {
            // Zero offset and no daylight rule. Used whenever no Windows zone can be found.
            return TimeZoneInfo.CreateCustomTimeZone (c_timeZoneId, new TimeSpan (0, 0, 0), c_timeZoneDisplayName, c_timeZoneDisplayNameStd);
        }

        // Dynamically build a TimeZoneInfo object based the propertie set from the Device
        // Hours and Minutes used a strings due to old V2 UC600 devices users setting alpha characters "XX:XX"
        private TimeZoneInfo MakeTimeZone()
        {
            TimeZoneInfo windowsTimeZone = null;
            TimeZoneInfo baseWindowsTimeZone = null;
            
            try
            {
                // Get mapping to Windows time zone
                string windowstimeZone = GetWindowsTimeZoneId();

                // Without a Windows mapping the zone is the zero-offset default, and the DST
                // schedules are ignored.
                if (string.IsNullOrEmpty (windowstimeZone)) {
                    windowsTimeZone = CreateDefaultTimeZone ();
                }
                else
                {
                    // Get our windows time zone to get the base UTC offsetv(plus or minut any DST... since we'll create are own rule)
                    baseWindowsTimeZone = TimeZoneInfo.FindSystemTimeZoneById(windowstimeZone);

                    // if there is not DST start & end present the do not add a rule
                    if (    !string.IsNullOrEmpty (m_dayLightStart.ByDay) && !string.IsNullOrEmpty(m_dayLightStart.ByMonth) 
                         && !string.IsNullOrEmpty (m_dayLightEnd.ByDay) & !string.IsNullOrEmpty (m_dayLightEnd.ByMonth)
                        ) {
                        //
                        // get existing Windows time zone adjustment rule for DST Delta (mainly to handle Australia)
                        // Looked at using the DST rule from the winTZI, but it creates too much confusion
                        // rules are utc rules from the past and into the future
                        // DST delta is the delta from  non-DST to DST offset  (i.e. 1 hour, 2 hours...)
                        //
                        TimeZoneInfo.AdjustmentRule[] rules = baseWindowsTimeZone.GetAdjustmentRules();
                        // Only the first existing rule is used, and only for its DaylightDelta.
                        // With no rules the delta is one hour.
                        TimeZoneInfo.AdjustmentRule currRule = null;
                        if (rules.Length >= 1)
                        {
                            currRule = rules[0];
                        }
                        
                        // Day Light Spaving
                        // Day light Start
                        string justWeekDay = @"(^-?\d+)(\D+)$";

                        // A month text that does not parse leaves 0. CreateFloatingDateRule then
                        // throws, and the catch builds a zone with no DST.
                        int startMonth = 0;
                        
                        string startByMonth = m_dayLightStart.ByMonth;
                        if (!string.IsNullOrEmpty (startByMonth)) {
                            int.TryParse(startByMonth, out startMonth);
                        }
                        int startHour = 0;
                        int.TryParse(m_dayLightStart.ByHour, out startHour);
                        int startMinute = 0;
                        int startWeek = 0;
                        string startWeekDayStr = String.Empty;
                        DayOfWeek startWeekDay = DayOfWeek.Sunday;
                        // ByDay is expected as a signed week number followed by a day code. For
                        // example, "2SU" gives week 2 and Sunday, and "-1SU" gives week 5 and
                        // Sunday. With no match both groups are empty, the week stays 0, and the
                        // rule creation throws into the catch.
                        Match matchDayLightStart = Regex.Match(m_dayLightStart.ByDay, justWeekDay);
                        int.TryParse(matchDayLightStart.Groups[1].Value, out startWeek); ;
                        // Week -1 means the last week of the month, which floating rules number as 5.
                        if (startWeek == -1) startWeek = 5;
                        startWeekDayStr = matchDayLightStart.Groups[2].Value;
                        // Unknown or empty day codes become Sunday.
                        startWeekDay = FindDayOfWeek(startWeekDayStr);

                        // Day Light End
                        int endMonth = 12;
                        if (!string.IsNullOrEmpty (m_dayLightEnd.ByMonth)) {
                            // The default of 12 only holds before this call, because a failed
                            // TryParse sets endMonth to 0, which then throws at rule creation.
                            int.TryParse(m_dayLightEnd.ByMonth, out endMonth);
                        }
                        int endHour = 0;
                        int.TryParse(m_dayLightEnd.ByHour, out endHour);
                        int endMinute = 0;
                        int endWeek = 0;
                        string endWeekDayStr = String.Empty;
                        DayOfWeek endWeekDay = DayOfWeek.Sunday;
                        Match matchDayLightEnd = Regex.Match(m_dayLightEnd.ByDay, justWeekDay);
                        int.TryParse(matchDayLightEnd.Groups[1].Value, out endWeek); ;
                        if (endWeek == -1) endWeek = 5;
                        endWeekDayStr = matchDayLightEnd.Groups[2].Value;
                        endWeekDay = FindDayOfWeek(endWeekDayStr);

                        // Minutes are always 0, so only the hour from ByHour is used. An hour
                        // outside 0 to 23 makes the DateTime constructor throw into the catch.
                        TimeZoneInfo.TransitionTime st = TimeZoneInfo.TransitionTime.CreateFloatingDateRule(new DateTime(1, 1, 1, startHour, startMinute, 0), startMonth, startWeek, startWeekDay);
                        TimeZoneInfo.TransitionTime end = TimeZoneInfo.TransitionTime.CreateFloatingDateRule(new DateTime(1, 1, 1, endHour, endMinute, 0), endMonth, endWeek, endWeekDay);
                        TimeZoneInfo.AdjustmentRule newRule;
                        if (currRule != null)
                        {
                            // The rule covers 1 October 1999 to the last representable date, so it
                            // applies to every practical year.
                            newRule = TimeZoneInfo.AdjustmentRule.CreateAdjustmentRule(new DateTime(1999, 10, 1), DateTime.MaxValue.Date, currRule.DaylightDelta, st, end);
                        }
                        else
                        {
                            newRule = TimeZoneInfo.AdjustmentRule.CreateAdjustmentRule(new DateTime(1999, 10, 1), DateTime.MaxValue.Date, new TimeSpan(1, 0, 0), st, end);
                        }

                        List<TimeZoneInfo.AdjustmentRule> adjustRules = new List<TimeZoneInfo.AdjustmentRule>();
                        adjustRules.Add(newRule);

                        // Keeps the Windows zone's base offset but takes its daylight rule only
                        // from the device schedules.
                        windowsTimeZone = TimeZoneInfo.CreateCustomTimeZone(c_timeZoneId, baseWindowsTimeZone.BaseUtcOffset, c_timeZoneDisplayName, c_timeZoneDisplayNameStd, c_timeZoneDisplayNameDst, adjustRules.ToArray());
                    }
                    else
                    {
                        windowsTimeZone = TimeZoneInfo.CreateCustomTimeZone(c_timeZoneId, baseWindowsTimeZone.BaseUtcOffset, c_timeZoneDisplayName, c_timeZoneDisplayNameStd);
                    }
                }
            }
            catch
            {
                // On any failure, including a null schedule field, the result keeps the Windows
                // base offset without DST if that zone was found, or falls back to the zero-offset
                // default.
                windowsTimeZone = baseWindowsTimeZone != null
                    ? TimeZoneInfo.CreateCustomTimeZone(c_timeZoneId, baseWindowsTimeZone.BaseUtcOffset, c_timeZoneDisplayName, c_timeZoneDisplayNameStd)
                    : CreateDefaultTimeZone();
            }

            return windowsTimeZone;
        }

        /// <summary>
        /// Maps two-letter uppercase day codes. Any other string gives Sunday.
        /// </summary>
        private DayOfWeek FindDayOfWeek(string shortDayOfWeek) {
            DayOfWeek dayOfWeek = DayOfWeek.Sunday;
            switch (shortDayOfWeek) {
                case "MO":
                    dayOfWeek = DayOfWeek.Monday;
                break;
                case "TU":
                    dayOfWeek = DayOfWeek.Tuesday;
                break;
                case "WE":
                    dayOfWeek = DayOfWeek.Wednesday;
                break;
                case "TH":
                    dayOfWeek = DayOfWeek.Thursday;
                break;
                case "FR":
                    dayOfWeek = DayOfWeek.Friday;
                break;
                case "SA":
                    dayOfWeek = DayOfWeek.Saturday;
                break;
                case "SU":
                    dayOfWeek = DayOfWeek.Sunday;
                break;
            }
            return dayOfWeek;
        }

        public DateTime GetTimeZoneTime()
        {
            DateTime deviceTime = CurrentTime;
            // A UTC CurrentTime is converted from UTC. Local or Unspecified values go through
            // GetTimeZoneTimeFromLocalTime.
            if (deviceTime.Kind != DateTimeKind.Utc)
            {
                return GetTimeZoneTimeFromLocalTime(deviceTime);
            }
            else
            {
                return ConvertUtcToTimeZoneTime(deviceTime);
            }
        }

        public DateTime GetTimeZoneTimeFromLocalTime(DateTime localTime)
        {
            TimeZoneInfo tz = MakeTimeZone();
            // This ConvertTime overload takes the source zone from the value's Kind and treats
            // Unspecified as machine-local time.
            return TimeZoneInfo.ConvertTime(localTime, tz);
        }
    }
}
