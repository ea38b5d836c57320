/*
 * Mutable settings holder that groups a sample rate with two string settings. The properties do no
 * validation, and they start as a zero TimeSpan and null strings until they are set.
 */
using System;
using System.Windows.Forms;


namespace OPSupport
{
    public class SetSampleRateProperties
    {
        private TimeSpan sampleRate;
        private string tuDisplayBuffer;
        private string dataLogFiles;

        public SetSampleRateProperties()
        {
            
        }

        /// <summary>
        /// Any TimeSpan is stored unchanged, including zero or negative values.
        /// </summary>
        public TimeSpan SampleRate
        {
            get
            {
                return sampleRate;
            }
            set
            {
                sampleRate = value;
            }
        }

        public string TUDisplayBuffer
        {
            get
            {
                return tuDisplayBuffer;
            }
            set
            {
                tuDisplayBuffer = value;
            }
        }

        public string DataLogFiles
        {
            get
            {
                return dataLogFiles;
            }
            set
            {
                dataLogFiles = value;
            }
        }
    }
}
