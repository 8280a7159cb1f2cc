/*
 * Forwards robot simulation callbacks and capability queries to the application object m_app,
 * viewed as a COlpUtilRrsSim, so subclasses of CCoOlpUtilMopSim can serve as RRS controllers.
 * Event ids are remapped in recorded mode before they are forwarded.
 */
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;

namespace TxEuOlpUtil
{
    public abstract class CCoOlpUtilRrsSim : CCoOlpUtilMopSim
    #region ITxRRSController Members
        , ITxRRSController
    #region IRrsSim Members
        , ITxRobotSimulationController
    #endregion
        {
        #region ITxRRSController Members

        public void OnNextTargetRequested()
        {
            this.RrsSim.OnNextTargetRequested();
        }

        public void OnTargetReached()
        {
            this.RrsSim.OnTargetReached();
        }

        public void OnMessagesSent(TxRRSMessage[] messages)
        {
          this.RrsSim.OnMessagesSent(messages);
        }

        /// <summary>
        /// In Recorded mode the incoming id is first translated by the engine services; in any
        /// other mode it is forwarded unchanged.
        /// </summary>
        public void OnEventReached(int eventId)
        {
            if(this.RrsSim.RrsSimulationMode == TxRRSMode.Recorded)
            {
                eventId = this.RrsSim.RrsEngineServices.GetEventIdForRecordedMode(eventId);
            }

            this.RrsSim.OnEventReached(eventId);
        }

        public void OnMotionFailed(TxRRSErrorData errorData)
        {
          this.RrsSim.OnMotionFailed(errorData);
        }

        #endregion

        #region IRRSController Members

        public bool IsRCSTurnedOffForNonSimulationActionsSupported()
        {
            // Clears the application's current message before running the query.
            this.m_app.ClearMessage();
            return this.RrsSim.IsRCSTurnedOffForNonSimulationActionsSupported();
        }

        public bool IsMultiRobotSystemSupported()
        {
            return this.RrsSim.IsMultiRobotSystemSupported;
        }

        #endregion

        /// <summary>
        /// The as cast gives null when m_app is not a COlpUtilRrsSim, and every forwarding member
        /// would then throw a NullReferenceException.
        /// </summary>
        private COlpUtilRrsSim RrsSim
        {
            get
            {
                return this.m_app as COlpUtilRrsSim;
            }
        }
        #endregion
	}
}
