// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// One element of a composite command.
    public abstract class TxRoboticCompositeCommandElement
    {
        private string m_type = string.Empty;

        /// A free type tag of the element.
        public string Type
        {
            get { return m_type; }
            set { m_type = value ?? string.Empty; }
        }

        /// The element as it reads in the command's text.
        public abstract string Text();
    }
}
