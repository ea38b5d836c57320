/*
 * Base for delete commands: collects the URIs to delete in one list, which starts empty and is
 * filled through UrisToDelete.
 */
using System.Collections.Generic;
using TOPBase;

namespace TOPKernel
{
    /// <summary>
    /// Summary description for TDeleteCommand.
    /// </summary>
    public abstract class TDeleteCommand : TCommand
    {
        private List<URI> m_Uris;
        protected TDeleteCommand()
        {
            m_Uris = new List<URI>();
        }
        public ICollection<URI> UrisToDelete
        {
            get { return m_Uris; }
        }
    }
}
