using System;
using System.Runtime.InteropServices;

namespace TxEuOlpUtil
{
    public class COlpUtilPerformance
    {
        private long m_lStartTime;
        private long m_lStopTime;
        private long m_lFreq;

        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(
            out long lpPerformanceCount);

        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(
            out long lpFrequency);

        public COlpUtilPerformance()
        {
            QueryPerformanceFrequency(out m_lFreq);
        }

        public void Start()
        {
            System.Threading.Thread.Sleep(0);
            QueryPerformanceCounter(out m_lStartTime);
        }

        public void Stop()
        {
            QueryPerformanceCounter(out m_lStopTime);
        }

        public double Duration   // Duration in ms
        {
            get 
            {
                return ((m_lStopTime - m_lStartTime) * 1000.0) / m_lFreq;
            }
        }

        public string StringDuration
        {
            get
            {
                return String.Format("Duration={0:F} ms", Duration);
            }
        }

        public void WriteDuration(string sTitle, string sFileName)
        {
            System.IO.StreamWriter file = new System.IO.StreamWriter(sFileName, true);
            file.WriteLine(sTitle + ": " + StringDuration);
            file.Close();
        }
    }


}
