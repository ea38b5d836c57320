namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX
{
    using TOPBase;

    /// <summary>
    /// This class is a implementation of the 'TWriteCommand' class.
    /// </summary>
    internal class TObixWriteCommand : TWriteCommand
    {
        /// <summary>
        /// The obix link.
        /// </summary>
        private TObixLink m_obixLink;
        /// <summary>
        /// Initializes a new instance of the TObixWriteCommand class.
        /// </summary>
        /// <param name="a_link">the source link.</param>
        public TObixWriteCommand(TObixLink a_link)
        {
            this.Link = a_link;
        }

        #region TWriteCommand Members

        /// <summary>
        /// Execute the command asynchronously.
        /// </summary>
        /// <returns>the status relative to submitting the object.</returns>
        /// <seealso cref="TOPKernel.TWriteCommand.Execute"/>
        public override TStatus Execute()
        {
            // Without a link or a stack nothing is written, and the status the command already
            // holds is returned unchanged.
            if (null != this.Link && null != this.Link.ObixStack)
            {
                for (int i = 0; i < this.ItemCount; i++)
                {
                    // Items are written in index order with the command's NoEcho flag; the first
                    // status other than cOK stops the loop, so later items are never sent.
                    if ((this.Status = this.Link.ObixStack.Write(this.GetItem(i), this.NoEcho)) != TStatus.cOK)
                    {
                        break;
                    }
                }
            }
            return this.Status;
        }

        /// <summary>
        /// Gets the Link.
        /// </summary>
        /// <value>The link.</value>
        public TObixLink Link
        {
            get { return this.m_obixLink; }
            set { this.m_obixLink = value; }
        }
        #endregion
    }
}
