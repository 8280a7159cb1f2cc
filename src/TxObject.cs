/*
 * Wraps engine objects and provides helpers for the OLP utility layer. The types are a comparable
 * wrapper around ITxObject, a keeper of a per-robot RobotInfo.xml that matches it to the current
 * controller settings, a loader of gun process ranges from XML files, a parser of controller- and
 * version-specific RRS.xml settings, a small ASCII TCP client, and an XML download template that
 * fetches its text from the robot system's template services. Several classes report failures
 * through the application layer's ReportError by message key and return false instead of throwing.
 * The XML readers are forward-only and stop once they have what they need, so element order in
 * those files matters.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp.CustomizedTemplate;
using Tecnomatix.Engineering.Ui.PropertyEditor;
using EngineeringInternalExtension;

namespace TxEuOlpUtil
{
    #region COlpUtilTxObject

    /// <summary>
    /// Wraps an ITxObject together with the application layer. Equality and hashing are delegated
    /// to the wrapped object, so two wrappers around the same engine object compare equal and share
    /// a hash code.
    /// </summary>
    public class COlpUtilTxObject
    {
        protected ITxObject m_txObject;
        protected COlpUtilApplicationLayer m_app;

        public COlpUtilTxObject(ITxObject obj, COlpUtilApplicationLayer app)
        {
            m_app = app;
            m_txObject = obj;
        }

        /// <summary>
        /// Copy constructor: the new wrapper shares the same engine object and application layer
        /// references, so changes made through either one act on the same engine object.
        /// </summary>
        public COlpUtilTxObject(COlpUtilTxObject obj)
        {
            m_app = obj.m_app;
            m_txObject = obj.m_txObject;
        }

        public ITxObject TxObject
        {
            get { return m_txObject; }
        }

        /// <summary>
        /// In caption display-name mode, the getter returns the raw name and the setter computes
        /// the display name from the given value. Otherwise both go through the plain Name
        /// property.
        /// </summary>
        public virtual string Name
        {
            get 
            {
                if (TxEmsUtilities.IsInCaptionDisplayNameMode())
                    return m_txObject.GetRawName();
                else
                    return m_txObject.Name; 

            }
			set 
            {
                if (TxEmsUtilities.IsInCaptionDisplayNameMode())
                    m_txObject.SetDisplayNameByComputing(value);
                else
                    m_txObject.Name = value; 
            }
        }

        /// <summary>
        /// Only displayable objects have a color. For any other object the getter returns null and
        /// the setter does nothing, without raising an error.
        /// </summary>
        public TxColor Color
        {
            get
            {
                ITxDisplayableObject displayable = m_txObject as ITxDisplayableObject;
                    if (displayable != null)
                        return displayable.Color;

                return null;
            }

            set
            {
                ITxDisplayableObject displayable = m_txObject as ITxDisplayableObject;
                    if (displayable != null)
                        displayable.Color = value;

            }
        }

        /// <summary>
        /// Both this object and the other must be locatable; if either is not,
        /// COlpUtilInternalErrorException is thrown and the out values are never assigned.
        /// Otherwise the engine fills in the distance and the closest point on each object.
        /// </summary>
        public void GetMinimalDistance(COlpUtilTxObject obj, out double distance, out TxVector pntOnObj, out TxVector pntOnOther)
        {
            ITxLocatableObject displayable = m_txObject as ITxLocatableObject;
            ITxLocatableObject other_obj_tmp = obj.TxObject as ITxLocatableObject;
            if (displayable == null || other_obj_tmp == null)
            {
                throw (new COlpUtilInternalErrorException("Object is not ITxLocatableObject"));
            }
            else
            {
                displayable.GetMinimalDistance(other_obj_tmp, out distance, out pntOnObj, out pntOnOther);
            }
        }

        // returns true if the underlying object is valid
        public bool IsValid()
        {
            // m_txObject can be null
            if (m_txObject == null)
                return false;

            return m_txObject.IsValid();
        }

        /// <summary>
        /// A wrapper argument is compared by its engine object. Any other argument, such as a bare
        /// ITxObject, goes straight to the wrapped object's Equals, so a wrapper can equal the raw
        /// object it wraps.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is COlpUtilTxObject)
                return (obj as COlpUtilTxObject).TxObject.Equals(m_txObject);
            else
                return m_txObject.Equals(obj);
        }

        /// <summary>
        /// Uses the wrapped object's hash so that it agrees with Equals; the base hash serves only
        /// when nothing is wrapped.
        /// </summary>
        public override int GetHashCode()
        {
            if (m_txObject != null)
                return m_txObject.GetHashCode();
            else
                return base.GetHashCode();
        }
    }
    #endregion

    #region COlpUtilXmlRobotInfo
    /// <summary>
    /// Class for managing RobotInfo.xml file.
    /// </summary>
    internal class COlpUtilXmlRobotInfo
    {
        /// <summary>
        /// Layout of RobotInfo.xml: a root element holding RobotInfo blocks. Each block has a Date
        /// attribute and Instance, Vendor, Controller, RCS and ManipulatorType children that carry
        /// Name or Version attributes.
        /// </summary>
        const string C_STR_ROBOT_INFO_FILE_NAME = "RobotInfo.xml";
        const string C_STR_TAG_ROOT = "root";
        const string C_STR_TAG_ROBOT_INFO = "RobotInfo";
        const string C_STR_TAG_INSTANCE = "Instance";
        const string C_STR_TAG_VENDOR = "Vendor";
        const string C_STR_TAG_CONTROLLER = "Controller";
        const string C_STR_TAG_RCS = "RCS";
        const string C_STR_TAG_MANIPULATORTYPE = "ManipulatorType";
        const string C_STR_ATTR_DATE = "Date";
        const string C_STR_ATTR_NAME = "Name";
        const string C_STR_ATTR_VERSION = "Version";

        string m_path;
        /// <summary>
        /// Values read back from the file by ReadRobotInfoBloc; they stay null until a read sets
        /// them.
        /// </summary>
        string m_date;
        string m_instanceName; 
        string m_vendor; 
        string m_controllerName; 
        string m_controllerVersion; 
        string m_rcsVersion;
        string m_manipulatorType;

        COlpUtilRobotSystem m_robotSystem;


        public COlpUtilXmlRobotInfo(COlpUtilRobotSystem robotSystem)
        {
            m_robotSystem = robotSystem;
            // m_path is set only when the private folder is neither null nor empty; otherwise it
            // stays null.
            string signalsPath = m_robotSystem.PrivateFolder;
            if (signalsPath != null && signalsPath != String.Empty)
                m_path = Path.Combine(signalsPath, C_STR_ROBOT_INFO_FILE_NAME);
        }

        private String Date
        {
            get { return m_date; }
        }
        private String InstanceName
        {
            get { return m_instanceName; }
        }
        private String Vendor
        {
            get { return m_vendor; }
        }
        private String ControllerName
        {
            get { return m_controllerName; }
        }
        private String ControllerVersion
        {
            get { return m_controllerVersion; }
        }
        private String ManipulatorType
        {
            get { return m_manipulatorType; }
        }
        private String RCSVersion
        {
            get { return m_rcsVersion; }
        }


        /// <summary>
        /// Writes a new RobotInfo block when the file is missing or its recorded settings differ
        /// from the current ones, and leaves an unchanged file alone. The write's own result is not
        /// passed on: true is returned in every case.
        /// </summary>
        public bool UpdateRobotInfoFile()
        {
            if (File.Exists(m_path))
            {
                bool hasRootNode;
                // hasRootNode decides whether the write loads the existing file and adds to it, or
                // starts a fresh document that replaces the file.
                if (HasDifferenceBetweenRobotInfoFileAndCurrentSettings(out hasRootNode))
                {
                    WriteRobotInfoBlock(hasRootNode);
                }
            }
            else
            {
                WriteRobotInfoBlock(false);
            }
            return true;
        }


        /// <summary>
        /// Returns true when the file could not be read, or when any of the six compared values
        /// differs from the robot system. The six are instance, vendor, controller name, controller
        /// version, RCS version and manipulator type. Date is not compared, so a later day with the
        /// same settings causes no rewrite.
        /// </summary>
        private bool HasDifferenceBetweenRobotInfoFileAndCurrentSettings(out bool hasRootNode)
        {
            if (!ReadRobotInfoBloc(out hasRootNode))
                return true;

            string controllerName = m_robotSystem.Controller.Name.ToString();
            // Vendor is derived from the controller name exactly as WriteRobotInfoBlock derives
            // it, so both sides of the comparison are built the same way.
            string vendor = (new TxOLPUtilities()).GetRobotVendorName(controllerName);
            string controllerVersion = m_robotSystem.StringControllerVersion;
            string rcsVersion = m_robotSystem.RcsVersionString;
            string instanceName = m_robotSystem.Name;
            string manipulatorType = ((ITxRobotRRSController)(m_robotSystem.Controller)).ManipulatorType;

            if (InstanceName != instanceName || Vendor != vendor || ControllerName != controllerName || ControllerVersion != controllerVersion ||
                RCSVersion != rcsVersion || ManipulatorType != manipulatorType)
                return true;

            return false;
        }
        /// <summary>
        /// Retrieves the information in the robot information file into the relevant variables
        /// </summary>
        /// <param name="hasRootNode">variable that will contain information regarding rbotInfo file approach of robot</param>
        /// <returns>boolean on success/fail</returns>
        private bool ReadRobotInfoBloc(out bool hasRootNode)
        {
            XmlTextReader reader = new XmlTextReader(m_path);
            bool readSucceeded = false;

            try
            {
                // A null resolver keeps the reader from fetching external DTDs or entities.
                // Whitespace nodes are skipped, so only elements and end tags reach the switch.
                reader.XmlResolver = null;
                reader.WhitespaceHandling = WhitespaceHandling.None;
                // Attribute-only children such as Instance are self-closing and produce no end
                // tag. The first EndElement seen is therefore the close of the first RobotInfo
                // block. WriteRobotInfoBlock prepends each new block, so in root > RobotInfo(new),
                // RobotInfo(old) the fields come from the new block and reading stops before the
                // old one.
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // Only a root element named root sets hasRootNode. A file whose top
                            // element has another name still reads, but reports no root, so the
                            // later write starts a new document.
                            if (reader.Name == C_STR_TAG_ROOT)
                            {
                                readSucceeded = true;
                            }
                            else if (reader.Name == C_STR_TAG_ROBOT_INFO)
                            {
                                m_date = reader.GetAttribute(C_STR_ATTR_DATE);
                            }
                            else if (reader.Name == C_STR_TAG_INSTANCE)
                            {
                                m_instanceName = reader.GetAttribute(C_STR_ATTR_NAME);
                            }
                            else if (reader.Name == C_STR_TAG_VENDOR)
                            {
                                m_vendor = reader.GetAttribute(C_STR_ATTR_NAME);
                            }
                            else if (reader.Name == C_STR_TAG_CONTROLLER)
                            {
                                m_controllerName = reader.GetAttribute(C_STR_ATTR_NAME);
                                m_controllerVersion = reader.GetAttribute(C_STR_ATTR_VERSION);
                            }
                            else if (reader.Name == C_STR_TAG_RCS)
                            {
                                m_rcsVersion = reader.GetAttribute(C_STR_ATTR_VERSION);
                            }
                            else if (reader.Name == C_STR_TAG_MANIPULATORTYPE)
                            {
                                m_manipulatorType = reader.GetAttribute(C_STR_ATTR_NAME);
                            }
                            break;
                        case XmlNodeType.EndElement:
                            // Returning at the first end tag skips any later, older blocks.
                            // hasRootNode reports whether root appeared before this point.
                            reader.Close();
                            hasRootNode = readSucceeded;
                            return true;
                    }
                }
            }
            catch
            {
                // A malformed or unreadable file counts as a failed read, which the caller treats
                // as a difference. hasRootNode still tells whether root was reached before the
                // error.
                reader.Close();
                hasRootNode = readSucceeded;
                return false;
            }
            // Reached when the file has no end tag at all, as with a self-closing root. The read
            // still counts as a success, and the fields stay null, so they differ from the current
            // settings.
            reader.Close();
            hasRootNode = readSucceeded;
            return true;
        }

        /// <summary>
        /// Builds one RobotInfo element from the current robot system values and puts it first
        /// under root, keeping any older blocks after it. Any exception, for example from a null
        /// path or a file that cannot be loaded, makes this return false.
        /// </summary>
        private bool WriteRobotInfoBlock(bool hasRootNode)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;

                XmlNode root;

                if (hasRootNode)
                {
                    // Loading keeps the earlier blocks. Without a root, any existing file is
                    // overwritten by a new document holding only this block.
                    doc.Load(m_path);
                    root = doc.DocumentElement;
                }
                else
                {
                    root = doc.CreateNode(XmlNodeType.Element, C_STR_TAG_ROOT, string.Empty);
                    doc.AppendChild(root);
                }

                // Uses the current culture's short date format, with any dots turned into dashes.
                string date = DateTime.Today.ToShortDateString();
                date = date.Replace('.', '-');
                string controllerVersion = m_robotSystem.StringControllerVersion;
                string rcsVersion = m_robotSystem.RcsVersionString;
                string instanceName = m_robotSystem.Name;
                string controllerName = m_robotSystem.Controller.Name.ToString();
                string vendor = (new TxOLPUtilities()).GetRobotVendorName(controllerName);
                string manipulatorType = ((ITxRobotRRSController)(m_robotSystem.Controller)).ManipulatorType;

                XmlElement robotInfoNode = doc.CreateElement(C_STR_TAG_ROBOT_INFO);
                robotInfoNode.SetAttribute(C_STR_ATTR_DATE, date);

                XmlElement instanceNode = doc.CreateElement(C_STR_TAG_INSTANCE);
                instanceNode.SetAttribute(C_STR_ATTR_NAME, instanceName);
                robotInfoNode.AppendChild(instanceNode);

                XmlElement vendorNode = doc.CreateElement(C_STR_TAG_VENDOR);
                vendorNode.SetAttribute(C_STR_ATTR_NAME, vendor );
                robotInfoNode.AppendChild(vendorNode);

                XmlElement controllerNode = doc.CreateElement( C_STR_TAG_CONTROLLER );
                controllerNode.SetAttribute(C_STR_ATTR_NAME, controllerName);
                controllerNode.SetAttribute(C_STR_ATTR_VERSION, controllerVersion);
                robotInfoNode.AppendChild(controllerNode);

                XmlElement RCSNode = doc.CreateElement( C_STR_TAG_RCS);
                RCSNode.SetAttribute(C_STR_ATTR_VERSION, rcsVersion);
                robotInfoNode.AppendChild(RCSNode);

                XmlElement manipulatorTypeNode = doc.CreateElement(C_STR_TAG_MANIPULATORTYPE);
                manipulatorTypeNode.SetAttribute(C_STR_ATTR_NAME, manipulatorType);
                robotInfoNode.AppendChild(manipulatorTypeNode);

                // PrependChild puts the newest block first, which is the block ReadRobotInfoBloc
                // reads back.
                root.PrependChild(robotInfoNode);

                doc.Save(m_path);

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
    #endregion

    #region COlpUtilCustomizedGunConfiguration

    /// <summary>
    /// Collects gun process definitions (name, RCS version, minimum and maximum number) from XML
    /// files in the robot's gun configuration folder. Lookups are filtered to the robot's RCS
    /// version or ALL. The list is created only in ReadGunConfigFromXmlFiles, so that call must
    /// come before any lookup.
    /// </summary>
    public class COlpUtilCustomizedGunConfiguration
    {
        const string C_STR_TAG_GUN_PROCESSES = "GunProcesses";
        const string C_STR_TAG_GUN_PROCESS = "GunProcess";
        const string C_STR_ATTR_NAME = "Name";
        const string C_STR_ATTR_VERSION = "Version";
        const string C_STR_ATTR_MIN_VAL = "MinVal";
        const string C_STR_ATTR_MAX_VAL = "MaxVal";

        /// <summary>
        /// One GunProcess entry. RcsVersion comes from the enclosing GunProcesses element, and
        /// MinValue and MaxValue stay -99999 when the attribute is absent.
        /// </summary>
        private struct CustomizedGunProcessData
        {
            internal String Name;
            internal String RcsVersion;
            internal int MinValue;
            internal int MaxValue;
        }
        string[] m_gunConfigFiles;
        private List<CustomizedGunProcessData> m_gunProcessesData;
        COlpUtilApplicationLayer m_app;
        string m_rcsVersion;

        public COlpUtilCustomizedGunConfiguration(COlpUtilRobot robot)
        {
            m_rcsVersion = robot.RcsVersionString;
            m_app = robot.App;
        }

        /// <summary>
        /// Returns process names whose version equals the robot's RCS version or is ALL (in any
        /// letter case), without duplicates and in file order. For example, entries A(ALL), B(other
        /// version), A(robot version) give just A.
        /// </summary>
        public StringCollection AvailableCustomizedGunProcesses
        {
            get
            {
                StringCollection retVal = new StringCollection();
                foreach (CustomizedGunProcessData gunProcessData in m_gunProcessesData)
                {
                    if ((gunProcessData.RcsVersion == m_rcsVersion) || (gunProcessData.RcsVersion.ToUpperInvariant() == "ALL"))
                    {
                        if (!retVal.Contains(gunProcessData.Name))
                            retVal.Add(gunProcessData.Name);
                    }
                }
                return retVal;
            }
        }

        /// <summary>
        /// parses a gun configuration xml file into m_gunProcessesData
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private bool ReadXmlFile(String  filePath)
        {
            // A null or empty path returns false without a report, and a path that cannot be
            // opened reports XML_FILE_PATH_NOT_FOUND. numAdded counts this file's entries so they
            // can be taken back if parsing fails.
            int numAdded = 0;

            if (filePath != null && filePath != String.Empty)
            {
                XmlTextReader reader = null;

                try
                {
                    reader = new XmlTextReader(filePath);
                }
                catch
                {
                    // reporter call
                    m_app.ReportError("XML_FILE_PATH_NOT_FOUND", filePath);
                    return false;
                }

                if (reader == null)
                    return false;

                reader.XmlResolver = null;

                try
                {
                    String currentVersion = null;
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                // A GunProcesses element's Version attribute applies to the
                                // GunProcess entries that follow it, until its end tag clears the
                                // version to empty.
                                if (reader.Name == C_STR_TAG_GUN_PROCESSES)
                                {
                                    while (reader.MoveToNextAttribute())
                                    {
                                        if (reader.Name == C_STR_ATTR_VERSION)
                                            currentVersion = reader.Value;
                                    }
                                }
                                else if (reader.Name == C_STR_TAG_GUN_PROCESS)
                                {
                                    CustomizedGunProcessData gunProcessData = new CustomizedGunProcessData();
                                    // -99999 marks a bound the element did not give.
                                    gunProcessData.MinValue = -99999;
                                    gunProcessData.MaxValue = -99999;

                                    while (reader.MoveToNextAttribute())
                                    {
                                        if (reader.Name == C_STR_ATTR_NAME)
                                            gunProcessData.Name = reader.Value;
                                        if (reader.Name == C_STR_ATTR_MIN_VAL)
                                            gunProcessData.MinValue = (int)COlpUtilMisc.StringToInt(reader.Value);
                                        if (reader.Name == C_STR_ATTR_MAX_VAL)
                                            gunProcessData.MaxValue = (int)COlpUtilMisc.StringToInt(reader.Value);
                                    }
                                    gunProcessData.RcsVersion = currentVersion;
                                    m_gunProcessesData.Add(gunProcessData);
                                    numAdded++;
                                }
                                break;

                            case XmlNodeType.EndElement:
                                if (reader.Name == C_STR_TAG_GUN_PROCESSES)
                                    currentVersion = String.Empty;
                                break;
                        }
                    }
                }
                catch
                {
                    // reporter call
                    m_app.ReportError("XML_FILE_SOURCE_SYNTAX_ERROR", filePath);
                    // Removes only this file's entries from the tail, so entries from files read
                    // earlier are kept. For example, with 5 entries before, 2 added and then a
                    // syntax error, RemoveRange(5, 2) leaves the original 5.
                    m_gunProcessesData.RemoveRange(m_gunProcessesData.Count - numAdded, numAdded);
                    return false;
                }
                reader.Close();
                return true;


            }

            return false;
        }

        /// <summary>
        /// Starts a new list on each call, dropping earlier results, then parses each matching file
        /// in the folder. Returns true if at least one file parsed without error; a missing folder
        /// gives false and an empty list.
        /// </summary>
        public bool ReadGunConfigFromXmlFiles()
        {
            bool retVal = false;
            m_gunProcessesData   = new List<CustomizedGunProcessData>();

            string gunConfigFolder = m_app.RobotSystem.Robot.GunConfigurationFolderPath;
            if (Directory.Exists(gunConfigFolder))
            {
                m_gunConfigFiles = Directory.GetFiles(gunConfigFolder, "*.xml");

                foreach (String filePath in m_gunConfigFiles)
                {
                    // Re-checks the extension so that only files ending exactly in .xml, in any
                    // letter case, are parsed.
                    if (Path.GetExtension(filePath).ToLower() != ".xml")
                        continue;
                    if (ReadXmlFile(filePath))
                        retVal = true;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns the bound from the first entry in read order that has this name and the robot's
        /// RCS version or ALL. The result is -99999 when nothing matches or the entry gave no
        /// MinVal.
        /// </summary>
        public int GetMinGunNumber(string processName)
        {
            foreach (CustomizedGunProcessData gunProcessData in m_gunProcessesData)
            {
                if ((gunProcessData.RcsVersion == m_rcsVersion) || (gunProcessData.RcsVersion.ToUpperInvariant() == "ALL"))
                {
                    if (gunProcessData.Name == processName)
                        return gunProcessData.MinValue;
                }
            }
            return -99999;
        }

        /// <summary>
        /// Same search as GetMinGunNumber, returning the MaxVal bound instead.
        /// </summary>
        public int GetMaxGunNumber(string processName)
        {
            foreach (CustomizedGunProcessData gunProcessData in m_gunProcessesData)
            {
                if ((gunProcessData.RcsVersion == m_rcsVersion) || (gunProcessData.RcsVersion.ToUpperInvariant() == "ALL"))
                {
                    if (gunProcessData.Name == processName)
                        return gunProcessData.MaxValue;
                }
            }
            return -99999;
        }
    }

    #endregion

    #region COlpUtilRrsXmlInfo
    //a "RRS.xml" file SHOULD be located for each robot controller for supporting future RCS updates. 
    //This file should support two sections: A "Controller" section in which topics specific to the
    //robot controller are defined and a "Version" section in which topics specific to the version are defined.
    public class COlpUtilRrsXmlInfo
    {
        /// <summary>
        /// Attribute keys are upper-cased when stored, and these key constants are written in upper
        /// case to match.
        /// </summary>
        const string C_STR_RRS_XML_CONTROLLER = "Controller";
        const string C_STR_RRS_XML_NAME = "Name";
        const string C_STR_RRS_XML_VERSION = "Version";
        const string C_STR_RRS_XML_LOCATION_NAME_MAX_LENGTH = "LOCATIONNAMEMAXLENGTH";
        const string C_STR_RRS_XML_DEFAULT_DOWNLOAD_FOLDER = "DEFAULTDOWNLOADFOLDER";

        COlpUtilApplicationLayer m_app;
        String m_sControllerName = null;//Name attribute of the xml "Controller" section
        String m_sRcsVersionString;
        /// <summary>
        /// Attributes of the matching Controller element that come after its Name attribute, keyed
        /// in upper case. StringDictionary keys are case-insensitive, and a missing key reads as
        /// null.
        /// </summary>
        StringDictionary m_dicXmlControllerParam = new StringDictionary();
        /// <summary>
        /// Attributes of the matching Version element inside the matched controller, stored the
        /// same way.
        /// </summary>
        StringDictionary m_dicXmlVersionParam = new StringDictionary();
        /// <summary>
        /// Text content of every other element read before parsing stops, keyed by element name. A
        /// repeated element keeps its last text.
        /// </summary>
        StringDictionary m_dicXmlTextParam = new StringDictionary();
        /// <summary>
        /// Stays -99999 unless Init finds a numeric LOCATIONNAMEMAXLENGTH in the version section.
        /// </summary>
        int m_iLocationNameMaxLength = -99999;
        String m_sDefaultDownloadFolder;

        internal COlpUtilRrsXmlInfo(COlpUtilApplicationLayer app, String sControllerName)
        {
            m_app = app;
            m_sControllerName = sControllerName;
            m_sRcsVersionString = m_app.RobotSystem.RcsVersionString;
        }
        /// <summary>
        /// reads and initializes all the xml attributes into the Info class
        /// </summary>
        internal void Init(string sRrsXmlFile)
        {
            XmlTextReader reader = new XmlTextReader(sRrsXmlFile);
            if (reader == null)
                return;
            reader.XmlResolver = null;

            // Version elements count only after the Controller whose Name matches has been seen.
            // Reading stops at the end of the matching Version element, so anything after it in
            // the file is never read.
            bool bInController = false, bInVersion = false, bReadIsNotDone = true;
            String sCurrentTextElement = null;

            while (bReadIsNotDone)
            {
                if (!reader.Read())
                    break;
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case C_STR_RRS_XML_CONTROLLER:
                                // Attributes are scanned in document order, so only those after a
                                // matching Name are stored. For example, with X matching,
                                // <Controller Name="X" A="1"> stores A=1, but an attribute placed
                                // before Name is not stored.
                                while (reader.MoveToNextAttribute())
                                    if (reader.Name == C_STR_RRS_XML_NAME  && reader.Value == m_sControllerName)
                                        bInController = true;
                                    else if (bInController)
                                        m_dicXmlControllerParam[reader.Name.ToUpperInvariant()] =reader.Value;
                                break;
                            case C_STR_RRS_XML_VERSION:
                                // This continue applies to the outer while loop: the Version
                                // element is skipped and reading moves on to the next node.
                                if (!bInController)
                                    continue;
                                bool bIsEmptyElement = reader.IsEmptyElement;
                                while (reader.MoveToNextAttribute())
                                    if (reader.Name == C_STR_RRS_XML_NAME  && reader.Value == m_sRcsVersionString)
                                        bInVersion = true;
                                    else if (bInVersion)
                                        m_dicXmlVersionParam[reader.Name.ToUpperInvariant()] =reader.Value;
                                // A self-closing Version element has no end tag, so parsing has to
                                // stop here instead.
                                if (bIsEmptyElement && bInVersion)//after we got Controller and Version we done with finding the params
                                    bReadIsNotDone = false;
                                break;
                            default://text parameter, save its element in order to save its value
                                // Remembers the element name so that the next text node is stored
                                // under it.
                                sCurrentTextElement = reader.Name;
                                break;
                        }
                        break;
                    case XmlNodeType.Text:
                        // Text is saved only once some element name has been recorded.
                        if (sCurrentTextElement != null)
                            m_dicXmlTextParam[sCurrentTextElement.ToUpperInvariant()] = reader.Value;
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name == C_STR_RRS_XML_VERSION && bInVersion)
                            bReadIsNotDone = false;
                        break;
                }
            }

            // The maximum length is set only for a numeric value: "40" gives 40, while "abc"
            // leaves -99999.
            string sLocationNameMaxLength = m_dicXmlVersionParam[C_STR_RRS_XML_LOCATION_NAME_MAX_LENGTH];
            if (sLocationNameMaxLength != null && COlpUtilMisc.IsNumeric(sLocationNameMaxLength))
                m_iLocationNameMaxLength = (int)(COlpUtilMisc.StringToInt(sLocationNameMaxLength));

            // Null when the version section has no DEFAULTDOWNLOADFOLDER attribute.
            m_sDefaultDownloadFolder = m_dicXmlVersionParam[C_STR_RRS_XML_DEFAULT_DOWNLOAD_FOLDER];
        }

        /// <summary>
        /// A null or empty key returns null; any other key that was not read also gives null from
        /// the dictionary.
        /// </summary>
        internal String GetTextValue(String sKey)
        {
            if (sKey == null || sKey == "")
                return null;

            return m_dicXmlTextParam[sKey];
        }

        public String ModuleName
        {
            // Text of a ModuleName element in any letter case, or null if none was read before
            // parsing stopped.
            get { return m_dicXmlTextParam["MODULENAME"]; }
        }

        public String ModulePathName
        {
            get { return m_dicXmlTextParam["MODULEPATHNAME"]; }
        }

        public int LocationNameMaxLength
        {
            get { return m_iLocationNameMaxLength; }
        }

        public String DefaultDownloadFolderFormat
        {
            get { return m_sDefaultDownloadFolder; }
        }

        public String GetControllerValue(String sKey)
        {
            if (sKey == null || sKey == "")
                return null;

            return m_dicXmlControllerParam[sKey];
        }

        public String GetVersionValue(String sKey)
        {
            if (sKey == null || sKey == "")
                return null;

            return m_dicXmlVersionParam[sKey];
        }
    }
    #endregion

    #region COlpUtilTcpClient
    /// <summary>
    /// Thin text client over TcpClient. Connect opens the connection and the stream that
    /// SendMessage, ReceiveMessage and IsConnectionAlive all use, so Connect must succeed before
    /// those calls. Disconnect closes both.
    /// </summary>
    public class COlpUtilTcpClient
    {
        /// <summary>
        /// ReceiveMessage reads in chunks of this many bytes.
        /// </summary>
        const int C_INT_BUFSIZE = 8; // size of buffer
        COlpUtilApplicationLayer m_app;
       
        string m_sHost; // Server (Host) name
        int m_iPort; // Port number

        System.Net.Sockets.TcpClient m_tcpClient = null;
        System.Net.Sockets.NetworkStream m_tcpStream = null;

        public COlpUtilTcpClient(COlpUtilApplicationLayer app, string sHostName, int iPortNumber)
        {
            m_app = app;
            m_sHost = sHostName;
            m_iPort = iPortNumber;
        }

        public bool Connect()
        {
            // A port of 0 and the -99999 sentinel both count as unset.
            if (m_sHost == null || m_sHost == string.Empty || m_iPort == 0 || m_iPort == -99999)
            {
                m_app.ReportError("TCP_IP_CONNECTION_FAILED_HOST_OR_PORT_NOT_SET");
                return false;
            }
            
            try
            {
                // This constructor resolves the host and connects at once. Failures such as a
                // refused connection or an unknown host are reported with the exception message.
                m_tcpClient = new System.Net.Sockets.TcpClient(m_sHost,m_iPort);

                // Get a client stream for reading and writing.
                m_tcpStream = m_tcpClient.GetStream();
            }
            catch (Exception e)
            {
                m_app.ReportError("TCP_IP_CONNECTION_FAILED_EXCEPTION", e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Closes the stream and then the client. The fields keep their references, and true is
        /// returned in every case.
        /// </summary>
        public bool Disconnect()
        {
            if (m_tcpStream != null)
                m_tcpStream.Close();

            if (m_tcpClient != null)
                m_tcpClient.Close();

            return true;
        }

        /// <summary>
        /// sends the given message via tcp client
        /// </summary>
        /// <param name="sFmt">format of the message to be sent</param>
        /// <param name="args">arguments of the format</param>
        /// <returns>true on success/false on fail</returns>
        public bool SendMessage( String sFmt , params object[] args )
        {
            // The format is applied before encoding. ASCII encoding turns any non-ASCII character
            // into '?'.
            String sMessage = String.Format(sFmt, args);
            Byte[] data = System.Text.Encoding.ASCII.GetBytes(sMessage);

            try
            {
                // Send the message to the connected TcpServer. 
                m_tcpStream.Write(data, 0, data.Length);
            }
            catch
            {
                // Any write failure gives false, including a call made before Connect while the
                // stream is still null.
                return false;
            }

            return true;
        }

        public String ReceiveMessage(bool bBlocking)
        {
            Byte[] data = new Byte[C_INT_BUFSIZE];

            // Non-blocking mode returns null when nothing is waiting. That differs from the empty
            // string a blocking read returns after the peer has closed.
            if (!bBlocking && !m_tcpStream.DataAvailable)
                return null;

            String responseData = String.Empty;
            // if this method was requested to be blocking - do one read to get initial data from stream as a blocking mode
            if (bBlocking)
            {
                // read from data stream, set stream position
                Int32 bytes = m_tcpStream.Read(data, 0, C_INT_BUFSIZE);
                // This first read waits until at least one byte arrives and returns up to 8 bytes.
                responseData += System.Text.Encoding.ASCII.GetString(data, 0, bytes);
            }

            // continue to read all the rest data from stream until no data left on stream
            while( m_tcpStream.DataAvailable )
            {
                // read from data stream, increase stream position
                Int32 bytes = m_tcpStream.Read(data, 0, C_INT_BUFSIZE);
                // Drains what is already buffered in 8-byte chunks; for example, 20 waiting bytes
                // are read as 8, 8 and 4. Data that arrives after the loop finds nothing waiting
                // is left for the next call.
                responseData += System.Text.Encoding.ASCII.GetString(data, 0, bytes);
            }

            return responseData;
        }

        /// <summary>
        /// Connected reflects only the last socket operation, so a readable socket is checked
        /// further. A zero-timeout Poll is true when data is waiting or the peer has closed, and a
        /// peek that gets 0 bytes means a close. Peeking leaves waiting data in place for
        /// ReceiveMessage.
        /// </summary>
        public bool IsConnectionAlive
        {
            get
            {
                if (m_tcpClient.Connected)
                {
                    if (m_tcpClient.Client.Poll(0, System.Net.Sockets.SelectMode.SelectRead))
                    {
                        if (!m_tcpClient.Connected)
                            return false;
                        // Connection was lost if we were able to read no bytes
                        Byte[] peekBuffer = new Byte[1];
                        try
                        {
                            if (m_tcpClient.Client.Receive(peekBuffer, System.Net.Sockets.SocketFlags.Peek) == 0)
                            {
                                return false;
                            }
                        }
                        catch
                        {
                            return false;
                        }
                    }
                    // Reached when nothing is readable, or when the peek found data; both mean the
                    // connection is still up.
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }
    #endregion

    #region COlpUtilXmlProgramTemplate
    /// <summary>
    /// Program template whose text comes from the robot system's XML download template services
    /// rather than from a file. It serves either the robot or one robotic operation, for one file
    /// type.
    /// </summary>
    public class COlpUtilXmlProgramTemplate : COlpUtilProgramTemplate
    {
        String m_sFileType;
        COlpUtilTxObject m_oRobotOrOperation;
        public COlpUtilXmlProgramTemplate(String sFileType, COlpUtilApplicationLayer  app)
            : base(app)
        {
            // The robot system is the owner here, so the robot-level template list and content are
            // used.
            m_oRobotOrOperation = m_app.RobotSystem;
            m_sFileType = sFileType;
        }
        public COlpUtilXmlProgramTemplate(COlpUtilRoboticOperation op, String sFileType, COlpUtilApplicationLayer app)
            : base(app)
        {
            m_oRobotOrOperation = op;
            m_sFileType = sFileType;
        }
        /// <summary>
        /// The copy shares the owner reference and keeps the same file type.
        /// </summary>
        public COlpUtilXmlProgramTemplate(COlpUtilXmlProgramTemplate  template)
            : base(template)
        {
            m_sFileType = template.m_sFileType;
            m_oRobotOrOperation = template.m_oRobotOrOperation;
        }
        /// <summary>
        /// Any owner that is not a COlpUtilRobot is treated as a COlpUtilRoboticOperation.
        /// </summary>
        public override String Name
        {
            get
            {
                if(m_oRobotOrOperation is COlpUtilRobot)
                    return (m_oRobotOrOperation as COlpUtilRobot).XmlProgramTemplateName;
                else
                    return (m_oRobotOrOperation as COlpUtilRoboticOperation).XmlProgramTemplateName;
            }
        }

        /// <summary>
        /// Checks in order that the services exist, that the owner's template is among the
        /// available robot or operation templates, and that it offers the file type. It then
        /// fetches the content and joins the lines with CRLF into both the working and the original
        /// contents. Each failure returns false, reporting it in most cases.
        /// </summary>
        public override bool ReadContents()
        {
            if (m_app.RobotSystem.XmlDownloadTemplateServices == null)
            {
                m_app.ReportInternalError("COlpUtilXmlProgramTemplate.ReadContents: XmlDownloadTemplateServices unavailable");
                return false;
            }
            List<String> availableTemplates = null;
            if(m_oRobotOrOperation is COlpUtilRobot)
                availableTemplates = m_app.RobotSystem.XmlDownloadTemplateServices.GetAvailableRobotTemplates();
            else
                availableTemplates = m_app.RobotSystem.XmlDownloadTemplateServices.GetAvailableOperationTemplates();

            if (availableTemplates == null || !availableTemplates.Contains(Name))
            {
                m_app.ReportError("ASSIGNED_XML_PROGRAM_TEMPLATE_NOT_FOUND", Name);
                return false;
            }

            List<string> listFileTypes = m_app.RobotSystem.XmlDownloadTemplateServices.GetAvailableFileTypes(Name);

            if (listFileTypes == null || !listFileTypes.Contains(m_sFileType))
            {
                // A missing "olp" file type returns false without any error report.
                if (m_sFileType !="olp")
                    m_app.ReportError("FILE_TYPE_MISSING_FROM_XML_PROGRAM_TEMPLATE", m_sFileType, Name);
                return false;
            }

            List<string> contents = null;
            if(m_oRobotOrOperation is COlpUtilRobot)
            {
                try
                {
                    contents = m_app.RobotSystem.XmlDownloadTemplateServices.GetDownloadContent((m_oRobotOrOperation as COlpUtilRobot).TxRobot, m_sFileType);
                }
                catch (Exception e)
                {
                    ReportGetDownloadContentException(e);
                    return false;
                }

            }
            else
            {
                try
                {
                    contents = m_app.RobotSystem.XmlDownloadTemplateServices.GetDownloadContent((m_oRobotOrOperation as COlpUtilRoboticOperation).TxOperationAsRobotic, m_sFileType);
                }
                catch (Exception e)
                {
                    ReportGetDownloadContentException(e);
                    return false;
                }
            }

            // A null or empty line list counts as an empty template and is reported.
            if (contents == null || contents.Count==0)
            {
                m_app.ReportError("EMPTY_XML_PROGRAM_TEMPLATE", Name, m_sFileType);
                return false;
            }
            m_sFileContents = String.Join("\r\n", contents.ToArray());

            m_sTemplateOriginalContents = m_sFileContents;

            return true;
        }

        internal override void ReportUndefinedTagsWarning(string sTags)
        {
            m_app.ReportWarning("DOWN_TAGS_NOT_DEFINED_IN_XML_PROGRAM_TEMPLATE", sTags, Name, m_sFileType);
        }

        /// <summary>
        /// An undefined-keyword error lists the keywords separated by a comma and CRLF, and names
        /// the owner, the template and the file type, with separate message keys for robot and
        /// operation. Any other exception is reported with its message.
        /// </summary>
        private void ReportGetDownloadContentException(Exception e)
        {
            if (e is TxOlpDownloadTemplateUndefinedKeywordsException)
            {
                String sTags = String.Join(",\r\n", (e as TxOlpDownloadTemplateUndefinedKeywordsException).UndefinedKeywords.ToArray());
                if (m_oRobotOrOperation is COlpUtilRobot)
                    m_app.ReportError("UNDEFINED_KEYWORDS_IN_ROBOT_XML_PROGRAM_TEMPLATE", m_oRobotOrOperation.Name, this.Name, m_sFileType, sTags);
                else
                    m_app.ReportError("UNDEFINED_KEYWORDS_IN_OPERATION_XML_PROGRAM_TEMPLATE", m_oRobotOrOperation.Name, this.Name, m_sFileType, sTags);
            }
            else
            {
                m_app.ReportError("FAILED_TO_GET_XML_PROGRAM_TEMPLATE_CONTENTS", Name, m_sFileType, e.Message);
            }
        }
    }
    #endregion
}
