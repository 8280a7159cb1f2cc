/*
 * Routes parameter-grid requests for a robotic operation or location to two sub-editors, a process
 * editor and a motion editor, and falls back to reading raw operation or robot attributes. Each
 * request first gives both sub-editors the current motion object. It then asks the process editor,
 * then the motion editor, and records per header which source answered, so later requests for that
 * header skip the others. Column headers may carry prefixes such as a location offset, waypoint or
 * parent operation; reads and writes resolve these by switching the motion object for the duration
 * of the call and then switching back. Single-entry caches keyed by header, object and layer let a
 * repeated request reuse one computation, and an optional cache mode keeps Config strings per
 * operation until EndCacheMode.
 */
using System;
using System.Collections.Generic;
using DN.Analytics.Handlers;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.Ui;
using Tecnomatix.Engineering.Ui.Grip;
using Tecnomatix.FileIO;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using EMPTYPELIBRARYLib;
using TxEuEngineeringExtensions;

namespace TxEuOlpUtil
{
    /// <summary>
    /// Holds a motion and a process sub-editor bound to the same motion object, which is stored in
    /// CurrEditedData; each query pushes the current MotionObj into both before delegating.
    /// </summary>
    public class COlpUtilRoboticParametersEditor
    {
        /// <summary>
        /// Matches raw operation attribute headers: an optional type word, in any letter case, then
        /// Attr: and the attribute name. For "DoubleAttr: Speed" group 1 is "Double" and group 2 is
        /// " Speed", which is trimmed later to "Speed".
        /// </summary>
        private static readonly Regex C_REGEX_RAW_ATTRIBUTE = new Regex(@"^(Bool|Int|Double|String)?Attr:(.+)$", RegexOptions.IgnoreCase);
        /// <summary>
        /// Matches a leading location offset: Loc, one sign character, digits, then whitespace. For
        /// "Loc-2 Speed" group 1 is "-2"; the match includes the trailing space, so removing it
        /// leaves "Speed".
        /// </summary>
        private static readonly Regex C_REGEX_LOC_INDEX = new Regex(@"^Loc([+/-]\d+)\s+");
        /// <summary>
        /// Header prefixes that redirect a request from the current object to a related waypoint or
        /// operation; each is stripped once it is resolved.
        /// </summary>
        private const string C_STR_WAYPOINT = "WayPoint";
        private const string C_STR_PARENT_WAYPOINT = "ParentWayPoint";
        private const string C_STR_PARENT_SEAM_OP = "ParentSeamOp:";
        private const string C_STR_PARENT_OP = "ParentOp:";

        private const string C_STR_NEXT_SEAM_OP = "NextSeamOp:";

        /// <summary>
        /// Value returned by the range getters when no source supplies a value; HasComplexMinRange
        /// and HasComplexMaxRange compare against it exactly.
        /// </summary>
        private const double C_ERR_CODE_RETURN = -999999.270471;
        /// <summary>
        /// Whitespace-only marker meaning no representation was found; it is distinct from the
        /// empty string, which counts as a found value.
        /// </summary>
        private const string C_ERR_CODE_STRING_RETURN = "             ";
        /// <summary>
        /// Header for which HasComplexRepresentation answers from the object type alone, and whose
        /// strings cache mode stores per operation.
        /// </summary>
        private const string C_STR_CONFIG = "Config";
        private const string C_STR_LOC_NAME = "Loc Name";
        private const string C_STR_LOC_ID = "Loc Id";

        /// <summary>
        /// Layer set by the grid; it is passed to both sub-editors and is part of every cache key.
        /// </summary>
        private TxOlpCommandLayerRepresentation m_eLayerRepresentation;
        /// <summary>
        /// Single-entry representation cache: the value plus the header, object and layer it was
        /// computed for. A hit consumes the entry by clearing the key fields.
        /// </summary>
        private string m_sLastGetComplexRepresentation;
        private string m_sLastColumnHeader;
        /// <summary>
        /// Keys for the min and max range caches used by HasComplexMinRange and HasComplexMaxRange;
        /// the cached values start at the not-found value.
        /// </summary>
        private string m_sLastMinColumnHeader;
        private string m_sLastMaxColumnHeader;
        private IOlpUtilMotionParametrizableObjectWithCommands m_lastMotionObj;
        private IOlpUtilMotionParametrizableObjectWithCommands m_lastMinMotionObj;
        private IOlpUtilMotionParametrizableObjectWithCommands m_lastMaxMotionObj;
        private TxOlpCommandLayerRepresentation m_eLastLayerRepresentation;
        private TxOlpCommandLayerRepresentation m_eLastMinLayerRepresentation;
        private TxOlpCommandLayerRepresentation m_eLastMaxLayerRepresentation;
        private double m_sLastGetComplexMinRepresentation = C_ERR_CODE_RETURN;
        private double m_sLastGetComplexMaxRepresentation = C_ERR_CODE_RETURN;
        protected COlpUtilOperationEditor m_app;
        protected COlpUtilProcessParametersEditor m_processParametersEditor;
        protected COlpUtilMotionParametersEditor m_motionParametersEditor;
        /// <summary>
        /// Records which source answered each header; keys are case-sensitive because the
        /// HybridDictionary is built with caseInsensitive false. A missing key reads as null,
        /// meaning every source is still tried.
        /// </summary>
        private HybridDictionary m_dicParameter = new HybridDictionary(false);
        protected CCtrlOlpUtilParametersEditor.CEditedParamData m_currEditedData;
        /// <summary>
        /// Set by StartCacheMode and cleared by EndCacheMode; while set, Config strings at layer 0
        /// are kept in m_dicUiConfig per operation.
        /// </summary>
        private bool m_bCacheMode;
        private Dictionary<ITxOperation, string> m_dicUiConfig = new Dictionary<ITxOperation, string>();

