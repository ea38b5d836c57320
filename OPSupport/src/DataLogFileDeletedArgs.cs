/*
 * Event data that carries the name of a deleted data log file, fixed when the object is
 * constructed.
 */
using System;

namespace OPSupport
{
    public class DataLogFileDeletedArgs : EventArgs
    {
        public string FileName { get; private set; }

        public DataLogFileDeletedArgs(string a_FileName)
        {
            FileName = a_FileName;
        }
    }
    

    
}
