using OPSupport.App;

namespace OPSupport
{
    /// <summary>
    /// This delegate will contain a method to log file deletion event.
    /// This can be used to notify the client who has registered for the notification about log file deletion.
    /// </summary>
    /// <param name="a_DatalogFileArgs">Arguments which contains information about event occurred.</param>
    public delegate void DataLogFileDeletedHandler(DataLogFileDeletedArgs a_DatalogFileArgs);
}