        /// <summary>
        /// Source that answered a header: the motion editor, the process editor, or a raw operation
        /// or robot attribute.
        /// </summary>
        private enum EnumMotionProcess
        {
            MOTION, PROCESS, RAW_ATTR
        };

        /// <summary>
        /// Both sub-editors are created here and share the application object; they receive the
        /// motion object later through Init or MotionObj.
        /// </summary>
        public COlpUtilRoboticParametersEditor(COlpUtilOperationEditor app)
        {
            m_app = app;
            m_motionParametersEditor = new COlpUtilMotionParametersEditor(app);
            m_processParametersEditor = new COlpUtilProcessParametersEditor(app);
        }

        public TxOlpCommandLayerRepresentation LayerRepresentation
        {
            set
            {
                m_eLayerRepresentation = value;
            }
        }
        /// <summary>
        /// A new edited-data record is created only when none exists or it holds a different
        /// object, so re-initialising with the same object keeps the record. Each matching kind is
        /// then passed by ref to the robot system's wrap method, which may replace it, and the
        /// result becomes the motion object.
        /// </summary>
        internal void Init(IOlpUtilMotionParametrizableObjectWithCommands obj)
        {
            if (CurrEditedData == null || CurrEditedData.MotionObject != obj)
            {
                CurrEditedData = new CCtrlOlpUtilParametersEditor.CEditedParamData((int)CCtrlOlpUtilParametersEditor.CEditedParamData.EnumParamDataGridType.PROCESS_PARAMETERS, obj, m_app.RobotSystem);
            }
            COlpUtilLocation loc = obj as COlpUtilLocation;
            if (loc != null)
            {
                m_app.RobotSystem.WrapLocation(ref loc);
                CurrEditedData.MotionObject = loc;
            }
            COlpUtilLocationList locLst = obj as COlpUtilLocationList;
            if (locLst != null)
            {
                m_app.RobotSystem.WrapLocationList(ref locLst);
                CurrEditedData.MotionObject = locLst;
            }

            COlpUtilRoboticOperation op = obj as COlpUtilRoboticOperation;
            if (op != null)
            {
                m_app.RobotSystem.WrapRoboticOperation(ref op);
                CurrEditedData.MotionObject = op;
            }

            COlpUtilMultiRobotConcurrentRoboticOperation concurrentRoboticOperation = obj as COlpUtilMultiRobotConcurrentRoboticOperation;
            if (concurrentRoboticOperation != null)
            {
                (m_app.RobotSystem as COlpUtilMultiRobotSystem).WrapMultiRobotRoboticOperation(ref concurrentRoboticOperation);
                CurrEditedData.MotionObject = concurrentRoboticOperation;
            }

            // Both sub-editors must see the wrapped object rather than the obj argument, so this
            // runs after all wrapping.
            m_motionParametersEditor.MotionObj = CurrEditedData.MotionObject;
            m_processParametersEditor.MotionObj = CurrEditedData.MotionObject;
        }

