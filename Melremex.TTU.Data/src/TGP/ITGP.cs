using TOPBase;

namespace Melremex.TTU.Data.TGP
{
  /// <summary>
  /// This interface defines the methods for static TGPs
  /// </summary>
  public interface ITGP
  {
    /// <summary>
    /// Reloads the values
    /// </summary>
    TStatus Refresh();
    /// <summary>
    /// Pause and resume are meant to be called in pairs around work on the TGP.
    /// </summary>
    void PauseRuntime();
    void ResumeRuntime();
  }
}
