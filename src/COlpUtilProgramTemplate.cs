/*
 * Fills a robot program template by replacing tags with stored text and writes the result to a
 * buffer or to disk. Callers store values with the WriteTag overloads into a case-insensitive map
 * keyed by the tag name plus any parameters. WriteProgramToBuffer then fills every default tag the
 * caller left unset, splits the template into lines and runs ReplaceAllTags. ReplaceAllTags
 * recursively expands each tag into one or more lines. The tag delimiters come from the
 * application's robot, so InitializeTemplateTagFormat must run before any matching, which both
 * constructors do.
 */
namespace TxEuOlpUtil
{
	using System;
	using System.Text.RegularExpressions;
	using System.Collections.Specialized;

	public abstract class COlpUtilProgramTemplate
	{
		#region constants
		public const string C_STR_TAG_PROG_NAME				= "ProgName";
		public const string C_STR_TAG_GLOBAL_PROG_NAME		= "GlobalProgName";
		public const string C_STR_TAG_PROG_MAIN_BODY		= "MainBody";
		public const string C_STR_TAG_USER_NAME				= "UserName";
		public const string C_STR_TAG_HOST_NAME				= "HostName";
		public const string C_STR_TAG_FILE_NAME				= "FileName";
		public const string C_STR_TAG_FILE_BASE_NAME		= "FileBaseName";
		public const string C_STR_TAG_DATE					= "Date";
		public const string C_STR_TAG_TIME					= "Time";
		public const string C_STR_TAG_STUDY					= "Study";
		public const string C_STR_TAG_ROBOT_NAME			= "RobotName";
		public const string C_STR_TAG_PROGRAM_NUMBER		= "ProgramNumber";
		public const string C_STR_TAG_TECNOMATIX_SOFTWARE	= "TecnomatixSoftware";
		public const string C_STR_TAG_TECNOMATIX_VERSION	= "TecnomatixVersion";
		public const string C_STR_TAG_TECNOMATIX_PLATFORM	= "TecnomatixPlatform";
		public const string C_STR_TAG_TECNOMATIX_CONTROLLER_VERSION	= "TecnomatixControllerVersion";
		public const string C_STR_TAG_BODY					= "Body";
		public const string C_STR_TAG_CONTROLLER_VERSION	= "ControllerVersion";
		public const string C_STR_TAG_RCS_VERSION			= "RcsVersion";
		public const string C_STR_TAG_MANIPULATOR_TYPE		= "ManipulatorType";
		public const string C_TAG_PARAM_OPERATION			= "operation";

		private const string C_STR_TAG_PARAM_FORMAT			= "{0}=\"{1}\"";
		private const string C_TAG_PARAM_DEFAULT			= "default";
		/// <summary>
		/// Matches name="value" pairs inside a tag; the value must be non-empty and contain no
		/// double quote, so x="" is not taken as a parameter.
		/// </summary>
		private static Regex C_REGEX_TAG_PARAM				= new Regex(@"(\w+)\s*=\s*""([^""]+)""\s*",RegexOptions.IgnoreCase);
		private const string C_STR_TAG_EMS_USER_NAME		= "EmsUserName";

		// Member variables for the regular expressions.
		private Regex C_REGEX_TAG;
		/// <summary>
		/// Finds every tag anywhere in a text, capturing the tag name and its raw parameter text;
		/// C_REGEX_TAG instead splits one line into prefix, name, parameters and remainder.
		/// </summary>
		private Regex C_REGEX_TAG_MULTI;

		// A structure for holding both tag names and StringCollections in the
		// same hybrid dictionary.
		private struct tTagNameAndStringCollection
		{
			public string TagName;
			public StringCollection StringCollection;

			public tTagNameAndStringCollection(string sTagName, StringCollection coll)
			{
				TagName = sTagName;
				StringCollection = coll;
			}
		};
		#endregion

		#region members

		/// <summary>
		/// Lowercased key (tag name plus parameters in template order) to
		/// tTagNameAndStringCollection.
		/// </summary>
		private HybridDictionary m_tagMap = new HybridDictionary();

