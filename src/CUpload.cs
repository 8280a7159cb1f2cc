using DnCommandLicenser;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.Ui.Main;

namespace TxEuOlpUtil
{
	public abstract class COlpUtilUpload : COlpUtilApplicationLayer
	{
		////////////////////
		// Public Members //
		////////////////////

		protected StringCollection m_errorsWarningsAndNotes = new StringCollection();

		protected ArrayList m_auxiliaryProceduresToUpload = new ArrayList();

		/// <summary>
		/// The filter that determine what files to see in the open file dialog box.
		/// </summary>
		public abstract string FilesFilter
		{
			get;
		}

		protected abstract string LicenseKey
		{
			get;
		}

		protected abstract bool UploadProgram();

		public bool AreReportsPending
		{ 
			get
			{
				bool bAreReportsPending = (m_errorsWarningsAndNotes.Count > 0);
				if (m_bIsVrcUpload)
				{
					bAreReportsPending = (m_bVrcFilesUploadEnd && (m_errorsWarningsAndNotes.Count > 0));
				}
				return bAreReportsPending;
			}
		}
		
		public string CurrentUploadedFile
		{
			get
			{
				return m_sCurrentUploadedFile;
			}
			set
			{
				m_sCurrentUploadedFile = value;
			}
		}

		public COlpUtilRoboticOperation CurrentUploadedOperation
		{
			get
			{
				return m_currentUploadedOperation;
			}
			set
			{
				m_currentUploadedOperation = value;
				if ((value == null) || !value.IsSeam)
					m_currentUploadedNonSeamOperation = value;
			}
		}

		public COlpUtilLocation CurrentUploadedLocation
		{
			get
			{
				return m_currentUploadedLocation;
			}

			set
			{
				m_currentUploadedLocation = value;
			}
		}

		public COlpUtilCompoundOperation RootUploadCompoundOperation
		{
			get
			{
				return m_rootUploadCompoundOperation;
			}
		}

		public string MainUploadFolder
		{
			get
			{
				return Path.GetDirectoryName(MainProgramFileName);
			}
		}

		public bool IsVrcUpload
		{
			get
			{
				return m_bIsVrcUpload;
			}
		}

		#region IUiOlpUtilReportHandler Members

		public override void ReportError(string messageFormat, params object[] args)
		{
			string sMessage = BuildMessage(messageFormat, args);

			if (CurrentFileForReport != null)
			{
				if (CurrentUploadedOperation != null)
				{
					if (CurrentUploadedLocation != null)
						sMessage = BuildMessage("UP_ERROR_AT_LOCATION", CurrentFileForReport, CurrentUploadedOperation.Name, CurrentUploadedLocation.Name, sMessage);
					else
						sMessage = BuildMessage("UP_ERROR_AT_OPERATION", CurrentFileForReport, CurrentUploadedOperation.Name, sMessage);
				}
				else
					sMessage = BuildMessage("UP_ERROR_AT_FILE", CurrentFileForReport, sMessage);
			}
			else
				sMessage = this.GetString("ERROR") + sMessage;

			m_errorsWarningsAndNotes.Add(sMessage);
		}

		public override void ReportInternalError(string messageFormat, params object[] args)
		{
			string sMessage = string.Format(messageFormat, args);

			if (CurrentFileForReport != null)
			{
				if (CurrentUploadedOperation != null)
				{
					if (CurrentUploadedLocation != null)
						sMessage = BuildMessage("UP_INTERNAL_ERROR_AT_LOCATION", CurrentFileForReport, CurrentUploadedOperation.Name, CurrentUploadedLocation.Name, sMessage);
					else
						sMessage = BuildMessage("UP_INTERNAL_ERROR_AT_OPERATION", CurrentFileForReport, CurrentUploadedOperation.Name, sMessage);
				}
				else
					sMessage = BuildMessage("UP_INTERNAL_ERROR_AT_FILE", CurrentFileForReport, sMessage);
			}
			else
				sMessage = this.GetString("INTERNAL_ERROR") + sMessage;

			m_errorsWarningsAndNotes.Add(sMessage);
		}

		/// Display a warning. Accumulate warnings of a file upload, which will 
		/// be displayed at the end of the upload.
		/// The warning will have the name of the current file upload and the 
		/// operation and location that it is passed on.
		/// @param messageFormat A message format string passed to string.Format. 
		/// May actually be a key to a message in a resource file.
		/// @param args Arguments for messageFormat that will replace {0}, {1}, 
		/// etc. in messageFormat.
		public override void ReportWarning(string messageFormat, params object[] args)
		{
			string sMessage = BuildMessage(messageFormat, args);

			if (CurrentFileForReport != null)
			{
				if (CurrentUploadedOperation != null)
				{
					if (CurrentUploadedLocation != null)
						sMessage = BuildMessage("UP_WARNING_AT_LOCATION", CurrentFileForReport, CurrentUploadedOperation.Name, CurrentUploadedLocation.Name, sMessage);
					else
						sMessage = BuildMessage("UP_WARNING_AT_OPERATION", CurrentFileForReport, CurrentUploadedOperation.Name, sMessage);
				}
				else
				{
					sMessage = BuildMessage("UP_WARNING_AT_FILE", CurrentFileForReport, sMessage);
				}
			}
			else
				sMessage = this.GetString("WARNING") + sMessage;

			m_errorsWarningsAndNotes.Add(sMessage);
		}

		/// <summary>
		/// Display a note. Accumulate notes of a file upload, which will 
		/// be displayed at the end of the upload.
		/// The note will have the name of the current file upload and the 
		/// operation and location that it is passed on.
		/// </summary>
		/// <param name="messageFormat">A message format string passed to string.Format. 
		/// May actually be a key to a message in a resource file.</param>
		/// <param name="args">Arguments for messageFormat that will replace {0}, {1}, 
		/// etc. in messageFormat.</param>
		public override void ReportNote(string messageFormat, params object[] args)
		{
			string sMessage = BuildMessage(messageFormat, args);

			if (CurrentFileForReport != null)
			{
				if (CurrentUploadedOperation != null)
				{
					if (CurrentUploadedLocation != null)
						sMessage = BuildMessage("UP_NOTE_AT_LOCATION", CurrentFileForReport, CurrentUploadedOperation.Name, CurrentUploadedLocation.Name, sMessage);
					else
						sMessage = BuildMessage("UP_NOTE_AT_OPERATION", CurrentFileForReport, CurrentUploadedOperation.Name, sMessage);
				}
				else
					sMessage = BuildMessage("UP_NOTE_AT_FILE", CurrentFileForReport, sMessage);
			}
			else
				sMessage = this.GetString("NOTE") + sMessage;

			m_errorsWarningsAndNotes.Add(sMessage);
		}

		public override void ReportDebugNote(string messageFormat, params object[] args)
		{
			if (!m_reportDebug)
				return;

			string sMessage = "[DBG] " + string.Format(messageFormat, args);

			if (CurrentFileForReport != null)
			{
				if (CurrentUploadedOperation != null)
				{
					if (CurrentUploadedLocation != null)
						sMessage = BuildMessage("UP_NOTE_AT_LOCATION", CurrentFileForReport, CurrentUploadedOperation.Name, CurrentUploadedLocation.Name, sMessage);
					else
						sMessage = BuildMessage("UP_NOTE_AT_OPERATION", CurrentFileForReport, CurrentUploadedOperation.Name, sMessage);
				}
				else
					sMessage = BuildMessage("UP_NOTE_AT_FILE", CurrentFileForReport, sMessage);
			}
			else
				sMessage = this.GetString("NOTE") + sMessage;

			m_errorsWarningsAndNotes.Add(sMessage);
		}

		public override void DisplayMessage(string messageFormat, params object[] args)
		{
			TxApplication.StatusBarMessage = BuildMessage(messageFormat, args);
		}

		public override void ClearMessage()
		{
			TxApplication.StatusBarMessage = "";
		}

		public override void SetBusyCursor()
		{
			Cursor.Current = Cursors.WaitCursor;
		}

		public override Cursor RestoreCursor()
		{
			return Cursor.Current;
		}

		public override EnumOlpUtilSimulationEngine SimulationEngine
		{
			get { return m_simulationEngine; }
		}

		#endregion

		#region public methods

		public COlpUtilUpload(EnumOlpUtilSimulationEngine simulationEngine)
		{
			m_simulationEngine = simulationEngine;
			m_jumpToLocEngine = new COlpUtilJumpToLocEngine(this, false);
		}

		/// <summary>
		/// Upload a robot's program from file into Tecnomatix.
		/// Uses controller-specific strategies of parsing programs and uploading operations and locations.
		/// </summary>
		/// <param name="file">The file to upload. Must contain one of the controller-specific filename extensions.</param>
		/// <param name="scope">The scope in which to create the root upload compound operation.</param>
		/// <returns>false if there was an error.</returns>
		public virtual bool Upload(string file, ITxOperationCreation scope = null)
		{
			if ((m_robotSystem is COlpUtilMultiRobotSystem) && !IsMultiRobotSystemSupported)
			{
				ReportError("UP_MULTI_ROBOT_OPERATION_NOT_SUPPORTED");
				ShowReports();
				return false;
			}

			m_sMainProgramFile = file;
            CurrentUploadedFile = file;
			m_robotSystem.UploadFolder = Path.GetDirectoryName(m_sMainProgramFile);

			string sRootUploadCompoundOperationName = Path.GetFileNameWithoutExtension(MainProgramFileName);

			// Perform pre upload actions, if any
			PerformPreUploadActions(ref file);

			// Run customizable External pre upload script
			string sPreUploadScriptName = COlpUtilMisc.CheckForExternalScript(this, "{0}PreUpload");
			string sTempFolder = COlpUtilMisc.CreateUniqueTempDir();
			if (sPreUploadScriptName != null)
			{
				int exitCode = RunPreUploadScript(sPreUploadScriptName, file, sTempFolder);
				if (exitCode != 0)
				{
					ReportErrorInMessageBox("UP_PRE_UPLOAD_SCRIPT_FAILED", sPreUploadScriptName, exitCode);
					return false;
				}
			}

			m_bNotifyAllApplicationsToReloadDataDefinitionsRequired = false;

			if (m_rootUploadCompoundOperation == null)
			{
				if (!CreateRootUploadCompoundOperation(scope))
				{
					ReportErrorInMessageBox("CANNOT_CREATE_ROOT_UPLOAD_COMPOUND_OPERATION");
					ShowReports();
					return false;
				}
			}
			
			m_reportDebug = m_robotSystem.UploadTraceMode;
			if (!m_bIsVrcUpload)
				ResetReports();
			
			SetBusyCursor();
			if (!UploadProgram())
			{
				ReportError("UPLOAD_FAILED",CurrentFileForReport);
				ShowReports();
				return false;
			}

			for (int i = 0; i < m_auxiliaryProgramFilesToUpload.Count; ++i)
			{
				CAuxiliaryProgramFile auxPrgFile = m_auxiliaryProgramFilesToUpload[i] as CAuxiliaryProgramFile;

				DisplayMessage("UP_UPLOADING_ADDITIONAL_FILES", i + 1, m_auxiliaryProgramFilesToUpload.Count);
				if (!auxPrgFile.IsAlreadyUploaded)
				{
					file = auxPrgFile.FileName;

					// Perform pre upload actions, if any
					PerformPreUploadActions(ref file);

					// Run customizable External pre upload script
					if (sPreUploadScriptName != null)
					{
						int exitCode = RunPreUploadScript(sPreUploadScriptName, file, sTempFolder);
						if (exitCode != 0)
						{
							ReportErrorInMessageBox("UP_PRE_UPLOAD_SCRIPT_FAILED", sPreUploadScriptName, exitCode);
						}
					}

					m_sMainProgramFile = file;
					CurrentUploadedFile = file;
					if (!UploadProgram())
					{
						ReportError("UPLOAD_FAILED",CurrentFileForReport);
						ShowReports();
						return false;
					}
					auxPrgFile.IsAlreadyUploaded = true;
				}
			}

			// Perform post upload actions, if any
			if (!PerformPostUploadActions())
			{
				ReportError("POSTUPLOAD_FAILED",CurrentFileForReport);
				ShowReports();
				return false;
			}

			SetCustomizedOlpCommandDialogNames();

			UpdateUploadedOperations();

			if (NeedRoboticProgramCreation && GenerateRoboticProgramForUpload(sRootUploadCompoundOperationName) == null)
			{
				ReportError("FAILED_TO_CREATE_ROBOTIC_PROGRAM", sRootUploadCompoundOperationName);
				ShowReports();
				return false;
			}

			if (m_bNotifyAllApplicationsToReloadDataDefinitionsRequired)
				RobotSystem.NotifyAllApplicationsToReloadDataDefinitions();

			RestoreCursor();

			RobotSystem.CopyDirectory(sTempFolder, RobotSystem.UploadFolder);
			RobotSystem.DeleteDirectory(sTempFolder,true);
			
			if (AreReportsPending)
				ShowReports();

			return true;
		}

		protected virtual bool ExportFromVrc(IOlpUtilVrcTecnomatixServiceHandler vrcClient, TxVRCProgram prog, string sTmpProgramDir, out string sMainProgramFile)
		{
			sMainProgramFile = null;
			return false;
		}

		protected virtual bool ReadProgramData(string sMainProgramFile)
		{
			return true;
		}

		protected virtual List<tOlpUtilProcedureNameAndBody> ExtractProcedures(string sProgramBuffer)
		{
			return null;
		}

		protected virtual bool UploadProcedure(tOlpUtilProcedureNameAndBody proc, out COlpUtilRobotSystemRoboticOperation newOp)
		{
			newOp = null;
			return false;
		}

