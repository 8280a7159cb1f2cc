using System;
using System.Collections.Specialized;

namespace TxEuOlpUtil
{
    /// <summary>
    /// This class handles robotic macro object.
    /// These macros could be specified in the PQ Type attributes for robot devices, and so attached
    /// to a gun device): B_WELD_SLEEPER_PRE, B_WELD_SLEEPER_POST, B_WELD_FLG_PRE,
	/// B_WELD_FLG_POST)
    /// </summary>

    public class COlpUtilRoboticMacro : IOlpUtilSimulationCallStackElement
    {
        private COlpUtilApplicationLayer m_app;
        private string m_sName;
        private StringCollection m_scContents;
        /// <summary>
        /// This constructor is used from robot application level - not supported to be used
        /// from any other place except the reading of macros in COlpUtilRobotSystemExtension
        /// class
        /// </summary>
        internal COlpUtilRoboticMacro(COlpUtilApplicationLayer app, string sMacroName, StringCollection scMacroContents)
        { 
            m_app = app;
            m_sName = sMacroName;
            m_scContents = scMacroContents;
        }
        /// <summary>
        /// Gets name of the Macro
        /// </summary>
        public string Name
        {
            get { return m_sName; }
        }
        /// <summary>
        /// Gets macro contents
        /// </summary>
        public StringCollection Contents
        {
            get
            {
                return m_scContents;
            }
        }
    }
}
