/*
 * Gives robot module handlers shared lookups over a list of loaded robot modules. It asks the OLP
 * utilities for the names of the modules and parallel tasks loaded on a robot, turning any failure
 * into null. It also searches the module list for procedures and for parallel-task modules by
 * name. The list starts empty and this class only reads it, so lookups return null until modules
 * are added; every lookup walks the list in insertion order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using EngineeringInternalExtension.OLP;

namespace TxEuOlpUtil
{
    public abstract class COlpUtilRobotModulesHandler
    {
        protected COlpUtilApplicationLayer m_app;
        /// <summary>
        /// Holds COlpUtilRobotModule objects; every foreach below casts each entry to that type.
        /// </summary>
        protected ArrayList m_modules;
        // Using non OLP_UTIL 10 supported API
        private TxOlpParallelTasksUtilities m_olpParallelTasksUtilities = new TxOlpParallelTasksUtilities();

        protected TxOlpMacroUtilities m_olpMacroUtilities = new TxOlpMacroUtilities();

        public COlpUtilRobotModulesHandler(COlpUtilApplicationLayer app)
        {
            m_app = app;
            m_modules = new ArrayList();
        }

        #region internal helper methods
        /// <summary>
        /// Any exception from the macro utilities yields null, so callers must read null as "no
        /// module list available" rather than as an error.
        /// </summary>
        protected internal string[] GetLoadedRobotModuleNames(COlpUtilRobot robot)
        {
            try
            {
                return m_olpMacroUtilities.GetRobotModules(robot.TxRobot);
            }
            catch
            {
                //in case robot modules are not supported
                return null;
            }
        }

        protected internal string[] GetLoadedParallelTaskModuleNames(COlpUtilRobot robot)
        {
            try
            {
                // A null array, an empty array and an exception all give null, so a non-null
                // result always holds at least one name.
                string[] pt = m_olpParallelTasksUtilities.GetRobotParallelTasks(robot.TxRobot);
                if (pt == null || pt.Length == 0)
                {
                    return null;  //in case parallel tasks are not supported or none exists
                }
                return m_olpParallelTasksUtilities.GetRobotParallelTasks(robot.TxRobot);
            }
            catch
            {
                return null;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// A procedure found in oCurrentModule wins over same-named ones elsewhere; otherwise the
        /// first module in m_modules that has the name wins, and null means it was found nowhere.
        /// </summary>
        public COlpUtilRobotModuleProcedure GetProcedureByName(string procName, COlpUtilRobotModule oCurrentModule)
        {
            // First search the procedure in the current module (first priority).
            if (oCurrentModule != null)
            {
                COlpUtilRobotModuleProcedure oProc = oCurrentModule.GetProcedureByName(procName);
                if (oProc != null)
                {
                    return oProc;
                }
            }

            // Then search the procedure in all the modules.
            foreach (COlpUtilRobotModule module in m_modules)
            {
                COlpUtilRobotModuleProcedure oProc = module.GetProcedureByName(procName);
                if (oProc != null)
                {
                    return oProc;
                }
            }
            return null;
        }
        internal COlpUtilRobotModule GetParallelTaskModuleByName(string moduleName)
        {
            // Both sides are lowered, so the match ignores case: "TASK1" finds a module named
            // "Task1". A null moduleName throws here.
            moduleName = moduleName.ToLower();
            foreach (COlpUtilRobotModule module in m_modules)
            {
                // Modules that are not parallel tasks are skipped even when their name matches.
                if (module.IsParallelTask && module.Name.ToLower() == moduleName)
                {
                    return module;
                }
            }
            return null;
        }
        #endregion

        internal List<COlpUtilRobotModule> GetRobotModules()
        {
            // Returns a new list, so callers can add or remove entries without changing m_modules;
            // the module objects themselves are shared.
            List<COlpUtilRobotModule> results = new List<COlpUtilRobotModule>();

            if (m_modules != null)
            {
                foreach (COlpUtilRobotModule module in m_modules)
                {
                    results.Add(module);
                }
            }

            return results;
        }
    }
}
