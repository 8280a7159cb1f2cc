/*
 * Keeps one table of global simulation variables per robot controller, shared through a static
 * registry so that robots on the same controller read and write the same values. GetHandler
 * creates or reuses an instance and counts its users, and Delete releases one use, dropping the
 * registry entry when the count reaches zero. AddGlobalVariable stores or replaces a variable,
 * then notifies the simulation, fires and discards the one-shot watchers added through
 * RegisterGlobalVariableToChangedNotification, and finally lets the parallel-task operand handler
 * run its callbacks. The typed getters turn a stored variable into a decimal or an expression
 * type.
 */
using System.Collections.Generic;
using Tecnomatix.Engineering;
using System;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
	/// <summary>
	/// Summary description for COlpUtilSimGlobalVariableHandler.
	/// </summary>
	public class COlpUtilSimGlobalVariableHandler
	{
		public bool DoInitGlobalVariables
		{
			get { return m_doInitGlobalVariables;}
			set { m_doInitGlobalVariables = value;}
		}

		public COlpUtilSimGlobalVariableHandler(COlpUtilRobot robot)
		{
			m_iNbUsers = 1;

			m_robot = robot;
			m_sim = m_robot.App as COlpUtilMopSim;

			// Depending if the controller is case-sensitive or not
			// we create the m_globVariables Dictionary with or without string comparer
			if(robot.IsControllerLanguageCaseSensitive)
			{
				m_globVariables = new Dictionary<string, COlpUtilSimVariable>();
			}
			else
			{
				// With OrdinalIgnoreCase, "Speed" and "SPEED" are the same key, so adding either
				// one replaces the other.
				m_globVariables = new Dictionary<string, COlpUtilSimVariable>(StringComparer.OrdinalIgnoreCase);
			}

			m_enregisteredGlobalVarCbs = new List<COlpUtilOnGlobalVariableChangedDelegateData>();
		}


		public override bool Equals(object obj)
		{
			// If parameter is null or of another type return false.
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			COlpUtilSimGlobalVariableHandler p = (COlpUtilSimGlobalVariableHandler)obj; 
			if ((p.m_iNbUsers == m_iNbUsers) && p.m_globVariables.Equals(p.m_globVariables) && p.m_enregisteredGlobalVarCbs.Equals(m_enregisteredGlobalVarCbs))
			{
				return true;
			}
			return false;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		public static COlpUtilSimGlobalVariableHandler GetHandler(COlpUtilRobot robot)
		{
			TxRobot txRobot = robot.TxRobot;
			COlpUtilMultiRobotSystem parentMultiRobotSystem = robot.ParentMultiRobotSystem;
			// A robot whose parent multi-robot system uses the same controller is keyed by that
			// system's TxRobot, so all robots on that controller share one handler.
			if (parentMultiRobotSystem != null && parentMultiRobotSystem.Controller == robot.Controller)
			{
				txRobot = parentMultiRobotSystem.TxRobot;
			}
			
			if( m_dic.ContainsKey(txRobot))
			{
				// Reusing an existing handler only raises the user count; the robot passed in is
				// not used, so m_robot and m_sim stay those of the robot that created the handler.
				m_dic[txRobot].m_iNbUsers++;
			}
			else
			{
				m_dic.Add( txRobot, new COlpUtilSimGlobalVariableHandler( robot));
			}

			return m_dic[txRobot];
		}

		//*** manage variables
		public void AddGlobalVariable(COlpUtilSimVariable var)
		{
			// Removing before adding makes the last variable added for a name win, under the
			// dictionary's case rule, instead of throwing on a duplicate key.
			if(m_globVariables.ContainsKey(var.Name))
			{
				m_globVariables.Remove(var.Name);
			}
			m_globVariables.Add(var.Name, var);

			if (m_sim != null)
			{
				m_sim.NotifyVariableValueChanged(var);
			}


            //call the callback(s) for the delegates linked to the changed var
            List<COlpUtilOnGlobalVariableChangedDelegateData> notificationList = new List<COlpUtilOnGlobalVariableChangedDelegateData>();
            // Matching watchers are copied to a separate list because each one is unregistered
            // after its callback, and removing from m_enregisteredGlobalVarCbs while enumerating
            // it would throw. Names are compared upper-cased, so matching ignores case even for a
            // case-sensitive controller. A watcher whose Var was null at registration never
            // matches.
            foreach (COlpUtilOnGlobalVariableChangedDelegateData item in m_enregisteredGlobalVarCbs)
            {
                if (item.Var != null && item.Var.Name.ToUpperInvariant() == var.Name.ToUpperInvariant())
				{
                    notificationList.Add(item);
                }
            }

            foreach (COlpUtilOnGlobalVariableChangedDelegateData onGlobalVariableChanged in notificationList)
            {
                // Each watcher fires only once because it is removed right after its callback, so
                // a caller must register again to hear the next change.
                onGlobalVariableChanged.MopSim.OnGlobalVariableChanged(var, onGlobalVariableChanged.Id);
                UnregisterNotification(onGlobalVariableChanged.Id);
            }

			// Global variable operands should trigger callback registered to parallel task start event
            if (m_sim != null && m_sim.ParallelTaskOperandsHandler != null)
            {
                m_sim.ParallelTaskOperandsHandler.RunParallelTaskGlobalVariableChangedCallback(var.Name);
            }
		}

		/// <summary>
		/// Returns null instead of throwing when the name is unknown.
		/// </summary>
		public COlpUtilSimVariable GetGlobalVariable(string varName)
		{
			if(m_globVariables.ContainsKey(varName))
			{
				return m_globVariables[varName];
			}
			return null;
		}


        #region Global variable notification methods
        //***global variable changed notification methods
        public int RegisterGlobalVariableToChangedNotification(string varName, COlpUtilMopSim mopSim)
		{
			// Var is whatever is stored under the name at this moment, or null if the variable is
			// not defined yet. The id comes from a static counter, so ids differ across all
			// handler instances.
			COlpUtilOnGlobalVariableChangedDelegateData data = new COlpUtilOnGlobalVariableChangedDelegateData(GetGlobalVariable(varName), m_idIncr++, mopSim);
			m_enregisteredGlobalVarCbs.Add(data);
			return data.Id;
		}
		public void UnregisterNotification (int id)
		{
			// Stops at the first match, so the list is not enumerated after it is modified. An
			// unknown id is ignored.
			foreach (COlpUtilOnGlobalVariableChangedDelegateData data in m_enregisteredGlobalVarCbs)
			{
				if (data.Id == id)
				{
					m_enregisteredGlobalVarCbs.Remove (data);
					break;
				}
			}
		}

        #endregion


        #region utility methods

		public void Delete()
		{
			m_iNbUsers--;
			if ( m_iNbUsers == 0)
			{
				// Removing inside the loop over Keys works only because of the immediate break.
				// The entry is found through Equals because the instance does not keep the key it
				// is stored under.
				foreach( TxRobot key in m_dic.Keys)
				{
                    if (m_dic[key].Equals(this))
					{
						m_dic.Remove( key);
						break;
					}
				}
			}
		}

        /// <summary>
        /// Filled by MarkGlobalVariableAsEnum. It uses the list's default case-sensitive string
        /// equality, whatever the controller's case rule.
        /// </summary>
        protected List<string> m_globalVariblesWithEnumRepresentation = new List<string>();

        #endregion

        #region Internal methods

        internal decimal GetGlobalVariableDecimalValue(string varName)
        {
            COlpUtilSimVariable var = GetGlobalVariable(varName);
            // Missing, empty-valued, string and alias variables all read as 0, as does any other
            // variable type that none of the checks below match.
            if (var == null || String.IsNullOrEmpty(var.ValueAsString) || var is COlpUtilSimStringVariable || var is COlpUtilSimAliasVariable)
            {
                return 0;
            }
            else 
            {
                if (var is COlpUtilSimDecimalVariable)
                {
                    return (var as COlpUtilSimDecimalVariable).Value;
                }
                else if (var is COlpUtilSimIntVariable)
                {
                    return ((var as COlpUtilSimIntVariable).Value);
                }
                else if (var is COlpUtilSimBoolVariable)
                {
                    return (COlpUtilMisc.BoolToDecimal((var as COlpUtilSimBoolVariable).Value));
                }
            }
            return 0;
        }

        internal EnumOlpUtilExpressionType GetGlobalVariableType(string varName)
        {
            COlpUtilSimVariable var = GetGlobalVariable(varName);
            // A null lookup result fails every is test and ends as INVALID.
            if(var is COlpUtilSimDecimalVariable || var is COlpUtilSimIntVariable)
            {
                return EnumOlpUtilExpressionType.NUMERIC;
            }
            if(var is COlpUtilSimBoolVariable)
            {
                return EnumOlpUtilExpressionType.BOOL;
            }
            if(var is COlpUtilSimStringVariable || var is COlpUtilSimAliasVariable)
            {
                return EnumOlpUtilExpressionType.STRING;
            }
            return EnumOlpUtilExpressionType.INVALID;
            
        }

        internal void MarkGlobalVariableAsEnum(string varName)
        {
            // Does not check that the variable exists. IsGlobalVariableMarkedAsEnum checks that
            // when it is queried, so a name can be marked before its variable is added.
            if (!m_globalVariblesWithEnumRepresentation.Contains(varName))
            {
                m_globalVariblesWithEnumRepresentation.Add(varName);
            }
        }

        internal bool IsGlobalVariableMarkedAsEnum(string varName)
        {
            if (GetGlobalVariable(varName) != null && m_globalVariblesWithEnumRepresentation.Contains(varName))
            {
                return true;
            }
            return false;
        }

        #endregion

        #region all members
        /// <summary>
        /// Number of GetHandler callers sharing this instance. It starts at 1 for the creator.
        /// </summary>
        private int m_iNbUsers;

		//singleton
		static private Dictionary<TxRobot, COlpUtilSimGlobalVariableHandler> m_dic = new Dictionary<TxRobot, COlpUtilSimGlobalVariableHandler>();
		/// <summary>
		/// the current robot
		/// </summary>
		COlpUtilRobot m_robot;
		/// <summary>
		/// the simulation
		/// </summary>
		COlpUtilMopSim m_sim;
		/// <summary>
		/// all global variables of the robot
		/// </summary>
		Dictionary<string,COlpUtilSimVariable> m_globVariables;
		/// <summary>
		/// Counter for the variable changed notification delegates
		/// </summary>
		static private int m_idIncr = 0;
		/// <summary>
		/// List of variable changed notification delegates
		/// </summary>
		List<COlpUtilOnGlobalVariableChangedDelegateData> m_enregisteredGlobalVarCbs;
		private bool m_doInitGlobalVariables = true;

		#endregion
	}
}