		internal bool UploadCustomizedOlpCommand(ITxOperation op, TxOlpUploadCustomizedOlpCommandData commandData, TxOlpUploadCustomizedDataDef[] allDataDef, ref string sErrorMsg)
		{
			if (!Init(COlpUtilMisc.GetTxRobotFromSimulationRoot(op)))
				return false;

			this.ResetReports();

			IOlpUtilMotionParametrizableObjectWithCommands locOrOp = COlpUtilMisc.WrapObject(op, this) as IOlpUtilMotionParametrizableObjectWithCommands;
			if (locOrOp == null)
				return false;

			bool result = (CreateAndAppendCustomizedOlpCommand(locOrOp, commandData, allDataDef) != null);

			if (AreReportsPending)
				sErrorMsg = COlpUtilMisc.JoinStringCollection('\n', m_errorsWarningsAndNotes);

			return result;
		}

		internal bool UploadCustomizedMotionCommand(ITxOperation op, TxOlpUploadCustomizedMotionCommandData commandData, TxOlpUploadCustomizedDataDef[] allDataDef, ref string sErrorMsg)
		{
			if (!Init(COlpUtilMisc.GetTxRobotFromSimulationRoot(op)))
				return false;

			COlpUtilRoboticOperation robOp = COlpUtilMisc.WrapObject(op, this) as COlpUtilRoboticOperation;
			if (robOp == null)
				return false;
			
			this.ResetReports();

			AddMissingDynamicParametersForUploadDebugger(commandData);

			COlpUtilLocation mainLoc;
			ArrayList additionalPreviousLocs, additionalNextLocs;
			bool result = CreateAndAppendCustomizedLocation(robOp, commandData, out mainLoc, out additionalPreviousLocs, out additionalNextLocs, allDataDef);

            foreach (TxOlpDynamicParameter parm in commandData.DynamicParameters)
            {
                try
                {
                    mainLoc.SetDynamicParameter(parm.Name, parm.Value, TxOlpCommandLayerRepresentation.Custom);
                }
                catch
                {
                    // do nothing for errors regarding setting dp generated by the pre post processor, for example "InterpolatorDistance".
                }
            }

			if (AreReportsPending)
				sErrorMsg = COlpUtilMisc.JoinStringCollection('\n', m_errorsWarningsAndNotes);

			return result;
		}

