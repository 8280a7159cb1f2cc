// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace Tecnomatix.Engineering
{
    /// <summary>A display color: red, green and blue from 0 to 255.</summary>
    public class TxColor
    {
        private readonly int m_nRed;
        private readonly int m_nGreen;
        private readonly int m_nBlue;

        public TxColor(int red, int green, int blue)
        {
            m_nRed = red;
            m_nGreen = green;
            m_nBlue = blue;
        }

        public static TxColor TxColorRed
        {
            get { return new TxColor(255, 0, 0); }
        }

        public static TxColor TxColorYellow
        {
            get { return new TxColor(255, 255, 0); }
        }

        public int Red
        {
            get { return m_nRed; }
        }

        public int Green
        {
            get { return m_nGreen; }
        }

        public int Blue
        {
            get { return m_nBlue; }
        }
    }
}