        /// <summary>
        /// Uses a one-shot cache: the first call computes the minimum and stores the key. An
        /// immediate second call with the same header, object and layer returns the stored answer
        /// and clears the key, so a third call recomputes.
        /// </summary>
        internal bool HasComplexMinRange(string columnHeader)
        {
            if (columnHeader == m_sLastMinColumnHeader &&
                m_lastMinMotionObj == MotionObj &&
                m_eLayerRepresentation == m_eLastMinLayerRepresentation)
            {
                // Clearing the key limits the stored answer to a single reuse.
                m_sLastMinColumnHeader = null;
                m_lastMinMotionObj = null;
                m_eLastMinLayerRepresentation = 0;
                return m_sLastGetComplexMinRepresentation != C_ERR_CODE_RETURN;
            }
            m_sLastGetComplexMinRepresentation = GetComplexMinRange(columnHeader);
            m_sLastMinColumnHeader = columnHeader;
            m_lastMinMotionObj = MotionObj;
            m_eLastMinLayerRepresentation = m_eLayerRepresentation;

            return m_sLastGetComplexMinRepresentation != C_ERR_CODE_RETURN;
        }
        /// <summary>
        /// Same one-shot cache scheme as HasComplexMinRange, applied to the maximum.
        /// </summary>
        internal bool HasComplexMaxRange(string columnHeader)
        {
            if (columnHeader == m_sLastMaxColumnHeader &&
                m_lastMaxMotionObj == MotionObj &&
                m_eLayerRepresentation == m_eLastMaxLayerRepresentation)
            {
                m_sLastMaxColumnHeader = null;
                m_lastMaxMotionObj = null;
                m_eLastMaxLayerRepresentation = 0;
                return m_sLastGetComplexMaxRepresentation != C_ERR_CODE_RETURN;
            }
            m_sLastGetComplexMaxRepresentation = GetComplexMaxRange(columnHeader);
            m_sLastMaxColumnHeader = columnHeader;
            m_lastMaxMotionObj = MotionObj;
            m_eLastMaxLayerRepresentation = m_eLayerRepresentation;

            return m_sLastGetComplexMaxRepresentation != C_ERR_CODE_RETURN;
        }
        /// <summary>
        /// Computes the representation through GetComplexRepresentation and stores its key. A
        /// following GetComplexRepresentation call with the same header, object and layer then
        /// returns that value without recomputing.
        /// </summary>
        internal bool HasComplexRepresentation(string columnHeader)
        {
            if (columnHeader == m_sLastColumnHeader &&
                m_lastMotionObj == MotionObj &&
                m_eLayerRepresentation == m_eLastLayerRepresentation)
            {
                m_sLastColumnHeader = null;
                m_lastMotionObj = null;
                m_eLastLayerRepresentation = 0;
                return m_sLastGetComplexRepresentation != C_ERR_CODE_STRING_RETURN;
            }
            // Config is decided by type alone: true for a location and false otherwise, with no
            // value computed or cached.
            if (columnHeader == C_STR_CONFIG)
            {
                return MotionObj is COlpUtilLocation;
            }
            // The call stores its result and key; the key fields are written again here so the
            // next matching GetComplexRepresentation call reads this value.
            m_sLastGetComplexRepresentation = GetComplexRepresentation(columnHeader);
            m_sLastColumnHeader = columnHeader;
            m_lastMotionObj = MotionObj;
            m_eLastLayerRepresentation = m_eLayerRepresentation;

            return m_sLastGetComplexRepresentation != C_ERR_CODE_STRING_RETURN;
        }

        /// <summary>
        /// Removes whatever the optional index suffix pattern matches, then asks the process editor
        /// first and the motion editor only when the process editor returns null. The per-header
        /// source record is neither read nor written here.
        /// </summary>
        public string[] GetComplexComboItems(string columnHeader)
        {
            string[] values = null;
            m_processParametersEditor.LayerRepresentation = m_eLayerRepresentation;
            m_motionParametersEditor.LayerRepresentation = m_eLayerRepresentation;
            columnHeader = COlpUtilConst.C_REGEX_DYNAMIC_COMBO_PARAMETER_OPTIONAL_INDEX_SUFFIX.Replace(columnHeader /*input*/, string.Empty /*replacement*/);
            if (MotionObj != null)
            {
                m_processParametersEditor.MotionObj = MotionObj;
            }
            if (MotionObj != null)
            {
                m_motionParametersEditor.MotionObj = MotionObj;
            }

            string[] arrGetComplexValue = null;
            bool bGotValues = false;
            arrGetComplexValue = m_processParametersEditor.GetComplexComboItems(columnHeader);
            if (arrGetComplexValue != null)
            {
                bGotValues = true;
                values = arrGetComplexValue;
            }
            if (!bGotValues)
            {
                arrGetComplexValue = m_motionParametersEditor.GetComplexComboItems(columnHeader);
                values = arrGetComplexValue;
            }

            return values;
        }

        /// <summary>
        /// Tries the process editor unless the header is recorded as motion, then the motion editor
        /// unless it is recorded as process. Example: an unrecorded header that the process editor
        /// answers with 5 is recorded as PROCESS, the motion block is skipped and 5 is returned. If
        /// both fail, the motion editor's not-found value is returned and nothing is recorded.
        /// </summary>
        public double GetComplexMaxRange(string columnHeader)
        {
            double Value = C_ERR_CODE_RETURN;
            if (MotionObj != null)
            {
                m_processParametersEditor.MotionObj = MotionObj;
            }

            if (MotionObj != null)
            {
                m_motionParametersEditor.MotionObj = MotionObj;
            }

            // A header recorded as RAW_ATTR matches neither block and yields the not-found value.
            if (m_dicParameter[columnHeader] == null || (EnumMotionProcess)m_dicParameter[columnHeader] == EnumMotionProcess.PROCESS)
            {
                Value = m_processParametersEditor.GetComplexMaxRange(columnHeader);
                if (Value != C_ERR_CODE_RETURN)
                {
                    m_dicParameter[columnHeader] = EnumMotionProcess.PROCESS;
                }
            }

            if (m_dicParameter[columnHeader] == null || (EnumMotionProcess)m_dicParameter[columnHeader] == EnumMotionProcess.MOTION)
            {
                Value = m_motionParametersEditor.GetComplexMaxRange(columnHeader);
                if (Value != C_ERR_CODE_RETURN)
                {
                    m_dicParameter[columnHeader] = EnumMotionProcess.MOTION;
                }
            }
            return Value;
        }

