// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>Where a created object is stored in the system root's libraries.</summary>
    public class TxLibraryData
    {
        private readonly string m_sLibraryPath;
        private readonly string m_sName;

        public TxLibraryData(string libraryPath, string name)
        {
            m_sLibraryPath = libraryPath;
            m_sName = name;
        }

        public string LibraryPath
        {
            get { return m_sLibraryPath; }
        }

        public string Name
        {
            get { return m_sName; }
        }
    }
}