		/// <summary>
		/// Format used by IsTagInTemplate, with {0} as the tag name; InitializeTemplateTagFormat
		/// rebuilds it from the robot's tag delimiters.
		/// </summary>
		private string C_STR_TAG_REGEX_FMT				= @"<{0}\b.*>";

		protected COlpUtilApplicationLayer m_app;
		protected string m_sTemplateOriginalContents	= string.Empty;
		protected string m_sFileContents				= string.Empty;
		#endregion

		#region property
		public abstract string Name{get;}
		#endregion

		#region methods
		public abstract bool ReadContents();

		internal abstract void ReportUndefinedTagsWarning(string sTags);

		/// <summary>
		/// m_app must be set before InitializeTemplateTagFormat, which reads m_app.RobotSystem.
		/// </summary>
		public COlpUtilProgramTemplate(COlpUtilApplicationLayer app)
		{
			m_app = app;
			m_tagMap.Clear();
			InitializeTemplateTagFormat();
		}

		public COlpUtilProgramTemplate(COlpUtilProgramTemplate template)
		{
			m_app							= template.m_app;
			// Assigns the same dictionary instance, so tags written through either template are
			// seen by both.
			m_tagMap						= template.m_tagMap;
			m_sTemplateOriginalContents		= template.m_sTemplateOriginalContents;
			InitializeTemplateTagFormat();
		}

		public StringCollection OriginalContents
		{
			get
			{
				COlpUtilStringReader reader = new COlpUtilStringReader(m_sTemplateOriginalContents);
				return reader.AllCleanLines;
			}
		}

		/// <summary>
		/// The \b after the name keeps ProgName from matching a tag named ProgNameX.
		/// </summary>
		public bool IsTagInTemplate(string sTagName)
		{
			if (m_sTemplateOriginalContents == null)
				return false;

			Regex regexFindTag = new Regex(string.Format(C_STR_TAG_REGEX_FMT,sTagName),RegexOptions.IgnoreCase);
			bool bMatch = regexFindTag.IsMatch(m_sTemplateOriginalContents);
			return bMatch;
		}

		public static string TagParamFormat(string sParamName, string sParamVal)
		{
			return sParamName + "=\"" + sParamVal + "\"";
		}

		public void WriteTag(string sTagName, StringCollection val)
		{
			WriteTag(sTagName,(COlpUtilOperation)null,val);
		}

		/// <summary>
		/// Write a tag with additional tag parameters given as name/value pairs.
		/// example : WriteTag("MyTag", "Value", "Param", 1) assigns "Value" to the tag MyTag Param="1".
		/// </summary>
		/// <param name="sTagName">The name of the tag.</param>
		/// <param name="sVal">The strign with the value that will replace the tag.</param>
		/// <param name="args">Pairs of parameter names and values.</param>
		/// <returns>false if the tag name or the parameters are invalid.</returns>
		public bool WriteTag(string sTagName, string sVal, params object[] args)
		{
			StringCollection scVal = new StringCollection();
			scVal.Add(sVal);
			return WriteTag(sTagName, scVal, args);
		}

		/// <summary>
		/// Every check runs before the write, so a false result leaves the tag map unchanged. The
		/// stored key is the tag name followed by name="value" pairs in argument order. For
		/// example, ("MyTag", v, "Param", 1) gives MyTag Param="1", which matches the template tag
		/// &lt;MyTag Param="1"&gt; because keys are compared in lower case.
		/// </summary>
		public bool WriteTag(string sTagName, StringCollection scVal, params object[] args)
		{
			//Validate the parameter.
			if (sTagName == null || sTagName == "")
			{
				return false;
			}

			//Amount should be even. (tag + value)
			if ((args.Length % 2) == 1)
			{
				return false;
			}

			//Our name
			string name = null;
			string val;

			//The actual tag writting should aggregate all the tags:
			//tag1 val1 tag2 val2 and so on..
			int i = 0;
			string tagBody = sTagName;
			StringCollection tNames = new StringCollection();

			//Validate values, build a valid tag body.
			foreach (object o in args)
			{
				//even positions hold names, odd positions hold values
				if ((i % 2) == 0)
				{
					name = o as string;
					if (name == null)
					{
						return false;
					}
					if (tNames.Contains(name))
					{
						//Duplicated name
						return false;
					}
					tNames.Add(name);
				}
				else
				{
					//Convert int, double or string values into strings
					if (o is int)
					{
						val = ((int)o).ToString();
					}
					else if (o is double)
					{
						// double.ToString uses the current culture, so the decimal separator
						// depends on the machine settings.
						val = ((double)o).ToString();
					}
					else if (o is string)
					{
						val = o as string;
					}
					else
					{
						return false;
					}

					tagBody = tagBody + " " + TagParamFormat(name, val);
				}
				i++;
			}
			//Execute
			WriteTag(tagBody, (COlpUtilOperation)null, scVal);
			return true;
		}

