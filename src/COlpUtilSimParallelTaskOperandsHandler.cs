/*
 * Tracks, per robot controller, which signals and global variables each parallel task uses as
 * operands, and runs a task's callback when one of its global variables changes. Handlers are
 * shared through a static registry keyed by TxRobot and counted per user: GetHandler creates or
 * reuses one, and Delete releases one use. Operands are stored per task name as name and snapshot
 * pairs, holding a signal's boolean value or the global variable object found when the operand was
 * added. IsOperandValueChanged compares an operand with that snapshot.
 * UnregisterParallelTaskCallbacks drops a task's callback, detaches its signal handlers and
 * forgets its operands.
 */
using System;
using System.Collections.Generic;
using Tecnomatix.Engineering;
using System.Collections.Specialized;


namespace TxEuOlpUtil
{
    public class COlpUtilSimParallelTaskOperandsHandler
    {
        /// <summary>
        /// Number of GetHandler callers sharing this instance. Delete removes the registry entry
        /// when it reaches 0.
        /// </summary>
        private int m_iNbUsers;

        COlpUtilRobot m_robot;
        private static Dictionary<TxRobot, COlpUtilSimParallelTaskOperandsHandler> m_dic = new Dictionary<TxRobot, COlpUtilSimParallelTaskOperandsHandler>();
        /// <summary>
        /// Maps a task name to its operands. Item1 is the operand name; Item2 is a bool for a
        /// signal, or a COlpUtilSimVariable, possibly null, for a global variable.
        /// </summary>
        private Dictionary<string, List<Tuple<string, object>>> m_parallelTaskOperands;
        /// <summary>
        /// One callback per task, invoked with the variable name and the task name.
        /// </summary>
        private Dictionary<string, OlpUtilOnParallelTaskOperandChangedDelegate> m_parallelTaskGlobalVariableCallbacks;

        public COlpUtilSimParallelTaskOperandsHandler(COlpUtilRobot robot)
        {
            m_iNbUsers = 1;
            m_robot = robot;
            
            // Depending if the controller is case-sensitive or not
            // we create the m_parallelTaskOperands and m_parallelTaskGlobalVariableCallbacks Dictionary with or without string comparer
            //     - keys of m_parallelTaskOperands should be comparer on routine name -- put ignore case in comparer
            //     - keys of m_parallelTaskGlobalVariableCallbacks should be comparer on global variable name -- put ignore case in comparer
            if (robot.IsControllerLanguageCaseSensitive)
            {
                m_parallelTaskOperands = new Dictionary<string, List<Tuple<string, object>>>();
                m_parallelTaskGlobalVariableCallbacks = new Dictionary<string, OlpUtilOnParallelTaskOperandChangedDelegate>();
            }
            else
            {
                m_parallelTaskOperands = new Dictionary<string, List<Tuple<string, object>>>(StringComparer.OrdinalIgnoreCase);
                m_parallelTaskGlobalVariableCallbacks = new Dictionary<string, OlpUtilOnParallelTaskOperandChangedDelegate>(StringComparer.OrdinalIgnoreCase);
            }
        }

        internal static COlpUtilSimParallelTaskOperandsHandler GetHandler(COlpUtilRobot robot)
        {
            TxRobot txRobot = robot.TxRobot;
            COlpUtilMultiRobotSystem parentMultiRobotSystem = robot.ParentMultiRobotSystem;
            // Robots that share their multi-robot system's controller use that system's handler.
            if (parentMultiRobotSystem != null && parentMultiRobotSystem.Controller == robot.Controller)
            {
                txRobot = parentMultiRobotSystem.TxRobot;
            }

            if (m_dic.ContainsKey(txRobot))
            {
                m_dic[txRobot].m_iNbUsers++;
            }
            else
            {
                m_dic.Add(txRobot, new COlpUtilSimParallelTaskOperandsHandler(robot));
            }

            return m_dic[txRobot];
        }


