using System;

namespace OPSupport.App
{
    /// <summary>
    /// Carries either a program's pause state or the runtime's pause state. Each constructor sets
    /// only its own fields; the others keep false or null.
    /// </summary>
    public class TGP2ProgramStateEventArgs : EventArgs
    {
        public string ProgramName { get; set; }

        /// <summary>
        /// Initializes a new instance of the TGP2ProgramStateEventArgs class.
        /// </summary>
        /// <param name="programName">Program name to store.</param>
        /// <param name="isProgramPaused">Program paused state to store.</param>
        public TGP2ProgramStateEventArgs(string programName, bool isProgramPaused) : base()
        {
            ProgramName = programName;
            IsProgPaused = isProgramPaused;
        }

        public bool IsProgPaused { get; set; }

        public bool IsRuntimePaused { get; set; }
        /// <summary>
        /// Initializes a new instance of the TGP2ProgramStateEventArgs class.
        /// </summary>
        /// <param name="isRunTimePaused">Runtime paused state to store.</param>
        public TGP2ProgramStateEventArgs(bool isRunTimePaused) : base()
        {
            IsRuntimePaused = isRunTimePaused;
        }
    }

}
