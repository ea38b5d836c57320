namespace Functions.Utilities
{
    /// <summary>
    /// Kind of log a line is written to. Utilities_Logger writes Application, Error, System and
    /// FileTransfer lines to their own files; the other kinds write nothing. Spellings of the same
    /// kind share its value.
    /// </summary>
    public enum LogType
    {
        Application,
        Error,
        ERROR = Error,
        ErrorLog = Error,
        ERROR_LOG = Error,
        LOG_ERROR = Error,
        eERROR = Error,
        Exception = Error,
        System,
        FileTransfer,
        FILE,
        Debug,
        eDebug = Debug,
        TRACE,
        WARN
    }
}