        /// <summary>
        /// Mirrors GetComplexMaxRange for the minimum, with the same source order and recording.
        /// </summary>
        public double GetComplexMinRange(string columnHeader)
        {
            double Value = C_ERR_CODE_RETURN;
            if (MotionObj != null)
            {
                m_processParametersEditor.MotionObj = MotionObj;
            }

            if (MotionObj != null)
            {
                m_motionParametersEditor.MotionObj = MotionObj;
            }

            if (m_dicParameter[columnHeader] == null || (EnumMotionProcess)m_dicParameter[columnHeader] == EnumMotionProcess.PROCESS)
            {
                Value = m_processParametersEditor.GetComplexMinRange(columnHeader);
                if (Value != C_ERR_CODE_RETURN)
                {
                    m_dicParameter[columnHeader] = EnumMotionProcess.PROCESS;
                }
            }

            if (m_dicParameter[columnHeader] == null || (EnumMotionProcess)m_dicParameter[columnHeader] == EnumMotionProcess.MOTION)
            {
                Value = m_motionParametersEditor.GetComplexMinRange(columnHeader);
                if (Value != C_ERR_CODE_RETURN)
                {
                    m_dicParameter[columnHeader] = EnumMotionProcess.MOTION;
                }
            }
            return Value;
        }

