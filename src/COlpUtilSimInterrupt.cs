/*
 * Models interrupts declared by a robot program and keeps them in a registry ordered by id. Each
 * COlpUtilSimInterrupt holds its trigger condition, the routine to call, state flags (active,
 * enabled, pending, pending-per-priority) and the names of the signals and global variables its
 * condition reads. COlpUtilSimInterruptsHandler attaches those operand lists when an interrupt is
 * declared and answers which interrupts depend on a given signal or variable. It also hands out
 * the interrupts flagged pending-per-priority, clearing the flag as it does so. When a scope ends,
 * it removes that scope's non-global interrupts and unregisters change notifications for operands
 * that no other declared interrupt still uses.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace TxEuOlpUtil
{
    /// <summary>
    /// Class that represents a user interrupt
    /// </summary>
    public class COlpUtilSimInterrupt
    {
        #region Constructors and properties

        /// <summary>
        /// Creates an interrupt that is enabled but not active, with motion not stopped; IsGlobal
        /// starts as true.
        /// </summary>
        public COlpUtilSimInterrupt(int id, string condition, string trapcall)
        {
            m_id = id;
            m_triggCondition = condition;
            m_routineCall = trapcall;

            //set default properties
            m_motionStopped = false;
            m_isActive = false;
            m_isEnabled = true;
        }

        /// <summary>
        /// Here the enabled flag follows isActive, so passing false gives an interrupt that is both
        /// inactive and disabled.
        /// </summary>
        public COlpUtilSimInterrupt(int id, bool isActive, string condition, string trapcall)
        {
            m_id = id;
            m_triggCondition = condition;
            m_routineCall = trapcall;

            //set default properties
            m_motionStopped = false;
            m_isActive = isActive;
            m_isEnabled = isActive;
        }
        /// <summary>
        /// Interrupt Id
        /// </summary>
        public int Id
        {
            get
            {
                return m_id;
            }
        }

        /// <summary>
        /// Always true here; derived classes may override it.
        /// </summary>
        public virtual bool IsValidUserId
        {
            get { return true; }
        }

        /// <summary>
        /// Is IP_X Active or Inactive value
        /// </summary>
        internal bool IsActive
        {
            get
            {
                return m_isActive;
            }
            set
            {
                m_isActive = value;
            }
        }

        /// <summary>
        /// Is IP_X enabled or disabled
        /// </summary>
        internal bool IsEnabled
        {
            get
            {
                return m_isEnabled;
            }
            set
            {
                m_isEnabled = value;
            }
        }

        /// <summary>
        /// Is IP_X Pending
        /// </summary>
        internal bool IsPending
        {
            get
            {
                return m_isPending;
            }
            set
            {
                m_isPending = value;
            }
        }

        /// <summary>
        /// GetPendingPerPrioInterrupts reads this flag and clears it, so each time the flag is set
        /// the interrupt is returned once.
        /// </summary>
        internal bool IsPendingPerPrio
        {
            get
            {
                return m_isPendingPerPrio;
            }
            set
            {
                m_isPendingPerPrio = value;
            }
        }

        /// <summary>
        /// Last time interval this interrupt became active
        /// </summary>
        internal double LastTriggeringTimeInterval
        {
            get
            {
                return m_lastSimInterval;
            }
            set
            {
                m_lastSimInterval = value;
            }
        }

        /// <summary>
        /// Is the interrupt global (means enabled or disabled for all programs execution)
        /// </summary>
        public bool IsGlobal
        {
            // Defaults to true. RemoveAllInterruptsDeclaredInScope removes only interrupts where
            // this is false.
            get { return m_isGlobal; }
            set { m_isGlobal = value; }
        }

        /// <summary>
        /// Is the motion stopped when the interrupt triggers
        /// </summary>
        public bool MotionStopped
        {
            get { return m_motionStopped; }
            set { m_motionStopped = value; }
        }

        /// <summary>
        /// Return the trigger condition
        /// </summary>
        public string TriggCondition
        {
            get { return m_triggCondition; }
        }

        /// <summary>
        /// Both operand lists start empty, so they can be enumerated before AddDeclaredInterrupt
        /// assigns the caller's collections.
        /// </summary>
        internal StringCollection TriggConditionSignals
        {
            get
            {
                return m_triggConditionSignals;
            }
            set
            {
                m_triggConditionSignals = value;
            }
        }

        internal StringCollection TriggConditionGlobalVars
        {
            get
            {
                return m_triggConditionGlobalVars;
            }
            set
            {
                m_triggConditionGlobalVars =  value;
            }
        }

        /// <summary>
        /// Routine that is performed when the interrupt triggers
        /// </summary>
        public string RoutineCall
        {
            get { return m_routineCall; }
        }

        /// <summary>
        /// Matched with == against the operation passed to RemoveAllInterruptsDeclaredInScope.
        /// </summary>
        internal COlpUtilRobotSystemRoboticOperation ScopeOp
        {
            get
            {
                return m_operationScope;
            }
            set
            {
                m_operationScope = value;
            }
        }
        #endregion

        #region Members
        int m_id;
        bool m_isActive;
        bool m_isEnabled;
        bool m_isPending;
        bool m_isPendingPerPrio;
        double m_lastSimInterval = -999999.270471; //default value;
        bool m_isGlobal = true;
        bool m_motionStopped;
        string m_triggCondition;
        StringCollection m_triggConditionSignals = new StringCollection();
        StringCollection m_triggConditionGlobalVars = new StringCollection();
        COlpUtilRobotSystemRoboticOperation m_operationScope;
        string m_routineCall;
        #endregion
    }

    /// <summary>
    /// Registry of declared interrupts keyed by id. The SortedDictionary makes every enumeration
    /// run in ascending id order, so ids declared as 5, 2, 9 are visited as 2, 5, 9.
    /// </summary>
    public class COlpUtilSimInterruptsHandler
    {
        internal COlpUtilSimInterruptsHandler()
        {
            m_declaredInterrupts = new SortedDictionary<int, COlpUtilSimInterrupt>();
        }

        /// <summary>
        /// Returns the live dictionary, so changes made by callers go straight into the registry.
        /// </summary>
        public SortedDictionary<int, COlpUtilSimInterrupt> AllDeclaredInterrupts
        {
            get 
            {
                return m_declaredInterrupts;
            }
        }

        public COlpUtilSimInterrupt GetSimInterruptById(int id)
        {
            if(m_declaredInterrupts.ContainsKey(id))
            {
                return m_declaredInterrupts[id];
            }
            return null;
        }
        /// <summary>
        /// A redeclared id replaces the earlier interrupt instead of throwing on Add. The operand
        /// collections are attached first, so lookups by signal or variable find them as soon as
        /// the interrupt is stored.
        /// </summary>
        public void AddDeclaredInterrupt(COlpUtilSimInterrupt intrpt, StringCollection signals, StringCollection globalVars, COlpUtilRobotSystemRoboticOperation scopeOp)
        {
            intrpt.TriggConditionSignals = signals;
            intrpt.TriggConditionGlobalVars = globalVars;
            intrpt.ScopeOp = scopeOp;
            if (m_declaredInterrupts.ContainsKey(intrpt.Id))
            {
                m_declaredInterrupts.Remove(intrpt.Id);
            }
            m_declaredInterrupts.Add(intrpt.Id, intrpt);
        }

        public void RemoveAllInterruptsDeclaredInScope(COlpUtilRobotSystemRoboticOperation scopeOp, COlpUtilMopSim mopSim)
        {
            // Enumerates a copy because interrupts are removed from m_declaredInterrupts inside
            // the loop.
            SortedDictionary<int, COlpUtilSimInterrupt> tempDic = new SortedDictionary<int, COlpUtilSimInterrupt>(m_declaredInterrupts);
            foreach (KeyValuePair<int, COlpUtilSimInterrupt> kvp in tempDic)
            {
                COlpUtilSimInterrupt intrpt = kvp.Value;
                // Global interrupts are kept when the scope ends, even if they were declared
                // inside it.
                if (intrpt.IsGlobal == false && intrpt.ScopeOp == scopeOp)
                {
                    foreach (string sigName in intrpt.TriggConditionSignals)
                    {
                        // A signal is unregistered only when no other declared interrupt lists it.
                        // Because removal happens one interrupt at a time, take scoped interrupts
                        // 3 and 7 that share signal S. When 3 is processed, S stays registered
                        // because 7 still uses it; when 7 is processed, 3 is already gone, so S is
                        // unregistered.
                        if (IsSignalDefinedInOtherDeclaredInterrupts(intrpt.Id, sigName) == false)
                        {
                                mopSim.CurrentSignalChangedNotificationList.UnregisterAndRemoveSignalByName(sigName);
                        }
                    }

                    foreach (string gVarName in intrpt.TriggConditionGlobalVars)
                    {
                        // Same rule for global variables: the notification is dropped only when
                        // this interrupt is the last one that uses the variable.
                        if (IsGlobalVarDefinedInOtherDeclaredInterrupts(intrpt.Id, gVarName) == false)
                        {
                            mopSim.CurrentGlobVarChangedNotificationList.UnregisterAndRemoveGlobalVarByName(gVarName);
                        }
                    }
                    m_declaredInterrupts.Remove(intrpt.Id);
                }
            }
        }

        /// <summary>
        /// Collecting also resets each IsPendingPerPrio flag, so a second call right afterwards
        /// returns an empty dictionary unless some flags are set again. The result keeps ascending
        /// id order.
        /// </summary>
        public SortedDictionary<int, COlpUtilSimInterrupt> GetPendingPerPrioInterrupts()
        {
            SortedDictionary<int, COlpUtilSimInterrupt> pendingPerPrioInterrupts = new SortedDictionary<int,COlpUtilSimInterrupt>();
            foreach (KeyValuePair<int, COlpUtilSimInterrupt> kvp in m_declaredInterrupts)
            {
                COlpUtilSimInterrupt intrpt = kvp.Value;
                if (intrpt.IsPendingPerPrio)
                {
                    intrpt.IsPendingPerPrio = false;
                    pendingPerPrioInterrupts.Add(intrpt.Id, intrpt);
                }
            }
            return pendingPerPrioInterrupts;
        }

        /// <summary>
        /// Names are compared after ToLower, so matching ignores case. An interrupt that lists the
        /// same signal twice appears twice in the result.
        /// </summary>
        public List<COlpUtilSimInterrupt> GetInterruptsLinkedToSignal(string signal)
        {
            List<COlpUtilSimInterrupt> interrupts = new List<COlpUtilSimInterrupt>();
            foreach (KeyValuePair<int, COlpUtilSimInterrupt> kvp in m_declaredInterrupts)
            {
                COlpUtilSimInterrupt intrpt = kvp.Value;
                foreach (string sigAlias in intrpt.TriggConditionSignals)
                {
                    if (sigAlias.ToLower() == signal.ToLower())
                    {
                        interrupts.Add(intrpt);
                    }
                }
            }
            return interrupts;
        }

        public List<COlpUtilSimInterrupt> GetInterruptsLinkedToGlobalVar(string globVar)
        {
            List<COlpUtilSimInterrupt> interrupts = new List<COlpUtilSimInterrupt>();
            foreach (KeyValuePair<int, COlpUtilSimInterrupt> kvp in m_declaredInterrupts)
            {
                COlpUtilSimInterrupt intrpt = kvp.Value;
                foreach (string gVarName in intrpt.TriggConditionGlobalVars)
                {
                    if (gVarName.ToLower() == globVar.ToLower())
                    {
                        interrupts.Add(intrpt);
                    }
                }
            }
            return interrupts;
        }

        /// <summary>
        /// True if any interrupt other than interruptId references the signal. The interrupt itself
        /// may be in the list and is skipped.
        /// </summary>
        private bool IsSignalDefinedInOtherDeclaredInterrupts(int interruptId, string signalName)
        {
            List<COlpUtilSimInterrupt> interrupts = GetInterruptsLinkedToSignal(signalName);
            foreach (COlpUtilSimInterrupt interrupt in interrupts)
            {
                if(interrupt.Id != interruptId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same test as for signals, using the interrupts' global-variable lists.
        /// </summary>
        private bool IsGlobalVarDefinedInOtherDeclaredInterrupts(int interruptId, string gVarName)
        {
            List<COlpUtilSimInterrupt> interrupts = GetInterruptsLinkedToGlobalVar(gVarName);
            foreach (COlpUtilSimInterrupt interrupt in interrupts)
            {
                if (interrupt.Id != interruptId)
                {
                    return true;
                }
            }
            return false;
        }

        SortedDictionary<int, COlpUtilSimInterrupt> m_declaredInterrupts;
    }
}
