// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering.Olp
{
    /// <summary>The customized data (controller data definitions) of a robot's controller; none in the stand-in.</summary>
    public class TxOlpDataServices
    {
        private readonly TxRobot m_robot;

        public TxOlpDataServices(TxRobot robot)
        {
            if (robot == null)
            {
                throw new ArgumentNullException("robot");
            }
            m_robot = robot;
        }

        /// <summary>Reads a customized data definition from the lines; false when no definition matches.</summary>
        public bool Upload(string[] definition, out TxOlpUploadCustomizedDataDef dataDef)
        {
            dataDef = null;
            return false;
        }
    }
}
