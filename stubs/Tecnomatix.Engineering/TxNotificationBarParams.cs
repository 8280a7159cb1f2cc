// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
namespace Tecnomatix.Engineering
{
    /// <summary>What a notification bar shows: a caption, a text and an image.</summary>
    public class TxNotificationBarParams
    {
        private readonly string m_sCaption;
        private readonly string m_sText;
        private readonly TxNotificationBarImageType m_imageType;

        public TxNotificationBarParams(string caption, string text, TxNotificationBarImageType imageType)
        {
            m_sCaption = caption;
            m_sText = text;
            m_imageType = imageType;
        }

        public string Caption
        {
            get { return m_sCaption; }
        }

        public string Text
        {
            get { return m_sText; }
        }

        public TxNotificationBarImageType ImageType
        {
            get { return m_imageType; }
        }
    }
}