        /// <summary>
        /// Checks the single-entry cache, then the Config cache in cache mode, then strips any
        /// location or operation prefix. It finally asks the process editor, the motion editor and
        /// the raw attribute readers in that order, skipping any source other than the one recorded
        /// for the header. A null result becomes an empty string; the whitespace marker means no
        /// source answered.
        /// </summary>
        public string GetComplexRepresentation(string columnHeader)
        {
            // cache
            if (columnHeader == m_sLastColumnHeader &&
                m_lastMotionObj == MotionObj &&
                m_eLastLayerRepresentation == m_eLayerRepresentation)
            {
                // A hit clears the key, so a cached value is reused once.
                m_sLastColumnHeader = null;
                m_lastMotionObj = null;
                m_eLastLayerRepresentation = 0;
                return m_sLastGetComplexRepresentation;
            }
            // The key is recorded with the original header and object before any prefix handling.
            // Since the object is restored before returning, the next call with the same header
            // matches it.
            m_sLastColumnHeader = columnHeader;
            m_lastMotionObj = MotionObj;
            m_eLastLayerRepresentation = m_eLayerRepresentation;
            if (CacheMode)
            {
                if (m_eLayerRepresentation == 0)
                {
                    if (columnHeader == C_STR_CONFIG)
                    {
                        // Per-operation Config lookup, used only at layer 0 while cache mode is
                        // on.
                        if (m_dicUiConfig.ContainsKey(MotionObj.TxOperation))
                        {
                            m_sLastGetComplexRepresentation = m_dicUiConfig[MotionObj.TxOperation];
                            return m_sLastGetComplexRepresentation;
                        }
                    }
                }
            }

            // Starts as not found, so a header that no source claims returns the whitespace
            // marker.
            m_sLastGetComplexRepresentation = C_ERR_CODE_STRING_RETURN;
            m_processParametersEditor.LayerRepresentation = m_eLayerRepresentation;
            m_motionParametersEditor.LayerRepresentation = m_eLayerRepresentation;

            // get the current presented obj
            IOlpUtilMotionParametrizableObjectWithCommands opLocObj = MotionObj;
            // The current object is saved first because prefix handling switches MotionObj to a
            // related location or operation; every exit after this point restores it.
            if (!HandleOptionalLocationIndexPrefix(ref columnHeader))
            {
                MotionObj = opLocObj;
                return C_ERR_CODE_STRING_RETURN;
            }

            // These run after prefix handling so both sub-editors act on the resolved object.
            if (MotionObj != null)
            {
                m_processParametersEditor.MotionObj = MotionObj;
            }

            if (MotionObj != null)
            {
                m_motionParametersEditor.MotionObj = MotionObj;
            }

            // The process editor goes first and is skipped only when the header is recorded under
            // another source.
            if (m_dicParameter[columnHeader] == null || (EnumMotionProcess)m_dicParameter[columnHeader] == EnumMotionProcess.PROCESS)
            {
                m_sLastGetComplexRepresentation = m_processParametersEditor.GetComplexRepresentation(columnHeader);
                if (m_sLastGetComplexRepresentation != C_ERR_CODE_STRING_RETURN)
                {
                    m_dicParameter[columnHeader] = EnumMotionProcess.PROCESS;
                }
            }

            // Reached when the process editor failed or the header is recorded as motion; a
            // process success records PROCESS and so skips this block.
            if (m_dicParameter[columnHeader] == null || (EnumMotionProcess)m_dicParameter[columnHeader] == EnumMotionProcess.MOTION)
            {
                m_sLastGetComplexRepresentation = m_motionParametersEditor.GetComplexRepresentation(columnHeader);

                if (m_sLastGetComplexRepresentation != C_ERR_CODE_STRING_RETURN)
                {
                    m_dicParameter[columnHeader] = EnumMotionProcess.MOTION;
                }
            }

            // Raw sources are tried only when neither sub-editor answered or the header is already
            // recorded as raw. Example: "IntAttr:Count" matches and is recorded as RAW_ATTR, then
            // the operation's Count parameter is read by GetRawParameter; if it is missing, the
            // not-found value stays.
            if (m_dicParameter[columnHeader] == null || (EnumMotionProcess)m_dicParameter[columnHeader] == EnumMotionProcess.RAW_ATTR)
            {
                // operation raw attribute
                Match match = C_REGEX_RAW_ATTRIBUTE.Match(columnHeader);
                if (match != null && match.Success)
                {
                    // The header is recorded as raw as soon as the pattern matches, even if the
                    // object is not a robotic operation or the parameter is missing, so later
                    // calls skip both sub-editors.
                    m_dicParameter[columnHeader] = EnumMotionProcess.RAW_ATTR;
                    ITxRoboticOperation op = MotionObj.TxOperation as ITxRoboticOperation;
                    if (op != null)
                    {
                        string sParamType = match.Groups[1].Value;
                        if (!string.IsNullOrEmpty(sParamType))
                        {
                            string type = sParamType.Trim();
                        }
                        string sAttr = match.Groups[2].Value.Trim();

                        // GetRawParameter returns null for a missing or unsupported parameter, and
                        // the not-found value already stored is then kept.
                        string sValue = GetRawParameter(op, sAttr);
                        if (sValue != null)
                        {
                            m_sLastGetComplexRepresentation = sValue;
                        }
                    }
                }

                // robot raw attribute
                if (columnHeader.StartsWith("Robot:"))
                {
                    // The header is recorded as raw on the prefix alone; the value is read only
                    // when the full robot-parameter pattern also matches.
                    m_dicParameter[columnHeader] = EnumMotionProcess.RAW_ATTR;
                    Match robotMatch = COlpUtilConst.C_REGEX_DYNAMIC_PARAM_ON_ROBOT_INSTANCE.Match(columnHeader);
                    if (robotMatch != null && robotMatch.Success)
                    {
                        // The matched text is matched again inside GetDynamicParameterOnRobot,
                        // which takes the type, axis and name from its groups.
                        string sValue = GetDynamicParameterOnRobot(MotionObj.GetRobot(), robotMatch.Value);
                        if (sValue != null)
                        {
                            m_sLastGetComplexRepresentation = sValue;
                        }
                    }
                }
            }
            // Sources may return null; an empty string is stored so callers always get a non-null
            // string.
            if (m_sLastGetComplexRepresentation == null)
            {
                m_sLastGetComplexRepresentation = string.Empty;
            }
            // Only the computed Config value at layer 0 is added, and only once per operation;
            // entries stay until EndCacheMode.
            if (CacheMode)
            {
                if (m_eLayerRepresentation == 0)
                {
                    if (columnHeader == C_STR_CONFIG)
                    {
                        if (!m_dicUiConfig.ContainsKey(MotionObj.TxOperation))
                        {
                            // add to cache
                            m_dicUiConfig.Add(MotionObj.TxOperation, m_sLastGetComplexRepresentation);
                        }
                    }
                }
            }
            // Restores the object saved before prefix handling, so the caller's selection is
            // unchanged.
            MotionObj = opLocObj;
            return m_sLastGetComplexRepresentation;
        }

        /// <summary>
        /// Clears the representation cache so the next read recomputes, then resolves prefixes as
        /// GetComplexRepresentation does. The value goes to the process editor and, if that
        /// declines, to the motion editor; whichever accepts is recorded for the header. A header
        /// recorded as RAW_ATTR skips both editors, so no raw value is written.
        /// </summary>
        public void OnComplexValueChanged(string columnHeader, string sNewValue)
        {
            // clear cache
            m_sLastColumnHeader = null;
            m_lastMotionObj = null;

            IOlpUtilMotionParametrizableObjectWithCommands opLocObj = MotionObj;
            if (!HandleOptionalLocationIndexPrefix(ref columnHeader))
            {
                MotionObj = opLocObj;
                return;
            }

            if (MotionObj != null)
            {
                m_processParametersEditor.MotionObj = MotionObj;
            }

            if (MotionObj != null)
            {
                m_motionParametersEditor.MotionObj = MotionObj;
            }

            // An empty edit is passed to the sub-editors as null.
            if (sNewValue == string.Empty)
            {
                sNewValue = null;
            }
            if (m_dicParameter[columnHeader] == null || (EnumMotionProcess)m_dicParameter[columnHeader] == EnumMotionProcess.PROCESS)
            {
                if (m_processParametersEditor.OnComplexValueChanged(columnHeader, sNewValue))
                {
                    m_dicParameter[columnHeader] = EnumMotionProcess.PROCESS;
                    MotionObj = opLocObj;
                    return;
                }
            }
            if (m_dicParameter[columnHeader] == null || (EnumMotionProcess)m_dicParameter[columnHeader] == EnumMotionProcess.MOTION)
            {

                if (m_motionParametersEditor.OnComplexValueChanged(columnHeader, sNewValue))
                {
                    m_dicParameter[columnHeader] = EnumMotionProcess.MOTION;
                    MotionObj = opLocObj;
                    return;
                }
            }
            // Neither editor accepted the value; the object is still restored.
            MotionObj = opLocObj;
        }

