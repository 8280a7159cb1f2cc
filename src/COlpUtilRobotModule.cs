using System;
using System.Collections;
using System.Collections.Specialized;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;
using Tecnomatix.Engineering.Olp;

using EngineeringInternalExtension.OLP;

namespace TxEuOlpUtil
{
    public abstract class COlpUtilRobotModule
    {
        //
        // Abstract members
        //

        // This function is called by Analyze() function
        // It extract the procedure definitions from the buffer
        protected abstract bool ExtractProcedures(StringCollection buffer);

        //
        // Protected Members
        //
        TxOlpParallelTasksUtilities m_olpParallelTasksUtilities = new TxOlpParallelTasksUtilities();

        protected COlpUtilApplicationLayer m_app;

        protected string m_name;

        protected TxOlpMacroUtilities m_olpMacroUtilities = new TxOlpMacroUtilities();

        protected ArrayList m_procs;

        bool m_bIsParallelTask;

        public COlpUtilRobotModule(COlpUtilApplicationLayer app, string name, bool bIsParallelTask = false)
        {
            m_app = app;
            m_name = name;
            m_bIsParallelTask = bIsParallelTask;
            m_procs = new ArrayList();
        }

        public string Name
        {
            get {
                return m_name;
            }
        }

        public int ProceduresCount
        {
            get 
            { 
                return m_procs.Count; 
            }
        }

        public ArrayList Procedures
        {
            get 
            { 
                return m_procs; 
            }
        }

        public bool IsParallelTask
        {
            get 
            { 
                return m_bIsParallelTask; 
            }
        }

        public COlpUtilRobotModuleProcedure GetProcedureByName(string procName)
        {
            procName = procName.ToLower();
            foreach (COlpUtilRobotModuleProcedure proc in m_procs)
            {
                if (proc.Name.ToLower() == procName)
                {
                    return proc;
                }
            }
            return null;
        }

        //
        // Protected functions
        //

        // This function reads the script file of the module
        // and extracts the procedures defined in it
        protected bool Analyze()
        {
            string fileName = GetRobotModuleFileName();
            if (fileName == null)
            {
                return false;
            }

            COlpUtilFileReader reader = new COlpUtilFileReader(m_app);
            if (!reader.OpenFile(fileName))
            {
                m_app.ReportError("CANNOT_OPEN_FILE_FOR_READING", fileName);
                return false;
            }

            System.Collections.Specialized.StringCollection buffer = reader.AllCleanLines;
            reader.Close();

            return ExtractProcedures(buffer);
        }

        string GetRobotModuleFileName()
        {
            string fileName = null;
            if (IsParallelTask)
            {
                try
                {
                    fileName = m_olpParallelTasksUtilities.GetRobotParallelTaskFileName((ITxRobot)m_app.RobotSystem.Robot.TxRobot, m_name);
                }
                catch
                {
                    m_app.ReportError("PARALLEL_TASK_MODULE_FILE_NOT_FOUND", m_name);
                }
            }
            else
            {
                try
                {
                    fileName = m_olpMacroUtilities.GetRobotModuleFileName((ITxRobot)m_app.RobotSystem.Robot.TxRobot, m_name);
                }
                catch
                {
                    m_app.ReportError("ROBOT_MODULE_FILE_NOT_FOUND", m_name);
                }
            }

            return fileName;
        }

        internal COlpUtilRobotModuleProcedure FirstProcedureWithoutParameter
        {
            get 
            {
                int count = ProceduresCount;
                COlpUtilRobotModuleProcedure proc = null;
                for (int i=0; i<count; i++)
                {
                    proc = m_procs[i] as COlpUtilRobotModuleProcedure;
                    if (proc != null && proc.ArgumentCount == 0)
                    {
                        return proc;
                    }
                }
                return null;
            }
        }
    }
}
