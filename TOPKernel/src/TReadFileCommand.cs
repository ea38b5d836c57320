/*
 * Base for file read commands: holds a file path and file URI, a starting position and count, an
 * access kind, a file type and an end-of-file flag, plus a MemoryStream for the data. Each
 * property stores and returns its value without checks, and strings, the URI and the stream stay
 * null until set.
 */
using System.IO;
using TOPBase;

namespace TOPKernel
{
    public abstract class TReadFileCommand : TCommand
    {
        private MemoryStream m_DataStream;
        
        private string m_FilePath;

        private URI m_FileURI;

        private int m_InitialPosition;

        private int m_Count;

        private AccessType m_Access;

        private bool m_EOF;

        private string m_FileType;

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

        public TReadFileCommand.AccessType Access
        {
            get { return m_Access; }
            set { m_Access = value; }
        }

        public bool EOF
        {
            get { return m_EOF; }
            set { m_EOF = value; }
        }

        public string FileType
        {
            get { return m_FileType; }
            set { m_FileType = value; }
        }

        /// <summary>
        /// Access defaults to Stream, the first member.
        /// </summary>
        public enum AccessType
        {
            Stream, Record
        }

        /// <summary>
        /// Initializes a new instance of the TReadFileCommand class.
        /// </summary>
        protected TReadFileCommand()
        {
        }
    }
}
