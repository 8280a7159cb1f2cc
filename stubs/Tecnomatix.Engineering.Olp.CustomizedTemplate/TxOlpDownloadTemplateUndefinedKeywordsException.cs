// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;
using System.Collections.Generic;

namespace Tecnomatix.Engineering.Olp.CustomizedTemplate
{
    /// <summary>A download template uses keywords that have no value.</summary>
    public class TxOlpDownloadTemplateUndefinedKeywordsException : Exception
    {
        private readonly List<string> m_undefinedKeywords;

        public TxOlpDownloadTemplateUndefinedKeywordsException(List<string> undefinedKeywords)
            : base("The download template uses undefined keywords.")
        {
            m_undefinedKeywords = undefinedKeywords ?? new List<string>();
        }

        public List<string> UndefinedKeywords
        {
            get { return m_undefinedKeywords; }
        }
    }
}
