// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>A file attached to a planning object (Teamcenter dataset).</summary>
    public class TxTcFileAttachmentData
    {
        private readonly string m_sFilePath;
        private readonly string m_sName;
        private string m_sDatasetType = string.Empty;

        public TxTcFileAttachmentData(string filePath, string name)
        {
            m_sFilePath = filePath;
            m_sName = name;
        }

        public string FilePath
        {
            get { return m_sFilePath; }
        }

        public string Name
        {
            get { return m_sName; }
        }

        public string DatasetType
        {
            get { return m_sDatasetType; }
            set { m_sDatasetType = value; }
        }
    }
}
