/*
 * Helpers that read TSmartValue children, join URI segments and report progress to a
 * BackgroundWorker. The lookup and join helpers are extension methods, so they can be chained on
 * TSmartValue and string values.
 */
using System;
using System.Text;
using System.ComponentModel;

using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
	static class TTUFrameworkUtility
	{
        #region Private Methods and Properties

        internal static TSmartValue GetValidSmartValue(this TSmartValue parentSV, string key)
        {
            TSmartValue retval = null;
            // A null or error parent, or a null or empty key, gives null rather than an exception,
            // so callers can chain lookups without checking each step.
            if (!IsValidSmartValue(parentSV) || string.IsNullOrEmpty(key))
            {
                return retval;   // nothing to do; valid smart value not provide
            }

            if (parentSV.Contains(key))
            {
                retval = parentSV.ConstituantSmartValues[key];
                // A child that exists but is an error value is also returned as null, so callers
                // cannot tell a missing key from an error child.
                if (!IsValidSmartValue(retval))
                {
                    retval = null;
                }
            }
            return retval;
        } 

        /// <summary>
        /// Returns if the smart value is valid.
        /// </summary>
        internal static bool IsValidSmartValue(this TSmartValue smartValue)
        {
            // Valid means non-null, not a TSmartError, and with no Error set.
            return (null!= smartValue) &&
                    !(smartValue is TSmartError) &&
                    (null== smartValue.Error);
        }

	    internal static string FomatUri(this string a_baseUri, string a_relativeUri)
	    {
	        StringBuilder retVal = new StringBuilder();

            if (a_baseUri == null)
                throw new ArgumentNullException("a_baseUri");
            if (a_relativeUri == null)
                throw new ArgumentNullException("a_relativeUri");

            retVal.Append(a_baseUri);

            // Joins with exactly one slash: "a/" + "/b" drops the trailing slash to give "a/b",
            // "a" + "b" inserts one to give "a/b", and "a/" + "b" is left as is.
            if (a_baseUri.EndsWith("/", StringComparison.Ordinal) && a_relativeUri.StartsWith("/", StringComparison.Ordinal))
                retVal.Length -= 1;
            else if (!a_baseUri.EndsWith("/", StringComparison.Ordinal) && !a_relativeUri.StartsWith("/", StringComparison.Ordinal))
                retVal.Append("/");

            retVal.Append(a_relativeUri);
	        return retVal.ToString();
	    }

        #endregion

        
	    /// <summary>
	    /// Tells the BackgroundWorker a new progress percentage has occured
	    /// </summary>
	    internal static void SetProgress(BackgroundWorker a_BgWorker, int a_ProgressPercent)
	    {
	        // ReportProgress throws when WorkerReportsProgress is false, so a worker set up
	        // without progress reporting is simply skipped.
	        if (a_BgWorker != null &&
	            a_BgWorker.WorkerReportsProgress)
	        {
	            a_BgWorker.ReportProgress(a_ProgressPercent);
	        }
	    }

	    /// <summary>
	    /// Tells the BackgroundWorker a new progress percentage has occured
	    /// </summary>
	    internal static void SetProgress(BackgroundWorker a_BgWorker, int a_ProgressPercent, string a_Message)
	    {
			if (a_BgWorker == null)
				return;
			// Unlike the overload above, this one stops reporting once cancellation is pending.
			if (a_BgWorker.WorkerSupportsCancellation && a_BgWorker.CancellationPending)
				return;

	        if (a_BgWorker.WorkerReportsProgress)
	        {
	            a_BgWorker.ReportProgress(a_ProgressPercent, a_Message);
	        }
	    }
	}
}
