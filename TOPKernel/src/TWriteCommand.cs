/*
 * Extends SmartDataCommand with a write priority and a NoEcho flag; both are plain stored values
 * that default to 0 and false.
 */
using TOPBase;

namespace TOPKernel
{
    public abstract class TWriteCommand : SmartDataCommand
    {
        private short m_Priority;
        private bool m_bNoEcho;
        
        protected TWriteCommand()
        {
        }
        public short Priority
        {
            get { return m_Priority; }
            set { m_Priority = value; }
        }
        public bool NoEcho
        {
            get { return m_bNoEcho; }
            set { m_bNoEcho = value; }
        }
    }
}
