namespace TxEuOlpUtil
{
    /// <summary>
    /// This class is an abstract class providing services 
    /// for the Logic Behaviors that are concerned with Robot Monitoring.
    /// It provides access to robot system parameters that are stored in the GUIDs.
    /// It is declared abstract, meaning that it cannot be instantiated itself, 
    /// but rather serves as a base class for deriving derviced classes.
    /// </summary>
    public abstract class COlpUtilRobotMonitoringFuncRobot : COlpUtilRobot
    {
        /// <summary>
        /// The robot monitoring server host name attribute key name.
        /// </summary>
        private const string C_ATTR_SERVER_HOST = "OLP_ROBOT_MONITORING_SERVER_HOST";

        /// <summary>
        /// The robot monitoring server port attribute key name.
        /// </summary>
        private const string C_ATTR_SERVER_PORT = "OLP_ROBOT_MONITORING_SERVER_PORT";

        private bool m_bConnected;
        private bool m_bConnectSignalValue;
        private bool m_bMonitoringSignalValue;
        private COlpUtilTcpClient m_tcpClient;

        /// <summary>
        /// The public constructor.
        /// </summary>
        public COlpUtilRobotMonitoringFuncRobot(COlpUtilRobot robot) : base(robot) { m_tcpClient = new COlpUtilTcpClient(m_app, ServerHostName, ServerPortNumber); }


        /// <summary>
        /// Indicates whether the robot monitoring is connected.
        /// </summary>
        public bool Connected
        {
            get { return m_bConnected; }
            set { m_bConnected = value; }
        }

        /// <summary>
        /// Contains the value of the signal received by Connect function.
        /// </summary>
        public bool ConnectSignalValue
        {
            get { return m_bConnectSignalValue; }
            set { m_bConnectSignalValue = value; }
        }

        /// <summary>
        /// Contains the value of the signal received by MonitorJointsSynchMove or MonitorJointsAsynchMove function.
        /// </summary>
        public bool MonitoringSignalValue
        {
            get { return m_bMonitoringSignalValue; }
            set { m_bMonitoringSignalValue = value; }
        }

        /// <summary>
        /// Gets/Sets a string value that holds the robot monitoring server host name.
        /// (attribute key: "OLP_ROBOT_MONITORING_SERVER_HOST").
        /// </summary>
        public virtual string ServerHostName
        {
            get { return this.GetStringParameter(C_ATTR_SERVER_HOST); }
            set { this.SetStringParameter(C_ATTR_SERVER_HOST, value); }
        }

        /// <summary>
        /// Gets/Sets a integer value that holds the robot monitoring server port number.
        /// (attribute key: "OLP_ROBOT_MONITORING_SERVER_PORT").
        /// </summary>
        public virtual int ServerPortNumber
        {
            get { return this.GetIntParameter(C_ATTR_SERVER_PORT); }
            set { this.SetIntParameter(C_ATTR_SERVER_PORT, value); }
        }

        /// <summary>
        /// Contains the tcp client.
        /// </summary>
        internal COlpUtilTcpClient TcpClient
        {
            get { return m_tcpClient; }
            set { m_tcpClient = value; }
        }

    }
}
