/*
 * Represents one synchronized motion step of several robots: it passes the participant robots and
 * a nested list of their locations to the multi-robot motion step base, or copies an existing
 * step.
 */
using System.Collections.Generic;
using Tecnomatix.Engineering.Olp;
using EMPTYPELIBRARYLib;

namespace TxEuOlpUtil
{
    public class COlpUtilMultiRobotSyncMotionStep : COlpUtilMultiRobotMotionStep
	{
		#region Constructors

		public COlpUtilMultiRobotSyncMotionStep(List<COlpUtilRobot> lParticipantRobots, List<List<COlpUtilLocation>> lLocList) :
			base(lParticipantRobots, lLocList)
		{
		}

        public COlpUtilMultiRobotSyncMotionStep(COlpUtilMultiRobotSyncMotionStep syncMotionStep) :
            base(syncMotionStep)
        {
        }

        #endregion Constructors
    }
}
