// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections;

namespace Tecnomatix.Engineering
{
    public class TxRoboticCompositeCommandCreationData
    {
        private ArrayList m_elements;
        private string m_name = string.Empty;

        public TxRoboticCompositeCommandCreationData()
        {
            m_elements = new ArrayList();
        }

        public TxRoboticCompositeCommandCreationData(ArrayList elements)
        {
            m_elements = elements ?? new ArrayList();
        }

        public ArrayList Elements
        {
            get { return m_elements; }
            set { m_elements = value ?? new ArrayList(); }
        }

        /// The customized command name (empty for a plain composite command).
        public string Name
        {
            get { return m_name; }
            set { m_name = value ?? string.Empty; }
        }
    }
}
