using System;
using System.Xml;
using System.Collections.Generic;
using System.Collections.Specialized;
using Tecnomatix.Engineering.Ui;
using Tecnomatix.Engineering ;
using System.IO;
using System.Text.RegularExpressions;


namespace TxEuOlpUtil
{
	/// <summary>
	/// The COlpUtilRobotParametersDataDefinitionReader class holds a list of
    /// COlpUtilRobotParametersDataDefinition.
    /// 
    /// The COlpUtilRobotParametersDataDefinitionReader class reads all XML files from the 
    /// Robot Parameter Editor folder and build a list containing all data definitions defined
    /// in these XML files.	
	/// </summary>
	public class COlpUtilRobotParametersDataDefinitionReader
	{
		private const String C_STR_XML_TAG_ROBOT_CONTROLLER						= "RobotController";
		private const String C_STR_XML_TAG_CONTROLLER_VERSION					= "Version";
		private const String C_STR_XML_TAG_ROBOTIC_PARAMS						= "RoboticParams";
		private const String C_STR_XML_TAG_PARAM								= "Param"	;
		private const String C_STR_XML_TAG_ARRAY_PARAM							= "ArrayParam";
		private const String C_STR_XML_TAG_NAME									= "Name";
		private const String C_STR_XML_TAG_VALUE_TYPE							= "ValueType";
		private const String C_STR_XML_TAG_MAX_VALUE							= "MaxVal";
		private const String C_STR_XML_TAG_MIN_VALUE							= "MinVal";
		private const String C_STR_XML_TAG_MAX_VALUE_X							= "MaxValX";
		private const String C_STR_XML_TAG_MIN_VALUE_X							= "MinValX";
		private const String C_STR_XML_TAG_MAX_VALUE_Y							= "MaxValY";
		private const String C_STR_XML_TAG_MIN_VALUE_Y							= "MinValY";
		private const String C_STR_XML_TAG_MAX_VALUE_Z							= "MaxValZ";
		private const String C_STR_XML_TAG_MIN_VALUE_Z							= "MinValZ";
		private const String C_STR_XML_TAG_MIN_INDEX_1							= "MinIndex1";
		private const String C_STR_XML_TAG_MAX_INDEX_1							= "MaxIndex1";
		private const String C_STR_XML_TAG_MIN_INDEX_2							= "MinIndex2";
		private const String C_STR_XML_TAG_MAX_INDEX_2							= "MaxIndex2";
		private const String C_STR_XML_TAG_MAX_LENGTH							= "MaxLength";
		private const String C_STR_XML_TAG_DEFAULT_VALUE						= "Default";
		private const String C_STR_XML_TAG_COMBO_DEF							= "ComboDef";
		private const String C_STR_XML_TAG_ELM_DEF								= "ElmDef";

        private COlpUtilApplicationLayer m_app;
        private List<COlpUtilRobotParametersDataDefinition > m_dataDefinitions;
        private bool   m_bNoXmlFound;
               
        /// <summary>
        /// Initializes an instance of the COlpUtilRobotParametersDataDefinitionReader class.
        /// </summary>
        /// <param name = "app">An instance of the COlpUtilApplicactionLayer class.</param>
        public COlpUtilRobotParametersDataDefinitionReader(COlpUtilApplicationLayer app)
        {
            m_app = app;

            ReadAllXmlFiles();
        }

        /// <summary>
        /// Gets indication whether XML file exist in DAT\\RobotParamEditor folder.
        /// </summary>
        public bool NoXmlFound
        {
	        get { return m_bNoXmlFound;}
	        set { m_bNoXmlFound = value;}
        }

        /// <summary>
        /// Gets or sets the list containing all data definitions defined in the 
        /// XML files from the RobotParameterEditor folder
        /// </summary>
        public List<COlpUtilRobotParametersDataDefinition > DataDefinitions
        {
	        get { return m_dataDefinitions;}
	        set { m_dataDefinitions = value;}
        }

        /// <summary>
        /// A generic Compare function for sorting the data definition objects
        /// by the parameters names.    
        /// </summary>
        /// <param name ="definition1">A robot parameter definition to sort by.</param>
        /// <param name ="definition2">A robot parameter definition to sort by.</param>
        public static int CompareRobotParametersDataNames( COlpUtilRobotParametersDataDefinition  definition1,  COlpUtilRobotParametersDataDefinition  definition2)
        {
	        return String.Compare(definition1.Name, definition2.Name, true);
        }