		public virtual void ReportErrorInMessageBox(string messageFormat, params object[] args)
		{
			TxMessageBox.Show(string.Format(this.GetString(messageFormat), args), this.GetString("ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public bool IsAuxiliaryProgramFile(string sProgramFileName)
		{
			foreach (CAuxiliaryProgramFile auxFile in m_auxiliaryProgramFilesToUpload)
			{
				if (string.Compare(Path.GetFileNameWithoutExtension(sProgramFileName), Path.GetFileNameWithoutExtension(auxFile.FileName)) == 0)
					return true;
			}
			return false;
		}

		public bool AddAuxiliaryProgramFileToUpload(string sProgramFileName)
		{
			if (sProgramFileName == "")
				return false;
			if (m_auxiliaryProgramFilesToUpload.Count > 0)
			{
				foreach (CAuxiliaryProgramFile auxFile in m_auxiliaryProgramFilesToUpload)
				{
					if (RobotSystem.IsControllerLanguageCaseSensitive)
					{
						if (auxFile.FileName == sProgramFileName)
							return false;
					}
					else
					{
						if (auxFile.FileName.ToLower() == sProgramFileName.ToLower())
							return false;
					}
				}
			}
			m_auxiliaryProgramFilesToUpload.Add(new CAuxiliaryProgramFile(sProgramFileName));
			return true;
		}

		public bool AddAuxiliaryProcedureToUpload(string sProcName, string sProcBody)
		{
			if (sProcName == "" || sProcBody == "")
				return false;
			if (m_auxiliaryProceduresToUpload.Count > 0)
			{
				foreach (tOlpUtilProcedureNameAndBody proc in m_auxiliaryProceduresToUpload)
				{
					if (proc.Name == sProcName || proc.Body == sProcBody)
						return false;
				}
			}
			m_auxiliaryProceduresToUpload.Add(new tOlpUtilProcedureNameAndBody(sProcName, sProcBody, EnumOlpUtilReturnType.VOID, null)); // default values for return type and signature
			return true;
		}

		public void ReplaceAuxiliaryProcedureContent(int auxProcIndex, string sNewProcName, string sNewProcBody)
		{
			if (m_auxiliaryProceduresToUpload.Count < auxProcIndex)
				return;
			tOlpUtilProcedureNameAndBody aux = (tOlpUtilProcedureNameAndBody)m_auxiliaryProceduresToUpload[auxProcIndex];
			aux.Name = sNewProcName;
			aux.Body = sNewProcBody;
			m_auxiliaryProceduresToUpload[auxProcIndex] = aux;
		}

		public void GetCustomizedLocType(string sProBody, ref bool bHasVia, ref bool bHasWeld, ref bool bHasSeam, ref bool bHasPickAndPlace)
		{
			int numOfLines;
			GetCustomizedLocType(new COlpUtilStringReader(sProBody), ref bHasVia, ref bHasWeld, ref bHasSeam, ref bHasPickAndPlace, out numOfLines);
		}

		public void GetCustomizedLocType(COlpUtilStringReader re, ref bool bHasVia, ref bool bHasWeld, ref bool bHasSeam, ref bool bHasPickAndPlace, out int iNbOfMotionLines)
		{
			string block;

			EnumOlpUtilProcess mfgProcess = EnumOlpUtilProcess.UNDEFINED;
			EnumOlpUtilPositionInSeam positionInSeam = EnumOlpUtilPositionInSeam.UNDEFINED;

			iNbOfMotionLines = 0;

			while ((block = re.NextCleanBlock) != null)
			{
				block = block.Trim();

				// Try to see if it is an SEAM operation
				if (IsCustomizedSeamOlpCommand(ref block, re, out mfgProcess, out positionInSeam))
				{
					++iNbOfMotionLines;
					bHasSeam = true;
					continue;
				}

				// Try to see if it is a Motion Line
				TxOlpUploadCustomizedMotionCommandData commandMotionData;

				// Multiple motion
				if (UploadCustomizedMotionCommand(ref block, re, out commandMotionData))
				{
					if (commandMotionData.LocationType != TxOlpLocationType.ExtendedParameters)
						++iNbOfMotionLines;

					if (COlpUtilMisc.IsPickLocType(commandMotionData.LocationType) || COlpUtilMisc.IsPlaceLocType(commandMotionData.LocationType))
					{
						bHasPickAndPlace = true;
					}
					else
					{
						switch (COlpUtilMisc.GetLocationType(commandMotionData))
						{
							case EnumOlpUtilLocType.VIA:
								bHasVia = true;
								break;
							case EnumOlpUtilLocType.WELD:
								bHasWeld = true;
								break;
							case EnumOlpUtilLocType.SEAM_START:
							case EnumOlpUtilLocType.SEAM_MIDDLE:
							case EnumOlpUtilLocType.SEAM_END:
							case EnumOlpUtilLocType.SEAM_SINGLE:
								bHasSeam = true;
								break;
							default:
								break;
						}
					}
				}
			}
			ResetCustomXmlPerformanceDictionaries();
		}

		public void ResetCustomXmlPerformanceDictionaries()
		{
			m_dicCustomizedMotionCommand.Clear();
			m_dicPartialCustomizedMotionCommand.Clear();
			m_dicFullOrPartialCustomizedMotionCommand.Clear();

			m_dicCustomizedOlpCommand.Clear();
			m_dicPartialCustomizedOlpCommand.Clear();
			m_dicFullOrPartialCustomizedOlpCommand.Clear();
		}

		public bool UploadCustomizedOlpCommand(ref string sBuffer, COlpUtilStringReader re, out TxOlpUploadCustomizedOlpCommandData commandData)
		{
			if (COlpUtilConst.C_REGEX_EMPTY_LINE.IsMatch(sBuffer))
			{
				commandData = null;
				return false;
			}
			commandData = null;
			if (m_bUploadCustomizedOlpCommandsDisabled)
			{
				commandData = null;
				return false;
			}
			int posInFile = re.Pos;
			string sOriginalBuffer = sBuffer;

			int partialPosInFile = -99999;
			string sPartialBuffer = null;
			TxOlpUploadCustomizedOlpCommandData partialCommandData = null;

			TxUploadResult uploadResult = TxUploadResult.PartialSuccessTryNextLine;
			while (uploadResult == TxUploadResult.PartialSuccessTryNextLine)
			{
				string[] cleanLines = COlpUtilMisc.StringBufferToCleanLines(sBuffer);
				string sUpKey = string.Join("\n", cleanLines);

				// Performance: the result for this text is already known
				if (m_dicCustomizedOlpCommand.ContainsKey(sUpKey))
				{
					commandData = m_dicCustomizedOlpCommand[sUpKey] as TxOlpUploadCustomizedOlpCommandData;
					if (commandData != null)
					{
						uploadResult = TxUploadResult.Success;
					}
					else
					{
						uploadResult = TxUploadResult.TryNextLine;
					}
					// we don't need the next line. it cannot be a part of the commands.
					break;
				}
				else if (m_dicCustomizedMotionCommand.ContainsKey(sUpKey) && m_dicCustomizedMotionCommand[sUpKey] != null)
				{
					// the text is known as a motion command, there is no point in continueing as OLP commands are not motion commands.
					commandData = null;
					uploadResult = TxUploadResult.TryNextLine;
					break;
				}
				else
				{
					if (m_dicPartialCustomizedOlpCommand.ContainsKey(sUpKey))
					{
						// known partial OLP command
						commandData = m_dicPartialCustomizedOlpCommand[sUpKey] as TxOlpUploadCustomizedOlpCommandData;
						uploadResult = TxUploadResult.PartialSuccessTryNextLine;
					}
					else if (m_dicFullOrPartialCustomizedOlpCommand.ContainsKey(sUpKey))
					{
						// known full OLP command that may continue on the next line
						commandData = m_dicFullOrPartialCustomizedOlpCommand[sUpKey] as TxOlpUploadCustomizedOlpCommandData;
						uploadResult = TxUploadResult.FullSuccessButTryNextLineInCaseOfMore;
					}
					else
					{
						// run the upload attempt
						try
						{
							uploadResult = OlpCommandServicesUpload(cleanLines, out commandData); 
						}
						catch (Exception ex)
						{
							if (ex is MissingMethodException)
							{
								ReportError("INSTALLED_CONTROLLER_NOT_COMPATIBLE_WITH_TUNE", RobotSystem.Controller.Name, ex.Message);
								// if we are using an old Controller-tune which does not support one
								//	of the SDK method, turn off upload
								m_bUploadCustomizedOlpCommandsDisabled = true;
							}
							else
							{
								ReportError("UP_CUSTOM_XML_UPLOAD_SERVICE_EXCEPTION", cleanLines[0], ex.Message);
							}
							commandData = null;
							uploadResult = TxUploadResult.TryNextLine;
						}

						// store the result
						switch (uploadResult)
						{
							case TxUploadResult.Success:
								m_dicCustomizedOlpCommand[sUpKey] = commandData;
								break;
							case TxUploadResult.TryNextLine:
								m_dicCustomizedOlpCommand[sUpKey] = null;
								break;
							case TxUploadResult.PartialSuccessTryNextLine:
								m_dicPartialCustomizedOlpCommand[sUpKey] = commandData;
								break;
							case TxUploadResult.FullSuccessButTryNextLineInCaseOfMore:
								m_dicFullOrPartialCustomizedOlpCommand[sUpKey] = commandData;
								break;
							default:
								break;
						}
					}
				}

				if (uploadResult == TxUploadResult.FullSuccessButTryNextLineInCaseOfMore)
				{
					// in case no successes are found later use the command found now (if any)
					partialPosInFile = re.Pos;
					sPartialBuffer = sBuffer;
					partialCommandData = commandData;

					// change the result to partial success to try and find more
					uploadResult = TxUploadResult.PartialSuccessTryNextLine;
				}

				if (uploadResult == TxUploadResult.PartialSuccessTryNextLine)
				{
					string nextNonEmptyLine = re.NextCleanBlock;
					if (nextNonEmptyLine == null)
					{
						uploadResult = TxUploadResult.TryNextLine;
						break;
					}
					sBuffer += "\n" + nextNonEmptyLine;
				}
			}
			// check if something is partial success and we need to reset to that successful command
			if (uploadResult == TxUploadResult.TryNextLine && partialPosInFile != -99999)
			{
				re.Pos = partialPosInFile;
				sBuffer = sPartialBuffer;
				commandData = partialCommandData;
				uploadResult = TxUploadResult.Success;
			}
			else if (uploadResult == TxUploadResult.TryNextLine)
			{
				// If failure, restore buffer and pos to original state.
				re.Pos = posInFile;
				sBuffer = sOriginalBuffer;
			}

			return (uploadResult == TxUploadResult.Success);
		}

		public bool UploadCustomizedMotionCommand(ref string sBuffer, COlpUtilStringReader re, out TxOlpUploadCustomizedMotionCommandData commandData)
		{
			if (COlpUtilConst.C_REGEX_EMPTY_LINE.IsMatch(sBuffer))
			{
				commandData = null;
				return false;
			}
			commandData = null;
			if (m_bUploadCustomizedMotionCommandsDisabled)
			{
				commandData = null;
				return false;
			}
			int posInFile = re.Pos;
			string sOriginalBuffer = sBuffer;

			int partialPosInFile = -99999;
			string sPartialBuffer = null;
			TxOlpUploadCustomizedMotionCommandData partialCommandData = null;

			TxUploadResult uploadResult = TxUploadResult.PartialSuccessTryNextLine;
			while (uploadResult == TxUploadResult.PartialSuccessTryNextLine)
			{
				string[] cleanLines = COlpUtilMisc.StringBufferToCleanLines(sBuffer);
				string sUpKey = string.Join("\n", cleanLines);

				if (m_dicCustomizedMotionCommand.ContainsKey(sUpKey))
				{
					commandData = m_dicCustomizedMotionCommand[sUpKey] as TxOlpUploadCustomizedMotionCommandData;
					if (commandData != null)
					{
						uploadResult = TxUploadResult.Success;
						break;
					}
					else
					{
						uploadResult = TxUploadResult.TryNextLine;
						break;
					}
				}
				else if (m_dicCustomizedOlpCommand.ContainsKey(sUpKey) && m_dicCustomizedOlpCommand[sUpKey] != null)
				{
					commandData = null;
					uploadResult = TxUploadResult.TryNextLine;
					break;
				}
				else
				{
					if (m_dicPartialCustomizedMotionCommand.ContainsKey(sUpKey))
					{
						commandData = m_dicPartialCustomizedMotionCommand[sUpKey] as TxOlpUploadCustomizedMotionCommandData;
						uploadResult = TxUploadResult.PartialSuccessTryNextLine;
					}
					else if (m_dicFullOrPartialCustomizedMotionCommand.ContainsKey(sUpKey))
					{
						commandData = m_dicFullOrPartialCustomizedMotionCommand[sUpKey] as TxOlpUploadCustomizedMotionCommandData;
						uploadResult = TxUploadResult.FullSuccessButTryNextLineInCaseOfMore;
					}
					else
					{
						try
						{
							uploadResult = OlpMotionCommandServicesUpload(cleanLines, out commandData);
							if (uploadResult == TxUploadResult.Success && commandData == null)
							{
								uploadResult = TxUploadResult.TryNextLine;
							}
						}
						catch (Exception ex)
						{
							if (ex is MissingMethodException)
							{
								ReportError("INSTALLED_CONTROLLER_NOT_COMPATIBLE_WITH_TUNE", RobotSystem.Controller.Name, ex.Message);
								// if we are using an old Controller-tune which does not support one
								//	of the SDK method, turn off upload
								m_bUploadCustomizedMotionCommandsDisabled = true;
							}
							else
							{
								ReportError("UP_CUSTOM_XML_UPLOAD_SERVICE_EXCEPTION", cleanLines[0], ex.Message);
							}
							commandData = null;
							uploadResult = TxUploadResult.TryNextLine;
						}

						switch (uploadResult)
						{
							case TxUploadResult.Success:
								m_dicCustomizedMotionCommand[sUpKey] = commandData;
								break;
							case TxUploadResult.TryNextLine:
								m_dicCustomizedMotionCommand[sUpKey] = null;
								break;
							case TxUploadResult.PartialSuccessTryNextLine:
								m_dicPartialCustomizedMotionCommand[sUpKey] = commandData;
								break;
							case TxUploadResult.FullSuccessButTryNextLineInCaseOfMore:
								m_dicFullOrPartialCustomizedMotionCommand[sUpKey] = commandData;
								break;
							default:
								break;
						}
					}
				}

				if (uploadResult == TxUploadResult.FullSuccessButTryNextLineInCaseOfMore)
				{
					partialPosInFile = re.Pos;
					sPartialBuffer = sBuffer;
					partialCommandData = commandData;

					// change the result to partial success to try to find more
					uploadResult = TxUploadResult.PartialSuccessTryNextLine;
				}

				if (uploadResult == TxUploadResult.PartialSuccessTryNextLine)
				{
					string nextNonEmptyLine = re.NextCleanBlock;
					if (nextNonEmptyLine == null)
					{
						uploadResult = TxUploadResult.TryNextLine;
						break;
					}
					sBuffer += "\n" + nextNonEmptyLine;
				}
			}
			// check if something is partial success and we need to reset to that successful command
			if (uploadResult == TxUploadResult.TryNextLine && partialPosInFile != -99999)
			{
				re.Pos = partialPosInFile;
				sBuffer = sPartialBuffer;
				commandData = partialCommandData;
				uploadResult = TxUploadResult.Success;
			}
			else if (uploadResult == TxUploadResult.TryNextLine)
			{
				re.Pos = posInFile;
				sBuffer = sOriginalBuffer;
			}

			return (uploadResult == TxUploadResult.Success);
		}

		public string FindDynamicParameterValueByName(List<TxOlpDynamicParameter> list, string sName)
		{
			foreach (TxOlpDynamicParameter dp in list)
			{
				if (dp.Name == sName)
					return dp.Value.Trim();
			}
			return null;
		}

		public string FindDynamicParameterValueByName(List<TxOlpDynamicParameter> list, string sName, int iLocIndex)
		{
			if (iLocIndex == 0)
				return FindDynamicParameterValueByName(list, sName);
			string sDpName;
			if (sName == "Loc Name")
			{
				StringDictionary dicAdditionalKeys;
				return FindLocNameIndexDynamicParameter(list, iLocIndex, out dicAdditionalKeys);
			}
			else if (iLocIndex > 0)
				sDpName = string.Format("Loc+{0} {1}", iLocIndex, sName);
			else
				sDpName = string.Format("Loc-{0} {1}", -iLocIndex, sName);
			return FindDynamicParameterValueByName(list, sDpName);
		}

		public void RemoveDynamicParameter(List<TxOlpDynamicParameter> list, string sName)
		{
			TxOlpDynamicParameter dpToRemove = null;
			foreach (TxOlpDynamicParameter dp in list)
			{
				if (dp.Name == sName)
				{
					dpToRemove = dp;
					break;
				}
			}
			if (dpToRemove != null)
				list.Remove(dpToRemove);
		}

		public void RemoveDynamicParameter(List<TxOlpDynamicParameter> list, string sName, int iLocIndex)
		{
			if (iLocIndex == 0)
			{
				RemoveDynamicParameter(list, sName);
				return;
			}
			string sDpName;
			if (sName == "Loc Name")
			{
				if (iLocIndex > 0)
					sDpName = string.Format("Loc+{0} Name", iLocIndex.ToString());
				else
					sDpName = string.Format("Loc-{0} Name", (-iLocIndex).ToString());
			}
			else if (iLocIndex > 0)
				sDpName = string.Format("Loc+{0} {1}", iLocIndex, sName);
			else
				sDpName = string.Format("Loc-{0} {1}", -iLocIndex, sName);
			RemoveDynamicParameter(list, sDpName);
		}

		public string FindLocNameIndexDynamicParameter(List<TxOlpDynamicParameter> list, int iLocIndex, out StringDictionary dicAdditionalKeys)
		{
			string sLocName = null;
			dicAdditionalKeys = new StringDictionary();
			string sLocNameDpPrefix;
			if (iLocIndex > 0)
				sLocNameDpPrefix = string.Format("Loc+{0} Name", iLocIndex.ToString());
			else
				sLocNameDpPrefix = string.Format("Loc-{0} Name", (-iLocIndex).ToString());
			foreach (TxOlpDynamicParameter dp in list)
			{
				if (dp.Name.StartsWith(sLocNameDpPrefix))
				{
					sLocName = dp.Value;
					string sAdditionalKeys = dp.Name.Substring(sLocNameDpPrefix.Length).Trim(',');
					foreach (string sAdditionalKey in sAdditionalKeys.Split(','))
					{
						string[] keyVals = sAdditionalKey.Split('=');
						if (keyVals.Length == 2 && !dicAdditionalKeys.ContainsKey(keyVals[0].Trim()))
							dicAdditionalKeys.Add(keyVals[0].Trim(), keyVals[1].Trim());
					}
					break;
				}
			}
			return sLocName;
		}

		/// <param name="parentOp">Operation on which to append locations</param>
		/// <param name="commandData">data from the upload off Customized Motion command</param>
		/// <param name="firstLoc">if Circular - first justtp. if Non-Circular: otherwise always mainLoc.</param>
		/// <param name="secondLoc">if Circular: mainLoc. if Non-Circular: otherwise always null.</param>
		/// <returns>True if successful, False otherwise</returns>
		public bool CreateAndAppendCustomizedLocation(COlpUtilRoboticOperation parentOp, TxOlpUploadCustomizedMotionCommandData commandData, out COlpUtilLocation firstLoc, out COlpUtilLocation secondLoc, TxOlpUploadCustomizedDataDef[] allDataDefs)
		{
			firstLoc = null;
			secondLoc = null;

			COlpUtilLocation mainLoc;
			ArrayList locsBeforeMainLoc;
			ArrayList locsAfterMainLoc;

			bool bSucceed = CreateAndAppendCustomizedLocation(parentOp, commandData, out mainLoc, out locsBeforeMainLoc, out locsAfterMainLoc, allDataDefs);

			if (bSucceed)
			{
				if (commandData.MotionType == TxRRSMotionType.CircularViaMotion)
				{
					firstLoc = locsBeforeMainLoc[0] as COlpUtilLocation;
					secondLoc = mainLoc;
				}
				else
				{
					firstLoc = mainLoc;
					secondLoc = null;
				}
			}

			return bSucceed;
		}

		[Obsolete("This method has been deprecated. Please use more generic new method CreateAndAppendCustomizedLocation(COlpUtilRoboticOperation parentOp, TxOlpUploadCustomizedMotionCommandData commandData, out COlpUtilLocation mainLoc, out ArrayList additionalPreviousLocs, out ArrayList additionalNextLocs)instead")]
		public bool CreateAndAppendCustomizedLocation(COlpUtilRoboticOperation parentOp, TxOlpUploadCustomizedMotionCommandData commandData, out COlpUtilLocation firstLoc, out COlpUtilLocation secondLoc)
		{
			return CreateAndAppendCustomizedLocation(parentOp, commandData, out firstLoc, out secondLoc, null);
		}

		public bool CreateAndAppendCustomizedLocation(COlpUtilRoboticOperation parentOp, TxOlpUploadCustomizedMotionCommandData commandData, out COlpUtilLocation mainLoc, out ArrayList additionalPreviousLocs, out ArrayList additionalNextLocs)
		{
			return CreateAndAppendCustomizedLocation(parentOp, commandData, out mainLoc, out additionalPreviousLocs, out additionalNextLocs, null);
		}


		/// <param name="parentOp">Operation on which to append locations</param>
		/// <param name="commandData">data from the upload off Customized Motion command.</param>
		/// <param name="mainLoc">mainLoc is the location that was uploaded.</param>
		/// <param name="additionalPreviousLocs">Locations that will precede mainLoc. 0 indicates the location before mainLoc and 1 n+1 before it, etc. All locations will be of the same type :Via or Seam</param>
		/// <param name="additionalNextLocs">Locations that will come after mainLoc. 0 indicates the location before mainLoc and 1 n+1 after it, etc.</param>
		public bool CreateAndAppendCustomizedLocation(COlpUtilRoboticOperation parentOp, TxOlpUploadCustomizedMotionCommandData commandData, out COlpUtilLocation mainLoc, out ArrayList additionalPreviousLocs, out ArrayList additionalNextLocs, TxOlpUploadCustomizedDataDef[] allDataDefs)
		{
			AppendParametersCustomizedLocation(commandData, allDataDefs);

			mainLoc = null;
			additionalPreviousLocs = new ArrayList();
			additionalNextLocs = new ArrayList();

			//
			//	get the name of the main loc
			//
			int iLocIndex;
			string sLocName = FindDynamicParameterValueByName(commandData.DynamicParameters, "Loc Name");
			if (sLocName == null)
			{
				ReportError("UP_CUSTOMIZED_LOC_NAME_IS_MISSING");
				return false;
			}

			//
			//	get the names of all the locations that come before it
			//
			StringCollection locNamePreviousList = new StringCollection();
			ArrayList additionalPreviousDicAdditionalKeys = new ArrayList();
			for (iLocIndex = -1; true; --iLocIndex)
			{
				StringDictionary dicAdditionalKeys;
				string sLoc = FindLocNameIndexDynamicParameter(commandData.DynamicParameters, iLocIndex, out dicAdditionalKeys);

				if (sLoc == null)
					break;
				else
				{
					locNamePreviousList.Add(sLoc);
					additionalPreviousDicAdditionalKeys.Add(dicAdditionalKeys);
				}
			}

			//
			//	get the names of all the locations that come after it
			//
			StringCollection locNameNextList = new StringCollection();
			ArrayList additionalNextDicAdditionalKeys = new ArrayList();
			for (iLocIndex = 1; true; ++iLocIndex)
			{
				StringDictionary dicAdditionalKeys;
				string sLoc = FindLocNameIndexDynamicParameter(commandData.DynamicParameters, iLocIndex, out dicAdditionalKeys);
				if (sLoc == null)
					break;
				else
				{
					locNameNextList.Add(sLoc);
					additionalNextDicAdditionalKeys.Add(dicAdditionalKeys);
				}
			}

			// Special case CIRCULAR VIA with no additional previous locs - use the via location name
			string sViaLocName;
			if (IsCircular(commandData) && locNamePreviousList.Count == 0)
			{
				sViaLocName = FindDynamicParameterValueByName(commandData.DynamicParameters, "ViaLoc Name");
				if (sViaLocName == null)
				{
					ReportInternalError("COlpUtilUpload.CreateAndAppendCustomizedLocation: circ via location name not found");
					return false;
				}

				 locNamePreviousList.Add(sViaLocName);
				 additionalPreviousDicAdditionalKeys.Add(new StringDictionary());
			}

			//
			//	Create Additional Previous Locations
			//
			switch (COlpUtilMisc.GetLocationType(commandData))
			{
				case EnumOlpUtilLocType.VIA:
				case EnumOlpUtilLocType.WELD:
				case EnumOlpUtilLocType.PICK:
				case EnumOlpUtilLocType.PLACE:
					for (int i = (locNamePreviousList.Count - 1); i >= 0; --i)
					{
						COlpUtilLocation addPreviousLoc;
						EnumOlpUtilLocType customProcessType = GetCustomizedAdditionalLocationType(additionalPreviousDicAdditionalKeys[i] as StringDictionary);
						if (customProcessType == EnumOlpUtilLocType.WELD)
						{
							EnumOlpUtilProcess processType = GetProcessFromCustomizedCommandData(commandData);
							addPreviousLoc = parentOp.CreateAndAppendWeldLocation(locNamePreviousList[i], processType, new TxTransformation(), null);
							if (addPreviousLoc == null)
							{
								ReportError("FAILED_TO_CREATE_WELD_LOCATION", locNamePreviousList[i], parentOp.Name);
								return false;
							}
						}
						else
						{
							addPreviousLoc = parentOp.CreateAndAppendViaLocation(locNamePreviousList[i], new TxTransformation(), null);
							if (addPreviousLoc == null)
							{
								ReportError("FAILED_TO_CREATE_VIA_LOCATION", locNamePreviousList[i], parentOp.Name);
								return false;
							}

						}
						RobotSystem.WrapLocation(ref addPreviousLoc);
						additionalPreviousLocs.Insert(0, addPreviousLoc);
					}
					break;
				case EnumOlpUtilLocType.SEAM_START:
				case EnumOlpUtilLocType.SEAM_MIDDLE:
				case EnumOlpUtilLocType.SEAM_END:
				case EnumOlpUtilLocType.SEAM_SINGLE:
					for (int i = (locNamePreviousList.Count - 1); i >= 0; --i)
					{
						COlpUtilLocation addPreviousSeamLoc = parentOp.CreateAndAppendSeamLocation(locNamePreviousList[i], new TxTransformation());
						if (addPreviousSeamLoc == null)
						{
							ReportError("FAILED_TO_CREATE_SEAM_LOCATION", locNamePreviousList[i], parentOp.Name);
							return false;
						}
						RobotSystem.WrapLocation(ref addPreviousSeamLoc);
						additionalPreviousLocs.Insert(0, addPreviousSeamLoc);
					}
					break;
				default:
					break;
			}
			//
			//	Create the Main Location
			//			
			switch (COlpUtilMisc.GetLocationType(commandData))
			{
				case EnumOlpUtilLocType.VIA:
					mainLoc = parentOp.CreateAndAppendViaLocation(sLocName, new TxTransformation(), null);
					if (mainLoc == null)
					{
						ReportError("FAILED_TO_CREATE_VIA_LOCATION", sLocName, parentOp.Name);
						return false;
					}
					break;
				case EnumOlpUtilLocType.WELD:
					EnumOlpUtilProcess procType = GetProcessFromCustomizedCommandData(commandData);
					mainLoc = parentOp.CreateAndAppendWeldLocation(sLocName, procType, new TxTransformation(), null);
					if (mainLoc == null)
					{
						ReportError("FAILED_TO_CREATE_WELD_LOCATION", sLocName, parentOp.Name);
						return false;
					}
					break;
				case EnumOlpUtilLocType.SEAM_START:
				case EnumOlpUtilLocType.SEAM_MIDDLE:
				case EnumOlpUtilLocType.SEAM_END:
				case EnumOlpUtilLocType.SEAM_SINGLE:
					mainLoc = parentOp.CreateAndAppendSeamLocation(sLocName, new TxTransformation());
					if (mainLoc == null)
					{
						ReportError("FAILED_TO_CREATE_SEAM_LOCATION", sLocName, parentOp.Name);
						return false;
					}
					UpdateSeamInformation(parentOp, commandData);
					break;
				case EnumOlpUtilLocType.PICK:
					mainLoc = parentOp.CreateAndAppendPickLocation(sLocName, new TxTransformation(), null);
					if (mainLoc == null)
					{
						ReportError("FAILED_TO_CREATE_PICK_LOCATION", sLocName, parentOp.Name);
						return false;
					}
					break;
				case EnumOlpUtilLocType.PLACE:
					mainLoc = parentOp.CreateAndAppendPlaceLocation(sLocName, new TxTransformation(), null);
					if (mainLoc == null)
					{
						ReportError("FAILED_TO_CREATE_PLACE_LOCATION", sLocName, parentOp.Name);
						return false;
					}
					break;
				default:
					ReportInternalError("OlpUtilUpload.CreateAndAppendCustomizedLocation : unsupported Location Type {0}", commandData.LocationType);
					return false;
			}

			RobotSystem.WrapLocation(ref mainLoc);

			//
			//	Create Additional Next Locations
			//
			switch (COlpUtilMisc.GetLocationType(commandData))
			{
				case EnumOlpUtilLocType.VIA:
				case EnumOlpUtilLocType.WELD:
				case EnumOlpUtilLocType.PICK:
				case EnumOlpUtilLocType.PLACE:
					for (int i=0; i<locNameNextList.Count; ++i)
					{
						COlpUtilLocation addNextLoc;
						EnumOlpUtilLocType customProcessType = GetCustomizedAdditionalLocationType(additionalNextDicAdditionalKeys[i] as StringDictionary);
						if (customProcessType == EnumOlpUtilLocType.WELD)
						{
							EnumOlpUtilProcess procTypeAdditional = GetProcessFromCustomizedCommandData(commandData);
							addNextLoc = parentOp.CreateAndAppendWeldLocation(locNameNextList[i], procTypeAdditional, new TxTransformation(), null);
							if (addNextLoc == null)
							{
								ReportError("FAILED_TO_CREATE_WELD_LOCATION", locNameNextList[i], parentOp.Name);
								return false;
							}
						}
						else
						{
							addNextLoc = parentOp.CreateAndAppendViaLocation(locNameNextList[i], new TxTransformation(), null);
							if (addNextLoc == null)
							{
								ReportError("FAILED_TO_CREATE_VIA_LOCATION", locNameNextList[i], parentOp.Name);
								return false;
							}

						}
						RobotSystem.WrapLocation(ref addNextLoc);
						additionalNextLocs.Add(addNextLoc);
					}
					break;
				case EnumOlpUtilLocType.SEAM_START:
				case EnumOlpUtilLocType.SEAM_MIDDLE:
				case EnumOlpUtilLocType.SEAM_END:
				case EnumOlpUtilLocType.SEAM_SINGLE:
					for (int i=0; i<locNameNextList.Count; ++i)
					{
						COlpUtilLocation addNextSeamLoc = parentOp.CreateAndAppendSeamLocation(locNameNextList[i], new TxTransformation());
						if (addNextSeamLoc == null)
						{
							ReportError("FAILED_TO_CREATE_SEAM_LOCATION", locNameNextList[i], parentOp.Name);
							return false;
						}
						RobotSystem.WrapLocation(ref addNextSeamLoc);
						additionalNextLocs.Add(addNextSeamLoc);
					}
					break;
				default:
					break;
			}

			CurrentUploadedLocation = mainLoc;
			mainLoc.CustomizedProcessType = commandData.ProcessType;

			// Force the Custom type to be assigned before anything else.
			if (RobotSystem.OlpMotionCommandServices != null)
				RobotSystem.OlpMotionCommandServices.ForceRoboticParamValues(mainLoc.TxLocation as ITxOperation);

			mainLoc.RrsMotionType = commandData.MotionType;						
			if (commandData.MotionType == TxRRSMotionType.CircularViaMotion)
			{
				(additionalPreviousLocs[0] as COlpUtilLocation).RrsMotionType = TxRRSMotionType.CircularViaMotion;
			}
			else if (IsCircular(commandData))
			{
				(additionalPreviousLocs[0] as COlpUtilLocation).RrsMotionType = TxRRSMotionType.CircularSplineMotion;
				SetSplineCircularViaMotion(additionalPreviousLocs[0] as COlpUtilLocation);
			}
			
			SetUserRoboticParametersOnOperation(mainLoc, commandData.CommandCreationData.Elements);
			SetDynamicParametersOnRobot(RobotSystem, commandData.DynamicParameters);
			SetDynamicParametersOnOperation(mainLoc, commandData.DynamicParameters);
			if ((commandData.CommandCreationDataOperationLevel != null) && (commandData.CommandCreationDataOperationLevel.Elements != null) && (commandData.CommandCreationDataOperationLevel.Elements.Count > 0))
			{
				SetUserRoboticParametersOnOperation(mainLoc.ParentOperation, commandData.CommandCreationDataOperationLevel.Elements);
			}

			for (int i = 0; i < additionalPreviousLocs.Count; ++i)
			{
				COlpUtilLocation addLoc = additionalPreviousLocs[i] as COlpUtilLocation;
				StringDictionary dicAdditionalKeys = additionalPreviousDicAdditionalKeys[i] as StringDictionary;
				if (dicAdditionalKeys != null && dicAdditionalKeys.ContainsKey("customProcessType"))
				{
					addLoc.CustomizedProcessType = dicAdditionalKeys["customProcessType"];

					// Force the Custom type to be assigned before anything else.
					if (RobotSystem.OlpMotionCommandServices != null)
						RobotSystem.OlpMotionCommandServices.ForceRoboticParamValues(addLoc.TxLocation as ITxOperation);
				}
			}

			for (int i = 0; i < additionalNextLocs.Count; ++i)
			{
				COlpUtilLocation addLoc = additionalNextLocs[i] as COlpUtilLocation;
				StringDictionary dicAdditionalKeys = additionalNextDicAdditionalKeys[i] as StringDictionary;
				if (dicAdditionalKeys != null && dicAdditionalKeys.ContainsKey("customProcessType"))
				{
					addLoc.CustomizedProcessType = dicAdditionalKeys["customProcessType"];

					// Force the Custom type to be assigned before anything else.
					if (RobotSystem.OlpMotionCommandServices != null)
						RobotSystem.OlpMotionCommandServices.ForceRoboticParamValues(addLoc.TxLocation as ITxOperation);
				}
			}

			// Set Weld Point Deltas
			string sDeltaX = FindDynamicParameterValueByName(commandData.DynamicParameters, "WeldPointDeltaX");
			string sDeltaY = FindDynamicParameterValueByName(commandData.DynamicParameters, "WeldPointDeltaY");
			string sDeltaZ = FindDynamicParameterValueByName(commandData.DynamicParameters, "WeldPointDeltaZ");
			if (sDeltaX != null && sDeltaX != "" && sDeltaY != null && sDeltaY != "" && sDeltaZ != null && sDeltaZ != "")
				mainLoc.WeldPointDelta = new TxVector(COlpUtilMisc.StringToDouble(sDeltaX), COlpUtilMisc.StringToDouble(sDeltaY), COlpUtilMisc.StringToDouble(sDeltaZ));

			// Set Weld Point Name
			string sWeldPointName = FindDynamicParameterValueByName(commandData.DynamicParameters, "WeldPointName");
			if (sWeldPointName != null)
				mainLoc.WeldPointName = sWeldPointName;

			return true;
		}

		public COlpUtilRoboticCommand CreateAndAppendCustomizedOlpCommand(IOlpUtilMotionParametrizableObjectWithCommands locOrOp, TxOlpUploadCustomizedOlpCommandData commandData)
		{
			return CreateAndAppendCustomizedOlpCommand(locOrOp, commandData, null);
		}

		public COlpUtilRoboticCommand CreateAndAppendCustomizedOlpCommand(IOlpUtilMotionParametrizableObjectWithCommands locOrOp, TxOlpUploadCustomizedOlpCommandData commandData, TxOlpUploadCustomizedDataDef[] allDataDefs)
		{
			AppendParametersCustomizedCommand(commandData, allDataDefs);

			COlpUtilRoboticCommand cmd = (locOrOp.AppendCustomizedCommand(commandData.CommandCreationData.Name, commandData.CommandCreationData));
			if (cmd == null)
			{
				ReportInternalError("COlpUtilUpload.CreateAndAppendCustomizedOlpCommand : AppendCustomizedCommand failed");
				return null;
			}

			if (allDataDefs != null)
			{
				List<string> requiredDataTypes = cmd.ConnectedCustomizedDataTypes;
				if (requiredDataTypes != null && requiredDataTypes.Count > 0)
				{
					int nRequiredDataTypes = requiredDataTypes.Count;
					for (int i = 0; i < nRequiredDataTypes; i++)
					{
						if (!this.ControllerSpecificDataTypes.Contains(requiredDataTypes[i]))
						{
							// we need to confirm that there was a def.
							bool dataDefInUps = false;

							for (int iDataDefOptions = 0; iDataDefOptions < allDataDefs.Length; iDataDefOptions++)
							{
								if (allDataDefs[iDataDefOptions] != null && allDataDefs[iDataDefOptions].CustomizedData.Type == requiredDataTypes[i])
								{
									dataDefInUps = true;
									break;
								}
							}
							if (!dataDefInUps)
							{
								ReportError("UP_DATA_DEFINITION_NOT_FOUND", requiredDataTypes[i], "");
							}
						}
					}
				}
			}
			SetDynamicParametersOnRobot(RobotSystem, commandData.DynamicParameters);
			SetDynamicParametersOnOperation(locOrOp, commandData.DynamicParameters);

			return cmd;
		}

		public COlpUtilRoboticOperation CreateAndAppendSeamOperation(COlpUtilRoboticOperation rootOp, string sOpName, EnumOlpUtilProcess process)
		{
			COlpUtilRoboticOperation seamOp = rootOp.CreateAndAppendSeamOperation(sOpName, process);

			if (seamOp == null)
			{
				ReportError("FAILED_TO_CREATE_SEAM_OPERATION", sOpName);
				return null;
			}

			SetPendingDynamicParametersOnOperation(seamOp);

			return seamOp;
		}

		public EnumOlpUtilProcess GetProcessFromCustomizedCommandData(TxOlpUploadCustomizedMotionCommandData motionCommandData)
		{
			EnumOlpUtilProcess process = EnumOlpUtilProcess.UNDEFINED;
			string sMfgProcessType = null;

			if (motionCommandData.AdditionalInformation.ContainsKey(C_ATTR_MFG_TYPE))
				sMfgProcessType = motionCommandData.AdditionalInformation[C_ATTR_MFG_TYPE];

			if (sMfgProcessType != null)
				return COlpUtilMisc.GetProcessByMfgProcessType(sMfgProcessType);

			return process;
		}

		public EnumOlpUtilProcess GetProcessFromCustomizedCommandData(TxOlpUploadCustomizedOlpCommandData olpCommandData)
		{
			EnumOlpUtilProcess process = EnumOlpUtilProcess.UNDEFINED;
			string sMfgProcessType = null;

			if (olpCommandData.AdditionalInformation.ContainsKey(C_ATTR_MFG_TYPE))
				sMfgProcessType = olpCommandData.AdditionalInformation[C_ATTR_MFG_TYPE];

			if (sMfgProcessType != null)
				return COlpUtilMisc.GetProcessByMfgProcessType(sMfgProcessType);

			return process;
		}

		public bool IsCustomizedSeamMotion(ref string buffer, COlpUtilStringReader re, out EnumOlpUtilProcess process, out EnumOlpUtilPositionInSeam position)
		{
			process = EnumOlpUtilProcess.UNDEFINED;
			position = EnumOlpUtilPositionInSeam.UNDEFINED;

			int posInFile = re.Pos;
			string sOriginalBuffer = buffer;

			TxOlpUploadCustomizedMotionCommandData commandData;

			if (UploadCustomizedMotionCommand(ref buffer, re, out commandData))
			{
				switch (COlpUtilMisc.GetLocationType(commandData))
				{
					case EnumOlpUtilLocType.SEAM_START:
						position = EnumOlpUtilPositionInSeam.START;
						break;
					case EnumOlpUtilLocType.SEAM_MIDDLE:
						position = EnumOlpUtilPositionInSeam.MIDDLE;
						break;
					case EnumOlpUtilLocType.SEAM_END:
						position = EnumOlpUtilPositionInSeam.END;
						break;
					case EnumOlpUtilLocType.SEAM_SINGLE:
						position = EnumOlpUtilPositionInSeam.SINGLE;
						break;
					default:
						re.Pos = posInFile;
						buffer = sOriginalBuffer;
						break;
				}
				process = GetProcessFromCustomizedCommandData(commandData);
			}

			return (position != EnumOlpUtilPositionInSeam.UNDEFINED);
		}

		public bool IsCustomizedSeamOlpCommand(ref string buffer, COlpUtilStringReader re, out EnumOlpUtilProcess process, out EnumOlpUtilPositionInSeam position)
		{
			process = EnumOlpUtilProcess.UNDEFINED;
			position = EnumOlpUtilPositionInSeam.UNDEFINED;
			string sLocType = null;

			IsCustomizedProcessOlpCommand(ref buffer, re, out process, out sLocType);

			if (sLocType != null)
			{
				switch (sLocType)
				{
					case C_STR_UPLOAD_LOCATION_TYPE_SEAM_START:
						position = EnumOlpUtilPositionInSeam.START;
						return true;

					case C_STR_UPLOAD_LOCATION_TYPE_SEAM_MIDDLE:
						position = EnumOlpUtilPositionInSeam.MIDDLE;
						return true;

					case C_STR_UPLOAD_LOCATION_TYPE_SEAM_END:
						position = EnumOlpUtilPositionInSeam.END;
						return true;

					case C_STR_UPLOAD_LOCATION_TYPE_SEAM_SINGLE:
						position = EnumOlpUtilPositionInSeam.SINGLE;
						return true;

					default:
						return false;
				}
			}

			return false;
		}

		public bool IsCustomizedWeldOlpCommand(ref string buffer, COlpUtilStringReader re, out EnumOlpUtilProcess process)
		{
			process = EnumOlpUtilProcess.UNDEFINED;
			string sLocType = null;

			IsCustomizedProcessOlpCommand(ref buffer, re, out process, out sLocType);

			if (sLocType != null && sLocType == C_STR_UPLOAD_LOCATION_TYPE_WELD)
				return true;

			return false;
		}

        public bool IsCustomizedPickAndPlaceMotion(ref string buffer, COlpUtilStringReader re)
        {
            int posInFile = re.Pos;
            string sOriginalBuffer = buffer;

            TxOlpUploadCustomizedMotionCommandData commandData;

            if (UploadCustomizedMotionCommand(ref buffer, re, out commandData))
            {
                TxOlpLocationType locationType = commandData.LocationType;
                if (locationType == TxOlpLocationType.Pick || locationType == TxOlpLocationType.Place)
                {
                    return true;
                }
                else
                {
                    re.Pos = posInFile;
                    buffer = sOriginalBuffer;
                }
            }

            return false;
        }

		public bool IsCustomizedViaMotion(ref string buffer, COlpUtilStringReader re)
		{
			int posInFile = re.Pos;
			string sOriginalBuffer = buffer;

			TxOlpUploadCustomizedMotionCommandData commandData;

			if (UploadCustomizedMotionCommand(ref buffer, re, out commandData))
			{
				EnumOlpUtilLocType locType = COlpUtilMisc.GetLocationType(commandData);
				if (locType == EnumOlpUtilLocType.VIA)
					return true;
				else
				{
					re.Pos = posInFile;
					buffer = sOriginalBuffer;
				}
			}

			return false;
		}

		public EnumOlpUtilProcess GetProcessFromNextOlpCommands(COlpUtilStringReader re, out string sLocType)
		{
			EnumOlpUtilProcess process = EnumOlpUtilProcess.UNDEFINED;
			sLocType = null;
			string block;
			int posInFile = re.Pos;
			while ((block = re.NextCleanBlock) != null)
			{
				block = block.Trim();

				// found motion, exit
				if (IsMotionLine(block))
					break;
				// Try to see if it is an SEAM operation
				if (IsCustomizedProcessOlpCommand(ref block, re, out process, out sLocType))
				{
					if (process != EnumOlpUtilProcess.UNDEFINED)
						break;
					switch (sLocType)
					{
						case C_STR_UPLOAD_LOCATION_TYPE_WELD:
							process = RobotSystem.Robot.DefaultDiscreteProcess;
							break;
						case C_STR_UPLOAD_LOCATION_TYPE_SEAM_START:
						case C_STR_UPLOAD_LOCATION_TYPE_SEAM_MIDDLE:
						case C_STR_UPLOAD_LOCATION_TYPE_SEAM_END:
							process = RobotSystem.Robot.DefaultContinuousProcess;
							break;
						default:
							break;
					}
					break;
				}
			}
			re.Pos = posInFile;
			return process;
		}

		public void AssignDynamicReferenceFrameToCurrentOperation(TxFrame reframe)
		{
			if ((m_currentUploadedNonSeamOperation != null) && (m_currentUploadedNonSeamOperation.TeachedReferenceFrame == null))
			{
				ReportNote("ASSIGNING_DYNAMIC_REFERENCE_FRAME", reframe.Name, m_currentUploadedNonSeamOperation.Name);
				m_currentUploadedNonSeamOperation.TeachedReferenceFrame = reframe;
			}
		}
		#endregion public methods

		#region override methods

		protected virtual string[] AdditionalCopyFileExtensions
		{
			get { return null; }
		}

		protected virtual bool IsMotionLine(string line)
		{
			return false;
		}

		protected virtual bool PerformPostUploadActions()
		{
			return true;
		}

		protected virtual bool PerformPreUploadActions(ref string sFileName)
		{
			return true;
		}

		/// <summary>
		/// Generate a robotic program for the upload.
		/// </summary>
		/// <returns>The generated program, or null if the program could not have been generated.</returns>
		protected virtual COlpUtilRoboticProgram GenerateRoboticProgramForUpload(string progName)
		{
			if (m_lastCreatedRoboticProgram != null)
			{
				m_lastCreatedRoboticProgram.TxProgram.Delete();
				if (m_sExplicitRoboticProgramName == null)
					m_sExplicitRoboticProgramName = GetRoboticProgramNameFromUser();
			}
			if (m_sExplicitRoboticProgramName != null)
				progName = m_sExplicitRoboticProgramName;
			m_lastCreatedRoboticProgram = m_rootUploadCompoundOperation.GenerateRoboticProgram(progName);
			return m_lastCreatedRoboticProgram;
		}

		protected virtual void AddMissingDynamicParametersForUploadDebugger(TxOlpUploadCustomizedMotionCommandData commandData)
		{
			// Do Nothing
		}
		#endregion override methods

		////////////////////////
		// Protected Members  //
		////////////////////////


		protected string MainProgramFileName
		{
			get
			{
				return m_sMainProgramFile;
			}
		}

		protected virtual string[] ControllerSpecificDataTypeList
		{
			get
			{
				return new string[]{ };
			}
		}

		protected virtual bool IsCircular(TxOlpUploadCustomizedMotionCommandData commandData)
		{
			return commandData.MotionType == TxRRSMotionType.CircularViaMotion;
		}

		protected virtual void SetSplineCircularViaMotion(COlpUtilLocation vialoc)
		{
		}

		/// <summary>
		/// Display a selector form, allowing to select the collection of procedures for which to create the program subroutines.
		/// </summary>
		/// <param name="procs">The collection of procedures.</param>
		/// <returns>The names of selected procedures.</returns>
		protected List<tOlpUtilProcedureNameAndBody> SelectProcedures(List<tOlpUtilProcedureNameAndBody> procs)
		{
			CUiOlpUtilProceduresSelector procSelector = new CUiOlpUtilProceduresSelector(procs);
			if (procSelector.ShowDialog() == DialogResult.OK)
				return procSelector.SelectedProcedures;
			else
				return new List<tOlpUtilProcedureNameAndBody>();
		}

		internal bool Init(ITxRobot robot)
		{
			if (robot == null)
				return false;

			if (m_robotSystem == null)
			{
				string sWrappingTufCode = this.LicenseKey;
				if (!COlpUtilMisc.CheckOutControllerLicense(ref sWrappingTufCode, this.RobotExpertLicenseKeyPrefix))
				{
					ReportErrorInMessageBox("CHECK_LICENSE_FAILED", sWrappingTufCode);
					m_bLicenseCheckFailed = true;

					return false;
				}
			}
			else if (m_bLicenseCheckFailed)
			{
				return false;
			}

			return InitLicensed(robot);
		}

		/// <summary>
		/// What Init does once the licence is checked out: wraps the robot (unless it is the one wrapped already).
		/// </summary>
		internal bool InitLicensed(ITxRobot robot)
		{
			if (m_robotSystem == null || !m_robotSystem.Equals(robot))
			{
				m_robotSystem = COlpUtilRobotSystem.WrapRobot(robot, this);
				WrapRobotSystem(ref m_robotSystem);
				m_robotSystem.Init();
			}

			return true;
		}

		internal string InitialDirectory
		{
			get
			{
				if (RobotSystem == null)
					return null;
				string initDir = RobotSystem.UploadFolder;
				string defDownloadFolder = RobotSystem.DefaultDownloadFolder;
				if (defDownloadFolder != null)
				{
					if (initDir == null || !initDir.Contains(defDownloadFolder))
						initDir = RobotSystem.DefaultDownloadFolder;
				}
				if (initDir == null || !System.IO.Directory.Exists(initDir))
                    initDir = RobotSystem.DownloadFolderLastSelected;
				if (initDir == null || !System.IO.Directory.Exists(initDir))
					initDir = RobotSystem.PrivateFolder;
				return initDir;
			}
		}

        internal List<ITxObject> UploadFromVrc(List<ITxVRCProgramOrProcedure> progs)
		{
			m_bIsVrcUpload = true;
			
            List<ITxObject> scope = new List<ITxObject>();

			Dictionary<TxVRCProgram, string> progToFilenameMap = new Dictionary<TxVRCProgram, string>();
			Dictionary<string, List<tOlpUtilProcedureNameAndBody>> filenameToProcedureListMap = new Dictionary<string, List<tOlpUtilProcedureNameAndBody>>();

			CreateRootUploadCompoundOperation(null);
			COlpUtilCompoundOperation rootOfRootUploadCompoundOperation = RootUploadCompoundOperation;

			ResetReports();
			m_bVrcFilesUploadEnd = false;

			IOlpUtilVrcTecnomatixServiceHandler vrcClient = m_robotSystem.InitVrcClient();

			if (vrcClient == null)
			{
				ShowReports();
				scope.Add(null);
				return scope;
			}

			string sTmpProgramDir = COlpUtilMisc.CreateUniqueTempDir();

			foreach (ITxVRCProgramOrProcedure progOrProc in progs)
			{
				if (progOrProc == progs[progs.Count - 1])
					m_bVrcFilesUploadEnd = true;

				if (progOrProc is TxVRCProgram)
				{
					TxVRCProgram prog = progOrProc as TxVRCProgram;
					if (NeedRoboticProgramCreation)
						m_rootUploadCompoundOperation = rootOfRootUploadCompoundOperation.CreateAndAppendCompoundOperation(prog.Name, null);
					string sProgramFile;
					if (progToFilenameMap.ContainsKey(prog))
						sProgramFile = progToFilenameMap[prog];
					else
					{
						if (!ExportFromVrc(vrcClient, prog, sTmpProgramDir, out sProgramFile))
							sProgramFile = null;

						progToFilenameMap.Add(prog, sProgramFile);
					}
					if (sProgramFile == null)
					{
						scope.Add(null);
						continue;
					}
					if (Upload(sProgramFile))
					{
						if (m_lastCreatedRoboticProgram != null)
							scope.Add(m_lastCreatedRoboticProgram.TxProgram);
						else
							scope.Add(RootUploadCompoundOperation.OperationList.GetOperationByName(prog.Name).TxOperation);
						m_rootUploadCompoundOperation = rootOfRootUploadCompoundOperation;
					}
					else
					{
						scope.Add(null);
						continue;
					}
				}
				else if (progOrProc is TxVRCProcedure)
				{
					TxVRCProcedure procToRead = progOrProc as TxVRCProcedure;

					string sProgramFilename;
					if (progToFilenameMap.ContainsKey(procToRead.ParentProgram))
						sProgramFilename = progToFilenameMap[procToRead.ParentProgram];
					else
					{
						if (!ExportFromVrc(vrcClient, procToRead.ParentProgram, sTmpProgramDir, out sProgramFilename))
							sProgramFilename = null;

						progToFilenameMap.Add(procToRead.ParentProgram, sProgramFilename);
					}

					if (sProgramFilename == null)
					{
						scope.Add(null);
						continue;
					}

					if (!filenameToProcedureListMap.ContainsKey(sProgramFilename))
						filenameToProcedureListMap.Add(sProgramFilename, ExtractProceduresFromFile(sProgramFilename));

					if (filenameToProcedureListMap[sProgramFilename] == null)
					{
						scope.Add(null);
						continue;
					}

					tOlpUtilProcedureNameAndBody procAndBodyToExport = new tOlpUtilProcedureNameAndBody();
					bool bProcedureFoundInProgram = false;
					foreach (tOlpUtilProcedureNameAndBody procFromProgram in filenameToProcedureListMap[sProgramFilename])
					{
						if (procFromProgram.Name == procToRead.Name)
						{
							bProcedureFoundInProgram = true;
							procAndBodyToExport = procFromProgram;
							break;
						}
					}
					if (!bProcedureFoundInProgram)
					{
						ReportInternalError("Procedure {0} not found in VRC Program {1}", procToRead.Name, procToRead.ParentProgram.Name);
						scope.Add(null);
						continue;
					}

					if (!ReadProgramData(sProgramFilename))
					{
						ReportInternalError("Failed to read Program Data from VRC Program {0}", procToRead.ParentProgram.Name);
						scope.Add(null);
						continue;
					}

					COlpUtilRobotSystemRoboticOperation operation;
					if (!UploadProcedure(procAndBodyToExport, out operation))
					{
						scope.Add(null);
						continue;
					}
					
					scope.Add(operation.TxOperation);
				}
			}

			vrcClient.Disconnect();
			if (Directory.Exists(sTmpProgramDir))
				Directory.Delete(sTmpProgramDir, true);

			return scope;
		}
		
		internal bool CheckSelectedUploadFolder(string selectedFile)
		{
			string fileFolder = Path.GetDirectoryName(selectedFile);
			string forcedFolder = RobotSystem.DefaultDownloadFolder;
			if (forcedFolder != null && !fileFolder.Contains(forcedFolder))
			{
				ReportErrorInMessageBox("UP_NOT_ALLOWED_UNDER_SELECTED_DEST", forcedFolder);
				return false;
			}
			return true;
		}

		private bool NeedRoboticProgramCreation
		{
			get
			{
				return (RobotSystem.UpOptionCreateRoboticProgram == EnumOlpUtilBool.TRUE || (RobotSystem.UpOptionCreateRoboticProgram == EnumOlpUtilBool.UNDEFINED && RobotSystem.DefUpOptionCreateRoboticProgram));
			}
		}

		private string CurrentFileForReport
		{
			get
			{
				if (CurrentUploadedFile == null)
					return null;

				return Path.GetFileName(CurrentUploadedFile);
			}
		}

		private StringCollection ControllerSpecificDataTypes
		{
			get
			{
				// all the controller specific data types are kept in a single list.
				if (m_scControllerSpecificData == null)
				{
					m_scControllerSpecificData = new StringCollection();
					foreach (string type in this.ControllerSpecificDataTypeList)
					{
						m_scControllerSpecificData.Add(type);
					}

				}
				return m_scControllerSpecificData;
			}
		}

		private void ResetReports()
		{
			m_errorsWarningsAndNotes.Clear();
        }

		public void ShowReports()
		{
			if (COlpUtilMisc.IsAutoTest())
				return; // AT have their own reporting incorporated in test logs.

			Control messageViewer = new CUiOlpUtilMessageViewer(this, Path.GetFileNameWithoutExtension(MainProgramFileName), m_errorsWarningsAndNotes, null);
			messageViewer.Text = GetString("UPLOAD_REPORT");
			messageViewer.Show();
		}

		private string BuildMessage(string messageFormat, params object[] args)
		{
			try
			{
				return string.Format(GetString(messageFormat), args);
			}
			catch
			{
				return GetString(messageFormat);
			}
		}

		private bool CreateRootUploadCompoundOperation(ITxOperationCreation scope)
		{
			DateTime currentDate = DateTime.Now;

			string sDate, sTime;
			sDate = string.Format("{0:dd}/{0:MM}/{0:yyyy}", currentDate);
			sTime = string.Format("{0:HH}:{0:mm}:{0:ss}", currentDate);

			string sRootOperationName = string.Format(C_STR_ROOT_UPLOAD_COMPOUND_OPERATION_NAME_FMT, RobotSystem.Name, COlpUtilMisc.GetUserName(), sDate, sTime);
			if (COlpUtilMisc.IsTeamCenterPlatform && (sRootOperationName.Length > COlpUtilOperation.GetTcOperationNameMaxLength()))
			{
				// if the name is too long for a TC environment create a shortened name:
				sRootOperationName = string.Format(C_STR_ROOT_UPLOAD_COMPOUND_OPERATION_SHORT_NAME_FMT, COlpUtilMisc.GetUserName());
			}

			string sRootOperationDescription = string.Format(C_STR_ROOT_UPLOAD_COMPOUND_OPERATION_DESCRIPTION_FMT, RobotSystem.Name, COlpUtilMisc.GetUserName(), sDate, sTime);
			m_rootUploadCompoundOperation = COlpUtilCompoundOperation.CreateCompoundOperation(sRootOperationName, sRootOperationDescription, this, scope);

			if (m_rootUploadCompoundOperation == null)
				return false;

			return true;
		}

		private void UpdateUploadedOperations()
		{
			COlpUtilRoboticOperationList roboticOperationList = new COlpUtilRoboticOperationList(m_rootUploadCompoundOperation.GetAllDescendants(new TxTypeFilter(typeof(ITxOrderedCompoundOperation))), this);

			foreach (COlpUtilRoboticOperation op in roboticOperationList)
			{
				op.UpdateMountedWorkpieceProperty();
			}

			COlpUtilLocationList seamLocList = new COlpUtilLocationList(m_rootUploadCompoundOperation.GetAllDescendants(new TxTypeFilter(typeof(TxRoboticSeamLocationOperation))), this);
			COlpUtilLocationList movedSeamLocationList = new COlpUtilLocationList(this);
			foreach (COlpUtilLocation seamLocation in seamLocList)
			{
				if (seamLocation.IsRtcp)
					movedSeamLocationList.Add(seamLocation, false);
			}

			if (movedSeamLocationList.Count > 0)
			{
				if (MasterPartContainer == null && UseMasterPartContainer)
				{
					CUiOlpUtilCompoundPartSelector compundPartSelector = new CUiOlpUtilCompoundPartSelector(this);
					compundPartSelector.Show();
					while (compundPartSelector.Visible)
						Application.DoEvents();
					MasterPartContainer = compundPartSelector.SelectedCompoundPart;
					if (MasterPartContainer == null)
						UseMasterPartContainer = false;
				}

				if (MasterPartContainer != null)
				{
					foreach (COlpUtilLocation movedSeamLocation in movedSeamLocationList)
					{
						movedSeamLocation.AttachTo(MasterPartContainer);
					}

					TxObjectList masterPartList = new TxObjectList();
					masterPartList.Add(MasterPartContainer);

					foreach (COlpUtilRoboticOperation op in roboticOperationList)
					{
						TxRoboticSeamOperation seamOp = op.TxOperation as TxRoboticSeamOperation;
						if (seamOp != null && op.IsRtcp)
						{
							TxSeamMfgFeature seamMfg = seamOp.SeamMfgFeature as TxSeamMfgFeature;
							if (seamMfg != null)
							{
								try
								{
									seamMfg.AssignParts(masterPartList);
								}
								catch
								{
									ReportError("FAILED_TO_ASSIGN_PART_TO_MFG", MasterPartContainer.Name, seamMfg.Name);
								}
							}
						}
					}
				}
			}

			// Move the circular via location from the end of the seam to its beginning
			foreach (COlpUtilRoboticOperation op in roboticOperationList)
			{
				if (op.TxOperation is ITxContinuousOperation)
				{
					op.MoveCircularViaSeamStartLocationBeforeSeams();
				}
			}

			if ((m_robotSystem.Robot.UnsynchronisedCarrierJoints != null && m_robotSystem.Robot.UnsynchronisedCarrierJoints.Count > 0) || (m_robotSystem.Robot.CarrierRobot != null))
			{
				foreach (COlpUtilRoboticOperation op in roboticOperationList)
				{
					foreach (COlpUtilLocation loc in op.LocationList)
					{
						loc.AttachTo(m_robotSystem.Robot.RrsWorldFrame);
					}
				}
			}
		}

		private string GetRoboticProgramNameFromUser()
		{
			string sCaption = this.GetString("UP_ENTER_ROBOTIC_PROGRAM_NAME_CAPTION");
			string sLabelText = this.GetString("ROBOTIC_PROGRAM_NAME");
			Form form = new CUiOlpUtilSingleStringSelector(sCaption, sLabelText, null);
			if (form.ShowDialog() == DialogResult.OK)
				return (form as CUiOlpUtilSingleStringSelector).String;
			else
				return null;
		}

		private void SetCustomizedOlpCommandDialogNames()
		{
			COlpUtilTxObjectList roboOpList = new COlpUtilTxObjectList(m_rootUploadCompoundOperation.GetAllDescendants(new TxTypeFilter(typeof(ITxRoboticOperation))), this);
			foreach (object obj in roboOpList)
			{
				IOlpUtilMotionParametrizableObjectWithCommands locOrOp = obj as IOlpUtilMotionParametrizableObjectWithCommands;
				if (locOrOp != null)
				{
					SetCustomizedOlpCommandDialogNames(locOrOp);
				}
			}
		}

		private void SetCustomizedOlpCommandDialogNames(IOlpUtilMotionParametrizableObjectWithCommands locOrOp)
		{
			if (!locOrOp.HasCommands)
				return;

			if (locOrOp is COlpUtilRoboticOperation)
			{
				CurrentUploadedOperation = locOrOp as COlpUtilRoboticOperation;
				CurrentUploadedLocation = null;
			}
			else
				CurrentUploadedLocation = locOrOp as COlpUtilLocation;

			List<COlpUtilRoboticCommand> commandsInCurrLineFromSameDialog = new List<COlpUtilRoboticCommand>();
			List<string> knownDialogsWithThisCommandList = new List<string>();
			List<string> candidateDialogsList = new List<string>();
			int commandIndexInDialog = 0;

			COlpUtilRoboticCommand[] commands = locOrOp.RoboticCommands;
			for (int iCmd = 0; iCmd <= commands.Length; ++iCmd)
			{
				COlpUtilRoboticCommand cmd = null;
				if (iCmd < commands.Length)
					cmd = commands[iCmd];

				if (iCmd == commands.Length || cmd == null || !cmd.IsCustomizedCommand)
				{
					// close the group of commands collected so far
					if (commandsInCurrLineFromSameDialog.Count > 0)
						SetCommonDialogNameAndCommandsIdAndReset(locOrOp, ref knownDialogsWithThisCommandList, ref commandsInCurrLineFromSameDialog, ref commandIndexInDialog);
					continue;
				}

				try
				{
					if (this.OlpCommandServicesGetDialogsByOlpNameAndIndex(cmd.CustomizedCommandName, commandIndexInDialog, out candidateDialogsList) && (candidateDialogsList.Count > 0))
					{
						if (commandsInCurrLineFromSameDialog.Count == 0)
						{
							commandsInCurrLineFromSameDialog.Add(cmd);
							knownDialogsWithThisCommandList = new List<string>(candidateDialogsList);
							++commandIndexInDialog;
						}
						else
						{
							List<string> interstingDialogs = COlpUtilMisc.IntersectStringLists(knownDialogsWithThisCommandList, candidateDialogsList);
							if (interstingDialogs.Count == 0)
							{
								SetCommonDialogNameAndCommandsIdAndReset(locOrOp, ref knownDialogsWithThisCommandList, ref commandsInCurrLineFromSameDialog, ref commandIndexInDialog);
								// handle the current command again as the first of a new group
								--iCmd;
							}
							else
							{
								commandsInCurrLineFromSameDialog.Add(cmd);
								knownDialogsWithThisCommandList = new List<string>(interstingDialogs);
								++commandIndexInDialog;
							}
						}
					}
					else
					{
						if (commandsInCurrLineFromSameDialog.Count == 0)
						{
							ReportNote("UP_NO_EXPLICIT_DIALOG_FOUND_TO_EDIT_CUSTOMIZED_OLP_COMMAND", cmd.CustomizedCommandName);
							cmd.CustomizedCommandId = Guid.NewGuid().ToString();
						}
						else // there is something in our list from previous commands.
						{
							SetCommonDialogNameAndCommandsIdAndReset(locOrOp, ref knownDialogsWithThisCommandList, ref commandsInCurrLineFromSameDialog, ref commandIndexInDialog);
							// handle the current command again as the first of a new group
							--iCmd;
						}
					}
				}
				catch (MissingMethodException ex)
				{
					ReportError("INSTALLED_CONTROLLER_NOT_COMPATIBLE_WITH_TUNE", RobotSystem.Controller.Name, ex.Message);
					// an old Controller-tune does not support one of the SDK methods
					commandsInCurrLineFromSameDialog.Clear();
					return;
				}
			}
			commandsInCurrLineFromSameDialog.Clear();
		}

		private void SetCommonDialogNameAndCommandsIdAndReset(IOlpUtilMotionParametrizableObjectWithCommands parentObj, ref List<string> ptnDialogs, ref List<COlpUtilRoboticCommand> custCmdList, ref int index)
		{
			int numOfCustCmds = custCmdList.Count;

			List<string> confirmedPtnDialogs = new List<string>();

			foreach (string sDialogName in ptnDialogs)
			{
				int numOfCommandsInTuneDialog = this.OlpCommandServicesGetNumberOfOlpCommandsInDialog(sDialogName);
				// get the number of commands for each of the relevant tune dialogs. those who have the num of commands we have in our list are sure to be usefull.
				if ((numOfCommandsInTuneDialog == -99999) || (numOfCommandsInTuneDialog == numOfCustCmds))
				{
					confirmedPtnDialogs.Add(sDialogName);
				}
			}
			if (confirmedPtnDialogs.Count > 0)
			{
				if (confirmedPtnDialogs.Count > 1)
				{
					ReportWarning("UP_MORE_THAN_ONE_DIALOG_FOUND_TO_EDIT_CUSTOMIZED_OLP_COMMANDS", string.Join(", ", confirmedPtnDialogs.ToArray()));
				}
				string sTuneDialogName = confirmedPtnDialogs[0];
				Guid guid = Guid.NewGuid();
				string sCommandGuid = guid.ToString();
				foreach (COlpUtilRoboticCommand cmd in custCmdList)
				{
					if (cmd != null)
					{
						cmd.CustomizedCommandDialogName = sTuneDialogName;
						cmd.CustomizedCommandId = sCommandGuid;
					}
				}
            }
			ptnDialogs.Clear();
			custCmdList.Clear();
			index = 0;
		}

		private TxUploadResult OlpCommandServicesUpload(string[] lines, out TxOlpUploadCustomizedOlpCommandData commandData)
		{
			if (RobotSystem.OlpCommandServices != null)
			{
				TxUploadResult res = RobotSystem.OlpCommandServices.Upload(lines, out commandData);
				if (commandData == null)
				{
					if (res == TxUploadResult.Success)
						res = TxUploadResult.TryNextLine;
					else if (res == TxUploadResult.FullSuccessButTryNextLineInCaseOfMore)
						res = TxUploadResult.PartialSuccessTryNextLine;
				}
				return res;
			}
			else
			{
				commandData = null;
				return TxUploadResult.TryNextLine;
			}
		}

		private TxUploadResult OlpMotionCommandServicesUpload(string[] lines, out TxOlpUploadCustomizedMotionCommandData commandData)
		{
			if (RobotSystem.OlpMotionCommandServices != null)
			{
				TxUploadResult res = RobotSystem.OlpMotionCommandServices.Upload(lines, out commandData);
				if (commandData == null)
				{
					if (res == TxUploadResult.Success)
						res = TxUploadResult.TryNextLine;
					else if (res == TxUploadResult.FullSuccessButTryNextLineInCaseOfMore)
						res = TxUploadResult.PartialSuccessTryNextLine;
				}
				return res;
			}
			else
			{
				commandData = null;
				return TxUploadResult.TryNextLine;
			}
		}

		/// <summary>
		/// Utility function to get the Dialog Names Property
		/// </summary>
		/// <param name="sCustomizedCommandName">string containing Oce-Name</param>
		/// <param name="iCommandIndexInDialog">int for commandIndex in dialog</param>
		/// <param name="currCmdDialogs">out list of strings containing dialog names that can cotain command in specifed index</param>
		/// <returns>an indication to success</returns>
		private bool OlpCommandServicesGetDialogsByOlpNameAndIndex(string sCustomizedCommandName, int iCommandIndexInDialog, out List<string> currCmdDialogs)
		{
			if (RobotSystem.OlpCommandServices != null)
			{
				return RobotSystem.OlpCommandServices.GetDialogsByOlpNameAndIndex(sCustomizedCommandName, iCommandIndexInDialog, out currCmdDialogs);
			}
			else
			{
				currCmdDialogs = null;
				return false;
			}
		}

		private int OlpCommandServicesGetNumberOfOlpCommandsInDialog(string sDialogName)
		{
			if (RobotSystem.OlpCommandServices != null)
			{
				try
				{
					string[] commandNames = RobotSystem.OlpCommandServices.GetOlpCommandNamesFromDialog(sDialogName);
					if (commandNames != null)
					{
						return commandNames.Length;
					}
				}
				catch { }
			}
			return -99999;
		}

		private void SetUserRoboticParametersOnOperation(IOlpUtilParametrizableObjectWithCommands op, ArrayList parms)
		{
			if (op == null)
				return;

			foreach (TxRoboticCompositeCommandElement el in parms)
			{
				string name = el.Type;
				TxRoboticCompositeCommandBoolElement elBool = el as TxRoboticCompositeCommandBoolElement;
				TxRoboticCompositeCommandIntElement elInt = el as TxRoboticCompositeCommandIntElement;
				TxRoboticCompositeCommandDoubleElement elDouble = el as TxRoboticCompositeCommandDoubleElement;
				TxRoboticCompositeCommandStringElement elString = el as TxRoboticCompositeCommandStringElement;
				TxRoboticCompositeCommandTxObjectElement elTxObject = el as TxRoboticCompositeCommandTxObjectElement;


				if (elBool != null)
				{
					op.SetBoolParameter(name, elBool.Value);
				}
				else if (elInt != null)
				{
					op.SetIntParameter(name, elInt.Value);
				}
				else if (elDouble != null)
				{
					op.SetDoubleParameter(name, elDouble.Value);
				}
				else if (elString != null)
				{
					op.SetStringParameter(name, elString.Value);
				}
				else if (elTxObject != null)
				{
					op.SetObjParameter(name, elTxObject.Value);
				}
			}
		}

		private void SetDynamicParametersOnOperation(IOlpUtilMotionParametrizableObjectWithCommands motionObject, List<TxOlpDynamicParameter> parms)
		{
			if (motionObject == null)
				return;

			COlpUtilLocation robLoc = motionObject as COlpUtilLocation;
			COlpUtilRoboticOperation robOp = motionObject as COlpUtilRoboticOperation;

			if (robLoc == null && robOp == null)
				return;

			foreach (TxOlpDynamicParameter parm in parms)
			{
				string dynamicParmName = parm.Name;
				Match m = COlpUtilConst.C_REGEX_DYNAMIC_PARAM_ON_OPERATION.Match(dynamicParmName);
				if (m != null && m.Success)
				{
					string op = m.Groups[1].Value;
					string type;
					string attrName;
					string attrValue;
					switch (op)
					{
						case ("NextSeamOp"):
							m_pendingParms.Add(parm);
							continue;
						case ("ParentOp"):
							if (robLoc != null)
								robOp = robLoc.ParentNonSeamOperation;
							break;
						case ("ParentSeamOp"):
							if (robLoc != null)
								robOp = robLoc.ParentOperation;
							break;
						default:
							break;
					}
					if (robOp != null)
					{
						type = "String";
						if (!string.IsNullOrEmpty(m.Groups[2].Value))
							type = m.Groups[2].Value;
						attrName = m.Groups[3].Value;
						attrValue = parm.Value;
						SetDynamicParamByType(robOp, type, attrName, attrValue);
					}
				}
			}
		}

		private void SetPendingDynamicParametersOnOperation(COlpUtilRoboticOperation robOp)
		{
			if (robOp == null)
				return;

			foreach (TxOlpDynamicParameter parm in m_pendingParms)
			{
				string dynamicParmName = parm.Name;
				Match m = COlpUtilConst.C_REGEX_DYNAMIC_PARAM_ON_OPERATION.Match(dynamicParmName);
				string type = "String";
				if (!string.IsNullOrEmpty(m.Groups[2].Value))
					type = m.Groups[2].Value;
				string attrName = m.Groups[3].Value;
				string attrValue = parm.Value;
				SetDynamicParamByType(robOp, type, attrName, attrValue);
			}

			m_pendingParms.Clear();
		}

		private void SetDynamicParamByType(COlpUtilRoboticOperation robOp, string sParamType, string sAttrName, string sParamValue)
		{
			switch (sParamType)
			{
				case ("Bool"):
					bool bVal = COlpUtilMisc.StringToBool(sParamValue);
					if (robOp.GetBoolParameter(sAttrName) != bVal)
						ReportWarning("UP_PROGRAM_DATA_WILL_OVERWRITE_LOCAL_DATA", "Operation parameter", sAttrName);
					robOp.SetBoolParameter(sAttrName, bVal);
					break;
				case ("Int"):
					int iVal = COlpUtilMisc.StringToInt(sParamValue);
					int iOldVal = robOp.GetIntParameter(sAttrName);
					if (iOldVal != -99999 && iOldVal != iVal)
						ReportWarning("UP_PROGRAM_DATA_WILL_OVERWRITE_LOCAL_DATA", "Operation parameter", sAttrName);
					robOp.SetIntParameter(sAttrName, iVal);
					break;
				case ("Double"):
					double dVal = COlpUtilMisc.StringToDouble(sParamValue);
					double dOldVal = robOp.GetDoubleParameter(sAttrName);
					if (dOldVal != -999999.270471 && dOldVal != dVal)
						ReportWarning("UP_PROGRAM_DATA_WILL_OVERWRITE_LOCAL_DATA", "Operation parameter", sAttrName);
					robOp.SetDoubleParameter(sAttrName, dVal);
					break;
				case ("String"):
					string sOldVal = robOp.GetStringParameter(sAttrName);
					if (sOldVal != null && sOldVal != string.Empty && sOldVal != sParamValue)
						ReportWarning("UP_PROGRAM_DATA_WILL_OVERWRITE_LOCAL_DATA", "Operation parameter", sAttrName);
					robOp.SetStringParameter(sAttrName, sParamValue);
					break;
				default:
					break;
			}
		}

		private void SetDynamicParametersOnRobot(COlpUtilRobotSystem robot, List<TxOlpDynamicParameter> parms)
		{
			if (robot == null)
				return;

			foreach (TxOlpDynamicParameter parm in parms)
			{
				string dynamicParmName = parm.Name;

				Match m = COlpUtilConst.C_REGEX_DYNAMIC_PARAM_ON_ROBOT_INSTANCE.Match(dynamicParmName);
				if (m != null && m.Success)
				{
					string type = m.Groups[1].Value;
					string attrName = m.Groups[3].Value;
					switch (type)
					{
						case ("Int"):
							int iVal = COlpUtilMisc.StringToInt(parm.Value);
							int iOldVal = robot.GetIntParameter(attrName);
							if (iOldVal != -99999 && iOldVal != iVal)
								ReportWarning("UP_PROGRAM_DATA_WILL_OVERWRITE_LOCAL_DATA", "Robot parameter", attrName);
							robot.SetIntParameter(attrName, iVal);
							break;
						case ("Double"):
							double dVal = COlpUtilMisc.StringToDouble(parm.Value);
							double dOldVal = robot.GetDoubleParameter(attrName);
							if (dOldVal != -999999.270471 && dOldVal != dVal)
								ReportWarning("UP_PROGRAM_DATA_WILL_OVERWRITE_LOCAL_DATA", "Robot parameter", attrName);
							robot.SetDoubleParameter(attrName, dVal);
							break;
						case ("String"):
							string sOldVal = robot.GetStringParameter(attrName);
							if (sOldVal != null && sOldVal != string.Empty && sOldVal != parm.Value)
								ReportWarning("UP_PROGRAM_DATA_WILL_OVERWRITE_LOCAL_DATA", "Robot parameter", attrName);
							robot.SetStringParameter(attrName, parm.Value);
							break;
						case ("Vector"):
							string axis = m.Groups[2].Value;
							double dValVec = COlpUtilMisc.StringToDouble(parm.Value);
							TxVector vec = robot.GetVectorParameter(attrName);
							bool bWarn = false;
							if (vec == null)
								vec = new TxVector();
							else
								bWarn = true;
							switch (axis.TrimStart('.'))
							{
								case ("X"):
									if (vec.X != dValVec && bWarn)
										ReportWarning("UP_PROGRAM_DATA_WILL_OVERWRITE_LOCAL_DATA", "Robot parameter", attrName + axis);
									vec.X = dValVec;
									break;
								case ("Y"):
									if (vec.Y != dValVec && bWarn)
										ReportWarning("UP_PROGRAM_DATA_WILL_OVERWRITE_LOCAL_DATA", "Robot parameter", attrName + axis);
									vec.Y = dValVec;
									break;
								case ("Z"):
									if (vec.Z != dValVec && bWarn)
										ReportWarning("UP_PROGRAM_DATA_WILL_OVERWRITE_LOCAL_DATA", "Robot parameter", attrName + axis);
									vec.Z = dValVec;
									break;
								default:
									break;
							}
							robot.SetVectorParameter(attrName, vec);
							break;
						default:
							break;
					}
				}
			}
		}

		private void SetPlannerSoftFieldsOnCustomizedLocation(COlpUtilLocation firstLoc, COlpUtilLocation secondLoc, TxOlpUploadCustomizedMotionCommandData commandData)
		{
			// Do nothing in BaseClass
		}

		private int RunPreUploadScript(String sPreUploadScriptName, string sFile, string tempFolder)
		{
			int exitCode = 0;
			string sPreUploadExchangeFile = CreatePreUploadExchangeFile(sFile);
			if (sPreUploadExchangeFile != null)
			{
				string fileRelativePath = COlpUtilMisc.GetRelativePath(sFile, RobotSystem.UploadFolder);
				RobotSystem.CopyFile(sFile, Path.Combine(tempFolder, fileRelativePath),true);
				if (AdditionalCopyFileExtensions != null && AdditionalCopyFileExtensions.Length > 0)
				{
					for(int i = 0; i < AdditionalCopyFileExtensions.Length ; i++)
					{
						string copyFile = Path.ChangeExtension(sFile, AdditionalCopyFileExtensions[i]);
						string copyFileRelativePath = COlpUtilMisc.GetRelativePath(copyFile, RobotSystem.UploadFolder);
						RobotSystem.CopyFile(copyFile, Path.Combine(tempFolder, copyFileRelativePath), true);
					}
				}
				COlpUtilMisc.RunExternalScript(this, sPreUploadScriptName, out exitCode, new string[] { sPreUploadExchangeFile });
				File.Delete(sPreUploadExchangeFile);
			}
			return exitCode;
		}
		
		private string CreatePreUploadExchangeFile(string uploadFile)
		{
			StringCollection exchangeFileData = new StringCollection();

			string sRobotName = "ROBOT_NAME,"+ RobotSystem.Name;
			exchangeFileData.Add(sRobotName);

			string sControllerVersion = RobotSystem.StringControllerVersion;
			if (sControllerVersion == null)
				sControllerVersion = string.Empty;
			string sVersion = "CONTROLLER_VERSION," + sControllerVersion;
			exchangeFileData.Add(sVersion);

			ITxRobotRRSController controller = RobotSystem.Controller as ITxRobotRRSController;
			string sRRSVersion = "RRS_VERSION," + controller.Version;
			exchangeFileData.Add(sRRSVersion);

			string sDataFolder = "MACHINE_DATA_FOLDER," + RobotSystem.PrivateFolder;
			exchangeFileData.Add(sDataFolder);

			string sRelativePath = "UPLOAD_FILE," + uploadFile;
			exchangeFileData.Add(sRelativePath);

			string sStudyName = TxApplication.ActiveDocument.FinalDestination;
			if (sStudyName == null || sStudyName == string.Empty)
				sStudyName = TxApplication.ActiveDocument.CurrentStudy.Name;
			if (sStudyName != null && sStudyName != string.Empty)
			{
				string sStudy = "STUDY," + sStudyName;
				exchangeFileData.Add(sStudy);
			}

			string sDefaultDownloadFolder = RobotSystem.DefaultDownloadFolder;
			if (sDefaultDownloadFolder != null && sDefaultDownloadFolder != string.Empty)
			{
				string defFold = "DEFAULT_DOWNLOAD_FOLDER," + sDefaultDownloadFolder;
				exchangeFileData.Add(defFold);
			}

			string sTmpFileName = Path.GetTempFileName();
			if (RobotSystem.WriteFullFile(sTmpFileName, exchangeFileData, false))
			{
				return sTmpFileName;
			}
			return null;
		}

		private void AppendParametersCustomizedLocation(TxOlpUploadCustomizedMotionCommandData commandData, TxOlpUploadCustomizedDataDef[] allDataDefs)
		{
			if (allDataDefs == null || allDataDefs.Length <= 0)
				return;

			for (int iDataDef=0; iDataDef<allDataDefs.Length; ++iDataDef)
			{
				bool bHasData = false;
				foreach (TxOlpCustomizedData data in (commandData as TxOlpUploadCustomizedOlpCommandData).CustomizedData)
				{
					if (allDataDefs[iDataDef].CustomizedData != null && data.Name.Trim() == allDataDefs[iDataDef].CustomizedData.Name.Trim())
					{
						bHasData = true;
						break;
					}
				}
				if (bHasData)
				{
					ArrayList addData = allDataDefs[iDataDef].CommandCreationData.Elements;

					if (addData != null && addData.Count > 0 && commandData.CommandCreationData != null && commandData.CommandCreationData.Elements != null)
					{
						ArrayList originalElements = commandData.CommandCreationData.Elements.Clone() as ArrayList;
						foreach (TxRoboticCompositeCommandElement aElement in addData)
						{
							int iListData = 0;
							for (; iListData < originalElements.Count; iListData++)
							{
								if (aElement.Type == (originalElements[iListData] as TxRoboticCompositeCommandElement).Type)
									break;
							}
							if (iListData >= originalElements.Count)
							{
								originalElements.Add(aElement);
							}
						}
						commandData.CommandCreationData.Elements = originalElements;
					}
					if (allDataDefs[iDataDef].DynamicParameters != null && allDataDefs[iDataDef].DynamicParameters.Count > 0 && commandData.DynamicParameters != null && commandData.DynamicParameters.Count > 0)
					{
						List<TxOlpDynamicParameter> originalDynamicParmaters = new List<TxOlpDynamicParameter>();
						originalDynamicParmaters.AddRange(commandData.DynamicParameters);
						foreach (TxOlpDynamicParameter aDp in allDataDefs[iDataDef].DynamicParameters)
						{
							int iListData = 0;
							for (; iListData < originalDynamicParmaters.Count; iListData++)
							{
								if (aDp.Name == originalDynamicParmaters[iListData].Name)
									break;
							}
							if (iListData >= originalDynamicParmaters.Count)
							{
								originalDynamicParmaters.Add((TxOlpDynamicParameter)aDp);
							}
						}
						commandData.DynamicParameters = originalDynamicParmaters;
					}
				}
			}
		}

		private void AppendParametersCustomizedCommand(TxOlpUploadCustomizedOlpCommandData commandData, TxOlpUploadCustomizedDataDef[] allDataDefs)
		{
			if (allDataDefs == null || allDataDefs.Length <= 0)
				return;

			for (int iDataDef = 0; iDataDef < allDataDefs.Length; ++iDataDef)
			{
				bool bHasData = false;
				foreach (TxOlpCustomizedData data in commandData.CustomizedData)
				{
					if (data.Name == allDataDefs[iDataDef].CustomizedData.Name)
					{
						bHasData = true;
						break;
					}
				}
				if (bHasData)
				{
					ArrayList addData = allDataDefs[iDataDef].CommandCreationData.Elements;

					if (addData != null && addData.Count > 0 && commandData.CommandCreationData != null && commandData.CommandCreationData.Elements != null && commandData.CommandCreationData.Elements.Count > 0)
					{
						ArrayList originalElements = commandData.CommandCreationData.Elements.Clone() as ArrayList;
						foreach (TxRoboticCompositeCommandElement aElement in addData)
						{
							int iListData = 0;
							for (; iListData < originalElements.Count; iListData++)
							{
								if (aElement.Type == (originalElements[iListData] as TxRoboticCompositeCommandElement).Type)
									break;
							}
							if (iListData >= originalElements.Count)
							{
								originalElements.Add(aElement);
							}
						}
						commandData.CommandCreationData.Elements = originalElements;
					}
					if (allDataDefs[iDataDef].DynamicParameters != null && allDataDefs[iDataDef].DynamicParameters.Count > 0 && commandData.DynamicParameters != null && commandData.DynamicParameters.Count > 0)
					{
						List<TxOlpDynamicParameter> originalDynamicParmaters = new List<TxOlpDynamicParameter>();
						originalDynamicParmaters.AddRange(commandData.DynamicParameters);
						foreach (TxOlpDynamicParameter aDp in allDataDefs[iDataDef].DynamicParameters)
						{
							int iListData = 0;
							for (; iListData < originalDynamicParmaters.Count; iListData++)
							{
								if (aDp.Name == originalDynamicParmaters[iListData].Name)
									break;
							}
							if (iListData >= originalDynamicParmaters.Count)
							{
								originalDynamicParmaters.Add((TxOlpDynamicParameter)aDp);
							}
						}
						commandData.DynamicParameters = originalDynamicParmaters;
					}
				}
			}
		}

		private void UpdateSeamInformation(COlpUtilRoboticOperation seamOp, TxOlpUploadCustomizedMotionCommandData commandData)
		{
			string sSeamMfgName = FindDynamicParameterValueByName(commandData.DynamicParameters, "SeamMfgName");
			string sSeamOpName = FindDynamicParameterValueByName(commandData.DynamicParameters, "SeamOpName");

			// If one is missing and the other exists, set them to be identical. 
			if (sSeamMfgName == null && sSeamOpName != null)
			{
				sSeamMfgName = sSeamOpName + "Mfg";
			}
			else if (sSeamMfgName != null && sSeamOpName == null)
			{
				sSeamOpName = Regex.Replace(sSeamMfgName, "Mfg$", "", RegexOptions.IgnoreCase);
			}

			if (sSeamOpName != null && sSeamMfgName != null)
			{
				seamOp.Name = sSeamOpName;
				TxRoboticSeamOperation seamRO = seamOp.TxOperation as TxRoboticSeamOperation;
				if (seamRO != null)
				{
					seamRO.SeamMfgFeature.Name = sSeamMfgName;
				}
			}

		}

		private bool IsCustomizedProcessOlpCommand(ref string buffer, COlpUtilStringReader re, out EnumOlpUtilProcess process, out string locType)
		{
			process = EnumOlpUtilProcess.UNDEFINED;
			locType = null;

			int posInFile = re.Pos;
			string sOriginalBuffer = buffer;

			TxOlpUploadCustomizedOlpCommandData commandData;
			if (UploadCustomizedOlpCommand(ref buffer, re, out commandData))
			{
				if (commandData.AdditionalInformation.ContainsKey(C_ATTR_UPLOAD_LOCATION_TYPE))
					locType = commandData.AdditionalInformation[C_ATTR_UPLOAD_LOCATION_TYPE];

				if (locType != null)
				{
					process = GetProcessFromCustomizedCommandData(commandData);
				}
			}

			// Not a location type command: restore the reader
			if (locType == null)
			{
				re.Pos = posInFile;
				buffer = sOriginalBuffer;
			}

			return (locType != null);
		}

		private List<tOlpUtilProcedureNameAndBody> ExtractProceduresFromFile(string sMainProgramFile)
		{
			COlpUtilFileReader re = new COlpUtilFileReader(this);
			if (!re.OpenFile(sMainProgramFile))
			{
				ReportError("CANNOT_OPEN_FILE_FOR_READING", sMainProgramFile);
				return null;
			}
			string contents = re.FullContents;
			re.Close();

			return ExtractProcedures(contents);
		}

		private EnumOlpUtilLocType GetCustomizedAdditionalLocationType(StringDictionary dicAdditionalKeys)
		{
			if (dicAdditionalKeys != null && dicAdditionalKeys.ContainsKey("customProcessType"))
			{
				string sCustomizedProcessType = dicAdditionalKeys["customProcessType"];
				return RobotSystem.GetLocationTypeFromCustomProcessType(sCustomizedProcessType);
			}
			return EnumOlpUtilLocType.UNDEFINED;
		}

		private class CAuxiliaryProgramFile
		{
			public CAuxiliaryProgramFile(string sFileName)
			{
				m_sFileName = sFileName;
				m_bAlreadyUploaded = false;
			}

			public string FileName
			{
				get
				{
					return m_sFileName;
				}
			}

			public bool IsAlreadyUploaded
			{
				get
				{
					return m_bAlreadyUploaded;
				}
				set
				{
					m_bAlreadyUploaded = value;
				}
			}

			private string m_sFileName;
			private bool m_bAlreadyUploaded;
		}

		protected string m_sMainProgramFile;
		protected bool m_bVrcFilesUploadEnd = false;

		protected string m_sCurrentUploadedFile;
		protected COlpUtilCompoundOperation m_rootUploadCompoundOperation;
		protected bool m_bNotifyAllApplicationsToReloadDataDefinitionsRequired;

		private EnumOlpUtilSimulationEngine m_simulationEngine;
		private bool m_bLicenseCheckFailed;
		private COlpUtilRoboticOperation m_currentUploadedOperation;
		private COlpUtilRoboticOperation m_currentUploadedNonSeamOperation;
		private COlpUtilLocation m_currentUploadedLocation;
		private COlpUtilRoboticProgram m_lastCreatedRoboticProgram;
		private string m_sExplicitRoboticProgramName;
		private bool m_bUploadCustomizedOlpCommandsDisabled = false;
		private bool m_bUploadCustomizedMotionCommandsDisabled = false;
		private StringCollection m_scControllerSpecificData;
		internal bool m_bIsVrcUpload = false;

		private ArrayList m_auxiliaryProgramFilesToUpload = new ArrayList();

		private const string C_STR_ROOT_UPLOAD_COMPOUND_OPERATION_NAME_FMT = "Upload {0} - {1} ({2} - {3})";
		private const string C_STR_ROOT_UPLOAD_COMPOUND_OPERATION_SHORT_NAME_FMT = "Upload {0}";
		private const string C_STR_ROOT_UPLOAD_COMPOUND_OPERATION_DESCRIPTION_FMT = "Upload for {0} by {1} on {2} at {3}";

		private const string C_ATTR_MFG_TYPE = "MfgType";
		private const string C_ATTR_UPLOAD_LOCATION_TYPE = "UploadLocationType";
		private const string C_STR_UPLOAD_LOCATION_TYPE_SEAM_START = "Seam Start";
		private const string C_STR_UPLOAD_LOCATION_TYPE_SEAM_MIDDLE = "Seam Middle";
		private const string C_STR_UPLOAD_LOCATION_TYPE_SEAM_END = "Seam End";
		private const string C_STR_UPLOAD_LOCATION_TYPE_SEAM_SINGLE = "Seam Single";
		private const string C_STR_UPLOAD_LOCATION_TYPE_WELD = "Weld";
		private Dictionary<string, TxOlpUploadCustomizedOlpCommandData> m_dicCustomizedOlpCommand = new Dictionary<string, TxOlpUploadCustomizedOlpCommandData>();
		private Dictionary<string, TxOlpUploadCustomizedOlpCommandData> m_dicPartialCustomizedOlpCommand = new Dictionary<string, TxOlpUploadCustomizedOlpCommandData>();
		private Dictionary<string, TxOlpUploadCustomizedOlpCommandData> m_dicFullOrPartialCustomizedOlpCommand = new Dictionary<string, TxOlpUploadCustomizedOlpCommandData>();

		private Dictionary<string, TxOlpUploadCustomizedMotionCommandData> m_dicCustomizedMotionCommand = new Dictionary<string, TxOlpUploadCustomizedMotionCommandData>();
		private Dictionary<string, TxOlpUploadCustomizedMotionCommandData> m_dicPartialCustomizedMotionCommand = new Dictionary<string, TxOlpUploadCustomizedMotionCommandData>();
		private Dictionary<string, TxOlpUploadCustomizedMotionCommandData> m_dicFullOrPartialCustomizedMotionCommand = new Dictionary<string, TxOlpUploadCustomizedMotionCommandData>();

		private List<TxOlpDynamicParameter> m_pendingParms = new List<TxOlpDynamicParameter>();
	}
}
