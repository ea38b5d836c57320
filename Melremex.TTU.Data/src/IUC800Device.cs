namespace Melremex.TTU.Data
{
    #region Namespaces

    using System.ComponentModel;
    using TOPBase;
    using Melremex.TTU.TTUFramework.Interface;

    #endregion

    /// <summary>
    /// Interface for UC800 Device
    /// </summary>
    public interface IUC800Device : IDevice, IFirmwareInfo
    {
        /// <summary>
        /// Gets the identifier of the audit used for this project
        /// </summary>
        /// <value>The audit.</value>
        IAuditTrends AuditTrends { get; }

        /// <summary>
        /// Returns the application type of the device
        /// </summary>
        /// <value>The type of the application.</value>
        UC800AppType AppType { get; }

        /// <summary>
        /// Restores the datafile to UC8000 asynchronously and updates the progress bar.
        /// </summary>
        /// <param name="a_workerThread"> Worker thread</param>
        /// <param name="evargs"> Event args for background worker</param>
        /// <param name="l_folderName">Folder name.</param>
        /// <returns>status</returns>
        TStatus Restore(
             BackgroundWorker a_workerThread,
             DoWorkEventArgs evargs,
             string l_folderName);
    }
}
