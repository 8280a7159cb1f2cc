// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// <summary>
    /// A robot configuration given as the controller's configuration string.
    /// </summary>
    public class TxRRSRobotConfigurationString : TxRRSRobotConfiguration
    {
        public TxRRSRobotConfigurationString(string configuration)
        {
            Configuration = configuration;
        }

        public string Configuration { get; set; }
    }
}
