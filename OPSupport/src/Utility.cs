using System.ComponentModel;

namespace OPSupport
{
    /// <summary>
    /// Utility class. Can be extended to include other methods
    /// </summary>
    internal class Utility
    {

        /// <summary>
        /// This method provides a failsafe method to update the percent complete in the
        /// progress bar. It makes sures that if the user has requested for the background process to stop 
        /// working, it has already given a command to stop.
        /// As a result, without have an lock, you can ensure that a code which is reporting 100% complete
        /// does not use the UI thread for trying to access the life sensitive resources
        /// </summary>
        /// <param name="a_BgWorker">The instance of the backgroudn worker that was passed to doWork</param>
        /// <param name="a_DoArgs">The instance of the doArgs that was passed to dowork</param>
        /// <param name="a_ProgressPercentage">The progress to be reportd</param>
        internal static void SetProgress(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs, int a_ProgressPercentage,out bool cancelPending)
        {
            // Passing an empty message makes the overload report progress without user state.
            SetProgress(a_BgWorker, a_DoArgs, a_ProgressPercentage, string.Empty, out cancelPending);
        }

        /// <summary>
        /// This method provides a failsafe method to update the percent complete in the
        /// progress bar. It makes sures that if the user has requested for the background process to stop 
        /// working, it has already given a command to stop.
        /// As a result, without have an lock, you can ensure that a code which is reporting 100% complete
        /// does not use the UI thread for trying to access the life sensitive resources
        /// </summary>
        /// <param name="a_BgWorker">The instance of the backgroudn worker that was passed to doWork</param>
        /// <param name="a_DoArgs">The instance of the doArgs that was passed to dowork</param>
        /// <param name="a_ProgressPercentage">The progress to be reportd</param>
        /// <param name="a_Message">Message to be sent out with the progress</param>
        internal static void SetProgress(BackgroundWorker a_BgWorker, DoWorkEventArgs a_DoArgs, int a_ProgressPercentage, string a_Message, out bool cancelPending)
        {
            // A null worker reports nothing and never signals cancellation.
            cancelPending = false;
            if (a_BgWorker == null)
                return;

            // On cancellation, Cancel is set on the DoWork arguments so RunWorkerCompleted sees
            // the cancel. Progress is then forced to 100 so the bar completes.
            if (a_BgWorker.CancellationPending)
            {
                if (a_DoArgs != null)
                    a_DoArgs.Cancel = true;
                cancelPending = true;
                a_ProgressPercentage = 100;
            }

            // Cancellation is detected before this check, so cancelPending is correct even when
            // the worker does not report progress.
            if (!a_BgWorker.WorkerReportsProgress)
                return;

            // Values above 100 are clamped, but negative values are passed through unchanged.
            if (a_ProgressPercentage > 100)
                a_ProgressPercentage = 100;

            // A null or empty message sends no user state.
            if (string.IsNullOrEmpty(a_Message))
            {
                a_BgWorker.ReportProgress(a_ProgressPercentage);
            }
            else
            {
                a_BgWorker.ReportProgress(a_ProgressPercentage, a_Message);
            }
        }
    }
}
