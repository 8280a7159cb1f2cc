// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    public interface ITxRoboticLocationOperation : ITxRoboticOperation, ITxLocationOperation
    {
        event TxRoboticLocationOperation_ConfigurationSetEventHandler RobotConfigurationSet;

        ITxRoboticOrderedCompoundOperation ParentRoboticOperation { get; }

        TxRobotConfigurationData RobotConfigurationData { get; set; }

        TxRobotExternalAxisData[] RobotExternalAxesData { get; set; }

        TxRobotExternalAxisData[] RobotDepartureExternalAxesData { get; set; }

        TxPoseData GetTaughtPose();

        void SetTaughtPose(TxPoseData pose);

        bool IsTaughtPoseValid();

        void TeachPosition();

        void TeachCurrentRobotConfiguration();
    }
}
