/*
 * Carries a command's notification kind and completion kind to ExecutionComplete handlers. Both
 * values are fixed in the constructor and exposed only through getters, so an instance cannot
 * change after it is raised.
 */
using System;
using TOPKernel.TCommunicationMgr;

namespace TOPKernel
{
    /// <summary>
    /// Summary description for CommandExecutionEventArgs.
    /// </summary>
    public class CommandExecutionEventArgs : EventArgs
    {
        private TCommand.CallbackNotificationType _notificationType;
        private TCommand.CompleteType _completeType;

        public TCommand.CallbackNotificationType NotificationType
        {
            get { return _notificationType; }
        } 

        public TCommand.CompleteType CompletionType
        {
            get { return _completeType; }
        }
        /// <summary>
        /// Initializes a new instance of the CommandExecutionEventArgs class.
        /// </summary>
        public CommandExecutionEventArgs(TCommand.CallbackNotificationType a_notifyType, 
                                            TCommand.CompleteType a_completionType)
        {            
            // The two values are stored as passed, and no pairing of the two enums is rejected.
            _notificationType = a_notifyType;
            _completeType = a_completionType;
        }
    }
}
