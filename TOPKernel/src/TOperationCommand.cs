/*
 * Base for operation commands: stores a target URI plus input and output smart values. The
 * properties only store and return what they are given, and all three are null until assigned.
 */
using TOPBase;
using TObjectMgr = TObjectModel.TObjectMgr;

namespace TOPKernel
{
    public abstract class TOperationCommand : TCommand
    {
        private URI m_uri;
        private TObjectMgr.TSmartValue m_InputValue;
        private TObjectMgr.TSmartValue m_outputValue;

        public URI URI
        {
            get { return m_uri; }
            set { m_uri= value; }
        }
        public TObjectMgr.TSmartValue InputValue
        {
            get { return m_InputValue; }
            set { m_InputValue = value;}
        }
        public TObjectMgr.TSmartValue OutputValue
        {
            get { return m_outputValue; }
            set { m_outputValue = value; }
        }
        protected TOperationCommand()
        {
        }
    }
}