		/// <summary>
		/// Get a parameter from a tag
		/// </summary>
		/// <param name="sTagName">The name of the tag</param>
		/// <param name="sParamKey">The name of the parameter</param>
		/// <returns>A StringCollection wiht the value of the parameter. If it is not found, the StrinCollection will contain 0 items</returns>
		public StringCollection GetTagParameters(string sTagName, string sParamKey)
		{
			StringCollection vars = new StringCollection();

			if (sTagName == null || sParamKey == null)
				return vars;

			string sParamTagLower = sTagName.ToLower();
			string sParamKeyLower = sParamKey.ToLower();

			Match tagMatcher;
			Match paramMatcher;

			for (tagMatcher = C_REGEX_TAG_MULTI.Match(m_sTemplateOriginalContents) ;
				 tagMatcher != null && tagMatcher.Success;
				 tagMatcher = tagMatcher.NextMatch())
			{
				//Now find within the tag itself the requested parameter value
				string tName = tagMatcher.Groups[1].Value.ToLower();
				if (tName == sParamTagLower)
				{
					string tParam = tagMatcher.Groups[2].Value;
					if (tParam != string.Empty)
					{
						paramMatcher = C_REGEX_TAG_PARAM.Match(tParam);
						if (paramMatcher != null && paramMatcher.Success)
						{
							for (; paramMatcher != null && paramMatcher.Success; paramMatcher = paramMatcher.NextMatch())
							{
								string s				= paramMatcher.Groups[1].Value.ToLower();
								string sParamVal		= paramMatcher.Groups[2].Value;

								if (s != C_TAG_PARAM_DEFAULT && s == sParamKeyLower)
								{
									vars.Add(sParamVal);
								}
							}
						}
					}
				}
			}
			return vars;
		}

		/// <summary>
		/// HybridDictionary.Add throws on an existing key, so any earlier value under the same key
		/// is removed first; the last write wins.
		/// </summary>
		public void WriteTag(string sTagName, COlpUtilOperation op, StringCollection val)
		{
			if (op != null)
			{
				// The operation parameter becomes part of the key, so it matches only a template
				// tag that carries operation="..." with the same name.
				sTagName += " " + TagParamFormat(C_TAG_PARAM_OPERATION, op.Name);
			}
			if (GetTagReplacement(sTagName) != null)
			{
				RemoveTagReplacement(sTagName);
			}
			StringCollection coll = COlpUtilMisc.DuplicateStringCollection(val);
			AddTagReplacement(sTagName, coll);
		}

		public void WriteTag(string sTagName, string sVal)
		{
			WriteTag(sTagName,(COlpUtilOperation)null,sVal);
		}

		public void WriteTag(string sTagName, COlpUtilOperation op, string sVal)
		{
			StringCollection coll = new StringCollection();
			coll.Add(sVal);
			WriteTag(sTagName,op,coll);
		}

		public void ClearTags()
		{
			m_tagMap.Clear();
		}

		/// <summary>
		/// Default tags are filled before the template lines are expanded, so ReplaceAllTags finds
		/// them in the map.
		/// </summary>
		public StringCollection WriteProgramToBuffer(string progFilename)
		{
			StringCollection progFileBuffer = new StringCollection();
			AssignDefaultTags(progFilename);
			COlpUtilStringReader reader = new COlpUtilStringReader(m_sTemplateOriginalContents);
			StringCollection lines = reader.AllLines;
			return ReplaceAllTags(lines);
		}