        internal void AddSignalsAsParallelTaskOperands(string taskName, StringCollection signals)
        {
            // tuples is stored only when the task has no entry yet. For an existing task, the
            // operands are merged directly into its stored list.
            List<Tuple<string, object>> tuples = new List<Tuple<string,object>>(signals.Count);

            foreach (string sigName in signals)
            {
                ITxPlcSignal sig = m_robot.GetSignalByName(sigName);
                // Records the signal's boolean value at this moment.
                Tuple<string, object> t = new Tuple<string, object>(sigName, sig.Value.BooleanValue);
                if(m_parallelTaskOperands.ContainsKey(taskName))
                {
                    // A re-added operand replaces its old tuple: if task T holds ("a", false) and
                    // the signals are ["a", "b"], T ends with ("a", current) and ("b", current).
                    // Names are compared with ==, so "A" and "a" would both be kept.
                    Tuple<string, object> tuple = m_parallelTaskOperands[taskName].Find
                        (x => x.Item1 == sigName);
                    if (tuple != null)
                    {
                        m_parallelTaskOperands[taskName].Remove(tuple);
                    }
                    m_parallelTaskOperands[taskName].Add(t);
                }
                tuples.Add(t);
            }
            if( m_parallelTaskOperands.ContainsKey(taskName) == false)
            {
                m_parallelTaskOperands.Add(taskName, tuples);
            }
        }

        internal void AddGlobalVariablesAsParallelTaskOperands(string taskName, StringCollection globVars, OlpUtilOnParallelTaskOperandChangedDelegate callback)
        {
            List<Tuple<string, object>> tuples = new List<Tuple<string,object>>(globVars.Count);

            foreach (string varName in globVars)
            {
                // Stores the variable object found now, or null if no global of that name exists
                // yet.
                COlpUtilSimVariable var = ((m_robot.App as COlpUtilMopSim).GlobalVariablesHandler.
                    GetGlobalVariable(varName));
                Tuple<string, object> t = new Tuple<string, object>(varName, var);
                if (m_parallelTaskOperands.ContainsKey(taskName))
                {
                    Tuple<string, object> tuple = m_parallelTaskOperands[taskName].Find
                        (x => x.Item1 == varName);
                    if (tuple != null)
                    {
                        m_parallelTaskOperands[taskName].Remove(tuple);
                    }
                    m_parallelTaskOperands[taskName].Add(t);
                }
                tuples.Add(t);
            }
            if (m_parallelTaskOperands.ContainsKey(taskName) == false)
            {
                m_parallelTaskOperands.Add(taskName, tuples);
            }
            // Only the first callback registered for a task is kept. Later calls add operands but
            // leave the callback unchanged.
            if(m_parallelTaskGlobalVariableCallbacks.ContainsKey(taskName) == false)
            {
                m_parallelTaskGlobalVariableCallbacks.Add(taskName, callback);
            }
        }

        /// <summary>
        /// Manages the process necessary when a change in a Global Variable is detected. 
        /// If there is a parallel task hooked to the change of the Global Variable, then the callback is invoked.
        /// </summary>
        /// <param name="varName"></param>
        internal void RunParallelTaskGlobalVariableChangedCallback(string varName)
        {
            // Runs once for each task that lists the variable. Tasks without a callback are
            // skipped.
            StringCollection tasks = GetTasksUsingOperand(varName);
            foreach (string taskName in tasks)
            {
                if (m_parallelTaskGlobalVariableCallbacks.ContainsKey(taskName))
                {
                    m_parallelTaskGlobalVariableCallbacks[taskName].Invoke(varName, taskName);
                }
            }
        }

