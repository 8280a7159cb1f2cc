/*
 * Loads attribute definitions from a text file and answers type queries for attribute names. Init
 * must run before the queries.
 */
namespace TxEuOlpUtil
{
	using System.Collections.Specialized;
	using System.Text.RegularExpressions;

	public class COlpUtilRobcadAttributesHandler
	{
		private COlpUtilApplicationLayer m_app;
		private HybridDictionary m_attrTypes = new HybridDictionary();
		public COlpUtilRobcadAttributesHandler(COlpUtilApplicationLayer app)
		{
			m_app = app;
		}

		/// <summary>
		/// Clears any earlier definitions, then reads each line with '#' comments removed. The line
		/// is split on whitespace into a name and a type code. A later line for the same name
		/// replaces the earlier one. Lines with fewer than two tokens are skipped. Returns false
		/// only if the file cannot be opened.
		/// </summary>
		public bool Init(string attributesDefFile)
		{
			// clear the dictionary.
			m_attrTypes.Clear();

			Regex commentsRegex = new Regex("#.*$");
			COlpUtilFileReader reader = new COlpUtilFileReader(m_app,commentsRegex);

			if (reader.OpenFile(attributesDefFile) == false)
				return false;

			string lineBuf;
			while ((lineBuf = reader.NextCleanLine) != null)
			{
				string[] parts = System.Text.RegularExpressions.Regex.Split(lineBuf, "\\s+");
				if (parts.Length >= 2)
				{
					string attrName				= parts[0];
					EnumOlpUtilRobcadAttrType attrType	= StringToRobcadAttributeType(parts[1]);

					// test if it exist already. in this case, remove it
					if (m_attrTypes.Contains(attrName))
					{
						m_attrTypes.Remove(attrName);
					}
					m_attrTypes[attrName] = attrType;
				}
			}
			return true;
		}

		/// <summary>
		/// Name lookups are case-sensitive, since the dictionary is built with its default
		/// comparer.
		/// </summary>
		public bool IsAttributeDefined(string attrName)
		{
			return m_attrTypes.Contains(attrName);
		}

		public EnumOlpUtilRobcadAttrType GetAttributeType(string attrName)
		{
			if (IsAttributeDefined(attrName))
			{
				return (EnumOlpUtilRobcadAttrType)m_attrTypes[attrName];
			}
			else
			{
				return EnumOlpUtilRobcadAttrType.UNKNOWN;
			}
		}

		/// <summary>
		/// Type codes are case-insensitive. Unrecognised codes map to UNKNOWN, the same value
		/// GetAttributeType returns for undefined names.
		/// </summary>
		private EnumOlpUtilRobcadAttrType StringToRobcadAttributeType(string attrType)
		{
			switch (attrType.ToLower())
			{
				case "b":
				case "tbool":
					return EnumOlpUtilRobcadAttrType.BOOLEAN;
				case "i":
				case "int":
					return EnumOlpUtilRobcadAttrType.INTEGER;
				case "r":
				case "treal":
					return EnumOlpUtilRobcadAttrType.REAL;
				case "s":
				case "tstring":
					return EnumOlpUtilRobcadAttrType.STRING;
				case "tname":
					return EnumOlpUtilRobcadAttrType.NAME;
				case "tid":
					return EnumOlpUtilRobcadAttrType.ID;
				case "tvec3":
					return EnumOlpUtilRobcadAttrType.VECTOR;
				case "tframe":
					return EnumOlpUtilRobcadAttrType.MATRIX;
				case "tidlist":
					return EnumOlpUtilRobcadAttrType.IDLIST;
				case "o":
					return EnumOlpUtilRobcadAttrType.OPAQUE;
				default:
					return EnumOlpUtilRobcadAttrType.UNKNOWN;
			}
		}
	}
}
