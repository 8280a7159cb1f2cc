/*
 * Wraps a cooperative multi-robot operation so that its master operation leads the referenced
 * operations and each participating robot gets a cooperation role. Participant roles are built
 * from AllReferencedOperations. Load-sharing operations take the master plus their listed slave
 * robots. Other cooperative operations assign roles from each referenced operation's robot and
 * locations. MasterRobot then reads the role list back.
 */
using System.Collections.Generic;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.PrivateImplementationDetails;

namespace TxEuOlpUtil
{
    public class COlpUtilMultiRobotCoopRoboticOperation : COlpUtilMultiRobotSyncRoboticOperation
    {
        #region Constructors

        public COlpUtilMultiRobotCoopRoboticOperation(ITxCooperativeRoboticOperation compOperation,
                                                      COlpUtilApplicationLayer app) :
            base(compOperation, app)
        {
        }

        /// <summary>
        /// Copy constructor: the new wrapper is built through the base constructor on the same
        /// underlying cooperative operation and application layer as the source.
        /// </summary>
        public COlpUtilMultiRobotCoopRoboticOperation(COlpUtilMultiRobotCoopRoboticOperation compOperation) :
            base(compOperation.TxCoopOperation, compOperation.m_app)
        {
        }

        #endregion Constructors

        #region Public Methods and Operators 

		public override List<COlpUtilRoboticOperation> AllReferencedOperations
		{
			get
			{
                List<COlpUtilRoboticOperation> result = base.AllReferencedOperations;

                // The master operation is wrapped again on every read and placed at index 0, so
                // callers can treat the first entry as the master. If wrapping does not yield a
                // robotic operation, the base list is returned unchanged.
                COlpUtilRoboticOperation masterOp = COlpUtilOperation.WrapOperation((TxOperation as ITxCooperativeRoboticOperation).MasterOperation, m_app) as COlpUtilRoboticOperation;
                if (masterOp != null)
                {
                    result.Insert(0, masterOp);
                }

                return result;
            }
		}

		public COlpUtilRobot MasterRobot
		{
            get
            {
                // Returns the first participant with the MASTER role, or null when there is none,
                // for example when no referenced operation has an operating robot.
                foreach (tOlpUtilRobotAndRole roboAndRole in ParticipantRobotsAndRoles)
			    {
				    if (roboAndRole.Role == EnumOlpUtilRobotCooperationRole.MASTER)
				    {
					    return roboAndRole.Robot;
                    }
			    }
                return null;
            }
		}

		#endregion Public Methods and Operators

        #region Protected Methods 

        protected override void BuildParticipantRobotsAndRoles()
		{
			m_participantRobotsAndRoles = new List<tOlpUtilRobotAndRole>();

            // Load-sharing operations name their slaves directly, so only the master comes from
            // the referenced operations and every slave is added as a follower.
            if((m_txObject is ITxCooperativeLoadSharingRoboticOperation))
            {
                if (AllReferencedOperations.Count > 0)
                {
                    // Index 0 is the master operation that AllReferencedOperations inserts
                    // whenever it wraps successfully.
                    COlpUtilRobot masterRobot = AllReferencedOperations[0].GetOperatingRobot();
                    if (masterRobot != null)
                    {
                        m_participantRobotsAndRoles.Add(new tOlpUtilRobotAndRole(masterRobot, EnumOlpUtilRobotCooperationRole.MASTER));
                    }
                }
                // Add all slave robots
                foreach (ITxRobot txRobot in (m_txObject as ITxCooperativeLoadSharingRoboticOperation).SlaveRobots)
                {
                    TxEuOlpUtil.COlpUtilRobotSystem robot = new COlpUtilRobot(txRobot as Tecnomatix.Engineering.TxRobot, m_app);
                    // The application layer may substitute its own wrapper through the ref
                    // argument, so Init and the role entry use the object it leaves in the
                    // variable.
                    m_app.WrapRobotSystem(ref robot);
                    robot.Init();
                    m_participantRobotsAndRoles.Add(new tOlpUtilRobotAndRole(robot as COlpUtilRobot, EnumOlpUtilRobotCooperationRole.SLAVE_FOLLOWER));
                }
            }
            else // this is still a normal multi robot coop operation
            {
                // Order matters: the first operation whose robot is non-null becomes MASTER, and
                // operations without a robot are skipped. For example, a master op, an op with no
                // locations and an op with 3 locations give MASTER, SLAVE_FOLLOWER and SLAVE.
                foreach (COlpUtilRoboticOperation oneOp in AllReferencedOperations)
                {
                    COlpUtilRobot robot = oneOp.GetOperatingRobot();
                    if (robot != null)
                    {
                        // Check if it is the first
                        if (m_participantRobotsAndRoles.Count == 0)
                        {
                            m_participantRobotsAndRoles.Add(new tOlpUtilRobotAndRole(robot, EnumOlpUtilRobotCooperationRole.MASTER));
                        }
                        else
                        {
                            oneOp.Robot = robot; // We must explicitly reset the robot to the local operation, since it is not initialized in the WrapOperation of the common operation
                            
                            // A slave with no locations of its own only follows the master, while
                            // one with locations is added as a SLAVE.
                            if (oneOp.LocationList.Count == 0)
                            {
                                m_participantRobotsAndRoles.Add(new tOlpUtilRobotAndRole(robot, EnumOlpUtilRobotCooperationRole.SLAVE_FOLLOWER));
                            }
                            else
                            {
                                m_participantRobotsAndRoles.Add(new tOlpUtilRobotAndRole(robot, EnumOlpUtilRobotCooperationRole.SLAVE));
                            }
                        }
                    }
                }
            }
		}

		#endregion Protected Methods

        # region Private Attributes

        private ITxCooperativeRoboticOperation TxCoopOperation
        {
            get
            {
                // Null when the wrapped object is not a cooperative robotic operation.
                return m_txObject as ITxCooperativeRoboticOperation;
            }
        }

        #endregion Private Attributes
    }
}
