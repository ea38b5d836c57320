/*
 * Declares one operation, ClearLog, which returns a bool.
 */
namespace Melremex.TTU.Data
{
    public interface IEventLog
    {        
        bool ClearLog();
    }    
}
