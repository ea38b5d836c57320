namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX
{
    using TOPBase;

    /// <summary>
    /// This class is a implementation of the 'TReadFileCommand' class.
    /// </summary>
    internal class TObixReadFileCommand : TReadFileCommand
    {
        /// <summary>
        /// The obix link.
        /// </summary>
        private TObixLink m_obixLink;
        /// <summary>
        /// Initializes a new instance of the TObixReadFileCommand class.
        /// </summary>
        /// <param name="a_link">the source link.</param>
        public TObixReadFileCommand(TObixLink a_link)
        {
            this.Link = a_link;
        }

        #region TReadFileCommand Members

        /// <summary>
        /// Execute the command asynchronously.
        /// </summary>
        /// <returns>the status relative to submitting the object.</returns>
        /// <seealso cref="TOPKernel.TReadFileCommand.Execute"/>
        public override TOPBase.TStatus Execute()
        {
            // A null file type selects the overload without a type; any non-null value, empty
            // included, goes to the typed overload.
            if (null == this.FileType)
            {
                // Link and its stack are not null-checked here, so a command built with a null
                // link throws here instead of returning a status.
                this.Status = this.Link.ObixStack.ReadFile(FileURI.Identifier, FilePath, DataStream);
            }
            else
            {
                this.Status = this.Link.ObixStack.ReadFile(FileURI.Identifier, FilePath, FileType, DataStream);
            }

            return this.Status;
        }

        /// <summary>
        /// Gets or sets the Link.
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
