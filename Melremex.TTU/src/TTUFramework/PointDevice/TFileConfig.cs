/*
 * Holds one flag, false by default; the GenericVAVFlag setter and SetGenericFlag both just store
 * the given value, so either can be used.
 */
using System.Timers;

namespace Melremex.TTU.TTUFramework.PointDevice
{
    public class TFileConfig : IFileConfig
    {
        private bool m_GenericVAVFlag = false;
        public bool GenericVAVFlag
        {
            get
            {
                return m_GenericVAVFlag;
            }
            set
            {
                m_GenericVAVFlag = value;
            }
        }
        public TFileConfig()
        {
        }
        public void SetGenericFlag(bool genericFlagValue)
        {
            m_GenericVAVFlag = genericFlagValue;
        }
    }
}
