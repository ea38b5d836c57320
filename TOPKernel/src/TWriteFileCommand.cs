/*
 * Base for file write commands: carries a file path and URI, position, count, access kind,
 * location and a MemoryStream of data, plus a delay setting and a progress event. The properties
 * are plain stored values without checks, and OnFileTransferProgress passes progress to
 * subscribers.
 */
using System;
using System.IO;
using TOPBase;
using TOPKernel.TCommunicationMgr;

namespace TOPKernel
{
    public abstract class TWriteFileCommand : TCommand
    {
        /// <summary>
        /// Defaults to 5000 milliseconds; because the field is protected, derived classes can read
        /// it directly instead of through MillisecondDelay.
        /// </summary>
        protected int m_MillisecondDelay = 5000;
        private MemoryStream m_DataStream;
        private string m_FilePath;
        private URI m_FileURI;
        private int m_InitialPosition;
        private int m_Count;
        private AccessType m_Access;
        private bool m_EOF;
        private string m_location;
        public event EventHandler<FileTransferArgs> FileTransferPogress;

        public int MillisecondDelay
        {
            get { return m_MillisecondDelay; }
            set { m_MillisecondDelay = value; }
        }
        public MemoryStream DataStream
        {
            get { return m_DataStream; }
            set { m_DataStream = value; }
        }
        public string FilePath
        {
            get { return m_FilePath; }
            set { m_FilePath = value; }
        }
        public URI FileURI
        {
            get { return m_FileURI; }
            set { m_FileURI = value; }
        }
        public int InitialPosition
        {
            get { return m_InitialPosition; }
            set { m_InitialPosition = value; }
        }
        public int Count
        {
            get { return m_Count; }
            set { m_Count = value; }
        }
        public TWriteFileCommand.AccessType Access
        {
            get { return m_Access; }
            set { m_Access = value; }
        }
        public bool EOF
        {
            get { return m_EOF; }
            set { m_EOF = value; }
        }

        public string Location
        {
            get { return m_location; }
            set { m_location = value; }
        }

        /// <summary>
        /// Raises FileTransferPogress synchronously on the caller's thread with the given
        /// arguments, and does nothing when no handler is attached.
        /// </summary>
        public void OnFileTransferProgress(FileTransferArgs e)
        {
            if (FileTransferPogress != null)
            {
                FileTransferPogress(this, e);
            }
        }
        /// <summary>
        /// Stream is the default, as the first member.
        /// </summary>
        public enum AccessType
        {
            Stream, Record
        }
        protected TWriteFileCommand()
        {
        }
    }
}
