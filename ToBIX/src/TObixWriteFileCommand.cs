namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX
{
    using TOPBase;
    using TObjectModel;

    /// <summary>
    /// This class is a implementation of the 'TWriteFileCommand' class.
    /// It calls the TObixStack to execute the action.
    /// </summary>
    internal class TObixWriteFileCommand : TWriteFileCommand
    {
        /// <summary>
        /// A reference to the protocol stack that will be called.
        /// </summary>
        private TObixLink m_obixLink;

        /// <summary>
        /// Initializes a new instance of the TObixWriteFileCommand class.
        /// </summary>
        /// <param name="a_link">the source link.</param>
        public TObixWriteFileCommand(TObixLink a_link)
        {
            this.Link = a_link;
        }

        #region TWriteFileCommand Members

        /// <summary>
        /// Execute the command asynchronously.
        /// </summary>
        /// <returns>the status relative to submitting the object.</returns>
        /// <seealso cref="TOPKernel.TWriteFileCommand.Execute"/>
        public override TOPBase.TStatus Execute()
        {
            // The delay is set on the shared stack before the transfer, so it also stays in effect
            // for any later call on the same stack.
            this.Link.ObixStack.MillisecondDelay = m_MillisecondDelay;
            // The command passes itself to the stack together with the target location and the
            // data stream.
            this.Status = this.Link.ObixStack.WriteFile(FileURI.Identifier, FilePath, Location, this.DataStream, this);
            return this.Status;
        }

        /// <summary>
        /// Gets or sets of the link.
        /// </summary>
        /// <value>The link.</value>
        public TObixLink Link
        {
            get { return m_obixLink; }
            set { m_obixLink = value; }
        }
        #endregion
    }
}
