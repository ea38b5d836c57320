using TOPBase;

using TOPKernel.TCommunicationMgr;

namespace TOPKernel.TCommunicationMgr
{
    public  abstract class LinkEventArgs : OPEventArgs
    {
       
        /// <summary>
        /// Link on which the event occurred
        /// </summary>
        private ILink m_link;

        /// <summary>
        /// Only this assembly assigns the link, before the event is dispatched.
        /// </summary>
        public ILink Link
        {
           get { return m_link; }
           internal set { m_link = value; }
        }
    }
}