		public bool WriteProgramToDisk(string progFilename)
		{
			StringCollection progFileBuffer = WriteProgramToBuffer(progFilename);

			// On a failed write, the error key and file name go to m_app.ReportError and the
			// method returns false.
			if (!m_app.RobotSystem.WriteFullFile(progFilename,progFileBuffer,false))
			{
				m_app.ReportError("CANNOT_OPEN_FILE_FOR_WRITING", progFilename);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Only tags with no stored value are filled, so values set by the caller take precedence.
		/// Under autotest, the version tags are always forced to "0.0", and user, host, date, time
		/// and software text become fixed values. EmsUserName is written only when the template
		/// actually contains that tag.
		/// </summary>
		protected virtual void AssignDefaultTags(string progFilename)
		{
			if (GetTagReplacement(C_STR_TAG_USER_NAME) == null)
			{
				string sUserName = COlpUtilMisc.GetUserName();
				if (COlpUtilMisc.IsAutoTest())
					sUserName = "autotest";
				WriteTag(C_STR_TAG_USER_NAME,sUserName);
			}
			if (IsTagInTemplate(C_STR_TAG_EMS_USER_NAME))
			{
				if (GetTagReplacement(C_STR_TAG_EMS_USER_NAME) == null)
				{
					WriteTag(C_STR_TAG_EMS_USER_NAME, COlpUtilMisc.GetEmsUserName());
				}
			}
			if (GetTagReplacement(C_STR_TAG_HOST_NAME) == null)
			{
				string sHostName = System.Environment.MachineName;
				if (COlpUtilMisc.IsAutoTest())
					sHostName = "autotest";
				WriteTag(C_STR_TAG_HOST_NAME,sHostName);
			}
			// DateTime.MinValue under autotest keeps the Date and Time output the same on every
			// run.
			System.DateTime dtNow = System.DateTime.Now;
			if (COlpUtilMisc.IsAutoTest())
				dtNow = DateTime.MinValue;
			if (GetTagReplacement(C_STR_TAG_DATE) == null)
			{
				string sDate = string.Format("{0:dd}/{0:MM}/{0:yyyy}",dtNow);
				WriteTag(C_STR_TAG_DATE,sDate);
			}
			if (GetTagReplacement(C_STR_TAG_TIME) == null)
			{
				string sTime = string.Format("{0:HH}:{0:mm}:{0:ss}",dtNow);
				WriteTag(C_STR_TAG_TIME,sTime);
			}
			if (GetTagReplacement(C_STR_TAG_STUDY) == null)
			{
				WriteTag(C_STR_TAG_STUDY, COlpUtilMisc.GetStudyName());
			}
			if (GetTagReplacement(C_STR_TAG_FILE_NAME) == null)
			{
				WriteTag(C_STR_TAG_FILE_NAME, System.IO.Path.GetFileName(progFilename));
			}
			// Shared by FileBaseName and ProgName. For example, C:\progs\weld12.src gives weld12.
			string sFileNameOnly = System.IO.Path.GetFileNameWithoutExtension(progFilename);
			if (GetTagReplacement(C_STR_TAG_FILE_BASE_NAME) == null)
			{
				//if the tag "FileBaseName" was not assigned, use the file name without extension
				WriteTag(C_STR_TAG_FILE_BASE_NAME, sFileNameOnly);
			}
			if (GetTagReplacement(C_STR_TAG_PROG_NAME) == null)
			{
				WriteTag(C_STR_TAG_PROG_NAME, sFileNameOnly);
			}
			if (GetTagReplacement(C_STR_TAG_ROBOT_NAME)==null)
			{
				WriteTag(C_STR_TAG_ROBOT_NAME,m_app.RobotSystem.Name);
			}
			if (GetTagReplacement(C_STR_TAG_PROGRAM_NUMBER)==null)
			{
				int iProgNum = COlpUtilMisc.GetTrailingNumber(sFileNameOnly);
				// A GetTrailingNumber result of -99999 is written as 0.
				if (iProgNum == -99999)
				{
					iProgNum = 0;
				}
				WriteTag(C_STR_TAG_PROGRAM_NUMBER,iProgNum.ToString());
			}
			if (GetTagReplacement(C_STR_TAG_TECNOMATIX_SOFTWARE)==null)
			{
				string sSoftVersion = COlpUtilMisc.GetDescription(COlpUtilConst.TuneVersion);
				if (COlpUtilMisc.IsAutoTest())
					sSoftVersion = "autotest";
				string sConnectivity = string.Empty;
				// The platform is written as "on <platform>" here but without "on" in
				// TecnomatixPlatform below, except for Disconnected, which has no prefix in
				// either.
				switch (Tecnomatix.Engineering.TxApplication.PlatformType)
				{
					case Tecnomatix.Engineering.TxPlatformType.eMServer:
					  sConnectivity = "on eMServer";
					  break;
					case Tecnomatix.Engineering.TxPlatformType.Teamcenter:
					  sConnectivity = "on TeamCenter";
					  break;
					case Tecnomatix.Engineering.TxPlatformType.TeamCenterDisconnected:
					  sConnectivity = "on TeamCenter Disconnected";
					  break;
					case Tecnomatix.Engineering.TxPlatformType.Disconnected:
					  sConnectivity = "Disconnected";
					  break;
					default: sConnectivity = Tecnomatix.Engineering.TxApplication.PlatformType.ToString();
					  break;
				}
				string sSoftwareTag = string.Format("Process Simulate {0} {1}",sConnectivity,sSoftVersion);
				WriteTag(C_STR_TAG_TECNOMATIX_SOFTWARE,sSoftwareTag);
			}
			if (COlpUtilMisc.IsAutoTest())
			{
				WriteTag(C_STR_TAG_TECNOMATIX_VERSION,"0.0");
			}
			else if (GetTagReplacement(C_STR_TAG_TECNOMATIX_VERSION) == null)
			{
				WriteTag(C_STR_TAG_TECNOMATIX_VERSION,COlpUtilMisc.GetDescription(COlpUtilConst.TuneVersion));
			}
			if (GetTagReplacement(C_STR_TAG_TECNOMATIX_PLATFORM)==null)
			{
				string sPlatformVersion = string.Empty;
				switch (Tecnomatix.Engineering.TxApplication.PlatformType)
				{
					case Tecnomatix.Engineering.TxPlatformType.eMServer:
						sPlatformVersion = "eMServer";
						break;
					case Tecnomatix.Engineering.TxPlatformType.Teamcenter:
						sPlatformVersion = "TeamCenter";
						break;
					case Tecnomatix.Engineering.TxPlatformType.TeamCenterDisconnected:
						sPlatformVersion = "TeamCenter Disconnected";
						break;
					case Tecnomatix.Engineering.TxPlatformType.Disconnected:
						sPlatformVersion = "Disconnected";
						break;
					default: sPlatformVersion = Tecnomatix.Engineering.TxApplication.PlatformType.ToString();
						break;
				}
				WriteTag(C_STR_TAG_TECNOMATIX_PLATFORM,sPlatformVersion);
			}
			if (COlpUtilMisc.IsAutoTest())
			{
				WriteTag(C_STR_TAG_TECNOMATIX_CONTROLLER_VERSION,"0.0");
			}
			else if (GetTagReplacement(C_STR_TAG_TECNOMATIX_CONTROLLER_VERSION) == null)
			{
				WriteTag(C_STR_TAG_TECNOMATIX_CONTROLLER_VERSION,m_app.RobotSystem.MainAssemblyVersion);
			}
			if (COlpUtilMisc.IsAutoTest())
			{
				WriteTag(C_STR_TAG_CONTROLLER_VERSION,"0.0");
			}
			else if (GetTagReplacement(C_STR_TAG_CONTROLLER_VERSION) == null)
			{
				string sControllerVersion = m_app.RobotSystem.StringControllerVersion;
				if (sControllerVersion == null)
					sControllerVersion = string.Empty;

				WriteTag(C_STR_TAG_CONTROLLER_VERSION, sControllerVersion);
			}
			if (GetTagReplacement(C_STR_TAG_RCS_VERSION) == null)
			{
				WriteTag(C_STR_TAG_RCS_VERSION,m_app.RobotSystem.RcsVersionString);
			}
			if (GetTagReplacement(C_STR_TAG_MANIPULATOR_TYPE)==null)
			{
				WriteTag(C_STR_TAG_MANIPULATOR_TYPE,m_app.RobotSystem.ManipulatorType);
			}

			// Cuts the base file name at the first occurrence of the robot name. For example,
			// weldR1_3 with robot R1 gives weld. If the robot name is not found, the whole base
			// name is kept.
			if (GetTagReplacement(C_STR_TAG_GLOBAL_PROG_NAME)==null)
			{
				string sGlobalProgName = System.IO.Path.GetFileNameWithoutExtension(progFilename);
				int iFound = sGlobalProgName.IndexOf(m_app.RobotSystem.Name) ;
				if (iFound >= 0)
				{
					sGlobalProgName = sGlobalProgName.Substring(0,iFound);
				}

				WriteTag(COlpUtilProgramTemplate.C_STR_TAG_GLOBAL_PROG_NAME,sGlobalProgName);
			}
		}

		/// <summary>
		/// Each line with a tag is split at the first tag into prefix, name, parameters and
		/// remainder. The prefix and remainder are repeated around every value line, so with Body =
		/// ["a","b"] the line "  &lt;Body&gt;;" becomes "  a;" and "  b;". Lines without a tag are
		/// copied unchanged.
		/// </summary>
		private StringCollection ReplaceAllTags(StringCollection buffer)
		{
			StringCollection newBuffer				= new StringCollection();
			StringCollection missingTags = new StringCollection();

			//Iterate in-between all lines in the file.
			foreach (string strLine in buffer)
			{
				Match matchCurLine			= C_REGEX_TAG.Match(strLine);
				if (matchCurLine != null && matchCurLine.Success)
				{
					string sPrependLine			= matchCurLine.Groups[1].Value;
					string sUnprocessedTagName	= matchCurLine.Groups[2].Value;
					string sTagParams			= matchCurLine.Groups[3].Value.Trim();
					string sRemainder			= matchCurLine.Groups[4].Value;
					StringCollection lstProcessedSoFar		= new StringCollection();

					Match matchParams;
					string sTagName				= sUnprocessedTagName;
					string sDefaultParam		= null;
					matchParams = C_REGEX_TAG_PARAM.Match(sTagParams);
					// Parameter text that holds no valid name="value" pair leaves the line
					// untouched, tag included.
					if (sTagParams != string.Empty && (matchParams == null || !matchParams.Success))
					{
						// copy the line as is.
						newBuffer.Add(strLine);
						continue;
					}
					for (; matchParams != null && matchParams.Success; matchParams = matchParams.NextMatch())
					{
						string sParamName			= matchParams.Groups[1].Value;
						string sParamVal			= matchParams.Groups[2].Value;
						// default="x" supplies a fallback value and is not part of the key; every
						// other parameter is appended to the key in template order.
						if (sParamName.ToLower() == C_TAG_PARAM_DEFAULT)
						{
							sDefaultParam = sParamVal;
						}
						else
						{
							sTagName += " " + string.Format(C_STR_TAG_PARAM_FORMAT,sParamName,sParamVal);
						}
					}

					// A tag without a value and without a default is stored as an empty string, so
					// it is reported only the first time it is met; later occurrences find the
					// stored value.
					if (GetTagReplacement(sTagName) == null)
					{
						if (sDefaultParam == null)
						{
							missingTags.Add(sUnprocessedTagName);
							sDefaultParam = string.Empty;
						}
						WriteTag(sTagName,sDefaultParam);
					}
					foreach (string s in GetTagReplacement(sTagName))
					{
						// Because the "Body" tag contents might have more tag name within
						StringCollection newLinesToTranslate = new StringCollection();
						newLinesToTranslate.Add(sPrependLine + s + sRemainder);
						// The first pass expands tags left in the remainder and tags carried
						// inside the value; the second pass expands tags that appeared through
						// that expansion.
						StringCollection retBuffer = ReplaceAllTags(newLinesToTranslate);

						// recursion for strings in body.
						// If we don't do that, then a tag that exist in the string will not be replaced.
						StringCollection updatedRetBuffer = ReplaceAllTags(retBuffer);

						foreach (string sl in updatedRetBuffer)
						{
							// copy the buffer
							lstProcessedSoFar.Add(sl);
						}
					}

					// If the expansion yields only lines matching C_REGEX_EMPTY_LINE, or no lines
					// at all, the template line is dropped from the output.
					if (IsBufferEmpty(lstProcessedSoFar) == false)
					{
						// copy the buffer
						foreach (string sl in lstProcessedSoFar)
						{
							newBuffer.Add(sl);
						}
					}
				}
				else
				{
					// copy the line as is.
					newBuffer.Add(strLine);
				}
			}

			if (missingTags.Count>0)
			{
				string sTagMissingList = string.Empty;
				foreach (string tag in missingTags)
				{
					if (sTagMissingList != string.Empty)
					{
						sTagMissingList += ", ";
					}
					sTagMissingList += "\"" + tag + "\"";
				}

				// Missing names are passed as a comma-separated list of quoted names, for example
				// "Study", "Body"; each recursive call reports its own list.
				ReportUndefinedTagsWarning(sTagMissingList);
			}
			return newBuffer;
		}

		private bool IsBufferEmpty(StringCollection buffer)
		{
			foreach (string s in buffer)
			{
				if (COlpUtilConst.C_REGEX_EMPTY_LINE.IsMatch(s) == false)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Lookups are case-insensitive because every key is lowercased; null means nothing was
		/// stored under that key.
		/// </summary>
		private StringCollection GetTagReplacement(string sTagName)
		{
			string sTagNameKey = sTagName.ToLower();
			if (m_tagMap.Contains(sTagNameKey))
			{
				tTagNameAndStringCollection tag = (tTagNameAndStringCollection)m_tagMap[sTagNameKey];
				return tag.StringCollection;
			}
			else
			{
				return null;
			}
		}

		private void RemoveTagReplacement(string sTagName)
		{
			string sTagNameKey = sTagName.ToLower();
			if (m_tagMap.Contains(sTagNameKey))
			{
				m_tagMap.Remove(sTagNameKey);
			}
		}

		private void AddTagReplacement(string sTagName, StringCollection coll)
		{
			string sTagNameKey		= sTagName.ToLower();
			m_tagMap.Add(sTagNameKey,new tTagNameAndStringCollection(sTagName,coll));
		}

		/// <summary>
		/// For a multi-robot system, the master robot supplies the delimiters. Without any robot,
		/// angle brackets are used.
		/// </summary>
		private void InitializeTemplateTagFormat()
		{
			COlpUtilRobot robot = (m_app.RobotSystem as COlpUtilRobot);
			if (robot == null && (m_app.RobotSystem as COlpUtilMultiRobotSystem) != null)
			{
				robot = (m_app.RobotSystem as COlpUtilMultiRobotSystem).MasterRobot;
			}
			if (robot != null)
			{
				// Both delimiters are inserted as regex text without escaping, so they are read as
				// patterns.
				string sTagStart = robot.AsciiProgramTemplateStartTag;
				string sTagEnd = robot.AsciiProgramTemplateEndTag;

				// Singleline lets "." cross line breaks inside one buffer entry; the lazy prefix
				// makes group 1 stop before the first tag.
				string sTagFormat = "^(.*?)" + sTagStart + @"\s*(\w+)\s*([^><]*?)\s*" + sTagEnd + "(.*)$";
				C_REGEX_TAG = new Regex(sTagFormat,RegexOptions.IgnoreCase | RegexOptions.Singleline);

				sTagFormat = sTagStart + @"\s*(\w+)\s*([^><]*?)\s*" + sTagEnd;
				C_REGEX_TAG_MULTI = new Regex(sTagFormat,RegexOptions.IgnoreCase | RegexOptions.Multiline);

				C_STR_TAG_REGEX_FMT = sTagStart + @"{0}\b.*" + sTagEnd;
			}
			else
			{
				C_REGEX_TAG = new Regex("^(.*?)" + @"<\s*(\w+)\s*([^><]*?)\s*>" + "(.*)$",RegexOptions.IgnoreCase | RegexOptions.Singleline);
				C_REGEX_TAG_MULTI = new Regex(@"<\s*(\w+)\s*([^><]*?)\s*>",RegexOptions.IgnoreCase | RegexOptions.Multiline);

				C_STR_TAG_REGEX_FMT	= @"<{0}\b.*>";
			}
		}

		#endregion
	}
}
