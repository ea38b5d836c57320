/*
 * Looks up cultures and parses date-time text against the user's regional culture. RegionalCulture
 * loads lazily: on first access GetRegionalCulture reads CurrentCulture on a freshly started
 * thread and caches the result in a static field that every parsing method shares.
 * ValidateGraphDateTime is the entry check. It tries the regional culture first and, if that
 * fails, searches all specific cultures for one with an exact pattern match, handing it back for
 * GetCultureSpecificDateTime. When the regional parse works, the out culture stays null and
 * GetRegionalCultureSpecificDateTime is the matching parser. Lookup helpers print or log failures
 * and return null or a default, while the two parse methods throw.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Threading;


namespace Functions.Utilities
{
    /// <summary>
    /// Utility class for Globalization.
    /// </summary>
    public static class Utilities_Globalization
    {
        /// <summary>
        /// Single logger shared by all calls; only GetRegionalCulture writes to it, sending
        /// failures to the error log.
        /// </summary>
        private static Utilities_Logger logger = new Utilities_Logger();
        /// <summary>
        /// Gets the culture chosen by user in Windows Regional and Language settings
        /// </summary>
        /// <value>RegionalCulture</value>
        private static CultureInfo regionalCulture;
        public static CultureInfo RegionalCulture
        {
            get
            {
                // Lazy load: if an earlier lookup failed the field is still null, so each later
                // access tries again, and the getter can still return null.
                if (regionalCulture == null)
                    GetRegionalCulture();
                return regionalCulture;
            }
        }
        /// <summary>
        /// Gets the current culture.
        /// </summary>
        /// <returns>the CultureInfo.</returns>
        public static CultureInfo getCulturalInfo()
        {
            CultureInfo ci = null;
            try
            {
                // Reads the UI culture, which can differ from CurrentCulture used for formatting;
                // an exception leaves ci null.
                ci = Thread.CurrentThread.CurrentUICulture;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return ci;
        }

        /// <summary>
        ///Gets the two letter ISO language name.
        /// </summary>
        /// <returns>the two letter ISO language name.</returns>
        public static string get2LetterISOLanguageName()
        {
            // Fallback value: a null culture makes the property access below throw, the catch
            // prints it, and "en" is kept. A UI culture of fr-CA yields "fr".
            string language = "en";
            CultureInfo ci = getCulturalInfo();
            try
            {
                language = ci.TwoLetterISOLanguageName;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return language;
        }

        /// <summary>
        ///Gets the cultural display name.
        /// </summary>
        /// <returns>the cultural display name</returns>
        public static string getCulturalDisplayName(string culture)
        {
            if (culture == null)
                return ("English");
            
            string displayName = "English";
            // Empty text returns "English" before reaching CultureInfo, which would otherwise
            // treat an empty name as the invariant culture.
            if (culture.Length <= 0) 
                return displayName;
            
            try
            {
                // An unknown name makes getCulturalInfo return null, so the next line throws; the
                // catch prints it and "English" is returned.
                CultureInfo ci = getCulturalInfo(culture);
                displayName = ci.DisplayName;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return displayName;            
        }

        /// <summary>
        /// Gets the cultural info.
        /// </summary>
        /// <param name="culture">culture to query</param>
        /// <returns>Cultural information</returns>
        public static CultureInfo getCulturalInfo(string culture)
        {
            CultureInfo ci = null;
            try
            {
               // Unknown names throw CultureNotFoundException and null throws
               // ArgumentNullException; both are caught, so callers must handle a null result.
               ci= new CultureInfo(culture);               
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return ci;
        }
        /// <summary>
        /// Get the date time string in user regional format
        /// </summary>
        public static DateTime GetRegionalCultureSpecificDateTime(string logTime)
        {

            if (String.IsNullOrEmpty(logTime))
            {
                throw new ArgumentNullException(logTime, "Invalid date time.");
            }
            // Reading RegionalCulture here triggers the lazy lookup; null means GetRegionalCulture
            // failed and logged the reason.
            if (RegionalCulture == null)
            {
                throw new NullReferenceException("Unable to find the regional culture");
            }
            DateTime result = new DateTime();
            // TryParse is lenient: it accepts any form the culture's DateTimeFormat can read, not
            // one exact pattern, and the order of day and month follows that culture.
            if (RegionalCulture != null && DateTime.TryParse(logTime, RegionalCulture.DateTimeFormat, DateTimeStyles.None, out result))
            {
                return result;
            }


            // Reached only when the text does not parse in the regional format.
            throw new FormatException();
        }

        /// <summary>
        /// Validates graph parsable date time
        /// </summary>
        public static bool ValidateGraphDateTime(string logTime, out CultureInfo targetCulture)
        {
            bool res = false;
            // Stays null when the regional culture parses the text or nothing matches; it is set
            // only when a fallback culture is found.
            targetCulture = null;

            if (!String.IsNullOrEmpty(logTime))
            {
                try
                {
                    DateTime result = new DateTime();
                    // The regional culture wins: text valid in both the user's format and another
                    // culture counts as regional, and targetCulture stays null.
                    if (RegionalCulture != null && DateTime.TryParse(logTime, RegionalCulture.DateTimeFormat, DateTimeStyles.None, out result))
                    {
                        res = true;
                    }
                    else
                    {
                        // The first culture with an exact pattern match is returned so the caller
                        // can pass it to GetCultureSpecificDateTime.
                        targetCulture = GetMatchingCultureForDateTimeFormat(logTime);
                        res = (targetCulture != null);
                    }
                }
                catch
                {
                    // Any exception, including one from the fallback search, reports the text as
                    // invalid instead of propagating.
                    res = false;
                }
            }
            return res;
        }
        
        /// <summary>
        /// Gets the culture specific date time
        /// </summary>
        public static DateTime GetCultureSpecificDateTime(string logTime, CultureInfo targetCulture)
        {
            if (String.IsNullOrEmpty(logTime))
            {
                throw new ArgumentNullException(logTime, "Invalid date time.");
            }
            if (targetCulture == null)
            {
                throw new NullReferenceException("Unable to find the regional culture");
            }
            DateTime result = new DateTime();
            // Parses leniently with the target culture's DateTimeFormat, so any form that culture
            // reads is accepted, not only the exact pattern matched during validation.
            if (RegionalCulture != null && DateTime.TryParse(logTime, targetCulture.DateTimeFormat, DateTimeStyles.None, out result))
            {
                return result;
            }
            throw new FormatException();
        }
        /// <summary>
        /// Gets the matching culture for a given DateTime
        /// </summary>
        public static CultureInfo GetMatchingCultureForDateTimeFormat(string logTime)
        {
            CultureInfo res = null;
            if (!String.IsNullOrEmpty(logTime))
            {
                // Cultures are tried in the order GetCultures returns; ambiguous numeric text is
                // tied to whichever matching culture comes first.
                foreach (CultureInfo ci in
                   CultureInfo.GetCultures(CultureTypes.SpecificCultures))
                {
                    
                DateTime result = new DateTime();

                // TryParseExact against every pattern of the culture: the whole string must fit
                // one pattern, and DateTimeStyles.None allows no extra whitespace.
                if (DateTime.TryParseExact(logTime, ci.DateTimeFormat.GetAllDateTimePatterns(), ci, DateTimeStyles.None, out result))
                    {                        
                        res =   ci;
                        break;
                    }                    
                }
            }          
           return res;
        }

        /// <summary>
        /// Gets the user regional culture format.
        /// </summary>     
        public static void GetRegionalCulture()
        {
       
            try
            {      
               

                // Refreshes cached culture data so regional settings changed since startup are
                // read again.
                Thread.CurrentThread.CurrentCulture.ClearCachedData();

                // A new thread starts with the default culture (the user's regional setting unless
                // a process-wide default was assigned), not any culture set on the calling thread.
                Thread thread = new Thread((result) => ((RegionalDateFormat)result).Result = Thread.CurrentThread.CurrentCulture);

                // The lambda writes into this container because a ParameterizedThreadStart cannot
                // return a value.
                RegionalDateFormat container = new RegionalDateFormat();

                thread.Start(container);

                // Join blocks until the thread has stored its culture, so Result is set before it
                // is read.
                thread.Join();

                regionalCulture = container.Result;

            }
            catch (Exception e)
            {
                // On failure regionalCulture stays null, and RegionalCulture retries on the next
                // access.
                logger.writeLog(e.Message, LogType.Error);
            }
        }
        /// <summary>
        ///  culture info object. 
        /// </summary>
        public static CultureInfo OSRegionalCultureInfo = null;
            }

    /// <summary>
    /// Class to hold the regional culture
    /// </summary>
    public class RegionalDateFormat
    {
        /// <summary>
        /// Get/set regional culture
        /// </summary>
        public CultureInfo Result { get; set; }
    }
}
