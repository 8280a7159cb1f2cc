using System.Collections.Generic;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using TxEuEngineeringExtensions;

namespace TxEuOlpUtil
{
    public abstract class CCoOlpUtilControllerVrcServices : CCoOlpUtilControllerServices, ITxRoboticControllerVRCServices, ITxEuEngineeringExtensionsControllerServices
    {
        public void StartVrcTeachPendant()
        {
            if (m_app.RobotSystem == null)
            {
                throw new COlpUtilControllerServiceCalledWithoutInitializingRobotException();
            }

            m_app.StartVrcTeachPendant();
        }

        public bool IsProgramPointerSupported()
        {
            if (m_app.RobotSystem == null)
            {
                throw new COlpUtilControllerServiceCalledWithoutInitializingRobotException();
            }

            return m_app.IsVrcProgramPointerSupported;
        }

        public List<TxRCSParamResults> CheckConnection(TxRobot robot)
        {
            List<TxRCSParamResults> connectionFailuresList = null;
            m_app.SilentReport = true;
            m_app.ClearErrorWarningNotes();

            if (!m_app.Init(robot, true, false))
            {
                connectionFailuresList = m_app.GetAllErrorWarningNotes();
            }
            else
            {
                if (!m_app.RobotSystem.ValidateVrcConnection())
                {
                    connectionFailuresList = m_app.GetAllErrorWarningNotes();
                }
            }

            m_app.ClearErrorWarningNotes();
            m_app.SilentReport = false;

            return connectionFailuresList;
        }
    }
}
