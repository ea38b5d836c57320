namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX
{
    using TOPBase;

    /// <summary>
    /// This class is a implementation of the 'TReadCommand' class.
    /// </summary>
    internal class TObixReadCommand : TReadCommand
    {
        /// <summary>
        /// The obix link.
        /// </summary>
        private TObixLink m_obixLink;
        /// <summary>
        /// Initializes a new instance of the TObixReadCommand class.
        /// </summary>
        /// <param name="a_link">the source link.</param>
        public TObixReadCommand(TObixLink a_link)
        {
            m_obixLink = a_link;
        }

        #region TReadCommand Members

        /// <summary>
        /// Execute the command asynchronously.
        /// </summary>
        /// <returns>the status relative to submitting the object.</returns>
        /// <seealso cref="TOPKernel.TReadCommand.Execute"/>
        public override TStatus Execute()
        {
            // Without a link or a stack nothing is read, and the status the command already holds
            // is returned unchanged.
            if (null != this.Link && null != this.Link.ObixStack)
            {
                for (int i = 0; i < this.ItemCount; i++)
                {

                    // Items are read one at a time in index order; the first status other than cOK
                    // stops the loop, so later items are not read and that status is returned.
                    if ((this.Status = this.Link.ObixStack.Read(this.GetItem(i))) != TStatus.cOK)
                    {
                        break;
                    }
                }
            }
            return this.Status;
        }

        #endregion

        /// <summary>
        /// Gets the obix link.
        /// </summary>
        private TObixLink Link { get { return m_obixLink; } }
    }
}
