// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// An OLP command held by a robotic operation or location.
    public class TxRoboticCommand : TxObjectBase
    {
        private string m_text;

        public TxRoboticCommand(string text)
            : base(text)
        {
            m_text = text ?? string.Empty;
        }

        public virtual string Text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; }
        }
    }
}
