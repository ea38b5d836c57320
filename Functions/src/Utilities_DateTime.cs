/*
 * Converts dates and times: it builds a timestamp string for file names, turns Java epoch
 * milliseconds into a DateTime or display string, measures differences in milliseconds, and
 * converts between a number of seconds and a time of day. Several methods catch exceptions, write
 * them to the console, and return an empty string, zero or the default DateTime.
 */
using System;

namespace Functions.Utilities
{
    public static class Utilities_DateTime
    {
        #region Public Functions
        public static String createDateTimeStringForFileName()
        {
            String fileName = "";

            try
            {
                // Parts are not zero-padded, so month 3, day 7 at 9:05:02 give "-3-7__9-5-2",
                // followed by a space and the standard time zone name.
                fileName = string.Format("{0}-{1}-{2}__{3}-{4}-{5} {6}",
                                    DateTime.Today.Date.Year,
                                    DateTime.Today.Date.Month,
                                    DateTime.Today.Date.Day,
                                    DateTime.Now.Hour,
                                    DateTime.Now.Minute,
                                    DateTime.Now.Second,
                                    TimeZone.CurrentTimeZone.StandardName);


            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return fileName;
        }

        public static string createNetDateTimeFromJavaMilliseconds(Int64 milliseconds)
        {
            String returnDateTime = "";
            try
            {
                DateTime dt = createNetDateTimeFromJavaMillisecondsMeans(milliseconds);
                // Short date and time formats follow the current culture; failures return an empty
                // string.
                returnDateTime = dt.ToShortDateString() + " " + dt.ToShortTimeString();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);

            }
            return returnDateTime;
        }

        /// <summary>
        /// Java time in milliseconds since 1970-01-01.
        ///
        /// To calculate in .NET, have to take anchor Date and add the MilliSeconds to get the full Date / Time.
        /// </summary>
        /// <param name="milliseconds">
        /// A <see cref="System.Int64"/>
        /// </param>
        /// <returns>
        /// A <see cref="DateTime"/>
        /// </returns>
        public static DateTime createNetDateTimeFromJavaMillisecondsMeans(Int64 milliseconds)
        {
            DateTime returnDateTime = new DateTime();

            try
            {
                // The result is not converted to local time: it shows the UTC clock time with an
                // unspecified kind, so 86,400,000 ms gives midnight one day after the anchor.
                DateTime anchorDate = new DateTime(1970, 1, 1);
                // Values outside DateTime's range throw here; the catch then returns the default
                // DateTime, year 1 at midnight.
                returnDateTime = anchorDate.AddMilliseconds(milliseconds);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);

            }

            return returnDateTime;
        }

        public static int getMillisecondsDifference(DateTime dt1, DateTime dt2)
        {
            int diff = 0;
            try
            {
                TimeSpan ts = dt2 - dt1;
                // Positive when dt2 is later than dt1; fractions of a millisecond are cut off by
                // the cast.
                diff = (int)ts.TotalMilliseconds;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);

            }
            return diff;
        }

        public static DateTime convertSecondsToTime(int a_seconds)
        {
            // For example, 3725 seconds gives 1 hour, 2 minutes and 5 seconds. Inputs of 86400 or
            // more, or negative inputs, make the DateTime constructor throw.
            int hour = a_seconds / 3600;
            int minute = (a_seconds % 3600) / 60;
            int second = (a_seconds % 3600) % 60;
            return new DateTime(1970, 1, 1, hour, minute, second);
        }

        public static int convertTimeToSeconds(DateTime a_time)
        {
            // The inverse of convertSecondsToTime; the date part is ignored, so the result is 0 to
            // 86399.
            return a_time.Hour * 3600 + a_time.Minute * 60 + a_time.Second;
        }

        public static DateTime TimeToDateTime(TimeSpan a_time)
        {
            // Starts from year 1 at midnight and adds only the Hours, Minutes and Seconds parts,
            // so whole days and milliseconds are dropped; 1.02:03:04 gives 02:03:04.
            DateTime the_dateTime = new DateTime();
            the_dateTime = the_dateTime.AddHours(a_time.Hours);
            the_dateTime = the_dateTime.AddMinutes(a_time.Minutes);
            the_dateTime = the_dateTime.AddSeconds(a_time.Seconds);
            return the_dateTime;
        }

        #endregion // Public Functions
    }
}
