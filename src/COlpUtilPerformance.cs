/*
 * Times a code section with the high-resolution Stopwatch counter. Start and Stop record raw
 * ticks, Duration converts their difference to milliseconds using the frequency read once in the
 * constructor, and WriteDuration appends a formatted line to a text file. Start and then Stop must
 * be called before Duration is read.
 */
using System;
using System.Runtime.InteropServices;

namespace TxEuOlpUtil
{
    public class COlpUtilPerformance
    {
        private long m_lStartTime;
        private long m_lStopTime;
        private long m_lFreq;

        // Kernel32's performance counter through Stopwatch (the same counter on Windows; also under mono).
        private static bool QueryPerformanceCounter(
            out long lpPerformanceCount) { lpPerformanceCount = System.Diagnostics.Stopwatch.GetTimestamp(); return true; }

        private static bool QueryPerformanceFrequency(
            out long lpFrequency) { lpFrequency = System.Diagnostics.Stopwatch.Frequency; return true; }

        public COlpUtilPerformance()
        {
            QueryPerformanceFrequency(out m_lFreq);
        }

        public void Start()
        {
            // Sleep(0) gives up the rest of the time slice before sampling, so the measured span
            // is less likely to begin with a thread switch.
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
                // With a frequency of 10,000,000 and a difference of 25,000 ticks, 25,000 × 1000 /
                // 10,000,000 = 2.5 ms.
                return ((m_lStopTime - m_lStartTime) * 1000.0) / m_lFreq;
            }
        }

        public string StringDuration
        {
            get
            {
                // F without a precision gives the culture's default number of decimals, usually
                // two, as in "Duration=2.50 ms".
                return String.Format("Duration={0:F} ms", Duration);
            }
        }

        public void WriteDuration(string sTitle, string sFileName)
        {
            // The file is opened in append mode, so repeated calls add lines to the same file.
            System.IO.StreamWriter file = new System.IO.StreamWriter(sFileName, true);
            file.WriteLine(sTitle + ": " + StringDuration);
            file.Close();
        }
    }


}
