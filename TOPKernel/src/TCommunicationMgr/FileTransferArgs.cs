/*
 * Reports file transfer progress to event handlers. The constructor sets only the transferred
 * amount; FileSize stays 0 and StatusText stays null until assigned, and all three remain writable
 * afterwards.
 */
using System;

namespace TOPKernel.TCommunicationMgr
{
    public class FileTransferArgs : EventArgs
    {
        private double m_TransferredSize;
        private double m_FileSize;
        private string m_StatusText;

        public FileTransferArgs(double a_TransferredSize)
        {
            m_TransferredSize = a_TransferredSize;
        }
        public double TransferredSize
        {
            get { return m_TransferredSize; }
            set { m_TransferredSize = value; }
        }
        public double FileSize
        {
            get { return m_FileSize; }
            set { m_FileSize = value; }
        }
        public string StatusText
        {
            get { return m_StatusText; }
            set { m_StatusText = value; }
        }
    }
}
