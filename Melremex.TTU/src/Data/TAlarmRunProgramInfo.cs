using System;
using TObjectModel.TObjectMgr;

namespace Melremex.TTU.Data
{
    /// <summary>
    /// Which alarm transitions of an analog point run a program: fault, normal and the two limits.
    /// Read from and written to the point's "alarmRunProgram" element only where it is present.
    /// </summary>
    internal class TAlarmRunProgramInfo : IAlarmRunProgramInfo
    {
        private const string ALARM_RUN_PROGRAM = "alarmRunProgram";
        private static readonly string[] FLAG_NAMES = { "fault", "highLimitEnable", "lowLimitEnable", "normal" };

        public Boolean Fault { get; set; }
        public Boolean HighLimitEnable { get; set; }
        public Boolean LowLimitEnable { get; set; }
        public Boolean Normal { get; set; }

        internal TAlarmRunProgramInfo()
        {
        }

        internal TAlarmRunProgramInfo(TSmartValue a_pointSV)
        {
            TSmartValue l_flagsSV = a_pointSV.Contains(ALARM_RUN_PROGRAM) ? a_pointSV.ConstituantSmartValues[ALARM_RUN_PROGRAM] : null;
            if (l_flagsSV == null)
            {
                return;
            }
            bool[] l_flags = new bool[FLAG_NAMES.Length];
            for (int i = 0; i < FLAG_NAMES.Length; i++)
            {
                l_flags[i] = l_flagsSV.Contains(FLAG_NAMES[i]) && (bool)l_flagsSV.GetSmartValue(FLAG_NAMES[i]).GetValue();
            }
            Fault = l_flags[0];
            HighLimitEnable = l_flags[1];
            LowLimitEnable = l_flags[2];
            Normal = l_flags[3];
        }

        /// <summary>
        /// Writes only the flags already present in the smart value.
        /// </summary>
        public void SetDataToSmartValue(ref TSmartValue a_pointSV)
        {
            if (!a_pointSV.Contains(ALARM_RUN_PROGRAM))
            {
                return;
            }
            TSmartValue l_flagsSV = a_pointSV.ConstituantSmartValues[ALARM_RUN_PROGRAM];
            bool[] l_flags = { Fault, HighLimitEnable, LowLimitEnable, Normal };
            for (int i = 0; i < FLAG_NAMES.Length; i++)
            {
                if (l_flagsSV.Contains(FLAG_NAMES[i]))
                {
                    l_flagsSV.GetSmartValue(FLAG_NAMES[i]).SetValue(l_flags[i]);
                }
            }
        }

        /// <summary>
        /// Copies the flags into another analog point; any other point type is ignored.
        /// </summary>
        public void Copy(IPointBase point)
        {
            IAnalogPointBase l_analogPoint = point as IAnalogPointBase;
            if (l_analogPoint != null && l_analogPoint.AlarmRunProgramInfo != null)
            {
                l_analogPoint.AlarmRunProgramInfo.Fault = Fault;
                l_analogPoint.AlarmRunProgramInfo.HighLimitEnable = HighLimitEnable;
                l_analogPoint.AlarmRunProgramInfo.LowLimitEnable = LowLimitEnable;
                l_analogPoint.AlarmRunProgramInfo.Normal = Normal;
            }
        }
    }
}
