/*
 * Loads name/value settings from an XML file in the robot's settings folder and uses them to
 * decide how simulation commands are downloaded. The constructor picks the file and reads it at
 * once into a dictionary. SimulationCommands then consults, in order, a robot system parameter,
 * the XML setting and the robot system default.
 */
using System.IO;
using System.Collections.Generic;
using System.Xml;

namespace TxEuOlpUtil
{
	public class COlpUtilDownloadSettings
	{
		protected string m_fileName;
		protected Dictionary<string, string> m_settings;
		protected COlpUtilApplicationLayer m_app;

		const string C_STR_DOWNLOAD_SETTINGS_DEFAULT_FILE	= "DefaultDownloadSettings.xml";
		const string C_STR_DOWNLOAD_SETTINGS_USER_FILE		= "DownloadSettings.xml";
		const string C_STR_SIMULATION_COMMANDS_SETTING		= "Simulation Commands";
		const string C_STR_COMMENT_OUT						= "Comment Out";
		const string C_STR_TAG_SETTINGS						= "Settings";
		const string C_STR_TAG_SETTING						= "Setting";
		const string C_STR_ATTR_NAME						= "Name";
		const string C_ATTR_DOWN_SIM_COMMAND_TYPE			= "OLP_DOWN_SIMULATION_COMMAND_TYPE";

		public COlpUtilDownloadSettings( COlpUtilApplicationLayer app )
		{
			m_app = app;

			m_fileName = GetFileName();

			m_settings = new Dictionary< string, string >();

			ReadXmlFile();
		}

		public EnumOlpUtilSimCommandsDownloadType SimulationCommands
		{
			get
			{
				// A robot parameter value other than -99999 overrides the XML file.
				if ( m_app.RobotSystem.GetIntParameter( C_ATTR_DOWN_SIM_COMMAND_TYPE ) !=
					 -99999 )
				{
					return m_app.RobotSystem.SimCommandsDownloadType;
				}
				else if ( m_settings != null && m_settings.Count > 0 )
				{
					string setting = GetSettingFromXML( C_STR_SIMULATION_COMMANDS_SETTING );

					// The value "Comment Out" selects COMMENT, and any other non-empty value
					// selects REMOVE. A missing setting falls through to the robot default.
					if (setting != string.Empty && setting != null)
					{
						if ( setting == C_STR_COMMENT_OUT )
						{
							return EnumOlpUtilSimCommandsDownloadType.COMMENT;
						}
						else
						{
							return EnumOlpUtilSimCommandsDownloadType.REMOVE;
						}
					}
				}

				return m_app.RobotSystem.SimCommandsDownloadType;
			}
		}

		/// <summary>
		/// Prefers the user file, then the default file. If neither exists, the name is empty and
		/// ReadXmlFile reads nothing.
		/// </summary>
		private string GetFileName()
		{
			string settingsPath = m_app.RobotSystem.SettingsFolderPath;

			string file = Path.Combine( settingsPath, C_STR_DOWNLOAD_SETTINGS_USER_FILE );

			if ( !File.Exists( file ) )
			{
				file = Path.Combine( settingsPath, C_STR_DOWNLOAD_SETTINGS_DEFAULT_FILE );
			}

			if ( !File.Exists( file ) )
			{
				file = string.Empty;
			}

			return file;
		}

		private void ReadXmlFile()
		{
			if ( m_fileName != null && m_fileName != string.Empty )
			{
				XmlTextReader xmlReader = null;

				try
				{
					xmlReader = new XmlTextReader( m_fileName );
					// A null resolver keeps the reader from fetching external resources such as
					// DTDs.
					xmlReader.XmlResolver = null;
				}
				catch
				{
					m_app.ReportError( "XML_FILE_PATH_NOT_FOUND", m_fileName );
				}

				if ( xmlReader == null )
				{
					return;
				}

				//Read from the filename

				try
				{
				string settingName = null;
				string settingValue = null;

					// A Setting element supplies its Name attribute, the latest text node supplies
					// the value, and the closing Setting tag stores the pair. A repeated name
					// makes Dictionary.Add throw, which is reported as a syntax error and ends
					// reading with the settings gathered so far.
					while (xmlReader.Read())
					{
						switch (xmlReader.NodeType)
						{
							case XmlNodeType.Element:
								{
								if ( xmlReader.Name != C_STR_TAG_SETTINGS && xmlReader.Name == C_STR_TAG_SETTING )
									{
									while ( xmlReader.MoveToNextAttribute() )
										{
									if ( xmlReader.Name == C_STR_ATTR_NAME)
										{
											settingName = xmlReader.Value;
										}
									}
								}
							}
							break;

							case XmlNodeType.Text:
								settingValue = xmlReader.Value;
								break;

							case XmlNodeType.EndElement:
								if ( xmlReader.Name == C_STR_TAG_SETTING )
								{
									m_settings.Add( settingName, settingValue );
								}
								break;
						}
					}
			}
					catch
					{
						m_app.ReportError("XML_FILE_SOURCE_SYNTAX_ERROR", m_fileName );
					}

				xmlReader.Close();
			}
		}

		protected string GetSettingFromXML(string settingName)
		{
			// A missing name raises a warning and returns an empty string instead of throwing.
			string settingValue = string.Empty;

			try
			{
				settingValue = m_settings[settingName];
			}
			catch
			{
				m_app.ReportWarning("XML_FILE_SETTING_NOT_FOUND", settingName, m_fileName );
			}

			return settingValue;
		}
	}
}