        /// <summary>
        /// A Generic Predicate function for finding a data definition object
        /// in the list by its name.
        /// </summary>
        /// <param name = "sName">The parameter name.</param>
        public static Predicate<COlpUtilRobotParametersDataDefinition> ByParamName(string sName)
        {
            return delegate(COlpUtilRobotParametersDataDefinition dataDefinition)
            {
                return dataDefinition.Name == sName;
            };
        }

        /// <summary>
        /// Reads all xml files from RobotParameterEditor folder.
        /// </summary>
        private void ReadAllXmlFiles ()
	    {
		    m_dataDefinitions = new List<COlpUtilRobotParametersDataDefinition >();

            if (Directory.Exists(m_app.RobotSystem.RobotParametersEditorFolder))
            {
                DirectoryInfo di = new DirectoryInfo(m_app.RobotSystem.RobotParametersEditorFolder);
                FileInfo[] fi = di.GetFiles("*.xml");
                if (fi.Length == 0)
                {
                    m_bNoXmlFound = true;
                    return;
                }
                
                Array.Sort(fi, delegate(FileInfo f1, FileInfo f2) {return f1.Name.CompareTo(f2.Name); });
                for (int i = 0; i < fi.Length; i++)
                {
                    string filePath = Path.Combine(fi[i].DirectoryName, fi[i].FullName);
                    ReadXmlFile(filePath);
                }
            }
	    }

