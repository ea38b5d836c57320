/*
 * Holds an untyped parameter object for an alarm acknowledgement; the property only stores and
 * returns it.
 */
using TOPBase;

namespace TOPKernel.TCommunicationMgr
{
    public class AcknowledgeAlarmParameters
    {
        private object m_AcknowledgeAlarmParameters;
        
        public object AlarmParameters
        {
            get { return m_AcknowledgeAlarmParameters; }
            set { m_AcknowledgeAlarmParameters = value; }
        }
    }
}
