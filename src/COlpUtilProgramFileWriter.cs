/*
 * Base for writers that turn robotic operations into an OLP program file. Subclasses supply disk
 * output, reset and the step, command and via-uniqueness hooks, while this class walks the data
 * and reports problems through the download application it is built with.
 * AddOperationAndCommandsInfo passes the operation-level commands of non-slave robots to
 * AddCommandInfo. AddLocationAndCommandsInfo handles one synchronized motion step: it fills the
 * per-step location lists, optionally emits customized motion lines, then calls AddStepInfo and
 * adds the master location's commands. A set of prefix tests recognizes download-simulation markup
 * lines.
 */
using System;
using Tecnomatix.Engineering;
using TxEuEngineeringExtensions;

namespace TxEuOlpUtil
{
	public abstract class COlpUtilProgramFileWriter
	{
		protected internal const string C_STR_XML_PROGRAM_TEMPLATE_OLP_FILE_TYPE = "olp";

		protected COlpUtilDownload m_app;
		protected COlpUtilProgramTemplate m_programTemplate;
		protected COlpUtilMultiRobotSyncRoboticOperation m_multiOp;
		protected COlpUtilMultiRobotSyncMotionStep m_currStep;

		public abstract bool WriteFileToDisk(string filename);
		public abstract void Reset();

		//used only for multi-robot layouts and initiated in AddLocationAndCommandsInfo()
		protected System.Collections.Generic.List<COlpUtilLocation> m_lstCurrStepLocs = new System.Collections.Generic.List<COlpUtilLocation>();
		/// <summary>
		/// Runs parallel to m_lstCurrStepLocs, with one entry per participant location; an entry
		/// holds the location only while it is a Circ3 via kept for this step, and is null
		/// otherwise.
		/// </summary>
		protected System.Collections.Generic.List<COlpUtilLocation> m_lstCurrStepViaLocs = new System.Collections.Generic.List<COlpUtilLocation>();	//all null except for the unique circ via's
		/// <summary>
		/// Position of the master robot's location in the step's participant list; the sentinel
		/// stays until the first AddLocationAndCommandsInfo call with a non-empty step.
		/// </summary>
		protected int m_iIdxLocationMaster = -99999;

		// Constructor 
		public COlpUtilProgramFileWriter(COlpUtilDownload app)
		{
			m_app = app;
		}

		// common functions
		public bool IsOpDownSimulationStartMarkup(string sLine)
		{
			// The prefix tests are case-sensitive and look at the raw line, so leading spaces
			// defeat them; a null line throws.
			return sLine.StartsWith("{{TX_OP ");
		}
		public bool IsOpDownSimulationEndMarkup(string sLine)
		{
			return (sLine.StartsWith("{{TX_OP_END "));
		}

		public bool IsLocDownSimulationMarkup(string sLine)
		{
			return (sLine.StartsWith("{{TX_LOC "));
		}
		public bool IsGeneralDownSimulationMarkup(string sLine)
		{
			return (sLine.StartsWith("{{TX_GENERAL_"));
		}
		public bool IsDownSimulationMarkup(string sLine)
		{
			// Every other marker also starts with "{{TX_", so this returns true for every line the
			// specific tests accept.
			return sLine.StartsWith("{{TX_");
		}
		public bool IsWarningDownSimulationMarkup(string sLine)
		{
			return (sLine.StartsWith("{{TX_WARNING"));
		}

		public bool IsErrorDownSimulationMarkup(string sLine)
		{
			return (sLine.StartsWith("{{TX_ERROR"));
		}
		public bool IsNoteDownSimulationMarkup(string sLine)
		{
			return sLine.StartsWith("{{TX_NOTE");
		}

		public virtual void AddOperationAndCommandsInfo(COlpUtilMultiRobotSyncRoboticOperation multiOp)
		{
			// Stored for subclasses even when no participant robot has commands.
			m_multiOp = multiOp;
			COlpUtilRoboticOperation curr;
			foreach (tOlpUtilRobotAndRole el in multiOp.ParticipantRobotsAndRoles)
			{
				curr = multiOp.GetRobotOperation(el.Robot);
				if (curr != null)
				{
					if (curr.HasCommands)
					{
						// Operation-level commands on a slave robot are not written; a warning is
						// reported and the next participant is processed.
						if (el.Role == EnumOlpUtilRobotCooperationRole.SLAVE)
						{
							m_app.ReportWarning("DOWN_PARAMETER_ON_SLAVE", "Robot: " + el.Robot.Name + ", Operation: " + curr.Name, "Olp Command");
							continue;
						}
						foreach (COlpUtilRoboticCommand command in curr.RoboticCommands)
						{
							AddCommandInfo(command);
						}
					}
				}
			}
		}

