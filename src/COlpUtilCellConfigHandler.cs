using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;

namespace TxEuOlpUtil
{
    /// <summary>
    /// Handles OLP standard xml configuration file
    /// </summary>
    public class COlpUtilCellConfigHandler
    {
        private COlpUtilApplicationLayer m_app;

        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="app">
        /// Reference to the application layer
        /// </param>
        public COlpUtilCellConfigHandler(COlpUtilApplicationLayer app)
        {
            m_app = app;
        }

        /// <summary>
        /// Creates and updates System Frames
        /// </summary>
        /// <returns>
        /// True if succeeded
        /// False – otherwise
        /// </returns>
        public virtual bool CreateUpdateSystemFrames()
        {
            return true;
        }
    }
}
