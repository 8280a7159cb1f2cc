/*
 * Wraps a concurrent robotic operation whose referenced operations each run on a robot, and
 * reports the robots taking part, their cooperation roles and the operation each robot runs. The
 * robot-and-role list is built once, on the first read of ParticipantRobotsAndRoles, and then
 * reused. AllReferencedOperations and ParticipantRobots build new lists on every read. Subclasses
 * can override how referenced operations are gathered and how the role list is built.
 */
using System;
using System.Collections.Generic;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.PrivateImplementationDetails;

namespace TxEuOlpUtil
{
    public abstract class COlpUtilMultiRobotConcurrentRoboticOperation : COlpUtilRobotSystemRoboticOperation
    {
        public COlpUtilMultiRobotConcurrentRoboticOperation(ITxConcurrentRoboticOperation operation, COlpUtilApplicationLayer app)
            : base(operation, app) { }

        /// <summary>
        /// Null until the first read of ParticipantRobotsAndRoles; once built it is not rebuilt, so
        /// later changes to the referenced operations don't show in it.
        /// </summary>
        protected List<tOlpUtilRobotAndRole> m_participantRobotsAndRoles;

        public List<tOlpUtilRobotAndRole> ParticipantRobotsAndRoles
        {
            get
            {
                if (m_participantRobotsAndRoles == null)
                {
                    BuildParticipantRobotsAndRoles();
                }

                return m_participantRobotsAndRoles;
            }
        }

        /// <summary>
        /// Builds a new list on each read, in the same order as the cached entries, so editing it
        /// leaves the cache untouched.
        /// </summary>
        public List<COlpUtilRobot> ParticipantRobots
        {
            get
            {
                List<COlpUtilRobot> result = new List<COlpUtilRobot>();

                foreach (var robotAndRole in ParticipantRobotsAndRoles)
                {
                    result.Add(robotAndRole.Robot);
                }

                return result;
            }
        }

        public virtual List<COlpUtilRoboticOperation> AllReferencedOperations
        {
            get
            {
                List<COlpUtilRoboticOperation> referencedRoboticOperations = new List<COlpUtilRoboticOperation>();
                var referencedOperationsCollection = ((ITxConcurrentRoboticOperation)TxOperation).ReferencedOperations;
                
                foreach(ITxRoboticOperation referencedOperation in referencedOperationsCollection)
                {
                    // Referenced operations that don't wrap as robotic operations are dropped;
                    // each kept one has its Robot set from GetOperatingRobot, which can be null.
                    COlpUtilRoboticOperation referencedRoboticOperation = COlpUtilOperation.WrapOperation(referencedOperation,
                        m_app) as COlpUtilRoboticOperation;

                    if(referencedRoboticOperation != null)
                    {
                        referencedRoboticOperation.Robot = referencedRoboticOperation.GetOperatingRobot();
                        referencedRoboticOperations.Add(referencedRoboticOperation);
                    }
                }

                return referencedRoboticOperations;
            }
        }

        /// <summary>
        /// A robot that isn't listed, including one whose operation was skipped for having no
        /// robot, gets UNDEFINED; NONE is kept for listed robots with no master.
        /// </summary>
        public EnumOlpUtilRobotCooperationRole GetRobotRole(COlpUtilRobot robot)
        {
            foreach (tOlpUtilRobotAndRole robotAndRole in ParticipantRobotsAndRoles)
            {
                if (robotAndRole.Robot.Equals(robot))
                {
                    return robotAndRole.Role;
                }
            }

            return EnumOlpUtilRobotCooperationRole.UNDEFINED;
        }

        /// <summary>
        /// Wraps all referenced operations again on each call and returns the first one run by
        /// robot, or null; robot must not be null, since Equals is called on it.
        /// </summary>
        public COlpUtilRoboticOperation GetRobotOperation(COlpUtilRobot robot)
        {
            foreach(COlpUtilRoboticOperation referencedRoboticOperation in AllReferencedOperations)
            {
                COlpUtilRobot referencedOperationRobot = referencedRoboticOperation.GetOperatingRobot();

                if(robot.Equals(referencedOperationRobot))
                {
                    return referencedRoboticOperation;
                }
            }

            return null;
        }

        protected virtual void BuildParticipantRobotsAndRoles()
        {
            // Adds one entry per referenced operation that has a robot, so a robot used by two
            // operations is listed twice.
            m_participantRobotsAndRoles = new List<tOlpUtilRobotAndRole>();
            var referencedOperations = AllReferencedOperations;

            foreach(COlpUtilRoboticOperation referencedOperation in referencedOperations)
            {
                COlpUtilRobot operatingRobot = referencedOperation.GetOperatingRobot();

                // If operating robot is null, the rest is irrelevant
                if(operatingRobot == null)
                {
                    continue;
                }

                // A robot with no MasterRobot works alone and gets NONE; otherwise IsMaster picks
                // MASTER or SLAVE, so a master and its slave give one entry of each.
                if(operatingRobot.MasterRobot == null)
                {
                    m_participantRobotsAndRoles.Add(new tOlpUtilRobotAndRole(operatingRobot, EnumOlpUtilRobotCooperationRole.NONE));
                }
                else
                {
                    m_participantRobotsAndRoles.Add(new tOlpUtilRobotAndRole(operatingRobot, operatingRobot.IsMaster ? EnumOlpUtilRobotCooperationRole.MASTER : EnumOlpUtilRobotCooperationRole.SLAVE));
                }
            }
        }
    }
}
