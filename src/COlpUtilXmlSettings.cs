/*
 * Loads selectable value lists for combo boxes from an XML file in the robot system's settings
 * folder and answers lookups into them. The file is read lazily: the first GetAvailableValues call
 * runs Init, which checks that the file exists and parses it. The values go into a dictionary
 * keyed by parameter, selector tag and selector attributes. The parse result is cached as TRUE or
 * FALSE, so a bad or missing file makes every lookup return null until Clear resets the state to
 * UNDEFINED and the next lookup reads the file again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace TxEuOlpUtil
{
	public class COlpUtilXmlSettings
	{
		const string							C_STR_TAG_COMBO_DEF = "ComboDef";
		const string							C_STR_TAG_ELM_DEF = "ElmDef";

		private COlpUtilApplicationLayer		m_app;
		private List<string>					m_lstAvailableSelectorNames;
		private Dictionary<string, List<string>>m_dicComboItems;
		private string							m_sXmlFileName;
		/// <summary>
		/// UNDEFINED means not yet read, TRUE means parsed and the dictionary is filled, and FALSE
		/// means missing or invalid.
		/// </summary>
		private EnumOlpUtilBool					m_bIsFileValid = EnumOlpUtilBool.UNDEFINED;

		//-------------------------------------------------------------------------------------------------------------
		public COlpUtilXmlSettings( COlpUtilApplicationLayer app, string sXmlFileName )
		{
			m_app = app;
			m_sXmlFileName = sXmlFileName;
		}

		//-------------------------------------------------------------------------------------------------------------
		private void Init()
		{
			string	sFullFileName = GetFullFileName( m_sXmlFileName );

			// On a missing file the collections are not created. Lookups never reach them, because
			// FALSE returns null first.
			if ( sFullFileName == null ) {
				m_bIsFileValid = EnumOlpUtilBool.FALSE;
				return;
			}

			m_dicComboItems = new Dictionary<string, List<string>>();
			m_lstAvailableSelectorNames = new List<string>();
			m_bIsFileValid = ReadXmlFile( sFullFileName );
		}

		//-------------------------------------------------------------------------------------------------------------
		private string GetFullFileName( string sFileName )
		{
			string	sFullFileName = Path.Combine( m_app.RobotSystem.SettingsFolderPath, sFileName );
			
			if ( !File.Exists( sFullFileName ) ){
				return null;
			}
			
			return sFullFileName;
		}

		//-------------------------------------------------------------------------------------------------------------
		private EnumOlpUtilBool ReadXmlFile( string sFullFileName )
		{
			string										sRootName					= null;
			string										sDynParam					= null;
			string										sTagName					= null;
			string										sId							= null;
			List<KeyValuePair<string, string>>			lstAttributesAndItsValues	= new List<KeyValuePair<string, string>>();
			bool										bIsComboDef					= false;
			bool										bIsElemDef					= false;

			XmlTextReader								r;

			try {
				r= new XmlTextReader( sFullFileName );
			} catch {
				return EnumOlpUtilBool.FALSE;
			}
			if ( r== null ) {
				return EnumOlpUtilBool.FALSE;
			}
			// Setting the resolver to null stops the reader from fetching external DTDs or
			// entities.
			r.XmlResolver = null;

			try {
				while ( r.Read() ) {
					switch ( r.NodeType ) {
					case System.Xml.XmlNodeType.Element:
						// Expected nesting is root, then parameter element, then selector element
						// with at least one attribute, then ComboDef, then ElmDef elements whose
						// text is a value. Each element is assigned to the first of these levels
						// that is still unset.
						if ( sRootName == null ) {
							// The root name must match the file name without its extension,
							// ignoring case. For example, a file named Foo.xml needs root <foo> or
							// <FOO>.
							if ( r.Name.ToUpperInvariant() == Path.GetFileNameWithoutExtension( sFullFileName ).ToUpperInvariant() ) {
								sRootName = r.Name;
							} else {
								throw new Exception( "Wrong root name:" + r.Name + ". Different from file name." );
							}
						}
						else if ( sDynParam == null ) {
							sDynParam = r.Name;
						}
						else if ( sTagName == null ) {
							sTagName = r.Name;
							lstAttributesAndItsValues.Clear();
							while ( r.MoveToNextAttribute() ) {
								lstAttributesAndItsValues.Add( new KeyValuePair<string, string>( r.Name, r.Value ) );
							}
							if ( lstAttributesAndItsValues.Count == 0 ) {
								throw new Exception( "No selector Attribut found in <" + sDynParam + ">...<" + sTagName + "...>" );
							}
						}
						else if ( !bIsComboDef ) {
							if ( r.Name == C_STR_TAG_COMBO_DEF ) {
								bIsComboDef = true;
							} else {
								throw new Exception( "Missing <ComboDef> tag in <" + sDynParam + ">...<" + sTagName + ">" );
							}
						}
						else if ( r.Name == C_STR_TAG_ELM_DEF ) {
							bIsElemDef = true;
						} else {
							throw new Exception( "Unknown tag <" + r.Name + "> in <" + sDynParam + ">...<" + sTagName + ">" );
						}
						break;
					// Closing a level clears its marker, so a following sibling at that level is
					// accepted again.
					case System.Xml.XmlNodeType.EndElement:
						if ( r.Name == C_STR_TAG_ELM_DEF ) {
							bIsElemDef = false;
						}
						else if ( r.Name == C_STR_TAG_COMBO_DEF ) {
							bIsComboDef = false;
						}
						else if ( r.Name == sTagName ) {
							sTagName = null;
						}
						else if ( r.Name == sDynParam ) {
							sDynParam = null;
						}
						break;
					case System.Xml.XmlNodeType.Text:
						// Any text outside an ElmDef is a format error that stops parsing.
						if ( !bIsElemDef ) {
							string	sErrorMsg = ">Text< not in wrong xml format";
							if ( sDynParam != null ) {
								sErrorMsg += "<" + sDynParam + ">";
							}
							if ( sTagName != null ) {
								sErrorMsg += "...<" + sTagName + " ...";
							}
							throw new Exception( sErrorMsg );
						}
						sId = BuildKey( sDynParam, sTagName, lstAttributesAndItsValues );
						if ( !m_dicComboItems.ContainsKey( sId ) ) {
							m_dicComboItems[sId] = new List<string>();
						}
						// Values that share a key are added to one list in file order, and
						// duplicates are kept.
						m_dicComboItems[sId].Add( r.Value );
						break;
					}
				}
			}
			catch ( Exception ex ) {
				string	sMsg = string.Format( "{0}{1}{2}", sFullFileName, Environment.NewLine, ex.Message );

				// Every parse error is reported once, with the file path and message, and the file
				// is then treated as invalid.
				m_app.ReportError( "XML_FILE_SOURCE_SYNTAX_ERROR", sMsg );
				return EnumOlpUtilBool.FALSE;
			}
			r.Close();
			return EnumOlpUtilBool.TRUE;
		}

		//-------------------------------------------------------------------------------------------------------------
		private string BuildKey( string sDynParam, string sSelector, List<KeyValuePair<string, string>> lstAttrAndValue )
		{
			// Parts are joined by a separator character and uppercased, so lookups ignore case.
			// Attribute order is part of the key, and a key with one attribute matches only
			// entries that have exactly that one attribute.
			string	sId = sDynParam.ToUpperInvariant() + "\xA7" + sSelector.ToUpperInvariant();

			foreach ( KeyValuePair<string, string> pKeyAndItsValue in lstAttrAndValue ) {
				sId += "\xA7" + pKeyAndItsValue.Key.ToUpperInvariant() + "=" + pKeyAndItsValue.Value.ToUpperInvariant();
			}
			return sId;
		}

		//-------------------------------------------------------------------------------------------------------------
		public void Clear()
		{
			// Only resets the state. The next lookup rebuilds both collections and parses the file
			// again.
			m_bIsFileValid = EnumOlpUtilBool.UNDEFINED;
		}

		//-------------------------------------------------------------------------------------------------------------
		public List<string> GetAvailableValues( string sDynParam, string sSelector, string sAttr, string sAttrValue )
		{
			if ( m_bIsFileValid == EnumOlpUtilBool.UNDEFINED ) {
				Init();
			}
			if ( m_bIsFileValid == EnumOlpUtilBool.FALSE ) {
				return null;
			}
			List<KeyValuePair<string, string>>	lstAttrAndValue	= new List<KeyValuePair<string, string>>();

			lstAttrAndValue.Add( new KeyValuePair<string, string>( sAttr, sAttrValue ) );
			// Wraps the single attribute as a one-element list and delegates to the list overload.
			return GetAvailableValues( sDynParam, sSelector, lstAttrAndValue );
		}

		//-------------------------------------------------------------------------------------------------------------
		public List<string> GetAvailableValues( string sDynParam, string sSelector, List<KeyValuePair<string, string>> lstAttrAndValue )
		{
			if ( m_bIsFileValid == EnumOlpUtilBool.UNDEFINED ) {
				Init();
			}
			if ( m_bIsFileValid == EnumOlpUtilBool.FALSE ) {
				return null;
			}

			string  id = BuildKey( sDynParam, sSelector, lstAttrAndValue );

			if ( !m_dicComboItems.ContainsKey( id ) ) {
				return null;
			}
			// Returns the cached list itself, so changes the caller makes to it remain in later
			// lookups.
			return m_dicComboItems[id];
		}
	}
}