        /// <summary>
        /// Returns the first non-null result from the process editor, then the motion editor, and
        /// records its source. Unlike reads and writes, prefixed headers are not resolved here and
        /// are passed as given; null means neither editor handled the header.
        /// </summary>
        public string EditComplex(string columnHeader)
        {
            if (MotionObj != null)
            {
                m_processParametersEditor.MotionObj = MotionObj;
            }

            if (MotionObj != null)
            {
                m_motionParametersEditor.MotionObj = MotionObj;
            }

            string sValue = null;
            if (m_dicParameter[columnHeader] == null || (EnumMotionProcess)m_dicParameter[columnHeader] == EnumMotionProcess.PROCESS)
            {
                sValue = m_processParametersEditor.EditComplex(columnHeader);
                if (sValue != null)
                {
                    m_dicParameter[columnHeader] = EnumMotionProcess.PROCESS;
                    return sValue;
                }
            }
            if (m_dicParameter[columnHeader] == null || (EnumMotionProcess)m_dicParameter[columnHeader] == EnumMotionProcess.MOTION)
            {
                sValue = m_motionParametersEditor.EditComplex(columnHeader);
                if (sValue != null)
                {
                    m_dicParameter[columnHeader] = EnumMotionProcess.MOTION;
                    return sValue;
                }
            }
            return sValue;
        }

        /// <summary>
        /// The motion object lives in CurrEditedData; the getter returns null and the setter does
        /// nothing while no record exists. Setting it also updates both sub-editors, which is how
        /// prefix handling redirects them.
        /// </summary>
        internal IOlpUtilMotionParametrizableObjectWithCommands MotionObj
        {
            get
            {
                if (null != CurrEditedData)
                    return CurrEditedData.MotionObject;
                else
                    return null;
            }
            set
            {
                if (null != CurrEditedData)
                {
                    CurrEditedData.MotionObject = value;
                    m_motionParametersEditor.MotionObj = value;
                    m_processParametersEditor.MotionObj = value;
                }
            }
        }


        /// <summary>
        /// Replacing the record does not update the sub-editors; Init or the MotionObj setter does
        /// that.
        /// </summary>
        public CCtrlOlpUtilParametersEditor.CEditedParamData CurrEditedData
        {
            get { return m_currEditedData; }
            set
            {
                m_currEditedData = value;
            }

        }

        internal bool CacheMode
        {
            get { return m_bCacheMode; }
        }

        /// <summary>
        /// Only the motion editor is notified of attribute changes.
        /// </summary>
        internal void OnValueChanged(string attrName)
        {
            m_motionParametersEditor.OnValueChanged(attrName);
        }

        /// <summary>
        /// Enables the Config cache; pair it with EndCacheMode, which also drops the collected
        /// entries.
        /// </summary>
        internal void StartCacheMode()
        {
            m_bCacheMode = true;
        }

        internal void EndCacheMode()
        {
            // Clearing here means cached Config strings never outlive a cache session.
            m_dicUiConfig.Clear();

            m_bCacheMode = false;
        }

