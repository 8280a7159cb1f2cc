// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections;
using System.Text;

namespace Tecnomatix.Engineering
{
    /// An OLP command made of typed elements (strings, numbers, objects); its text is the elements' texts, read apart.
    public class TxRoboticCompositeCommand : TxRoboticCommand
    {
        private readonly ArrayList m_elements;
        private readonly string m_customizedXmlReference;
        private string m_text;

        public TxRoboticCompositeCommand(TxRoboticCompositeCommandCreationData data)
            : base(string.Empty)
        {
            m_elements = data.Elements == null ? new ArrayList() : new ArrayList(data.Elements);
            m_customizedXmlReference = data.Name ?? string.Empty;
            Name = m_customizedXmlReference; // a plain composite command has no name: a named one is a customized command
        }

        public ArrayList Elements
        {
            get { return new ArrayList(m_elements); }
        }

        /// The text of the elements, unless a text was set explicitly.
        public override string Text
        {
            get { return m_text ?? ElementsText(); }
            set { m_text = value; }
        }

        /// The name of the customized command (XML definition) this command was created from; empty if none.
        public string GetCustomizedXmlReference()
        {
            return m_customizedXmlReference;
        }

        private string ElementsText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (object element in m_elements)
            {
                TxRoboticCompositeCommandElement el = element as TxRoboticCompositeCommandElement;
                string text = el == null ? string.Empty : el.Text();
                // elements read apart: a blank between two that don't bring one of their own
                if (sb.Length > 0 && text.Length > 0 && !char.IsWhiteSpace(sb[sb.Length - 1]) && !char.IsWhiteSpace(text[0]))
                {
                    sb.Append(' ');
                }
                sb.Append(text);
            }
            return sb.ToString();
        }
    }
}
