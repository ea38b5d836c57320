using TOPBase;

namespace TOPKernel
{
    public abstract partial class TCommand
    {
        /// <summary>
        /// Starts the command; a_callback, when given, joins ExecutionComplete. A protocol's command
        /// that runs asynchronously overrides this and calls OnExecutionComplete when done; a
        /// command that no protocol carries completes at once as not implemented.
        /// </summary>
        public virtual void ExecuteAsync(System.EventHandler<CommandExecutionEventArgs> a_callback)
        {
            if (a_callback != null)
            {
                ExecutionComplete += a_callback;
            }
            Status = TStatus.ErrorNotImplemented;
            OnExecutionComplete();
        }
    }
}