        #region private methods
        /// <summary>
        /// Reads a robot parameter using the groups of the robot-parameter pattern: group 1 selects
        /// the type, group 3 the name, and for vectors group 2, with leading dots removed, selects
        /// the axis. An unknown type returns null so the caller keeps its value, and a vector axis
        /// other than X, Y or Z returns an empty string.
        /// </summary>
        private string GetDynamicParameterOnRobot(COlpUtilRobot robot, string sAttr)
        {
            Match match = COlpUtilConst.C_REGEX_DYNAMIC_PARAM_ON_ROBOT_INSTANCE.Match(sAttr);
            if (match != null && match.Success)
            {
                string sParamType = match.Groups[1].Value;

                string sAttrName = match.Groups[3].Value;
                switch (sParamType)
                {
                    case "Int":
                        return robot.GetIntParameter(sAttrName).ToString();
                    case "Double":
                        // Doubles are formatted with COlpUtilMisc.DoubleToString, as in
                        // GetRawParameter, so both readers format numbers alike.
                        return COlpUtilMisc.DoubleToString(robot.GetDoubleParameter(sAttrName));
                    case "String":
                        return robot.GetStringParameter(sAttrName);
                    case "Vector":
                        string sOrientaion = match.Groups[2].Value.TrimStart('.');

                        // The vector is read before the axis is checked, so an unknown axis still
                        // reads the parameter.
                        TxVector vector3D = robot.GetVectorParameter(sAttrName);
                        switch (sOrientaion)
                        {
                            case "X":
                                return COlpUtilMisc.DoubleToString(vector3D.X);
                            case "Y":
                                return COlpUtilMisc.DoubleToString(vector3D.Y);
                            case "Z":
                                return COlpUtilMisc.DoubleToString(vector3D.Z);
                            default:
                                // do nothing
                                break;
                        }
                        return string.Empty;
                    default:
                        // do nothing
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Any exception from GetParameter is treated as a missing parameter. Types are tested in
        /// the order string, double, int, bool, object; an object parameter yields its Name, and
        /// any other type yields null.
        /// </summary>
        private string GetRawParameter(ITxRoboticOperation locOrOp, string sAttr)
        {
            TxRoboticParam param = null;
            try
            {
                param = locOrOp.GetParameter(sAttr);
            }
            catch
            {
                param = null;
            }
            if (param != null)
            {
                TxRoboticStringParam stringVal = param as TxRoboticStringParam;
                TxRoboticDoubleParam doubleVal = param as TxRoboticDoubleParam;
                TxRoboticIntParam intVal = param as TxRoboticIntParam;
                TxRoboticBoolParam boolVal = param as TxRoboticBoolParam;
                TxRoboticTxObjectParam objVal = param as TxRoboticTxObjectParam;
                if (stringVal != null)
                    return stringVal.Value;
                if (doubleVal != null)
                    return COlpUtilMisc.DoubleToString(doubleVal.Value);
                if (intVal != null)
                    return intVal.Value.ToString();
                // bool.ToString gives "True" or "False".
                if (boolVal != null)
                    return boolVal.Value.ToString();
                if (objVal != null)
                    return objVal.Value.Name;
            }
            return null;
        }

        /// <summary>
        /// Returns true if loc with specified offset was found, else false.
        /// </summary>
        /// <param name="sColumnHeader"></param>
        /// <returns></returns>
        private bool HandleOptionalLocationIndexPrefix(ref string sColumnHeader)
        {
            // Prefixes may be chained, so the loop repeats until a pass leaves the header
            // unchanged. Example with a location selected: "ParentOp: Loc+1 Speed" first switches
            // to the parent non-seam operation and leaves "Loc+1 Speed", then the next pass
            // resolves the offset and leaves "Speed". On false, an earlier pass may already have
            // switched the object, so callers restore it.
            string sPrevColumnHeader;
            do
            {
                sPrevColumnHeader = sColumnHeader;
                // A header with none of these prefixes ends with true. A header such as "Loc Name"
                // passes this test but matches no branch below, so it is left unchanged and the
                // loop also ends.
                if (!sColumnHeader.StartsWith("Loc") &&
                    !sColumnHeader.StartsWith(C_STR_WAYPOINT) &&
                   !sColumnHeader.StartsWith(C_STR_PARENT_WAYPOINT) &&
                    !sColumnHeader.StartsWith(C_STR_PARENT_SEAM_OP) &&
                    !sColumnHeader.StartsWith(C_STR_PARENT_OP) &&
                    !sColumnHeader.StartsWith(C_STR_NEXT_SEAM_OP))
                {
                    return true;
                }

                Match match = C_REGEX_LOC_INDEX.Match(sColumnHeader);
                if (match != null && match.Success)
                {
                    // The offset comes from the sign and digits, for example "-2".
                    int offset = COlpUtilMisc.StringToInt(match.Groups[1].Value);

                    COlpUtilRoboticOperation op;
                    COlpUtilLocation loc = MotionObj as COlpUtilLocation;
                    // From an operation the offset counts from its first location: if "Loc+1"
                    // parses to 1, it is reduced to 0 and selects the first location itself, while
                    // zero or negative offsets are rejected.
                    if (loc == null)
                    {
                        // the current motion object is an operation, so the loc offset must be positive
                        if (offset <= 0)
                        {
                            return false;
                        }
                        op = MotionObj as COlpUtilRoboticOperation;
                        if (op == null)
                        {
                            return false;
                        }
                        loc = op.FirstLocation;

                        offset--;
                        if (loc == null)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // From a location the offset is relative to it within its parent non-seam
                        // operation, so "Loc-1" selects the previous location.
                        op = loc.ParentNonSeamOperation;
                    }
                    COlpUtilLocation wrappedLoc = op.GetPreviousOrNextLocation(loc, offset);
                    if (wrappedLoc == null)
                    {
                        return false;
                    }

                    // The neighbour is wrapped by the robot system, as in Init, before it becomes
                    // the motion object.
                    m_app.RobotSystem.WrapLocation(ref wrappedLoc);
                    MotionObj = wrappedLoc;

                    // remove the prefix
                    sColumnHeader = C_REGEX_LOC_INDEX.Replace(sColumnHeader, "", 1);

                    // remove the suffix (if exists)
                    int index = sColumnHeader.IndexOf(',');
                    // Anything after a comma is dropped, so "Loc-1 Speed, mm" becomes "Speed".
                    if (index != -1)
                    {
                        sColumnHeader = sColumnHeader.Substring(0, index).Trim();
                    }
                    // Name, in any letter case, maps to the location-name header; ID is not mapped
                    // in this branch.
                    if (sColumnHeader.ToUpperInvariant() == "NAME")
                    {
                        sColumnHeader = C_STR_LOC_NAME;
                    }

                }
                else if (sColumnHeader.StartsWith(C_STR_WAYPOINT))
                {
                    // Waypoint prefixes require a location as the current object; a missing
                    // waypoint fails the lookup.
                    if (MotionObj == null || !(MotionObj is COlpUtilLocation))
                    {
                        return false;
                    }
                    COlpUtilLocation wayPoint = (MotionObj as COlpUtilLocation).WayPoint;
                    if (wayPoint == null)
                    {
                        return false;
                    }

                    MotionObj = wayPoint;

                    // remove the prefix
                    sColumnHeader = sColumnHeader.Remove(0, C_STR_WAYPOINT.Length).Trim();
                    // Once the prefix is removed, Name and ID in any letter case map to the
                    // location name and id headers.
                    if (sColumnHeader.ToUpperInvariant() == "NAME")
                    {
                        sColumnHeader = C_STR_LOC_NAME;
                    }
                    if (sColumnHeader.ToUpperInvariant() == "ID")
                    {
                        sColumnHeader = C_STR_LOC_ID;
                    }
                }
                else if (sColumnHeader.StartsWith(C_STR_PARENT_WAYPOINT))
                {
                    // Same as the WayPoint branch, using the location's parent waypoint.
                    if (MotionObj == null || !(MotionObj is COlpUtilLocation))
                    {
                        return false;
                    }
                    COlpUtilLocation wayPoint = (MotionObj as COlpUtilLocation).ParentWayPoint;
                    if (wayPoint == null)
                    {
                        return false;
                    }

                    MotionObj = wayPoint;

                    // remove the prefix
                    sColumnHeader = sColumnHeader.Remove(0, C_STR_PARENT_WAYPOINT.Length).Trim();
                    if (sColumnHeader.ToUpperInvariant() == "NAME")
                    {
                        sColumnHeader = C_STR_LOC_NAME;
                    }
                    if (sColumnHeader.ToUpperInvariant() == "ID")
                    {
                        sColumnHeader = C_STR_LOC_ID;
                    }
                }
                else if (sColumnHeader.StartsWith(C_STR_PARENT_SEAM_OP))
                {
                    // Moves from a location to its parent operation, but only when that operation
                    // is a seam.
                    if (MotionObj == null || !(MotionObj is COlpUtilLocation))
                    {
                        return false;
                    }
                    COlpUtilRoboticOperation op = (MotionObj as COlpUtilLocation).ParentOperation;
                    if (op == null || !op.IsSeam)
                    {
                        return false;
                    }

                    MotionObj = op;

                    // remove the prefix
                    sColumnHeader = sColumnHeader.Remove(0, C_STR_PARENT_SEAM_OP.Length).Trim();
                }
                else if (sColumnHeader.StartsWith(C_STR_PARENT_OP))
                {
                    // Moves from a location to its parent non-seam operation.
                    if (MotionObj == null || !(MotionObj is COlpUtilLocation))
                    {
                        return false;
                    }
                    COlpUtilRoboticOperation op = (MotionObj as COlpUtilLocation).ParentNonSeamOperation;
                    if (op == null)
                    {
                        return false;
                    }

                    MotionObj = op;

                    // remove the prefix
                    sColumnHeader = sColumnHeader.Remove(0, C_STR_PARENT_OP.Length).Trim();
                }
                else if (sColumnHeader.StartsWith(C_STR_NEXT_SEAM_OP))
                {
                    // A continuous operation gives its first seam, a seam operation gives the
                    // following seam in its parent continuous operation, and a location gives its
                    // own next seam operation. Any other object, or no result, fails.
                    COlpUtilRoboticOperation nextSeamOp = null;
                    if (MotionObj is COlpUtilRoboticOperation)
                    {
                        COlpUtilRoboticOperation curr = MotionObj as COlpUtilRoboticOperation;
                        if (curr.IsContinuous)
                        {
                            nextSeamOp = curr.FirstSeamOperation;
                        }
                        else if (curr.IsSeam)
                        {
                            nextSeamOp = curr.ParentContinuousOperation.GetNextSeamOperation(curr);
                        }
                    }
                    else if (MotionObj is COlpUtilLocation)
                    {
                        nextSeamOp = (MotionObj as COlpUtilLocation).NextSeamOperation;
                    }
                    if (nextSeamOp == null)
                    {
                        return false;
                    }

                    MotionObj = nextSeamOp;

                    // remove the prefix
                    sColumnHeader = sColumnHeader.Remove(0, C_STR_NEXT_SEAM_OP.Length).Trim();
                }
            }
            while (sColumnHeader != sPrevColumnHeader);
            // Reached when a pass changed nothing; the header now names a plain parameter on the
            // resolved object.
            return true;
        }
        #endregion
    }
}
