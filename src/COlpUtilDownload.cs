using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using Tecnomatix.DnSoftwareAnalyticsServices;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.PrivateImplementationDetails;
using Tecnomatix.Planning;
using TxEuOlpUtil.Properties;


namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief The COlpUtilDownload class wraps the ITxCustomRoboticOperation
    /// interface for human and robot operation, and adds simplified methods
    /// to perform offline programming through Visual Basic.
    /// \endif
    /// \if JapaneseDoc
    /// \brief COlpUtilDownload クラスは人間と動作させているオペレーションのための ITxCustomRoboticOperation
    /// のインターフェースをラップして、Visual Basic を通してオフラインのプログラミングを行うために簡素化方法
    /// を追加します。
    /// \endif
    public abstract class COlpUtilDownload : COlpUtilApplicationLayer
    {
        private const string C_STR_INVALID_CUSTOMIZED_MOTION_COMMAND_FMT = "[Invalid Motion] {0}";

        private const string C_STR_TX_ERROR = "{{TX_ERROR}}";          // wraps error for simulation
        private const string C_STR_TX_ERROR_END = "{{TX_ERROR_END}}";  // end of error for simulation
        private const string C_STR_TX_GENERAL_ERROR = "{{TX_GENERAL_ERROR}}";  // wraps general error for simulation
        private const string C_STR_TX_GENERAL_ERROR_END = "{{TX_GENERAL_ERROR_END}}";  // end of general error for simulation
        private const string C_STR_LOCATION = "Location ";
        private const string C_STR_OPERATION = "Operation ";

        protected const string C_STR_LOG_FILE_EXTENSION = "log";

        private COlpUtilLocation m_currLocation;                     // the current location being downloaded (if any)
        private COlpUtilRoboticOperation m_currOperation;            // the current operation being downloaded (if any)
        private COlpUtilMultiRobotSyncMotionStep m_currMotionStep;   // the current motion step being downloaded (if any)
        private int m_busyCursorLevel;                               // updated by the SetBusyCursor and RestoreCursor methods
        private Cursor m_originalCursor;                             // the original cursor when the first busy cursor operation occurred
        private EnumOlpUtilSimulationEngine m_simulationEngine;      // variable to choose b/w ROBCAD and Virtual Pilot
        private DateTime m_dateDownloadStart;                        // The date shortly before the download starts
        private bool m_bFatalErrorOccurred;                          // Indicates whether errors occurred while downloading
        private bool m_bInsertSimulationMarkups;                     // flag to determine whether to insert error markups into the generated program
        // the schedule to process when downloading
        protected COlpUtilTxObjectList m_tunePrograms;
        // the current programn to download from the schedule
        protected COlpUtilTxObject m_currentTuneProgram;
        // the name of the main file containing the program to download
        // (may be null if the user has not been prompted to specify a name yet)
        protected string m_mainProgramFile;

        // A list of the used filenames and their associated tab items in the forms to open after the download has completed
        protected List<CUiOlpUtilMultiFilesViewer.tOlpUtilTabAndFile> m_generatedTabsAndFiles;

        //  true when driven from the VRC (remote control)
        internal bool m_bIsVrcDownload;

        protected abstract string MainProgramFileFilter { get; }
        protected abstract string MainProgramFileDefaultExtension { get; }
        protected abstract string LicenseKey { get; }

        protected abstract void DownloadPathInformation(COlpUtilRoboticOperation op);   // download information about the path from a robotic operation (relevant to robot centric)
        protected abstract void DownloadLocationInformation(COlpUtilLocation loc);      // download information about the location

        // set file contents into file buffers before because the downloaded contents should be
        // displayed in the viewer even if the download fails with errors later in the download process.
        protected abstract bool WriteProgramFilesToDisk();                                   // write the current program to disk

        private EnumOlpUtilRobotCooperationMode m_cooperationMode = EnumOlpUtilRobotCooperationMode.NONE;
        private ArrayList m_auxiliaryRoboticOperationsToDownload = new ArrayList();
        private bool m_bDisplayGeneratedFiles = true;
        protected StringCollection m_errorsWarningsAndNotes = new StringCollection();

        public COlpUtilDownload(EnumOlpUtilSimulationEngine simulationEngine)
        {
            m_tunePrograms = null;
            m_currentTuneProgram = null;
            m_currLocation = null;
            m_currMotionStep = null;
            m_mainProgramFile = null;
            m_simulationEngine = simulationEngine;
            m_generatedTabsAndFiles = new List<CUiOlpUtilMultiFilesViewer.tOlpUtilTabAndFile>();
            m_jumpToLocEngine = new COlpUtilJumpToLocEngine(this, false);
        }

        // member access
        /// \if EnglishDoc
        /// \brief Gets the main program base name
        /// without the directory or extension.
        /// \return the program base name
        /// \endif
        /// \if JapaneseDoc
        /// \brief ディレクトリか拡張子なしのメインプログラムベース名を取得してください。
        /// \return プログラムベース名
        /// \endif
        public string MainProgramBaseName
        {
            get { return Path.GetFileNameWithoutExtension (m_mainProgramFile); }
        }

        /// \if EnglishDoc
        /// \brief Indicates whether or not we are inserting simulation markups into the generated script/program file.
        /// \return true if we are inserting simulation markups, false if not
        /// \endif
        /// \if JapaneseDoc
        /// \brief 生成されたスクリプトまたはプログラムを挿入かどうかしていたシミュレーションマークを指示する。
        /// \return マークを挿入しているシミュレーションであるならば true ,それ以外は false
        /// \endif
        public bool InsertSimulationMarkups
        {
            get { return m_bInsertSimulationMarkups; }
            set { m_bInsertSimulationMarkups = value; }
        }

        /// \if EnglishDoc
        /// \brief Indicates if the download is VRC staff
        /// \return true if we are insert VRC staff
        /// \endif
        /// \if JapaneseDoc
        /// /// \brief VRCスタッフをインサートしていることになるならば VRCスタッフを指示する。
        /// \return true VRC スタッフは挿入している
        /// \endif
        public bool IsVrcDownload
        {
            get { return m_bIsVrcDownload; }
        }

        protected bool HaveErrorsWarningsOrNotesOccurred
        {
            get { return m_errorsWarningsAndNotes.Count > 0; }
        }

        /// \if EnglishDoc
        /// \brief Gets the current schedulable program selected to be downloaded.
        /// \return the current schedulable program
        /// \endif
        /// \if JapaneseDoc
        /// \brief ダウンロードのために選ばれた current schedulable プログラムを取得します。
        /// \return 現在の schedulable プログラム
        /// \endif
        public COlpUtilTxObject CurrentDownloadedProgram
        {
            get { return m_currentTuneProgram; }
        }

        /// \if EnglishDoc
        /// \brief Gets all robotic operations that need to be downloaded by the current model.
        /// This includes current schedulable program or operation plus any necessary secondary robotic operations
        /// that are defined in locations.
        /// \return the list of current robotic operation that need to be downloaded
        /// \endif
        /// \if JapaneseDoc
        /// \brief 現在のモデルによりダウンロードする必要があるすべての動作させているオペレーションを取得します。
        /// ロケーションの中で定義されていて、これは current schedulable プログラムまたはオペレーションプラス
        /// の必要なセカンダリの動作させているオペレーションを含んでいます。
        /// \return 現在の動作させているオペレーションのリストは、ダウンロードする必要があります。
        /// \endif
        public COlpUtilTxObjectList RoboticOperationsInCurrentDownloadedProgram
        {
            get
            {
                COlpUtilTxObjectList rr = new COlpUtilTxObjectList(this);

                if (RobotSystem.DownOptionScheduleType == EnumOlpUtilDownloadOptionScheduleType.TEMPLATE_MERGER)
                {
                    // send and declare all operations in the schedule
                    foreach (COlpUtilTxObject tuneProgram in m_tunePrograms)
                    {
                        // schedule object can be a robotic program or operations
                        COlpUtilRoboticOperation op = tuneProgram as COlpUtilRoboticOperation;
                        if (op != null)
                        {
                            if (null != op.Name)
                                rr.Add(op);
                        }
                        else
                        {
                            COlpUtilRoboticProgram prog = tuneProgram as COlpUtilRoboticProgram;
                            if (prog != null)
                            {
                                if (null != prog.Name)
                                {
                                    // when single operation in progam as robotic operation object
                                    // when more operation in program as robotic operation collection
                                    foreach (COlpUtilTxObject element in prog.Elements)
                                    {
                                        op = element as COlpUtilRoboticOperation;
                                        if (op != null)
                                        {
                                            if (null != op.Name)
                                                rr.Add(op);
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
                else if (CurrentDownloadedProgram is COlpUtilRoboticProgram)
                    rr = (CurrentDownloadedProgram as COlpUtilRoboticProgram).Elements;
                else if (CurrentDownloadedProgram is COlpUtilRoboticOperation)
                {
                    COlpUtilRoboticOperation op = CurrentDownloadedProgram as COlpUtilRoboticOperation;
                    rr.Add(op);
                }
                return rr;
            }
        }

        // protected accessors
        protected string MainProgramFileName
        {
            get { return m_mainProgramFile; }
        }

        protected string MainProgramDirectoryName
        {
            get { return Path.GetDirectoryName(MainProgramFileName); }
        }

        protected string LogFileNameExtension
        {
            get { return C_STR_LOG_FILE_EXTENSION; }
        }

        protected COlpUtilLocation CurrentLocation
        {
            get { return m_currLocation; }
            set { m_currLocation = value; }
        }

        protected COlpUtilRoboticOperation CurrentOperation
        {
            get { return m_currOperation; }
            set { m_currOperation = value; }
        }

        protected COlpUtilMultiRobotSyncMotionStep CurrentMotionStep
        {
            get { return m_currMotionStep; }
        }

        public EnumOlpUtilRobotCooperationMode CooperationMode
        {
            get { return m_cooperationMode; }
        }

        // virtual accessors
        protected virtual string LogFileName
        {
            get
            {
                return Path.ChangeExtension(m_mainProgramFile, C_STR_LOG_FILE_EXTENSION);
            }
        }

        /// \if EnglishDoc
        /// \brief A command to send a list of all downloaded files back to the TX.
        /// The command format is  DOWNLOAD_FILES,<a list of all the output files and the log file.
        ///  the default implementation indicates that no files were downloaded (for a silent download)
        ///  \return the file names in the download folder.
        /// \endif
        /// \if JapaneseDoc
        /// \brief ダウンロードされた全フィールドリストをTXに帰すための命令（Command)。命令形式は ダウンロードファイル　であり、<出力フィールド＞とログフィールドの全リスト。
        /// デフォルトの実施は、（静かなダウンロードのために）、フィールドがダウンロードされなかったことを示す。
        /// \return ダウンロードフォルダに入っているフィールド名。
        /// \endif
        protected virtual string PostDownFilesLine
        {
            get
            {
                string slist = string.Empty;
                foreach (CUiOlpUtilMultiFilesViewer.tOlpUtilTabAndFile item in m_generatedTabsAndFiles)
                {
                    // In case the current OLP "program has one operations then "DownloadLine" could contains the full path relying on the operationName
                    // That is because there is no main program name (the name of the current OLP program)
                    string localDownloadLine = item.File;
                    if (localDownloadLine != null && localDownloadLine != String.Empty)
                    {
                        slist = slist + Path.GetFileName(localDownloadLine) + ",";
                    }
                }
                // Add log file.
                if (File.Exists(LogFileName))
                {
                    slist += Path.GetFileName(LogFileName);
                }
                return string.Format("DOWNLOAD_FILES,{0}", slist);
            }
        }

        /// \if EnglishDoc
        /// \brief A command to send In addition to generating the script files and the *.LOG file, let's Send the
        /// downloaded files to Process-Simulate. This line has this format: SendBackFILE,<full folder name>.  eg
        ///     C:\MyProcessSimDz\RobotExpert\Roboguide_std\program
        /// the default implementation indicates that no folder is downloaded (for a silent download)
        /// \return the file names in the download folder.
        /// \endif
        /// \if JapaneseDoc
        /// \brief スクリプトファイルと*.LOGファイルを作成に加えて、Process-Simulate へダウンロードされたファイルを
        /// 送信するのに送る命令。この行は、このフォーマットを持っている： ダウンロードFILE,MyProcessSimのdz \RobotExpert \Roboguide_std \プログラム。
        /// デフォルト実施はどんなフォルダーも(静かなダウンロードのために)ダウンロードされないことを示します。
        /// \return ダウンロードフォルダにはファイル名が入っています。
        /// \endif
        public string DownloadFolder
        {
            get { return (m_mainProgramFile == null) ? null : Path.GetDirectoryName(m_mainProgramFile); }
        }

        protected virtual int DefaultFilterIndex
        {
            get { return -99999; }
        }

        // public abstract methods (defined by subclasses and implemented by COlpUtilDownload and its subclasses)
        /// \if EnglishDoc
        /// \brief Sets the log file name.
        /// Each time an NotInitialized occurs (that allows you to continue the download), write the message
        /// to the log file.
        /// Format is: "Error, <location>, <message>".
        /// \param sMessageFormat The message.
        /// \param args an array of objects to write using format.
        /// \endif
        /// \if JapaneseDoc
        /// \brief ログファイル名を設定します。
        /// NotInitializedが発生するたびに、（ダウンロードを継続することを可能にする）
        /// ログフィールドにメッセージが書かれる。フォーマットは次の通り：”エラー、＜ロケーション＞、＜message＞”。
        /// \param sMessageFormat メッセージ。
        /// \param args フォーマットを使って書かれる目的のアレイ。
        /// \endif
        public override void ReportError(string sMessageFormat, params object[] args)
        {
            string completeMessage = BuildMessage(sMessageFormat, args);

            if (m_tunePrograms != null && m_tunePrograms.Count > 1)
            {
                // currently downloading a schedule (i.e.: more than 1 program)
                if (m_currLocation != null)
                    completeMessage = BuildMessage("DOWN_ERROR_AT_PROG_LOC", CurrentDownloadedProgram.Name, m_currLocation.Name, completeMessage);
                else if (m_currOperation != null)
                    completeMessage = BuildMessage("DOWN_ERROR_AT_PROG_OP", CurrentDownloadedProgram.Name, m_currOperation.Name, completeMessage);
                else
                    completeMessage = BuildMessage("DOWN_ERROR_AT_PROG", CurrentDownloadedProgram.Name, completeMessage);
            }
            else
            {
                if (m_currLocation != null)
                    completeMessage = BuildMessage("ERROR_AT", C_STR_LOCATION + m_currLocation.Name, completeMessage);
                else if (m_currOperation != null)
                    completeMessage = BuildMessage("ERROR_AT", C_STR_OPERATION + m_currOperation.Name, completeMessage);
                else
                    completeMessage = GetString("ERROR") + completeMessage;
            }

            if (InsertSimulationMarkups)
            {
                string markupMessage;
                string markupMessageEnd;
                if (m_currLocation != null || m_currOperation != null)
                {
                    markupMessage = C_STR_TX_ERROR;
                    markupMessageEnd = C_STR_TX_ERROR_END;
                }
                else
                {
                    markupMessage = C_STR_TX_GENERAL_ERROR;
                    markupMessageEnd = C_STR_TX_GENERAL_ERROR_END;
                }


                // markups no longer require "T" since we no longer support pre-8.0 simulation
                AddToMainBody(markupMessage);               // wrap error & warning markups
                AddToMainBody(completeMessage);             // add the offending line(s)
                AddToMainBody(markupMessageEnd);
            }

            m_errorsWarningsAndNotes.Add(completeMessage);
        }

        /// \if EnglishDoc
        /// \brief Sets the log file name.
        /// Each time an Operation error occurs, write the message to the log file.
        /// Format is: "Error, <operation>, <message>".
        /// \param sMessageFormat The message.
        /// \param args an array of objects to write using format.
        /// \endif
        /// \if JapaneseDoc
        /// \brief ログファイル名を設定します。Operation エラーが発生するたびに、
        /// ログフィールドにメッセージが書かれる。フォーマットは次の通り：”Error、＜Operation＞、＜message＞”。
        /// \param sMessageFormat メッセージ。
        /// \param args フォーマットを使って書かれる目的のアレイ。
        /// \endif
        public virtual void ReportOperationError(string sMessageFormat, params object[] args)
        {
            string completeMessage = BuildMessage(sMessageFormat, args);

            if (m_tunePrograms != null && m_tunePrograms.Count > 1)
            {
                // currently downloading a schedule (i.e.: more than 1 program)
                if (m_currOperation != null)
                    completeMessage = BuildMessage("DOWN_ERROR_AT_PROG_OP", CurrentDownloadedProgram.Name, m_currOperation.Name, completeMessage);
                else
                    completeMessage = BuildMessage("DOWN_ERROR_AT_PROG", CurrentDownloadedProgram.Name, completeMessage);
            }
            else
            {
                if (m_currOperation != null)
                    completeMessage = BuildMessage("ERROR_AT", C_STR_OPERATION + m_currOperation.Name, completeMessage);
                else
                    completeMessage = GetString("ERROR") + completeMessage;
            }

            if (InsertSimulationMarkups)
            {
                // markups no longer require "T" since we no longer support pre-8.0 simulation
                AddToMainBody(C_STR_TX_GENERAL_ERROR); // wrap error & warning markups
                AddToMainBody(completeMessage); // add the offending line(s)
                AddToMainBody(C_STR_TX_GENERAL_ERROR_END);
            }
            m_errorsWarningsAndNotes.Add(completeMessage);
        }

        /// \if EnglishDoc
        /// \brief Sets the log file name.
        /// Each time an NotInitialized occurs (that causes the download to stop), write the message to the log file.
        /// Format is: "Error, <location>, <message>".
        /// \param sMessageFormat The message.
        /// \param args an array of objects to write using format.
        /// \endif
        /// \if JapaneseDoc
        /// \brief ログファイル名を設定します。
        /// NotInitializedが発生するたびに、（ダウンロードを止める）ログフィールドにメッセージが書かれる。
        /// フォーマットは次の通り：”エラー、＜ロケーション＞、＜message＞”。
        /// \param sMessageFormat メッセージ。
        /// \param args フォーマットを使って書かれる目的のアレイ。
        /// \endif
        public virtual void ReportFatalError(string sMessageFormat, params object[] args)
        {
            m_bFatalErrorOccurred = true;

            if (InsertSimulationMarkups)
            {
                ReportError(sMessageFormat, args);
                return;
            }

            string completeMessage = BuildMessage(sMessageFormat, args);

            if (m_tunePrograms != null && m_tunePrograms.Count > 1)
            {
                // currently downloading a schedule (i.e.: more than 1 program)
                if (m_currLocation != null)
                    completeMessage = BuildMessage("DOWN_FATAL_ERROR_AT_PROG_LOC", CurrentDownloadedProgram.Name, m_currLocation.Name, completeMessage);
                else if (m_currOperation != null)
                    completeMessage = BuildMessage("DOWN_FATAL_ERROR_AT_PROG_OP", CurrentDownloadedProgram.Name, m_currOperation.Name, completeMessage);
                else
                    completeMessage = BuildMessage("DOWN_FATAL_ERROR_AT_PROG", CurrentDownloadedProgram.Name, completeMessage);
            }
            else
            {
                if (m_currLocation != null)
                    completeMessage = BuildMessage("FATAL_ERROR_AT", C_STR_LOCATION + m_currLocation.Name, completeMessage);
                else if (m_currOperation != null)
                    completeMessage = BuildMessage("FATAL_ERROR_AT", C_STR_OPERATION + m_currOperation.Name, completeMessage);
                else
                    completeMessage = GetString("FATAL_ERROR") + completeMessage;
            }
            m_errorsWarningsAndNotes.Add(completeMessage);
        }

        /// \if EnglishDoc
        /// NotInitialized error caused by an Internal NotInitialized has occurred.
        /// Each time an NotInitialized occurs (that allows you to continue the download), write the message
        /// to the log file.
        /// Format is: "Error, <location>, <message>".
        /// \param sMessageFormat The message.
        /// \param args an array of objects to write using format.
        /// \endif
        /// \if JapaneseDoc
        /// 内部エラーによって引き起こされたエラー。
        /// NotInitializedが発生するたびに、（ダウンロードを継続するのを容認する）ログファイルにメッセージが書かれます。
        /// フォーマットは次の通り：”エラー、＜ロケーション＞、＜message＞”。
        /// \param sMessageFormat メッセージ。
        /// \param args フォーマットを使って書かれる目的のアレイ。
        /// \endif
        public override void ReportInternalError(string sMessageFormat, params object[] args)
        {
            string completeMessage = string.Format(sMessageFormat, args);

            if (m_tunePrograms != null && m_tunePrograms.Count > 1)
            {
                // currently downloading a schedule (i.e.: more than 1 program)
                if (m_currLocation != null)
                    completeMessage = BuildMessage("DOWN_INTERNAL_ERROR_AT_PROG_LOC", CurrentDownloadedProgram.Name, m_currLocation.Name, completeMessage);
                else if (m_currOperation != null)
                    completeMessage = BuildMessage("DOWN_INTERNAL_ERROR_AT_PROG_OP", CurrentDownloadedProgram.Name, m_currOperation.Name, completeMessage);
                else
                    completeMessage = BuildMessage("DOWN_INTERNAL_ERROR_AT_PROG", CurrentDownloadedProgram.Name, completeMessage);
            }
            else
            {
                if (m_currLocation != null)
                    completeMessage = BuildMessage("INTERNAL_ERROR_AT", C_STR_LOCATION + m_currLocation.Name, completeMessage);
                else if (m_currOperation != null)
                    completeMessage = BuildMessage("INTERNAL_ERROR_AT", C_STR_OPERATION + m_currOperation.Name, completeMessage);
                else
                    completeMessage = GetString("INTERNAL_ERROR") + completeMessage;
            }

            if (InsertSimulationMarkups)
            {
                string markupMessage;
                string markupMessageEnd;
                if (m_currLocation != null || m_currOperation != null)
                {
                    markupMessage = C_STR_TX_ERROR;
                    markupMessageEnd = C_STR_TX_ERROR_END;
                }
                else
                {
                    markupMessage = C_STR_TX_GENERAL_ERROR;
                    markupMessageEnd = C_STR_TX_GENERAL_ERROR_END;
                }


                // markups no longer require "T" since we no longer support pre-8.0 simulation
                AddToMainBody(markupMessage);               // wrap error & warning markups
                AddToMainBody(completeMessage);             // add the offending line(s)
                AddToMainBody(markupMessageEnd);
            }

            m_errorsWarningsAndNotes.Add(completeMessage);
        }

        /// \if EnglishDoc
        /// \brief NotInitialized error caused by an Internal NotInitialized has occurred.
        /// Each time an NotInitialized occurs (that allows you to continue the download), write the message
        /// to the log file.
        /// Format is: "Error, <location>, <message>".
        /// \param sMessageFormat The message.
        /// \param args an array of objects to write using format.
        /// \endif
        /// \if JapaneseDoc
        /// \brief 内部エラーによって引き起こされたエラー。
        /// NotInitializedが発生するたびに、（ダウンロードを継続するのを容認する）ログファイルにメッセージが書かれます。
        /// フォーマットは次の通り：”エラー、＜Operation＞、＜message＞”
        /// \param sMessageFormat メッセージ。
        /// \param args フォーマットを使って書かれる目的のアレイ。
        /// \endif
        public virtual void ReportInternalOperationError(string sMessageFormat, params object[] args)
        {
            string completeMessage = string.Format(sMessageFormat, args);

            if (m_tunePrograms != null && m_tunePrograms.Count > 1)
            {
                // currently downloading a schedule (i.e.: more than 1 program)
                if (m_currOperation != null)
                    completeMessage = BuildMessage("DOWN_INTERNAL_ERROR_AT_PROG_OP", CurrentDownloadedProgram.Name, m_currOperation.Name, completeMessage);
                else
                    completeMessage = BuildMessage("DOWN_INTERNAL_ERROR_AT_PROG", CurrentDownloadedProgram.Name, completeMessage);
            }
            else
            {
                if (m_currOperation != null)
                    completeMessage = BuildMessage("INTERNAL_ERROR_AT", C_STR_OPERATION + m_currOperation.Name, completeMessage);
                else
                    completeMessage = GetString("INTERNAL_ERROR") + completeMessage;
            }

            if (InsertSimulationMarkups)
            {
                // markups no longer require "T" since we no longer support pre-8.0 simulation
                AddToMainBody(C_STR_TX_GENERAL_ERROR); // wrap error & warning markups
                AddToMainBody(completeMessage); // add the offending line(s)
                AddToMainBody(C_STR_TX_GENERAL_ERROR_END);
            }

            m_errorsWarningsAndNotes.Add(completeMessage);
        }

        /// \if EnglishDoc
        /// \brief Sets the log file name.
        /// Each time an NotInitialized occurs write the message and the program is generated .
        /// Format is: "Warning, <location>, <message>".
        /// \param sMessageFormat The message.
        /// \param args an array of objects to write using format.
        /// \endif
        /// \if JapaneseDoc
        /// \brief ログファイル名を設定します。
        /// NotInitializedが発生するたびに、（ダウンロードで継続は、ログファイルにメッセージが書かれ、プログラムを生成する）。
        /// フォーマットは次の通り：”Warning、＜ロケーション＞、＜message＞”。
        /// \param sMessageFormat メッセージ。
        /// \param args フォーマットを使って書かれる目的のアレイ。
        /// \endif
        public override void ReportWarning(string sMessageFormat, params object[] args)
        {
            string completeMessage = BuildMessage(sMessageFormat, args);

            if (m_tunePrograms != null && m_tunePrograms.Count > 1)
            {
                // currently downloading a schedule (i.e.: more than 1 program)
                if (m_currLocation != null)
                    completeMessage = BuildMessage("DOWN_WARNING_AT_PROG_LOC", CurrentDownloadedProgram.Name, m_currLocation.Name, completeMessage);
                else if (m_currOperation != null)
                    completeMessage = BuildMessage("DOWN_WARNING_AT_PROG_OP", CurrentDownloadedProgram.Name, m_currOperation.Name, completeMessage);
                else
                    completeMessage = BuildMessage("DOWN_WARNING_AT_PROG", CurrentDownloadedProgram.Name, completeMessage);
            }
            else
            {
                if (m_currLocation != null)
                    completeMessage = BuildMessage("WARNING_AT", C_STR_LOCATION + m_currLocation.Name, completeMessage);
                else if (m_currOperation != null)
                    completeMessage = BuildMessage("WARNING_AT", C_STR_OPERATION + m_currOperation.Name, completeMessage);
                else
                    completeMessage = GetString("WARNING") + completeMessage;
            }

            if (InsertSimulationMarkups)
            {
                string markupMessage;
                string markupMessageEnd;
                if (m_currLocation != null || m_currOperation != null)
                {
                    markupMessage = "{{TX_WARNING}}";
                    markupMessageEnd = "{{TX_WARNING_END}}";
                }
                else
                {
                    markupMessage = "{{TX_GENERAL_WARNING}}";
                    markupMessageEnd = "{{TX_GENERAL_WARNING_END}}";
                }


                // markups no longer require "T" since we no longer support pre-8.0 simulation
                AddToMainBody(markupMessage);               // wrap error & warning markups
                AddToMainBody(completeMessage);             // add the offending line(s)
                AddToMainBody(markupMessageEnd);
            }
            m_errorsWarningsAndNotes.Add(completeMessage);
        }

        /// \if EnglishDoc
        /// \brief Sets the log file name.
        /// Each time an Operation warning occurs write the message and the program is generated .
        /// Format is: "Warning, <location>, <message>".
        /// \param sMessageFormat The message.
        /// \param args an array of objects to write using format.
        /// \endif
        /// \if JapaneseDoc
        /// \brief ログファイル名を設定します。
        /// Operation 警告が発生するたびに、（Writing とプログラムが生成されている下のメッセージ）。
        /// フォーマットは次の通り：”Warning、＜ロケーション＞、＜message＞”。
        /// \param sMessageFormat メッセージ。
        /// \param args フォーマットを使って書かれる目的のアレイ。
        /// \endif

        public virtual void ReportOperationWarning(string sMessageFormat, params object[] args)
        {
            string completeMessage = BuildMessage(sMessageFormat, args);

            if (m_tunePrograms != null && m_tunePrograms.Count > 1)
            {
                // currently downloading a schedule (i.e.: more than 1 program)
                if (m_currOperation != null)
                    completeMessage = BuildMessage("DOWN_WARNING_AT_PROG_OP", CurrentDownloadedProgram.Name, m_currOperation.Name, completeMessage);
                else
                    completeMessage = BuildMessage("DOWN_WARNING_AT_PROG", CurrentDownloadedProgram.Name, completeMessage);
            }
            else
            {
                if (m_currOperation != null)
                    completeMessage = BuildMessage("WARNING_AT", C_STR_OPERATION + m_currOperation.Name, completeMessage);
                else
                    completeMessage = GetString("WARNING") + completeMessage;
            }
            if (InsertSimulationMarkups)
            {

                // markups no longer require "T" since we no longer support pre-8.0 simulation
                AddToMainBody("{{TX_GENERAL_WARNING}}"); // wrap error & warning markups
                AddToMainBody(completeMessage); // add the offending line(s)
                AddToMainBody("{{TX_GENERAL_WARNING_END}}");
            }
            m_errorsWarningsAndNotes.Add(completeMessage);
        }

        /// \if EnglishDoc
        /// \brief Sets the log file name.
        /// Each time an NotInitialized occurs write the message and the program is generated .
        /// Format is: "NOTE, <L103board, <message>".  L103
        /// \param sMessageFormat The message.
        /// \param args an array of objects to write using format.
        /// \endif
        /// \if JapaneseDoc
        /// \brief ログファイル名を設定します。
        /// NotInitializedが発生するたびに、（ Writing とプログラムが生成されている下のメッセージ）。
        /// フォーマットは次の通り：”注意、＜ L103Board＞、＜メッセージ＞”。
        /// \param sMessageFormat メッセージ。
        /// \param args　フォーマットを使って書かれる目的のアレイ。
        /// \endif
        public override void ReportNote(string sMessageFormat, params object[] args)
        {
            string completeMessage = BuildMessage(sMessageFormat, args);

            if (m_tunePrograms != null && m_tunePrograms.Count > 1)
            {
                // currently downloading a schedule (i.e.: more than 1 program)
                if (m_currLocation != null)
                    completeMessage = BuildMessage("DOWN_NOTE_AT_PROG_LOC", CurrentDownloadedProgram.Name, m_currLocation.Name, completeMessage);
                else if (m_currOperation != null)
                    completeMessage = BuildMessage("DOWN_NOTE_AT_PROG_OP", CurrentDownloadedProgram.Name, m_currOperation.Name, completeMessage);
                else
                    completeMessage = BuildMessage("DOWN_NOTE_AT_PROG", CurrentDownloadedProgram.Name, completeMessage);
            }
            else
            {
                if (m_currLocation != null)
                    completeMessage = BuildMessage("NOTE_AT", C_STR_LOCATION + m_currLocation.Name, completeMessage);
                else if (m_currOperation != null)
                    completeMessage = BuildMessage("NOTE_AT", C_STR_OPERATION + m_currOperation.Name, completeMessage);
                else
                    completeMessage = GetString("NOTE") + completeMessage;
            }

            if (InsertSimulationMarkups)
            {
                string markupMessage;
                string markupMessageEnd;
                if (m_currLocation != null || m_currOperation != null)
                {
                    markupMessage = "{{TX_NOTE}}";
                    markupMessageEnd = "{{TX_NOTE_END}}";
                }
                else
                {
                    markupMessage = "{{TX_GENERAL_NOTE}}";
                    markupMessageEnd = "{{TX_GENERAL_NOTE_END}}";
                }


                // markups no longer require "T" since we no longer support pre-8.0 simulation
                AddToMainBody(markupMessage);               // wrap error & warning markups
                AddToMainBody(completeMessage);             // add the offending line(s)
                AddToMainBody(markupMessageEnd);
            }
            m_errorsWarningsAndNotes.Add(completeMessage);
        }

        /// \if EnglishDoc
        /// \brief Sets the log file name.
        /// Each time an NotInitialized occurs write the message and the program is generated .
        /// Format is: "NOTE, <operation>, <message>".
        /// \param sMessageFormat The message.
        /// \param args an array of objects to write using format.
        /// \endif
        /// \if JapaneseDoc
        /// \brief ログファイル名を設定します。
        /// NotInitializedが発生するたびに、（Writing でメッセージとプログラムが生成されている）。
        /// フォーマットは次の通り：”Writing <operation?>, <message>”。
        /// \param sMessageFormat メッセージ。
        /// \param args フォーマットを使用フォーマットを使って書かれる目的のアレイ。
        /// \endif

        public virtual void ReportOperationNote(string sMessageFormat, params object[] args)
        {
            string completeMessage = BuildMessage(sMessageFormat, args);


            if (m_tunePrograms != null && m_tunePrograms.Count > 1)
            {
                // currently downloading a schedule (i.e.: more than 1 program)
                if (m_currOperation != null)
                    completeMessage = BuildMessage("DOWN_NOTE_AT_PROG_OP", CurrentDownloadedProgram.Name, m_currOperation.Name, completeMessage);
                else
                    completeMessage = BuildMessage("DOWN_NOTE_AT_PROG", CurrentDownloadedProgram.Name, completeMessage);
            }
            else
            {
                if (m_currOperation != null)
                    completeMessage = BuildMessage("NOTE_AT", C_STR_OPERATION + m_currOperation.Name, completeMessage);
                else
                    completeMessage = GetString("NOTE") + completeMessage;
            }


            if (InsertSimulationMarkups)
            {
                // markups no longer require "T" since we no longer support pre-8.0 simulation
                AddToMainBody("{{TX_GENERAL_NOTE}}"); // wrap error & warning markups
                AddToMainBody(completeMessage); // add the offending line(s)
                AddToMainBody("{{TX_GENERAL_NOTE_END}}");
            }
            m_errorsWarningsAndNotes.Add(completeMessage);
        }

        /// \if EnglishDoc
        /// \brief Sets the log file name.
        /// Each time an NotInitialized occurs write the message and the program is generated.
        /// Format is: "Debug Note, <location>, <message>".
        /// \param sMessageFormat The message.
        /// \param args an array of objects to write using format.
        /// \endif
        /// \if JapaneseDoc
        /// \brief ログファイル名を設定します。
        /// NotInitializedが発生するたびに、（Writing でメッセージとプログラムが生成されている）。
        /// フォーマットは次の通り：”Debug Note、＜ロケーション＞、＜message＞”。
        /// \param sMessageFormat メッセージ。
        /// \param args フォーマットを使用フォーマットを使って書かれる目的のアレイ。
        /// \endif

        public override void ReportDebugNote(string sMessageFormat, params object[] args)
        {
            if (!m_reportDebug)
                return;

            string completeMessage = "[DBG]" + string.Format(sMessageFormat, args);

            if (m_tunePrograms.Count > 1)
            {
                // currently downloading a schedule (i.e.: more than 1 program)
                if (m_currLocation != null)
                    completeMessage = BuildMessage("DOWN_NOTE_AT_PROG_LOC", CurrentDownloadedProgram.Name, m_currLocation.Name, completeMessage);
                else
                    completeMessage = BuildMessage("DOWN_NOTE_AT_PROG", CurrentDownloadedProgram.Name, completeMessage);
            }
            else
            {
                if (m_currLocation != null)
                    completeMessage = BuildMessage("NOTE_AT", m_currLocation.Name, completeMessage);
                else
                    completeMessage = GetString("NOTE") + completeMessage;
            }
            m_errorsWarningsAndNotes.Add(completeMessage);
        }


        /// \if EnglishDoc
        /// \brief Displaying the errors found during the VRC download
        /// \endif
        /// \if JapaneseDoc
        /// \brief VRCダウンロード中に見つかるエラーを表示する。
        ///  \endif
        public void ShowVrcDownloadReports()
        {
            if (COlpUtilMisc.IsAutoTest())
                return;
            CUiOlpUtilMessageViewer messages = new CUiOlpUtilMessageViewer(this, "Log", m_errorsWarningsAndNotes, (string)null);
            messages.Text = "Download to VRC report";
            messages.Show();
        }

        /// \if EnglishDoc
        /// \brief Display a message on the status bar and in the debug window
        /// \endif
        /// \if JapaneseDoc
        /// \brief isplay a message on the status bar and in the debug window
        /// \endif
        public override void DisplayMessage(string messageFormat, params object[] args)
        {
            string completeMessage = BuildMessage(messageFormat, args);

            TxApplication.StatusBarMessage = completeMessage;
            ReportDebugNote("{0}", completeMessage);
        }

        /// \if EnglishDoc
        /// \brief Clear the message on the status bar
        /// \endif
        /// \if JapaneseDoc
        /// \brief ステータスバーにメッセージをクリアしてください。
        /// \endif
        public override void ClearMessage()
        {
            TxApplication.StatusBarMessage = "";
        }

        /// \if EnglishDoc
        /// \brief Indicates that a long-running operation has started so that the current mouse cursor should be reset.
        /// \endif
        /// \if JapaneseDoc
        /// \brief 現在のマウスカーソルが再設定されていたであることを現在のものにしていく操作が始まったことを示します。
        /// \endif
        public override void SetBusyCursor()
        {
            if (m_busyCursorLevel == 0)			// save the original cursor if it wasn't already saved
                m_originalCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            m_busyCursorLevel++;
        }

        /// \if EnglishDoc
        /// \brief Indicates that a long-running operation has stopped so that the current mouse cursor should be reset.
        /// The original mouse cursor is restored if there are no more SetBusyCursor calls underway (i.e.: each
        /// SetBusyCursor should have a corresponding RestoreCursor after it).
        /// \endif
        /// \if JapaneseDoc
        /// \brief  現在のマウスカーソルが再設定されていたであることを現在のものにしていくロングラン操作が止まっていることを示します。
        /// オリジナルのマウスカーソルは、もう SetBusyCursor 会議が進行していないであるならば、（すなわち、それぞれの SetBusyCursor は、後にそ
        /// れに対応する RestoreCursor を持つべきである）回復されます。
        /// \endif
        public override Cursor RestoreCursor()
        {
            m_busyCursorLevel--;
            if (m_busyCursorLevel < 0)
                m_busyCursorLevel = 0;
            if (m_busyCursorLevel == 0 && m_originalCursor != null)
            {
                Cursor.Current = m_originalCursor;
                return m_originalCursor;
            }
            return null;
        }

        /// \if EnglishDoc
        /// \brief which simulation engine (ROBCAD or Virtual Pilot) is being used.
        /// \endif
        /// \if JapaneseDoc
        /// \brief  ROBCAD、切する Virtual Pilot は使用されています。
        /// \endif
        public override EnumOlpUtilSimulationEngine SimulationEngine
        {
            get { return m_simulationEngine; }
        }

        // public methods to be overridden by the subclasses
        /// \if EnglishDoc
        /// \brief This function is called after the client is loaded into memory but before it becomes visible.
        ///
        /// Inheritors should overload this function to initialize their specific implementation; do not overload the constructor.
        /// \endif
        /// \if JapaneseDoc
        /// \brief クライアントがメモリにロードされた直後よりはむしろそれが目に見えるように、この機能は呼ばれます。
        ///
        /// コンストラクタをオーバーロードしません;種族はオーバーロードして彼らの明確な実装を初期化するべきです。
        /// \endif
        public virtual void Init(TxObjectList roboticPaths)
        {
            m_robotSystem = COlpUtilMisc.GetRobotSystemFromSimulationRoot(roboticPaths[0], this);
            WrapRobotSystem(ref m_robotSystem);
            m_robotSystem.Init();
            COlpUtilOperation.ResetCachedOperations();
            m_tunePrograms = new COlpUtilTxObjectList(roboticPaths, this);
            m_currentTuneProgram = m_tunePrograms.First;
            m_reportDebug = m_robotSystem.DownloadTraceMode;
        }

        /// \if EnglishDoc
        /// \brief This function is called to open the client form.
        /// \return the form opened by the client.
        /// \endif
        /// \if JapaneseDoc
        /// \brief クライアントフォームをオープンにするのにこの機能は、呼ばれます。
        /// \return \クライアントによって開かれる形式を返します。
        /// \endif
        public virtual Form OpenForm()
        {
            // analytics
            TxSoftwareAnalyticsServicesMsg msg = COlpUtilAnalytics.Instance.CreateMessage("Download - interactive");
            COlpUtilAnalytics.Instance.WriteRobotLog(m_robotSystem, msg);

            //IMPORTANT - checkout controller stand alone license
            string s = LicenseKey;
            if (!COlpUtilMisc.CheckOutControllerLicense(ref s, RobotExpertLicenseKeyPrefix))
            {
                ReportErrorInMessageBox("CHECK_LICENSE_FAILED", s);
                return null;
            }

            bool bMultiFiles = false;
            if (m_tunePrograms.Count > 1 || m_tunePrograms.First is COlpUtilRoboticProgram &&
                m_robotSystem.DownOptionPathToFile == EnumOlpUtilDownloadOptionPathToFile.MULTIPLE_FILES)
            {
                if (m_robotSystem.DownOptionScheduleType != EnumOlpUtilDownloadOptionScheduleType.TEMPLATE_MERGER)
                    bMultiFiles = true;
            }

            if (bMultiFiles)
            {
                if (!SelectMainProgramDirectory())
                    return null;
            }
            else if (!SelectMainProgramFilename(MainProgramFileFilter, MainProgramFileDefaultExtension, DefaultFilterIndex))
                return null;

            ExecuteDownload();
            return null;
        }

        /// \if EnglishDoc
        /// \brief This function is called to close the client form.
        /// \param form the form object to return (i.e.: the form returned by OpenForm, after the user has finished
        /// using it).
        /// \endif
        /// \if JapaneseDoc
        /// \brief クライアントフォームを閉じるのに、この機能は、呼ばれます。
        /// \param \フォームは形式のオブジェクトを返します(すなわち、フォームがユーザーが使用を終えた後返した OpenForm が使用を終えた後、返した)。
        /// \endif
        public virtual void CloseForm()
        {
        }

        /// \if EnglishDoc
        /// \brief Displays a message in the message box.
        /// \param messageFormat The message.
        /// \param args an array of objects to write using format.
        /// \endif
        /// \if JapaneseDoc
        /// \brief メッセージ箱にメッセージを表示してください。
        /// \param sMessageFormat メッセージ。
        /// \param args　フォーマットを使って書かれる目的のアレイ。
        /// \endif
        public virtual void ReportErrorInMessageBox(string messageFormat, params object[] args)
        {
            TxMessageBox.Show(string.Format(GetString(messageFormat), args), GetString("ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        protected internal virtual bool CanDownloadToVrc(ITxObject obj)
        {
            return false;
        }

        internal bool DownloadToVrc(TxObjectList roboticPaths)
        {

            // analytics
            TxSoftwareAnalyticsServicesMsg msg = COlpUtilAnalytics.Instance.CreateMessage("Download - VRC");
            COlpUtilAnalytics.Instance.WriteRobotLog(m_robotSystem, msg);

            //IMPORTANT - checkout controller stand alone license
            string s = LicenseKey;
            if (!COlpUtilMisc.CheckOutControllerLicense(ref s, RobotExpertLicenseKeyPrefix))
            {
                ReportErrorInMessageBox("CHECK_LICENSE_FAILED", s);
                return false;
            }

            return DownloadToVrcLicensed();
        }

        /// \if EnglishDoc
        /// \brief What DownloadToVrc does once the licence is checked out: downloads the programs, shows the
        /// results (from which the user sends them to the VRC) and sends the program files to the VRC.
        /// \endif
        internal bool DownloadToVrcLicensed()
        {
            COlpUtilOperation.ResetCachedOperations();

            //  - checking for valid OLP-name as the file name
            //  - doubled programs cut
            List<COlpUtilTxObject> robotProgs = new List<COlpUtilTxObject>();
            foreach (COlpUtilTxObject robProg in m_tunePrograms)
            {
                if (!COlpUtilMisc.IsFileNameValid(robProg.Name))
                {
                    MessageBox.Show(robProg.Name + "." + MainProgramFileDefaultExtension + "\n The file name is not valid.", GetString("ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                if (robotProgs.Exists(delegate(COlpUtilTxObject x) { return x.Name.ToUpperInvariant() == robProg.Name.ToUpperInvariant(); }))
                {
                    MessageBox.Show(robProg.Name + "." + MainProgramFileDefaultExtension + "\n The program with the same name is already selected for download. Second program will not be downloaded", GetString("NOT_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    robotProgs.Add(robProg);
                }
            }
            if (robotProgs.Count < m_tunePrograms.Count)
            {
                m_tunePrograms = new COlpUtilTxObjectList(this);
                foreach (COlpUtilTxObject robProg in robotProgs) m_tunePrograms.Add(robProg);
            }

            string tempDir = COlpUtilMisc.CreateUniqueTempDir();
            m_mainProgramFile = Path.Combine(tempDir, m_tunePrograms.First.Name);
            m_mainProgramFile = Path.ChangeExtension(m_mainProgramFile, MainProgramFileDefaultExtension);

            m_bDisplayGeneratedFiles = false;

            // Execute download
            ExecuteDownload();

            UpdateGeneratedTabsAndFiles();

            CUiOlpUtilMultiFilesViewer view = new CUiOlpUtilMultiFilesViewer(this, Resources.DOWNLOAD_RESULTS, m_generatedTabsAndFiles, EnumOlpUtilMultiFileMode.DOWNLOAD_WITH_SEND_TO_VRC);

            bool bDontSend = false;
            if (COlpUtilMisc.IsAutoTest())
            {
                bDontSend = true;
                view.VrcPostDownloadAction();
            }
            else
                bDontSend = (view.ShowDialog() == DialogResult.Cancel && view.SendToVrc);

            bool bRet = true;
            if (bDontSend)
            {
                ResetReports();
                // prepare data
                Dictionary<string, StringCollection> fc = view.FileNamesFileContents;

                // check if new VRC programs exist and hovering(orbering) of same names is neccessary
                bool bDontOverwriteExisting = false;
                List<TxVRCProgram> vrcProgs = new List<TxVRCProgram>();
                if (!COlpUtilMisc.IsAutoTest())
                {
                    vrcProgs = m_robotSystem.GetAvailableProgramsFromVrc();
                    if (vrcProgs == null)
                        return false;
                    string sOverwritten = "";
                    foreach (KeyValuePair<string, StringCollection> kvp in fc)
                    {
                        if (Path.GetExtension(kvp.Key.ToUpperInvariant()) == ".LOG")
                            continue;
                        string progToSend = Path.GetFileNameWithoutExtension(kvp.Key.ToUpperInvariant());
                        if (vrcProgs.Exists(delegate(TxVRCProgram x) { return x.Name.ToUpperInvariant() == progToSend; }))
                        {
                            sOverwritten += "\n     " + progToSend;
                        }
                    }
                    if (!String.IsNullOrEmpty(sOverwritten))
                    {
                        DialogResult dr = MessageBox.Show(string.Format(GetString("VRC_DOWNLOAD_CONFIRM_PROGRAM_OVERWRITE"), m_robotSystem.GetVRCSoftwareName(), sOverwritten), GetString("WARNING_TITLE"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                        if (dr == DialogResult.Cancel)
                            return false;
                        if (dr == DialogResult.No)
                            bDontOverwriteExisting = true;

                    }
                }
                // connect to vrc
                IOlpUtilVrcTecnomatixServiceHandler vrcClient = m_robotSystem.InitVrcClient();
                if (vrcClient == null)
                {
                    ShowVrcDownloadReports();
                    return false;
                }

                // do download
                foreach (KeyValuePair<string, StringCollection> item in fc)
                {
                    if (bDontOverwriteExisting &&
                        vrcProgs.Exists(delegate(TxVRCProgram x) { return x.Name.ToUpperInvariant() == Path.GetFileNameWithoutExtension(item.Key.ToUpperInvariant()); }))
                        continue;
                    if (Path.GetExtension(item.Key.ToUpperInvariant()) == ".LOG")
                        continue;
                    bRet = SendProgramFileToVrc(vrcClient, item.Key, item.Value);
                }
                // disconnect vrc
                vrcClient.Disconnect();
                if (m_errorsWarningsAndNotes.Count > 0)
                {
                    ShowVrcDownloadReports();
                }
            }
            if (Directory.Exists(tempDir))
                Directory.Delete(tempDir, true);

            if (bRet)
                return (!m_bFatalErrorOccurred);
            return false;
        }

        public void ResetReports()
        {
            m_errorsWarningsAndNotes.Clear();
        }

        public void AddAuxiliaryRoboticOperationToDownload(COlpUtilRoboticOperation newOp)
        {
            if (newOp == null)
                return;
            foreach (COlpUtilTxObject op in RoboticOperationsInCurrentDownloadedProgram)
            {
                if ((op as COlpUtilRoboticOperation) != null && (op as COlpUtilRoboticOperation).Equals(newOp))
                    return;
            }
            if (m_auxiliaryRoboticOperationsToDownload.Count != 0)
            {
                foreach (Object o in m_auxiliaryRoboticOperationsToDownload)
                {
                    if ((o as COlpUtilRoboticOperation) == newOp)
                        return;
                }
            }
            m_auxiliaryRoboticOperationsToDownload.Add(newOp);
        }
        /// \if EnglishDoc
        /// create customized motion command, customized motion command should be prepared as a string array.
        /// Status used to be unknown
        /// \param loc
        /// \return
        /// \endif
        /// \if JapaneseDoc
        /// \カスタマイズされた動きコマンドを作成します。文字列配列として準備されるべきカスタマイズされた動きコマンドです
        /// 知られていない\ Status が、かつて、だったのに
        ///
        /// \param loc
        /// \return
        /// \endif
        public string[] CreateCustomizedMotion(COlpUtilLocation loc)
        {
            if (!loc.IsCustomized)
                return null;
            try
            {
                if (RobotSystem.OlpMotionCommandServices != null)
                {
                    string[] customMotionSentence = RobotSystem.OlpMotionCommandServices.GetCommandRepresentation(TxOlpCommandLayerRepresentation.Native, loc.TxLocation);
                    if (customMotionSentence == null)
                    {
                        ReportFatalError("DOWN_CUSTOMIZED_MOTION_DOWNLOAD_LAYER_NOT_FOUND", loc.CustomizedProcessType);
                        customMotionSentence = new string[1];
                        customMotionSentence[0] = string.Format(C_STR_INVALID_CUSTOMIZED_MOTION_COMMAND_FMT, loc.CustomizedProcessType);
                    }
                    return customMotionSentence;
                }
                return null;
            }
            catch (Exception e)
            {
                ReportError("INVALID_CUSTOMIZED_DOWNLOAD_LAYER", loc.CustomizedProcessType, e.Message);
                return null;
            }
        }
        /// \if EnglishDoc
        /// get selected current program template, if non selected try to
        /// get the default program template name in OLE properties and
        /// create ASCII selected program template. if that default template isn't available, try
        /// to get and attach the selected template... the selected template should exist always
        /// Status used to be unknown
        /// \param iAsciiTemplateIndex
        /// \param sXmlTemplateType
        /// \param sDefaultAsciiTemplateFile
        /// \return selected program template object
        /// \endif
        /// \if JapaneseDoc
        /// \黙認プログラムテンプレート名をOLEプロパティとすることができるなら始まりが現在のプログラムテンプレートとなったのを選択します。いくつかの選択されたプログラムテンプレートです(ほとんどないやつならば)。
        /// 今まで、その析出物が利用できない場合、選ばれたテンプレートを定款に定める（compile）して、
        /// 定款に定める（compile）されたテンプレートがアスキー選択されたプログラムテンプレートです。
        /// 知られていない\ Status が、かつて、だったのに
        ///
        /// \param \iAsciiTemplateIndex 描写している文字列
        /// \param \sXmlTemplateType 描写している文字列
        /// \param \sDefaultAsciiTemplateFile 描写している文字列
        /// \return \選ばれたプログラムテンプレートオブジェクト
        /// \endif
        public COlpUtilProgramTemplate GetActiveProgramTemplate(int iAsciiTemplateIndex, string sXmlTemplateType, string sDefaultAsciiTemplateFile)
        {
            return GetActiveProgramTemplate(iAsciiTemplateIndex, sXmlTemplateType, sDefaultAsciiTemplateFile, null);
        }
        /// \if EnglishDoc
        /// get selected current program template, if non selected try to
        /// get the default program template name in OLE properties and
        /// create ASCII selected program template. if that default template isn't available, try
        /// to get and attach the selected template... the selected template should exist always
        /// Status used to be unknown
        /// \param iAsciiTemplateIndex
        /// \param sXmlTemplateType
        /// \param sDefaultAsciiTemplateFile
        /// \param sAsciiExtension
        /// \return selected program template object
        /// \endif
        /// \if JapaneseDoc
        /// \黙認プログラムテンプレート名をOLEプロパティとすることができるなら始まりが現在のプログラムテンプレートとなったのを選択します。いくつかの選択されたプログラムテンプレートです(ほとんどないやつならば)。
        /// 今まで、その析出物が利用できない場合、選ばれたテンプレートを定款に定める（compile）して、
        /// 定款に定める（compile）されたテンプレートがアスキー選択されたプログラムテンプレートです。
        /// 知られていない\ Status が、かつて、だったのに
        ///
        ///
        /// \param \iAsciiTemplateIndex 描写している文字列
        /// \param \sXmlTemplateType 描写している文字列
        /// \param \sDefaultAsciiTemplateFile 描写している文字列
        /// \param \sAsciiExtension 描写している文字列
        /// \return \選ばれたプログラムテンプレートオブジェクト
        /// \endif
        public COlpUtilProgramTemplate GetActiveProgramTemplate(int iAsciiTemplateIndex, string sXmlTemplateType,
                                                                string sDefaultAsciiTemplateFile, string sAsciiExtension)
        {
            return GetActiveProgramTemplate(iAsciiTemplateIndex, sXmlTemplateType, sDefaultAsciiTemplateFile,
                                          sAsciiExtension, this.CurrentDownloadedProgram, this, true);
        }

        /// \if EnglishDoc
        /// get selected current program template, if non selected try to
        /// get the default program template name in OLE properties and
        /// create ASCII selected program template. if that default template isn't available, try
        /// to get and attach the selected template... the selected template should exist always
        /// Status used to be unknown
        /// \param iAsciiTemplateIndex
        /// \param sXmlTemplateType
        /// \param sDefaultAsciiTemplateFile
        /// \param sAsciiExtension
        /// \param  oCurrentDownloadedProgram
        /// \param  app
        /// \return selected program template object
        /// \endif
        /// \if JapaneseDoc
        /// \黙認プログラムテンプレート名をOLEプロパティとすることができるなら始まりが現在のプログラムテンプレートとなったのを選択します。いくつかの選択されたプログラムテンプレートです(ほとんどないやつならば)。
        /// 今まで、その析出物が利用できない場合、選ばれたテンプレートを定款に定める（compile）して、
        /// 定款に定める（compile）されたテンプレートがアスキー選択されたプログラムテンプレートです。
        /// 知られていない\ Status が、かつて、だったのに
        ///
        ///
        ///
        /// \param \iAsciiTemplateIndex 描写している文字列
        /// \param \sXmlTemplateType 描写している文字列
        /// \param \sDefaultAsciiTemplateFile 描写している文字列
        /// \param \sAsciiExtension 描写している文字列
        /// \param \oCurrentDownloadedProgram 描写している文字列
        /// \param \app 描写している文字列
        /// \return \選ばれたプログラムテンプレートオブジェクト
        /// \endif
        public static COlpUtilProgramTemplate GetActiveProgramTemplate(int iAsciiTemplateIndex, string sXmlTemplateType, string sDefaultAsciiTemplateFile,
                                                                       string sAsciiExtension, COlpUtilTxObject oCurrentDownloadedProgram, COlpUtilApplicationLayer app)
        {
            return GetActiveProgramTemplate(iAsciiTemplateIndex, sXmlTemplateType, sDefaultAsciiTemplateFile, sAsciiExtension, oCurrentDownloadedProgram, app, true);
        }
        /// \if EnglishDoc
        /// get selected current program template, if non selected try to
        /// get the default program template name in OLE properties and
        /// create ASCII selected program template. if that default template isn't available, try
        /// to get and attach the selected template... the selected template should exist always
        /// Status used to be unknown
        /// \param iAsciiTemplateIndex
        /// \param sXmlTemplateType
        /// \param sDefaultAsciiTemplateFile
        /// \param sAsciiExtension
        /// \param  oCurrentDownloadedProgram
        /// \param  app
        /// \return selected program template object
        /// \endif
        /// \if JapaneseDoc
        /// \黙認プログラムテンプレート名をOLEプロパティとすることができるなら始まりが現在のプログラムテンプレートとなったのを選択します。いくつかの選択されたプログラムテンプレートです(ほとんどないやつならば)。
        /// 今まで、その析出物が利用できない場合、選ばれたテンプレートを定款に定める（compile）して、
        /// 定款に定める（compile）されたテンプレートがアスキー選択されたプログラムテンプレートです。
        /// 知られていない\ Status が、かつて、だったのに
        ///
        ///
        ///
        /// \param \iAsciiTemplateIndex 描写している文字列
        /// \param \sXmlTemplateType 描写している文字列
        /// \param \sDefaultAsciiTemplateFile 描写している文字列
        /// \param \sAsciiExtension 描写している文字列
        /// \param \oCurrentDownloadedProgram 描写している文字列
        /// \param \app 描写している文字列
        /// \return \選ばれたプログラムテンプレートオブジェクト
        /// \endif
        public static COlpUtilProgramTemplate GetActiveProgramTemplate(int iAsciiTemplateIndex, string sXmlTemplateType, string sDefaultAsciiTemplateFile,
                                                                       string sAsciiExtension, COlpUtilTxObject oCurrentDownloadedProgram, COlpUtilApplicationLayer app, bool bWarningEnable)
        {
            COlpUtilProgramTemplate programTemplate = null;


            if (oCurrentDownloadedProgram is COlpUtilRoboticOperation)
            {
                COlpUtilRoboticOperation roboticOperation = oCurrentDownloadedProgram as COlpUtilRoboticOperation;
                if (roboticOperation.XmlProgramTemplateName != null)
                {
                    programTemplate = new COlpUtilXmlProgramTemplate(roboticOperation, sXmlTemplateType, app);
                }

            }
            else if (oCurrentDownloadedProgram != null)
            {
                COlpUtilRoboticProgram pp = oCurrentDownloadedProgram as COlpUtilRoboticProgram;
                string progTemplateName = null;
                List<COlpUtilRoboticOperation> opsXmlTemplate = new List<COlpUtilRoboticOperation>();
                foreach (COlpUtilTxObject oper in pp.Elements)
                {
                    COlpUtilRoboticOperation roboticOperation = oper as COlpUtilRoboticOperation;
                    if (roboticOperation != null)
                    {
                        string progPlantName = roboticOperation.XmlProgramTemplateName;
                        if (progPlantName != null)
                        {
                            if (progTemplateName == null)
                            {
                                progTemplateName = progPlantName;
                                opsXmlTemplate.Add(roboticOperation);
                            }
                            else
                            {
                                if (progTemplateName != progPlantName)
                                {
                                    app.ReportError("DOWN_INCONSISTENT_XML_PROGRAM_TEMPLATES_DEFINED_ON_ROBOTIC_PROGRAM", opsXmlTemplate[0].Name, progTemplateName, roboticOperation.Name, progPlantName);
                                    return null;
                                }
                                else
                                {
                                    opsXmlTemplate.Add(roboticOperation);
                                }
                            }
                        }
                    }
                }

                if (opsXmlTemplate.Count > 1)
                {
                    // check operation contents of a single xml template. They must equals
                    string progPlantContents = null;
                    foreach (COlpUtilRoboticOperation ro in opsXmlTemplate)
                    {
                        programTemplate = new COlpUtilXmlProgramTemplate(ro, sXmlTemplateType, app);
                        if (programTemplate.ReadContents())
                        {
                            string originalContents = COlpUtilMisc.JoinStringCollection('\n', programTemplate.OriginalContents);
                            if (progPlantContents == null)
                            {
                                progPlantContents = originalContents;
                            }
                            else
                            {
                                if (originalContents != progPlantContents)
                                {
                                    app.ReportWarning("DOWN_INCONSISTENT_XML_PROGRAM_TEMPLATE_CONTENTS_DEFINED_ON_ROBOTIC_PROGRAM",
                                        programTemplate.Name, opsXmlTemplate[0].Name, ro.Name);
                                }
                            }
                        }
                    }
                }
                else if (opsXmlTemplate.Count == 1)
                {
                    programTemplate = new COlpUtilXmlProgramTemplate(opsXmlTemplate[0], sXmlTemplateType, app);
                }
            }
            // get selected program template or backup template
            if (programTemplate == null)
            {
                programTemplate = app.RobotSystem.GetSelectedProgramTemplate(iAsciiTemplateIndex, sXmlTemplateType, sAsciiExtension);
            }
            string progPlantNameOfLost = null;
            if (programTemplate != null && !programTemplate.ReadContents())
            {
                progPlantNameOfLost = programTemplate.Name;
                programTemplate = null;
            }
            if (programTemplate == null)
            {
                // get default template
                if (sDefaultAsciiTemplateFile == null)
                {
                    return null;
                }
                programTemplate = new COlpUtilAsciiProgramTemplate(sDefaultAsciiTemplateFile, app);
                if (!programTemplate.ReadContents())
                {
                    app.ReportError("DOWN_DEFAULT_PROGRAM_TEMPLATE_NOT_FOUND", sDefaultAsciiTemplateFile);
                    return null;
                }
                if (sXmlTemplateType != "olp") // do not warn for xml based robots
                {
                    if (bWarningEnable)
                    {
                        if (progPlantNameOfLost != null)
                            app.ReportWarning("DOWN_USING_DEFAULT_PROGRAM_TEMPLATE", sDefaultAsciiTemplateFile);
                        else
                            app.ReportWarning("DOWN_NO_PROGRAM_TEMPLATE_SELECTED_USING_DEFAULT", sDefaultAsciiTemplateFile);
                    }
                }
            }
            else if (programTemplate is COlpUtilXmlProgramTemplate)
            {
                COlpUtilXmlProgramTemplate pt = programTemplate as COlpUtilXmlProgramTemplate;
                app.ReportNote("DOWN_USING_SELECTED_XML_PROGRAM_TEMPLATE", pt.Name, sXmlTemplateType);
            }
            else
            {
                app.ReportNote("DOWN_USING_SELECTED_PROGRAM_TEMPLATE", programTemplate.Name);
            }

            return programTemplate;
        }

        /// \if EnglishDoc
        /// check availability of all external axes defined at robot object
        /// Status used to be unknown
        /// \param loc
        /// \param bAbortDownload
        /// \return
        /// \endif
        /// \if JapaneseDoc
        /// ロボット目的で定義されるすべての外部斧の可用性をチェックしてください
        /// 知られていない\ Status が、かつて、だったのに
        ///
        /// \param loc
        /// \param bAbortDownload
        /// \return
        /// \endif
        public bool CheckExternalsAgainstRobot(COlpUtilLocation loc, bool bAbortOnError)
        {
            // first check counts
            TxObjectList robExternals = RobotSystem.Robot.ExternalAxes;
            TxRobotExternalAxisData[] locExternalsData = loc.TxLocation.RobotExternalAxesData;
            int nLocExternals = 0, nRobExternals = 0;
            if (robExternals != null)
                nRobExternals = robExternals.Count;
            if (locExternalsData != null)
                nLocExternals = locExternalsData.Length;
            if (nLocExternals == 0 && nRobExternals == 0)
                return true;

            // we have some externals in at least one place, check the mappings
            if (nRobExternals > 0)
            {
                foreach (TxJoint rExt in robExternals)
                {
                    bool bFound = false;
                    if (nLocExternals > 0)
                    {
                        foreach (TxRobotExternalAxisData locData in locExternalsData)
                        {
                            if (locData.Joint == rExt)
                            {
                                bFound = true;
                                break;
                            }
                        }
                    }
                    if (!bFound)
                    {
                        if (bAbortOnError)
                            ReportFatalError("LOCATION_ROBOT_EXTERNAL_MISMATCHED", rExt.Device.Name + "." + rExt.Name);
                        else
                            ReportError("LOCATION_ROBOT_EXTERNAL_MISMATCHED", rExt.Device.Name + "." + rExt.Name);
                        return false; // no use of continuing process with mismatched config, abort anyway
                    }


                }
            }
            if (nLocExternals > nRobExternals)
            {
                ReportWarning("LOC_HAS_MORE_EXTERNAL_AXES_THAN_ROBOT", nLocExternals, nRobExternals);
            }
            // OK
            return true;
        }

        public virtual void AddToMainBody(string sLine)
        {
        }

        // protected virtual methods
        protected virtual bool PerformPreDownloadActions()
        {
            return true;
        }

        protected virtual bool PerformPostDownloadActions()
        {
            return true;
        }

        protected virtual void DownloadOperationAndMotionStepsInformation(COlpUtilMultiRobotSyncRoboticOperation op)
        {
            m_currLocation = null;
            m_currMotionStep = null;
            // download information (in the subclasses) about the robotic path associated with the operation
            DownloadPathInformation(op);

            foreach (COlpUtilMultiRobotSyncMotionStep motionStep in op.MotionSteps)
            {
                m_currMotionStep = motionStep;
                DownloadMotionStepInformation(motionStep);
            }
            m_currLocation = null;
            m_currMotionStep = null;
        }

        protected virtual void DownloadOperationAndLocationsInformation(COlpUtilMultiRobotAsyncRoboticOperation op)
        {
            this.m_currLocation = null;

            DownloadPathInformation(op);

            foreach (COlpUtilRoboticOperation o in op.AllReferencedOperations)
            {
                this.DownloadPathAndLocationsInformation(o);
            }
        }

        protected virtual void DownloadPathInformation(COlpUtilMultiRobotSyncRoboticOperation op)
        {
            // do nothing by default - subclasses can override as needed (and use the specific type of time and multi-robot sync operation)
        }

        protected virtual void DownloadMotionStepInformation(COlpUtilMultiRobotSyncMotionStep step)
        {
            // do nothing by default - subclasses can override as needed
        }

        protected virtual void DownloadPathInformation(COlpUtilMultiRobotAsyncRoboticOperation op)
        {
            // do nothing by default - subclasses can override as needed (and use the specific type of asynchronous multi-robot operation)
        }

        protected virtual void DownloadPathAndLocationsInformation(COlpUtilRoboticOperation op)
        {
            m_currLocation = null;
            m_currOperation = op;

            //AUTOMATIC INSERTION OF SIMULATION MARKUPS
            if (InsertSimulationMarkups)
            {
                AddToMainBody(op.DownSimulationStartMarkup);
            }

            // download information (in the subclasses) about the robotic path associated with the operation
            DownloadPathInformation(op);

            // download information about all locations, 1 location at a time (interate through list of locations)
            foreach (COlpUtilLocation loc in op.LocationList)
            {
                //the loop begins at the fist location of the operation
                m_currLocation = loc;

                //AUTOMATIC INSERTION OF SIMULATION MARKUPS
                if (InsertSimulationMarkups)
                {
                    AddToMainBody(loc.DownSimulationMarkup);
                }
                DownloadLocationInformation(loc);
            }

            //AUTOMATIC INSERTION OF SIMULATION MARKUPS
            if (InsertSimulationMarkups)
            {
                AddToMainBody(op.DownSimulationEndMarkup);
            }

            m_currLocation = null;
            m_currOperation = null;
        }

        protected virtual void UpdateGeneratedTabsAndFiles()
        {
            if (HaveErrorsWarningsOrNotesOccurred)
            {
                m_generatedTabsAndFiles.Insert(0, new CUiOlpUtilMultiFilesViewer.tOlpUtilTabAndFile(Resources.LOG, LogFileName, true));
                // Scan for unused tabs and files
                for (int tabIndex = m_generatedTabsAndFiles.Count - 1; tabIndex >= 1; tabIndex--)
                {
                    string fn = m_generatedTabsAndFiles[tabIndex].File;
                    if (File.Exists(fn))
                    {
                        if (File.GetLastWriteTime(fn) < m_dateDownloadStart)
                        {
                            m_generatedTabsAndFiles.RemoveAt(tabIndex); // Remove unused tab
                        }
                    }
                    else
                    {
                        m_generatedTabsAndFiles.RemoveAt(tabIndex); // Remove unused tab
                    }
                }
            }
        }

        /// <summary>
        /// Store all generated files in the RelatedData folder which is associated with the TxTcOard.  Attempt to store the log file,
        /// if there is one, as well as the program files.  A failure of any one of these files is not considered critical and if there are
        /// not problems we will just log a warning but continue on.
        /// </summary>
        protected virtual void StoreGeneratedFilesInTeamCenter(StringCollection progFiles)
        {
            // get team center planning object from all supported TxCustomRoboticOperation types
            foreach (COlpUtilTxObject op in RoboticOperationsInCurrentDownloadedProgram)
            {
                COlpUtilRoboticOperation roboticOp = op as COlpUtilRoboticOperation;
                if (roboticOp == null)
                    continue;
                ITxPlanningObject planningObject = null;
                if (roboticOp.TxOperation is TxTcDiscreteOperation)
                    planningObject = (roboticOp.TxOperation as TxTcDiscreteOperation).PlanningRepresentation;
                else if (roboticOp.TxOperation is TxTcContinuousOperation)
                    planningObject = (roboticOp.TxOperation as TxTcContinuousOperation).PlanningRepresentation;

                // if planning object is still null, attempt to get the parent
                // operation of the robotic operation.
                if (planningObject == null)
                {
                    ITxObject parent = roboticOp.TxOperation.Collection;
                    while (parent != null && ((parent as TxTcOperation)) == null)
                        parent = parent.Collection;
                    TxTcOperation teamCOp = parent as TxTcOperation;
                    if (teamCOp == null)
                    {
                        ReportInternalError("COlpUtilDownload.StoreGeneratedFilesInTeamCenter - failed to get parent TcOperation for Robotic Operation {0}",
                            roboticOp.Name);
                        continue;
                    }
                    planningObject = teamCOp.PlanningRepresentation;
                }

                // attach generated files to the planning object
                foreach (string file in progFiles)
                {
                    if (File.Exists(file))
                    {
                        try
                        {
                            TxTcFileAttachmentData fad = new TxTcFileAttachmentData(file, Path.GetFileName(file));
                            fad.DatasetType = "Text";
                            planningObject.AddFileAttachment(fad);
                        }
                        catch (Exception ex)
                        {
                            ReportInternalError("COlpUtilDownload.StoreGeneratedFilesInTeamCenter - failed to attach file {0}, dataset {1} to {2}: {3}",
                                file, Path.GetFileName(file), planningObject.Name, ex.Message);
                        }
                    }
                }
            }
        }

        protected virtual bool SendProgramFileToVrc(IOlpUtilVrcTecnomatixServiceHandler vrcClient, string sFullProgramFilePath,
            StringCollection content)
        {
            return true;
        }

        // private methods and functions
        internal void Init(ITxObject obj)
        {
            TxObjectList objectList = new TxObjectList();
            objectList.Add(obj);
            Init(objectList);
        }

        internal void Download(ITxObject programOrOperation, string fullPathFileName, bool bDisplayGeneratedFiles)
        {
            // analytics
            TxSoftwareAnalyticsServicesMsg msg = COlpUtilAnalytics.Instance.CreateMessage("Download - silent");
            COlpUtilAnalytics.Instance.WriteRobotLog(m_robotSystem, msg);

            List<string> dummy;
            Download(programOrOperation, fullPathFileName, bDisplayGeneratedFiles, out dummy);
        }

        internal bool Download(ITxObject programOrOperation, string fullPathFileName, bool bDisplayGeneratedFiles, out List<string> lgeneratedFiles)
        {
            TxObjectList objectList = new TxObjectList();
            objectList.Add(programOrOperation);
            Init(objectList);

            //IMPORTANT - checkout controller stand alone license
            string s = LicenseKey;
            if (!COlpUtilMisc.CheckOutControllerLicense(ref s, RobotExpertLicenseKeyPrefix))
            {

                ReportErrorInMessageBox("CHECK_LICENSE_FAILED", s);
                lgeneratedFiles = new List<string>();
                return false;
            }

            m_mainProgramFile = fullPathFileName;
            m_bDisplayGeneratedFiles = bDisplayGeneratedFiles;
            m_robotSystem.IsSaveDialog = false;

            // if downloading on a single operation that is part of a multi robot sync operation, download
            // the whole sync operation so that step information can be included...
            if (programOrOperation is ITxSynchronizedRoboticOperation || programOrOperation is ITxCooperativeRoboticOperation)
                COlpUtilOperation.WrapOperation(programOrOperation as ITxOperation, this);
            ExecuteDownload();

            if (!m_bDisplayGeneratedFiles)
                UpdateGeneratedTabsAndFiles();

            lgeneratedFiles = new List<string>();
            foreach (CUiOlpUtilMultiFilesViewer.tOlpUtilTabAndFile tabAndFile in m_generatedTabsAndFiles)
            {
                lgeneratedFiles.Add(tabAndFile.File);
            }

            return (!m_bFatalErrorOccurred);
        }

        // set file contents into file buffers before because the downloaded contents should be
        // displayed in the viewer even if the download fails with errors later in the download process.
        internal void ExecuteDownload()
        {
            StoreDownloadStartDate();
            foreach (COlpUtilTxObject tuneProgram in m_tunePrograms)
            {
                m_auxiliaryRoboticOperationsToDownload.Clear();
                m_currentTuneProgram = tuneProgram;
                m_currLocation = null;
                if (m_tunePrograms.Count > 1)
                {
                    if (RobotSystem.DownOptionScheduleType != EnumOlpUtilDownloadOptionScheduleType.TEMPLATE_MERGER)
                    {
                        m_mainProgramFile = Path.Combine(Path.GetDirectoryName(m_mainProgramFile), m_currentTuneProgram.Name);
                        m_mainProgramFile = Path.ChangeExtension(m_mainProgramFile, MainProgramFileDefaultExtension);
                    }
                }
                // download current program, error message if there is any.
                if (!DownloadProgram())
                {
                    ReportError("DOWNLOAD_FAILED");
                }
                if (RobotSystem.DownOptionScheduleType == EnumOlpUtilDownloadOptionScheduleType.TEMPLATE_MERGER)
                {
                    break;
                }
            }
            FinishDownload();
        }

        // virtual and protected methods below
        internal string LanguageXmlPath
        {
            get
            {
                if (RobotSystem == null)
                    return null;
                return RobotSystem.LanguageXmlPath;
            }
        }

        protected virtual string SelectedProgramName
        {
            get { return m_tunePrograms.First.Name; }
        }

        protected bool SelectMainProgramFilename(string filter, string defaultExtension, int defaultFilterIndex)
        {
            CUiOlpUtilSaveFileDialog saveDlg = new CUiOlpUtilSaveFileDialog(this);
            saveDlg.FileName = SelectedProgramName;
            saveDlg.Filter = filter;
            saveDlg.AddExtension = true;
            saveDlg.DefaultExt = defaultExtension;
            if (defaultFilterIndex != -99999)
            {
                saveDlg.FilterIndex = defaultFilterIndex;
            }
            saveDlg.Title = Resources.SELECT_FILE;
            string initFolder = GetInitialDownloadFolder();
            if (initFolder != null && Directory.Exists(initFolder))
            {
                saveDlg.InitialDirectory = initFolder;
            }
            saveDlg.RestoreDirectory = true;
            string targetFolder = RobotSystem.DefaultDownloadFolder;
            if (targetFolder != null && targetFolder != String.Empty && !Directory.Exists(targetFolder))
            {
                ReportErrorInMessageBox("DOWN_CANT_CREATE_DEFAULT_DOWN_FOLDER", targetFolder);
                return false; // cannot create target default folder
            }
            bool bEmptyTargetFolder = (targetFolder == null || targetFolder == String.Empty);
            DialogResult dlgRes = saveDlg.ShowDialog();
            while (dlgRes == DialogResult.OK && !bEmptyTargetFolder)
            {
                string selectedFolder = Path.GetDirectoryName(saveDlg.FileName);
                if (targetFolder != null &&
                     initFolder.Contains(targetFolder) && !selectedFolder.Contains(targetFolder))
                {
                    ReportErrorInMessageBox("DOWN_NOT_ALLOWED_UNDER_SELECTED_DEST", targetFolder);
                    saveDlg.FileName = SelectedProgramName;
                    dlgRes = saveDlg.ShowDialog();
                    continue; // rerun
                }
                else
                    bEmptyTargetFolder = true; // release loop                 
            }
            if (dlgRes == DialogResult.OK & bEmptyTargetFolder)
            {
                m_mainProgramFile = saveDlg.FileName;
                RobotSystem.DownloadFolderLastSelected = Path.GetDirectoryName(m_mainProgramFile);
                return true;
            }
            else
                return false;
        }

        protected bool SelectMainProgramDirectory()
        {
            System.Windows.Forms.FolderBrowserDialog saveDlg = new FolderBrowserDialog();
            string initFolder = GetInitialDownloadFolder();
            if (initFolder != null && Directory.Exists(initFolder))
            {
                saveDlg.SelectedPath = initFolder;
            }
            saveDlg.Description = "Select the downloaded folder.";
            string targetFolder = RobotSystem.DefaultDownloadFolder;
            if (targetFolder != null && targetFolder != String.Empty && !Directory.Exists(targetFolder))
            {
                ReportErrorInMessageBox("DOWN_CANT_CREATE_DEFAULT_DOWN_FOLDER", targetFolder);
                return false; // cannot create target default folder
            }
            bool bEmptyTargetFolder = (targetFolder == null || targetFolder == String.Empty);
            DialogResult dlgRes = saveDlg.ShowDialog();
            while (dlgRes == DialogResult.OK && !bEmptyTargetFolder)
            {
                string selectedFolder = saveDlg.SelectedPath;
                if (targetFolder != null &&
                    initFolder != null &&
                     initFolder.Contains(targetFolder) && !selectedFolder.Contains(targetFolder))
                {
                    ReportErrorInMessageBox("DOWN_NOT_ALLOWED_UNDER_SELECTED_DEST", targetFolder);
                    if (Directory.Exists(initFolder))
                        saveDlg.SelectedPath = initFolder;
                    dlgRes = saveDlg.ShowDialog();
                    continue; // rerun
                }
                else
                    bEmptyTargetFolder = true; // release loop                 
            }
            if (dlgRes == DialogResult.OK & bEmptyTargetFolder)
            {
                RobotSystem.DownloadFolderLastSelected = saveDlg.SelectedPath;
                m_mainProgramFile = Path.Combine(RobotSystem.DownloadFolderLastSelected, m_tunePrograms.First.Name);
                m_mainProgramFile = Path.ChangeExtension(m_mainProgramFile, MainProgramFileDefaultExtension);
                return true;
            }
            else
                return false;
        }

        private bool DownloadProgram()
        {
            // if robot is a multi-robot system, verify that operation type is supported because
            // only synchronized operation is currently supported.
            if (m_robotSystem is COlpUtilMultiRobotSystem && !IsMultiRobotSystemSupported)
            {
                ReportError("DOWN_MULTI_ROBOT_OPERATION_NOT_SUPPORTED");
                return false;
            }

            m_bFatalErrorOccurred = false;

            SetBusyCursor();				// put the application into a busy state (within the tx application)

            #region added for display downloaded contents because MAIN and SPC/DAT files are written in the COlpUtilDownload::WriteProgramFileToDisk,
            //   therefore, file contents may be displayed within file viewer even if the download fails with errors later in the process.
            //   The created file contents are not saved in cases of errors.
            List<CUiOlpUtilMultiFilesViewer.tOlpUtilTabAndFile> copyOfGeneratedTabsAndFiles = new List<CUiOlpUtilMultiFilesViewer.tOlpUtilTabAndFile>(m_generatedTabsAndFiles.Count);
            foreach (CUiOlpUtilMultiFilesViewer.tOlpUtilTabAndFile item in m_generatedTabsAndFiles)
            {
                copyOfGeneratedTabsAndFiles.Add(item);
            }

            if (!PerformPreDownloadActions())
            {
                RestoreCursor();			// restore the cursor
                return false;				// received a canceled or internal error from PerformPreDownload, so
                // abort the entire download
            }

            foreach (COlpUtilTxObject roboticOp in RoboticOperationsInCurrentDownloadedProgram)
            {
                m_cooperationMode = EnumOlpUtilRobotCooperationMode.NONE;

                COlpUtilMultiRobotSyncRoboticOperation op = roboticOp as COlpUtilMultiRobotSyncRoboticOperation;
                if (op != null)
                {
                    if (op is COlpUtilMultiRobotCoopRoboticOperation)
                        m_cooperationMode = EnumOlpUtilRobotCooperationMode.COOP;
                    else if (op is COlpUtilMultiRobotSyncRoboticOperation)
                        m_cooperationMode = EnumOlpUtilRobotCooperationMode.SYNC;
                    DownloadOperationAndMotionStepsInformation(op);
                    continue;
                }

                if (roboticOp is COlpUtilMultiRobotAsyncRoboticOperation)
                {
                    DownloadOperationAndLocationsInformation(roboticOp as COlpUtilMultiRobotAsyncRoboticOperation);
                    continue;
                }

                COlpUtilRoboticOperation opx = roboticOp as COlpUtilRoboticOperation;
                if (opx != null)
                {
                    DownloadPathAndLocationsInformation(opx);
                    continue;
                }

                COlpUtilLocation loc = roboticOp as COlpUtilLocation;
                if (loc != null)
                {
                    DownloadLocationInformation(loc);
                    continue;
                }
            }
            #endregion

            for (int i = 0; i < m_auxiliaryRoboticOperationsToDownload.Count; ++i)
            {
                COlpUtilRoboticOperation op = m_auxiliaryRoboticOperationsToDownload[i] as COlpUtilRoboticOperation;
                if (op != null)
                {
                    DownloadPathAndLocationsInformation(op);
                    continue;
                }

                COlpUtilLocation loc = m_auxiliaryRoboticOperationsToDownload[i] as COlpUtilLocation;
                if (loc != null)
                {
                    DownloadLocationInformation(loc);
                    continue;
                }
            }

            if (!PerformPostDownloadActions())
            {
                RestoreCursor();
                return false;
            }
            if (m_bFatalErrorOccurred && InsertSimulationMarkups == false)
            {
                RestoreCursor();
                return false;
            }
            if (WriteProgramFilesToDisk() == false)							// and then write the program files to disk
            {
                RestoreCursor();			// restore the cursor
                return false;
            }

            #region move generated files over into the relevant data folder - only when on TEAM CENTER platform
            if (COlpUtilMisc.IsTeamCenterPlatform)
            {
                StringCollection sc = new StringCollection();
                foreach (CUiOlpUtilMultiFilesViewer.tOlpUtilTabAndFile item in m_generatedTabsAndFiles)
                {
                    bool bExists = false;
                    foreach (CUiOlpUtilMultiFilesViewer.tOlpUtilTabAndFile fileItem in copyOfGeneratedTabsAndFiles)
                    {
                        if (item.File == fileItem.File)
                        {
                            bExists = true;
                            break;
                        }
                    }
                    if (!bExists)
                        sc.Add(item.File);
                }
                StoreGeneratedFilesInTeamCenter(sc);
            }
            #endregion

            RestoreCursor();                                // restore the cursor

            return true;
        }

        protected virtual void RunAdditionalPostDownloadScripts()
        {
        }

        protected void FinishDownload()
        {
            // create the log file (regardless of whether or not the trace mode is on or not)
            GenerateLogFile();

            // determine whether or not a post-download script exists - and execute it if found
            // it should expect the following arguments:
            //   robot name
            //     software version
            //     data folder
            //     download folder
            //   download filenames (including full path, separated by commas)
            //   log file (including full path)
            string externalScript = COlpUtilMisc.CheckForExternalScript(this, "{0}PostDownload");
            if (externalScript != null)
            {                
                // create the file that we will pass to the program - doing it here keeps from littering
                // the download folder with temporary files...
                string tempExchangeFile = CreatePostDownloadExchangeFile();
                if (tempExchangeFile != null)
                {
                    int exitCode;
                    COlpUtilMisc.RunExternalScript(this, externalScript, out exitCode, tempExchangeFile);

                    // delete the temporary file (if we can)...
                    File.Delete(tempExchangeFile);
                }               
            }

            RunAdditionalPostDownloadScripts();

            if (m_bDisplayGeneratedFiles)
                DisplayGeneratedFiles();
        }

        // private method below

        /// Outputs a message to the log file.

        private void GenerateLogFile()
        {
            RobotSystem.WriteFullFile(LogFileName, m_errorsWarningsAndNotes, false);
        }

        // protected functions below, formerly private
        protected string BuildMessage(string messageFormat, params object[] args)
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

        protected void StoreDownloadStartDate()
        {
            // The wellknow path for a temp file of the download folder
            string tempFile = COlpUtilMisc.GenerateUniqueFilename(Path.Combine(MainProgramDirectoryName, "olp_temp_file_date"));
            if (File.Exists(tempFile))
            {
                tempFile += "_";
            }

            // Create this file to know the current time
            RobotSystem.WriteFullFile(tempFile, "");

            // get the current time on the file system
            m_dateDownloadStart = File.GetLastWriteTime(tempFile);

            // delete this file
            RobotSystem.DeleteFile(tempFile);
        }

        /// <summary>
        /// Get the initial download folder for the Download. It is the current value of the attribute DownloadFolderLastSelected
        /// If the current value is not under the restricted folder => Replace the value which ia private folder of the olp station
        /// </summary>
        private string GetInitialDownloadFolder()
        {
            string initFolder = RobotSystem.DownloadFolderLastSelected;
            string targetFolder = RobotSystem.DefaultDownloadFolder;
            if (targetFolder != null)
            {
                if (initFolder == null || !initFolder.Contains(targetFolder))
                    initFolder = RobotSystem.DefaultDownloadFolder;
            }
            if (initFolder == null || COlpUtilKeyboard.IsKeyPressed(COlpUtilKeyboard.EnumOlpUtilVirtualKeyState.VK_CONTROL))
                initFolder = RobotSystem.PrivateFolder;

            return initFolder;
        }

        private string CreatePostDownloadExchangeFile()
        {
            StringCollection slist = new StringCollection();

            // need to write the robot name
            string robotName = string.Format("ROBOT_NAME,{0}", RobotSystem.Name);
            slist.Add(robotName);

            // we also should write the controller type
            string cVer = RobotSystem.StringControllerVersion;
            if (cVer == null) cVer = String.Empty; // this happens for S-Size Virtual controller
            string ctrlVersion = string.Format("CONTROLLER_VERSION,{0}", cVer);

            slist.Add(ctrlVersion);

            // we also (as of RRS V3.1) need to write the software version
            ITxRobotRRSController committedController = (ITxRobotRRSController)RobotSystem.Controller;
            string softVer = string.Format("RRS_VERSION,{0}", committedController.Version);
            slist.Add(softVer);

            // we also need to write the machine data folder
            string machineFolder = string.Format("MACHINE_DATA_FOLDER,{0}", RobotSystem.PrivateFolder);
            slist.Add(machineFolder);

            // we also need to write the download folder (COlpUtilDownload.FinishDownload will add the download folder list if show files is set)
            string downloadFolder = DownloadFolder;
            slist.Add(string.Format("DOWNLOAD_FOLDER,{0}", downloadFolder));

            // also send back lines that are only meant to update the UI.
            slist.Add(PostDownFilesLine);

            // send the study - this will be used at a future date to create a download to Teamcenter link
            string study = TxApplication.ActiveDocument.FinalDestination;
            if (study == null || study == String.Empty)
                study = TxApplication.ActiveDocument.CurrentStudy.Name;
            if (study != null && study != String.Empty)
            {
                string studyLine = string.Format("STUDY,{0}", study);
                slist.Add(studyLine);
            }

            // send the robot's configured download folder - the PostDownload script can use the information
            // to copy the downloaded files to a final resting place if necessary.
            string configuredDownFolder = RobotSystem.DefaultDownloadFolder;
            if (configuredDownFolder != null && configuredDownFolder != String.Empty)
            {
                string configuredDownFolderLine = string.Format("DEFAULT_DOWNLOAD_FOLDER,{0}", configuredDownFolder);
                slist.Add(configuredDownFolderLine);
            }

            // write the line to a temp file
            string ret = System.IO.Path.GetTempFileName();
            if (RobotSystem.WriteFullFile(ret, slist, false))
            {
                return ret;
            }
            else
                return null;
        }

        private void DisplayGeneratedFiles()
        {
            UpdateGeneratedTabsAndFiles();
            CUiOlpUtilMultiFilesViewer generateViewer = new CUiOlpUtilMultiFilesViewer(this, Resources.DOWNLOAD_RESULTS, m_generatedTabsAndFiles, EnumOlpUtilMultiFileMode.STANDARD);
            generateViewer.Show();  // The viewer will destroy itself automatically
        }
    }
}
