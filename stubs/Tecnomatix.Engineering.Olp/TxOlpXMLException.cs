// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp
{
    /// <summary>An error in an OLP configuration (XML) file: the XML source or the path where it was found.</summary>
    public class TxOlpXMLException : Exception
    {
        private readonly string m_sXMLSource;
        private readonly string m_sPathInfo;

        public TxOlpXMLException(string message, string xmlSource, string pathInfo)
            : base(message)
        {
            m_sXMLSource = xmlSource ?? string.Empty;
            m_sPathInfo = pathInfo ?? string.Empty;
        }

        public string XMLSource
        {
            get { return m_sXMLSource; }
        }

        public string PathInfo
        {
            get { return m_sPathInfo; }
        }
    }
}
