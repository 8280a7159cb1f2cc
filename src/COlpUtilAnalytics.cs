using System;
using Tecnomatix.Engineering;
using Tecnomatix.DnSoftwareAnalyticsServices;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Usage analytics of the OLP applications (download, simulation, editor, robot setup...).
    /// Builds the message of a used feature and writes it, with the data of the robot's controller,
    /// to the host's software analytics service. Analytics never stop the application that reports them.
    /// \endif
    public class COlpUtilAnalytics
    {
        private const string C_STR_PROPERTY_CONTROLLER = "Controller";
        private const string C_STR_PROPERTY_CONTROLLER_VERSION = "Controller Version";

        private static COlpUtilAnalytics m_instance;

        private COlpUtilAnalytics()
        {
        }

        /// \if EnglishDoc
        /// \brief The single analytics object of the library.
        /// \endif
        public static COlpUtilAnalytics Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new COlpUtilAnalytics();
                }
                return m_instance;
            }
        }

        /// \if EnglishDoc
        /// \brief Creates the analytics message of a feature. Properties may be added to it before it is written.
        /// \param sFeatureName the used feature (e.g. "Download - interactive", "Start simulation")
        /// \return the new message
        /// \endif
        public TxSoftwareAnalyticsServicesMsg CreateMessage(string sFeatureName)
        {
            return new TxSoftwareAnalyticsServicesMsg(sFeatureName);
        }

        /// \if EnglishDoc
        /// \brief Adds the controller name and version of the robot to the message and writes it.
        /// \param robotSystem the robot the feature is used on (may be null: the message is written without robot data)
        /// \param msg the message created by CreateMessage
        /// \endif
        public void WriteRobotLog(COlpUtilRobotSystem robotSystem, TxSoftwareAnalyticsServicesMsg msg)
        {
            if (msg == null)
            {
                return;
            }

            try
            {
                if (robotSystem != null)
                {
                    TxRobotController controller = robotSystem.Controller;
                    if (controller != null)
                    {
                        msg.addProperty(C_STR_PROPERTY_CONTROLLER, controller.Name);
                    }
                    string sControllerVersion = robotSystem.StringControllerVersion;
                    if (!string.IsNullOrEmpty(sControllerVersion))
                    {
                        msg.addProperty(C_STR_PROPERTY_CONTROLLER_VERSION, sControllerVersion);
                    }
                }

                TxSoftwareAnalyticsServices.Write(msg);
            }
            catch (Exception)
            {
                // analytics must never stop the application
            }
        }
    }
}
