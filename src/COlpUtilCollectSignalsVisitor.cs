/*
 * Gathers signal names and global variable names into two separate lists as a traversal visits
 * them. Callers read the lists once the traversal is done.
 */
using System.Collections.Specialized;

namespace TxEuOlpUtil
{
    internal class COlpUtilCollectSignalsVisitor
    {
        #region constructors

        public COlpUtilCollectSignalsVisitor()
        {
            m_signals = new StringCollection();
            m_globalVariables = new StringCollection();
        }

        #endregion

        #region public interface
        /// <summary>
        /// Duplicates and nulls are kept, so a signal visited twice appears twice.
        /// </summary>
        public void VisitSignal(string signal)
        {
            m_signals.Add(signal);
        }

        public void VisitGlobalVar(string globalVar)
        {
            m_globalVariables.Add(globalVar);
        }

        /// <summary>
        /// Returns the live collection rather than a copy, so later visits show up in it and caller
        /// edits change the visitor's state.
        /// </summary>
        public StringCollection GetSignals()
        {
            return m_signals;
        }

        public StringCollection GetGlobalVariables()
        {
            return m_globalVariables;
        }
        #endregion

        #region data

        private StringCollection m_signals;
        private StringCollection m_globalVariables;
        #endregion data
    }
}
