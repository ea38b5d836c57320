using System;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Enumerations for various values in a recurrence string.
    /// </summary>
    public class RecurrenceValues
    {
        /// <summary>
        /// Enumerations for days of the week.
        /// </summary>
        public enum Days {
            /// <summary>
            /// These members take the default values 0 to 6, with Sunday as 0. Moving them changes
            /// what casts from a number give.
            /// </summary>
            Sunday, 
            Monday, 
            Tuesday, 
            Wednesday, 
            Thursday, 
            Friday, 
            Saturday
            };

        /// <summary>
        /// Enumerations for months of the year.
        /// </summary>
        public enum Months { January = 1, February, March, April, May, June, July, August, September, October, November, December };

        /// <summary>
        /// Enumeration for weeks of the month.
        /// </summary>
        public enum Weeks { First = 1, Second, Third, Fourth, Fifth, Last = -1 };

        /// <summary>
        /// Gets the day of the week from a recurrence string
        /// </summary>
        /// <param name="a_recurrenceString">Recurrence string</param>
        /// <returns>a string from the Day enum</returns>
        public static string GetDayName(string a_recurrenceString)
        {
            // If no day code is found, the method returns an empty string.
            string day = string.Empty;

            // When the rule has a BYDAY part, only that part is searched for day codes.
            int byDayStart = a_recurrenceString.IndexOf("BYDAY=", StringComparison.Ordinal);
            if (byDayStart >= 0)
            {
                a_recurrenceString = a_recurrenceString.Substring(byDayStart + 6);
                int byDayEnd = a_recurrenceString.IndexOf(';');
                if (byDayEnd >= 0)
                    a_recurrenceString = a_recurrenceString.Substring(0, byDayEnd);
            }

            // Only the first match in this order is returned, so a rule with several days gives
            // one day. The search is a plain substring test, so a code may match inside other
            // text, and a null argument throws.
            if (a_recurrenceString.Contains("SU"))
                day = Days.Sunday.ToString();

            else if (a_recurrenceString.Contains("MO"))
                day = Days.Monday.ToString();

            else if (a_recurrenceString.Contains("TU"))
                day = Days.Tuesday.ToString();

            else if (a_recurrenceString.Contains("WE"))
                day = Days.Wednesday.ToString();

            else if (a_recurrenceString.Contains("TH"))
                day = Days.Thursday.ToString();

            else if (a_recurrenceString.Contains("FR"))
                day = Days.Friday.ToString();

            else if (a_recurrenceString.Contains("SA"))
                day = Days.Saturday.ToString();

            return day;
        }

        /// <summary>
        /// Converts day name to an ical abbreviated day name
        /// </summary>
        /// <param name="a_recurrenceString">day of the week</param>
        /// <returns>ical formatted day of the week</returns>
        public static string GetDayCode(object a_recurrenceString)
        {
            // The match ignores case, so "monday" is accepted. A name that matches nothing makes
            // Enum.Parse throw, and a numeric string such as "1" parses to Monday.
            Days days = (Days)Enum.Parse(typeof(Days), a_recurrenceString.ToString(), true);

            // The empty string is returned only for a value with no case below. A number such as
            // "9" parses without error and lands here.
            string day = string.Empty;

            switch (days)
            {
                case Days.Sunday:
                    day = "SU";
                    break;

                case Days.Monday:
                    day = "MO";
                    break;

                case Days.Tuesday:
                    day = "TU";
                    break;

                case Days.Wednesday:
                    day = "WE";
                    break;

                case Days.Thursday:
                    day = "TH";
                    break;

                case Days.Friday:
                    day = "FR";
                    break;

                case Days.Saturday:
                    day = "SA";
                    break;
            }

            return day;
        }
    }
}
