/*
 * Base for create commands: collects the URIs to create in one list, which starts empty and is
 * filled through UrisToCreate.
 */
using System.Collections.Generic;
using TOPBase;

namespace TOPKernel
{
    /// <summary>
    /// Summary description for TCreateCommand.
    /// </summary>
    public abstract class TCreateCommand : TCommand
    {
        private List<URI> m_Uris;
        protected TCreateCommand()
        {
            m_Uris = new List<URI>();
        }
        public ICollection<URI> UrisToCreate
        {
            get { return m_Uris; }
        }
    }
}
