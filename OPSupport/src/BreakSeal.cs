using System.ComponentModel;

namespace OPSupport
{
    /// <summary>
    /// This delegate will contain a method to break-seal the controller.
    /// It requires a background worker and the DoWorkEventArgs as its parameters,
    /// so that information can be provided back to the GUI, etc.
    /// </summary>
    /// <param name="bgWorker">A reference to the background worker which will contain information about cancellation, errors, etc.</param>
    /// <param name="evtArgs">A reference to the DoWorkEventArgs object, so proper flags and results can be set after break-seal is finished.</param>
    public delegate void BreakSeal(BackgroundWorker bgWorker, DoWorkEventArgs evtArgs);
}
