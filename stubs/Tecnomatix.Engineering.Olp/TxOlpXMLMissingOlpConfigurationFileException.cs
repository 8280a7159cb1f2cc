// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp
{
    /// <summary>The controller's OLP configuration file does not exist.</summary>
    public class TxOlpXMLMissingOlpConfigurationFileException : TxOlpXMLException
    {
        public TxOlpXMLMissingOlpConfigurationFileException(string pathInfo)
            : base("The OLP configuration file is missing.", string.Empty, pathInfo)
        {
        }
    }
}