		public virtual void AddLocationAndCommandsInfo(COlpUtilMultiRobotSyncMotionStep step)
		{
			COlpUtilLocationList lstLoc = step.ParticipantLocations;
			COlpUtilLocation curr;
			int n = lstLoc.Count;
			if (n == 0)
			{
				// An empty step leaves the lists, the master index and m_currStep from the
				// previous call untouched.
				return;
			}

			bool bCustomizedUsed = step.IsCustomized;

			COlpUtilRobot mainRob = lstLoc[0].Robot.MasterRobot;
			// The master robot's index in its multi-robot system is used directly as a position in
			// lstLoc, so the participant list is expected in robot-index order; e.g. a master
			// index of 1 means lstLoc[1] supplies the commands added at the end.
			m_iIdxLocationMaster = mainRob.ParentMultiRobotSystem.GetRobotIndex(mainRob);

			///////////////////////////////////////////////
			//init customized vars
			m_lstCurrStepLocs.Clear();
			m_lstCurrStepViaLocs.Clear();

			for (int i = 0; i < n; i++)
			{
				curr = lstLoc[i];
				m_lstCurrStepLocs.Add(curr); //always add
				// The null placeholder keeps both lists the same length, so index i addresses the
				// same location in each.
				m_lstCurrStepViaLocs.Add(null);

				// The null test always passes here because the placeholder was just added, so
				// every Circ3 location is recorded as a via.
				if (curr.RrsMotionType == TxRRSMotionType.Circ3 && m_lstCurrStepViaLocs[i] == null)
				{
					m_lstCurrStepViaLocs[i] = curr;
					if (curr.HasCommands)
					{
						m_app.ReportWarning("COMMANDS_IGNORED_ON_CIRC_VIA_LOCS");
					}
					// With the default IsViaLocationUnique every Circ3 via stops here, so it emits
					// no customized motion and skips the slave-command check.
					if (IsViaLocationUnique(m_lstCurrStepViaLocs[i]))
					{
						continue;
					}
				}

				if (bCustomizedUsed)
				{
					// Customized motion goes straight into the main body through the application,
					// once per location, instead of through AddStepInfo.
					string[] lines = m_app.CreateCustomizedMotion(curr);
					if (lines != null)
					{
						for (int iLine = 0; iLine < lines.Length; iLine++)
						{
							m_app.AddToMainBody(lines[iLine]);
						}
					}
				}

				//////////////////////////customized vars//////////////////////////////
				if (m_lstCurrStepViaLocs[i] != null)
				{
					// A via reaches this point only when the check above returned false; the entry
					// is cleared if the check now reports unique or the stored via is not this
					// location.
					if (IsViaLocationUnique(m_lstCurrStepViaLocs[i]) || (m_lstCurrStepViaLocs[i] != curr))
					{
						m_lstCurrStepViaLocs[i] = null;
					}
				}

				// Commands on non-master locations are never written; only a warning is reported.
				if (i != m_iIdxLocationMaster)
				{
					if (lstLoc[i].HasCommands)
					{
						COlpUtilLocation loc = lstLoc[i];
						m_app.ReportWarning("DOWN_PARAMETER_ON_SLAVE", "Robot: " + loc.GetRobot().Name + ", Operation: " + loc.ParentOperation.Name + ", Location: " + loc.Name, "Olp Command");
						continue;
					}
				}
			}

			//if not customized add to st/loc portion as we determine without the customized prompt
			if (!bCustomizedUsed)
			{
				// AddStepInfo reads the step from m_currStep, so the field must be set before the
				// call.
				m_currStep = step;
				AddStepInfo();
			}

			//if the main motion robot location has robot commands - add them
			COlpUtilRoboticCommand[] commands = lstLoc[m_iIdxLocationMaster].RoboticCommands;
			// The master location's commands are added in both the customized and the
			// non-customized case.
			if (commands.Length > 0)
			{
				foreach (COlpUtilRoboticCommand command in commands)
				{
					AddCommandInfo(command);
				}
			}
		}

		protected virtual void AddStepInfo()
		{

		}
		protected virtual void AddCommandInfo(COlpUtilRoboticCommand command)
		{

		}
		protected virtual bool IsViaLocationUnique(COlpUtilLocation viaLoc)
		{
			return true;
		}
	}
}