        /// <summary>
        /// Reads on xml file and adds all the definitions defined in the xml to the data
        /// definitions list.
        /// </summary>
        /// <param name = "filePath">Xml file path.</param>
        private bool ReadXmlFile(String filePath)
        {
            int iDefCounter = 0;
            int iStartCount = m_dataDefinitions.Count;
	        if (filePath!=null && filePath!=String.Empty)
	        {

                XmlTextReader reader = null;
                try
                {
                    reader = new XmlTextReader(filePath);
                }
                catch
                {
                    m_app.ReportError("XML_FILE_PATH_NOT_FOUND", filePath);
                    return false;
                }
		        if (reader==null)
		        {
			        return false;
		        }
                reader.XmlResolver = null;

                try
                {
                    string[] controllerVersions = null;
                    string controllerName = null;
                    bool isRelevantXmlFile = false;
                    COlpUtilRobotParametersDataDefinition robotParametersDataDefinition = new COlpUtilRobotParametersDataDefinition();
                    StringCollection comboItemsStrCollection = null;
                    bool bAddValueElm = false;
                    bool bArrayOfParams = false;
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                if (reader.Name == C_STR_XML_TAG_ROBOT_CONTROLLER)
				                {
					                isRelevantXmlFile = true;

                                    while (reader.MoveToNextAttribute())
                                    {
                                        if (reader.Name == C_STR_XML_TAG_NAME)
                                        {
                                            controllerName = reader.Value;
                                            break;
                                        }
                                    }

					                if (controllerName != m_app.RobotSystem.Controller.Name)
                                    {
                                        isRelevantXmlFile = false;
                                        break;
                                    }

                                    string controllerVersionsStr = String.Empty;
				                    // Get the List of relevant controller versions.
                                    while (reader.MoveToNextAttribute())
		                            {
                                        if (reader.Name == C_STR_XML_TAG_CONTROLLER_VERSION)
			                            {
				                            controllerVersionsStr = reader.Value;
				                            controllerVersions = controllerVersionsStr.Split(',');
                                            break;
			                            }
		                            }

				                    if (controllerVersionsStr != String.Empty)
				                    {
                                        ITxRobotRRSController ctrl = (ITxRobotRRSController)m_app.RobotSystem.Controller;
										if (ctrl != null)
										{
											int i;
											for (i=0; i<controllerVersions.Length; i++)
											{
												if(controllerVersions[i].Trim() == ctrl.Version.Trim())
													break;
											}
											if (i>=controllerVersions.Length)
											{
                                                isRelevantXmlFile = false;
												break;
											}
										}
                                    }
                                }
				                else if (reader.Name == C_STR_XML_TAG_PARAM || reader.Name == C_STR_XML_TAG_ARRAY_PARAM )
				                {
                                    if (reader.Name == C_STR_XML_TAG_ARRAY_PARAM )
                                    {
                                        bArrayOfParams = true;
                                    }

                                    if (isRelevantXmlFile)
						            {
							            bool bIsEmptyElement = reader.IsEmptyElement;
                                        robotParametersDataDefinition = new COlpUtilRobotParametersDataDefinition();
                                        comboItemsStrCollection = null;                                       
                                        bAddValueElm = false;

                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (reader.Name)
                                            {
                                                case C_STR_XML_TAG_NAME:
                                                    robotParametersDataDefinition.Name = reader.Value;
                                                    if (bArrayOfParams == true)
                                                    {
                                                        robotParametersDataDefinition.Name = Regex.Replace(robotParametersDataDefinition.Name, @"(.+\[)%1,\s*%2(\](.+)?)", "$1{0},{1}$2");
                                                        robotParametersDataDefinition.Name = Regex.Replace(robotParametersDataDefinition.Name, @"(.+\[)%1(\](.+)?)", "$1{0}$2");
                                                        robotParametersDataDefinition.Name = Regex.Replace(robotParametersDataDefinition.Name, @"(.+\[)%2(\](.+)?)", "$1{1}$2");
                                                        robotParametersDataDefinition.Name = Regex.Replace(robotParametersDataDefinition.Name, @"(.+\{)%1,\s*%2(\}(.+)?)", "$1{{0},{1}}$2");
                                                        robotParametersDataDefinition.Name = Regex.Replace(robotParametersDataDefinition.Name, @"(.+\{)%1(\}(.+)?)", "$1{{0}}$2");
                                                        robotParametersDataDefinition.Name = Regex.Replace(robotParametersDataDefinition.Name, @"(.+\{)%2(\}(.+)?)", "$1{{1}}$2");
                                                        bArrayOfParams = true;
                                                    }
                                                    break;
                                                case C_STR_XML_TAG_VALUE_TYPE:
                                                    robotParametersDataDefinition.Type = (EnumOlpUtilParamDataType) COlpUtilMisc.GetEnumFromDescription(typeof(EnumOlpUtilParamDataType), reader.Value);
                                                    break;
                                                case C_STR_XML_TAG_MIN_VALUE:
							                        robotParametersDataDefinition.MinValue = COlpUtilMisc.StringToDouble(reader.Value);
                                                    break;
                                                case C_STR_XML_TAG_MAX_VALUE:
							                        robotParametersDataDefinition.MaxValue = COlpUtilMisc.StringToDouble(reader.Value);
                                                    break;
						                        case C_STR_XML_TAG_MIN_VALUE_X:
							                        robotParametersDataDefinition.MinValueX = COlpUtilMisc.StringToDouble(reader.Value);
                                                    break;
                                                case C_STR_XML_TAG_MAX_VALUE_X:
							                        robotParametersDataDefinition.MaxValueX = COlpUtilMisc.StringToDouble(reader.Value);
                                                    break;
						                        case C_STR_XML_TAG_MIN_VALUE_Y:
							                        robotParametersDataDefinition.MinValueY = COlpUtilMisc.StringToDouble(reader.Value);
                                                    break;
                                                case C_STR_XML_TAG_MAX_VALUE_Y:
							                        robotParametersDataDefinition.MaxValueY = COlpUtilMisc.StringToDouble(reader.Value);
                                                    break;
						                        case C_STR_XML_TAG_MIN_VALUE_Z:
							                        robotParametersDataDefinition.MinValueZ = COlpUtilMisc.StringToDouble(reader.Value);
                                                    break;
                                                case C_STR_XML_TAG_MAX_VALUE_Z:
							                        robotParametersDataDefinition.MaxValueZ = COlpUtilMisc.StringToDouble(reader.Value);
                                                    break;
                                                case C_STR_XML_TAG_DEFAULT_VALUE:
							                        robotParametersDataDefinition.DefaultValue = reader.Value;
                                                    break;
                                                case C_STR_XML_TAG_MIN_INDEX_1:
							                        robotParametersDataDefinition.MinIndex1 = COlpUtilMisc.StringToInt(reader.Value);
                                                    break;
                                                case C_STR_XML_TAG_MAX_INDEX_1:
							                        robotParametersDataDefinition.MaxIndex1 = COlpUtilMisc.StringToInt(reader.Value);
                                                    break;
                                                case C_STR_XML_TAG_MIN_INDEX_2:
							                        robotParametersDataDefinition.MinIndex2 = COlpUtilMisc.StringToInt(reader.Value);
                                                    break;
                                                case C_STR_XML_TAG_MAX_INDEX_2:
							                        robotParametersDataDefinition.MaxIndex2 = COlpUtilMisc.StringToInt(reader.Value);
                                                    break;
                                                case C_STR_XML_TAG_MAX_LENGTH:
							                        robotParametersDataDefinition.MaxLength = COlpUtilMisc.StringToInt(reader.Value);
                                                    break;
                                            }
                                        }

						                // This parameter element has no data below it
						                if (bIsEmptyElement)
                                        {
                                            // Add data definition - only if not present yet
                                            if (m_dataDefinitions.Exists(ByParamName(robotParametersDataDefinition.Name)) == false)
							                {
								                if (bArrayOfParams == true)
                                                {
									                AddParamData(robotParametersDataDefinition);
                                                    bArrayOfParams = false;
								                }
								                else
								                {
									                m_dataDefinitions.Add(robotParametersDataDefinition);
								                }
							                }
                                            ++iDefCounter;
						                }
                                    }
                                }
                                else if (reader.Name == C_STR_XML_TAG_COMBO_DEF)
                                {
                                    comboItemsStrCollection = new StringCollection();
                                }
                                else if (reader.Name == C_STR_XML_TAG_ELM_DEF)
                                {
                                    bAddValueElm = true;
                                }
						        break;

                            case XmlNodeType.Text:
                                if (bAddValueElm && comboItemsStrCollection != null)
                                {
								    comboItemsStrCollection.Add(reader.Value);
							    }
                                break;

                            case XmlNodeType.EndElement:
                                if (reader.Name == C_STR_XML_TAG_ROBOTIC_PARAMS)
				                {
					                controllerVersions = null;
                                }
                                else if (reader.Name == C_STR_XML_TAG_COMBO_DEF)
                                {
                                    if (isRelevantXmlFile)
                                    {
                                        robotParametersDataDefinition.ComboItems = comboItemsStrCollection;
                                        // Add data definition
                                        if (bArrayOfParams == true)
                                        {
                                            AddParamData(robotParametersDataDefinition);
                                            bArrayOfParams = false;
                                        }
                                        else
                                        {
                                            m_dataDefinitions.Add(robotParametersDataDefinition);
                                        }
                                        ++iDefCounter;
                                        bAddValueElm = false;
                                    }
                                }
				                break;
                        }
                    }
                }
                catch (XmlException e)
                {
                    String strError = filePath + "\n" + e.Message + "\n";
                    m_app.ReportError("XML_FILE_SOURCE_SYNTAX_ERROR", strError);
                    m_dataDefinitions.RemoveRange( iStartCount, m_dataDefinitions.Count - iStartCount);
                    reader.Close();
                    return false;
                }
                reader.Close();
                return true;
            }

            return false;
        }

        /// <summary>
        /// The AddParamData method adds the relevant parameter data to the all parameters list.
        /// </summary>
        private void AddParamData(COlpUtilRobotParametersDataDefinition paramData)
        {
            string paramName = paramData.Name;

            try
            {
                if (paramData.MinIndex1 <= paramData.MaxIndex1 && paramData.MinIndex2 <= paramData.MaxIndex2)
                {
                    for (int i = paramData.MinIndex1; i <= paramData.MaxIndex1; i++)
                    {
                        for (int j = paramData.MinIndex2; j <= paramData.MaxIndex2; j++)
                        {
                            string robotParameter = String.Format(paramName, i, j);
                            COlpUtilRobotParametersDataDefinition parameterData = new COlpUtilRobotParametersDataDefinition(paramData);

                            parameterData.Name = robotParameter;

                            m_dataDefinitions.Add(parameterData);
                        }
                    }
                    return;
                }
                else
                {
                    if (paramData.MinIndex1 < paramData.MaxIndex1)
                    {
                        for (int i = paramData.MinIndex1; i <= paramData.MaxIndex1; i++)
                        {
                            string robotParameter = String.Format(paramName, i);
                            COlpUtilRobotParametersDataDefinition parameterData = new COlpUtilRobotParametersDataDefinition(paramData);

                            parameterData.Name = robotParameter;

                            m_dataDefinitions.Add(parameterData);
                        }
                        return;
                    }
                }
            }
            catch (FormatException)
            {
                // Format exception is handled below
            }

            // Invalid indexes
            // Indexes undefined in the xml
            m_app.ReportError("ARRAY_INDEXES_MISSING_OR_NOT_DEFINED", paramName); 

        }

        /// <summary>
        /// Gets the robot parameters data definition by parameter name.
        /// </summary>
        ///<param name = "paramName">The parameter Name</param>
        ///<returns>COlpUtilRobotParametersDataDefinition- parameter's data definition</returns>
        public COlpUtilRobotParametersDataDefinition   GetParameterDefinitionByName(string paramName)
        {
            return m_dataDefinitions.Find(ByParamName(paramName));
        }
    }
}
