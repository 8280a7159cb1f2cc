/*
 * Loads an ASCII program template file by name and keeps its text for program generation.
 * TemplateFullPath finds the file by checking a private folder first and then several global
 * folders, and ReadContents loads the file from that path. If the file holds a line-delimited
 * <ProgramTemplate> block, only that block becomes the template contents; otherwise the whole file
 * is used. ExtractXmlBlock scans the text that ReadContents stored, so ReadContents has to run
 * before any block is extracted.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
using System.Windows.Forms;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.Ui;

namespace TxEuOlpUtil
{
    public class COlpUtilAsciiProgramTemplate : COlpUtilProgramTemplate
	{
		protected string m_sFileName;

		/// <summary>
		/// Matches a line that holds only an opening tag such as "  &lt;ProgramTemplate&gt;  ",
		/// with group 1 capturing the name; a tag with attributes or other text on the same line
		/// does not match.
		/// </summary>
		private static readonly Regex C_REGEX_XML_BLOCK_START =
			new Regex(@"^\s*<(\w+)>\s*$", RegexOptions.IgnoreCase);

		private static readonly Regex C_REGEX_XML_BLOCK_END =
			new Regex(@"^\s*<\/(\w+)>\s*$", RegexOptions.IgnoreCase);

		public COlpUtilAsciiProgramTemplate(string filename, COlpUtilApplicationLayer app)
			:
			base (app)
		{
			m_sFileName = filename;
		}

		public COlpUtilAsciiProgramTemplate(COlpUtilAsciiProgramTemplate template)
			:
			base (template)
		{
			m_sFileName = template.m_sFileName;
		}

		public override string Name
		{
			get
			{
				return m_sFileName;
			}
		}

		public override bool ReadContents()
		{
			// A failed lookup returns false, and the error is reported only when a file name was
			// actually given.
			if (TemplateFullPath == null)
			{
				if (m_sFileName != null)
				{
					m_app.ReportError("DOWN_PROGRAM_TEMPLATE_NOT_FOUND", m_sFileName);
				}
				return false;
			}

			// Read file contents
			COlpUtilFileReader fr = new COlpUtilFileReader(m_app);
            if (fr.OpenFile(TemplateFullPath))
            {
                m_sFileContents = fr.FullContents;
                fr.Close();
            }

            // Extract "ProgramTemplate" block. Otherwise, all contents will be used
            // as the "ProgramTemplate" block. This may be useful for ASCII templates for 
            // certain robots. directly
            string sPrgBlock = ExtractXmlBlockStr("ProgramTemplate");
            // ExtractXmlBlockStr returns "" both when the block is missing and when it has no
            // lines, so an empty block also falls back to the full file contents.
            m_sTemplateOriginalContents = (sPrgBlock != "" ? sPrgBlock : m_sFileContents);

			return true;
		}

		// Look for the template in the private folder first, then in the global folders
		public string TemplateFullPath
		{
			get
			{
				if (m_sFileName == null)
				{
					return null;
				}

				// The search order is the private folder, then the default OLP folder for
				// "default.tolp" (an exact, case-sensitive name) or the program templates folder
				// for any other name, then the common templates folder, then the templates folder;
				// if none of these paths exists, the result is null.
				string sPath = m_app.RobotSystem.ProgramTemplatesPrivateFolder;
				if (sPath != null)
				{
					sPath = Path.Combine(sPath, m_sFileName);
				}

				if (sPath == null || !File.Exists(sPath))
				{
					string sFolder;
					if (m_sFileName == "default.tolp")
					{
						sFolder = m_app.RobotSystem.DefaultOlpTemplateGlobalFolder;
					}
					else
					{
						sFolder = m_app.RobotSystem.ProgramTemplatesGlobalFolder;
					}
					sPath = Path.Combine(sFolder, m_sFileName);

					if (!File.Exists(sPath))
					{
						sPath = Path.Combine(m_app.RobotSystem.ProgramCommonTemplatesGlobalFolder, m_sFileName);
					}
					if (!File.Exists(sPath))
					{
						sFolder = m_app.RobotSystem.TemplatesGlobalFolder;
						sPath = Path.Combine(sFolder, m_sFileName);
					}
					if (!File.Exists(sPath))
					{
						return null;
					}
				}

				return sPath;
			}
		}

		// Special: Get only sub-blocks <", sXmlBlockName, "> and </", sXmlBlockName, ">
		public StringCollection ExtractXmlBlock(string sXmlBlockName)
		{
			StringCollection res = new StringCollection();
			// Lines before the first matching start tag are skipped, and the tag lines themselves
			// are never added. Collection stops at the first matching end tag, so only the first
			// block is returned; if no end tag follows, every remaining line is collected. For
			// example, "<ProgramTemplate>", "A", "</ProgramTemplate>" yields ["A"].
			bool bInXmlBlock = false;

			COlpUtilStringReader srPrg = new COlpUtilStringReader(m_sFileContents);
			Match matchXmlBlock;
			string sLine;
            string sXmlBlockNameLower = sXmlBlockName.ToLower();
			while ((sLine = srPrg.NextLine) != null)
			{
				if (bInXmlBlock)
				{
					matchXmlBlock = C_REGEX_XML_BLOCK_END.Match(sLine);
					if (matchXmlBlock != null && matchXmlBlock.Success &&
                        matchXmlBlock.Groups[1].Value.ToLower() == sXmlBlockNameLower)
					{
						break;
					}
					res.Add(sLine);
				}
				else
				{
					matchXmlBlock = C_REGEX_XML_BLOCK_START.Match(sLine);
					if (matchXmlBlock != null && matchXmlBlock.Success &&
                        matchXmlBlock.Groups[1].Value.ToLower() == sXmlBlockNameLower)
					{
						bInXmlBlock = true;
					}
				}
			}

			return res;
		}

        internal override void ReportUndefinedTagsWarning(string sTags)
        {
            m_app.ReportWarning("DOWN_TAGS_NOT_DEFINED_IN_ASCII_PROGRAM_TEMPLATE", sTags, Name);
        }

        public string ExtractXmlBlockStr(string sXmlBlockName)
        {
            StringCollection block = ExtractXmlBlock(sXmlBlockName);
            string res = "";
            foreach (string s in block)
            {
                // TrimEnd(null) strips trailing whitespace, and each line is ended with CRLF, so
                // the lines "A " and "B" become "A\r\nB\r\n".
                res += s.TrimEnd(null) + "\r\n";
            }
            return res;
        }
    }
}