        internal bool IsOperandValueChanged(string operandName, string taskName)
        {
            List<Tuple<string, object>> operands = GetParallelTaskOperandsByTaskName(taskName);
            // Operand names must match exactly. An operand that the task does not list reports no
            // change.
            Tuple<string, object> operand = operands.Find(x => x.Item1 == operandName);

            if (operand != null)
            {
                // Signals always count as changed; only global variables are compared by value.
                if (IsSignal(operandName))
                {
                    return true;
                }
                else
                {
                    COlpUtilSimVariable var = ((m_robot.App as COlpUtilMopSim).GlobalVariablesHandler.GetGlobalVariable(operandName));
                    // Compares, by ValueAsString, the variable now stored under the name with the
                    // one captured when the operand was added. A variable that no longer exists
                    // counts as unchanged.
                    if (var != null && var.ValueAsString != (operand.Item2 as COlpUtilSimVariable).ValueAsString)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        internal void UnregisterAllParallelTaskSignals(COlpUtilMopSim sim)
        {
            // Detaches the signals of every task but leaves the operand and callback tables
            // intact.
            foreach (KeyValuePair<string,List<Tuple<string,object>>> kvp in m_parallelTaskOperands)
            {
                foreach (Tuple<string, object> t in kvp.Value)
                {
                    if (IsSignal(t.Item1))
                    {
                        ITxPlcSignal plcSignal = sim.RobotSystem.GetSignalByName(t.Item1);
                        if (plcSignal != null)
                        {
                            // Delegates with the same target and method compare equal, so removing
                            // a new delegate detaches a matching sim.OnParallelTaskSignalChanged
                            // handler. If none is attached, nothing happens.
                            plcSignal.ValueChanged -= new TxPlcSignal_ValueChangedEventHandler(sim.OnParallelTaskSignalChanged);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when parallel task ends - 
        /// start module is removed from OperandCallback list
        /// and unregistered from signals tracking (OnOperandSignalChanged is removed)
        /// </summary>
        /// <param name="sim"></param>
        internal void UnregisterParallelTaskCallbacks(COlpUtilMopSim sim)
        {
            // The task being ended is identified only by the sim's ParallelTaskStartModule.
            string startModule = sim.ParallelTaskStartModule;
            if (m_parallelTaskGlobalVariableCallbacks.ContainsKey(startModule))
            {
                m_parallelTaskGlobalVariableCallbacks.Remove(startModule);
            }

            // Operands are read before the entry is removed below, because afterwards the lookup
            // would return an empty list.
            List<Tuple<string,object>> operands = GetParallelTaskOperandsByTaskName(startModule);
            foreach (Tuple<string,object> t in operands)
            {
                if (IsSignal(t.Item1))
                {
                    ITxPlcSignal plcSignal = sim.RobotSystem.GetSignalByName(t.Item1);
                    if (plcSignal != null)
                    {
                        plcSignal.ValueChanged -= new TxPlcSignal_ValueChangedEventHandler(sim.OnParallelTaskSignalChanged);
                    }
                }
            }
            if (m_parallelTaskOperands.ContainsKey(startModule))
            {
                m_parallelTaskOperands.Remove(startModule);
            }
        }

        internal List<Tuple<string, object>> GetParallelTaskOperandsByTaskName(string taskName)
        {
            List<Tuple<string, object>> tuples = new List<Tuple<string,object>>();
            // Scans with the dictionary's own comparer, so case handling follows the controller
            // setting. It returns the stored list itself, so changes to it alter the table; a
            // missing task gets a new empty list that is not stored.
            foreach (KeyValuePair<string,List<Tuple<string,object>>> kvp in m_parallelTaskOperands)
            {
                if (m_parallelTaskOperands.Comparer.Equals(kvp.Key, taskName))
                {
                    return kvp.Value;
                }
            }
            return tuples;
        }

        internal StringCollection GetTasksUsingOperand(string operandName)
        {
            StringCollection collection = new StringCollection();
            foreach (KeyValuePair<string, List<Tuple<string, object>>> kvp in m_parallelTaskOperands)
            {
                foreach (Tuple<string,object> t in kvp.Value)
                {
                    // Operand names are compared exactly with ==, whatever the controller's case
                    // rule. Each task appears at most once.
                    if (t.Item1 == operandName && !collection.Contains(kvp.Key))
                    {
                        collection.Add(kvp.Key);
                        break;
                    }
                }
            }
            return collection;
        }

        internal void Delete()
        {
            m_iNbUsers--;
            if (m_iNbUsers == 0)
            {
                // The break after Remove avoids enumerating Keys after they change. Matching uses
                // Equals, which this class does not override, so it is reference equality.
                foreach (TxRobot key in m_dic.Keys)
                {
                    if (m_dic[key].Equals(this))
                    {
                        m_dic.Remove(key);
                        break;
                    }
                }
            }
        }

        internal bool IsGlobalVariable(string operandName)
        {
            return ((m_robot.App as COlpUtilMopSim).GlobalVariablesHandler.GetGlobalVariable(operandName) != null);            
        }

        /// <summary>
        /// Any name that is not currently a global variable, including an unknown name, is treated
        /// as a signal.
        /// </summary>
        internal bool IsSignal(string operandName)
        {
            return !IsGlobalVariable(operandName);
        }
    }
}
