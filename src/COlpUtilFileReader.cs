using System;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Schema;
using System.Collections.Specialized;

using T = Tecnomatix.Engineering;


using TX = Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// <summary>
    /// Summary description for COlpUtilFileReader.
    /// </summary>
    public class COlpUtilFileReader : IOlpUtilStreamReader
    {
        private StreamReader m_textReader;
        private Regex m_rComment;
        private COlpUtilApplicationLayer m_app;

        public COlpUtilFileReader(COlpUtilApplicationLayer app)
        {
            m_app = app;
        }

        public COlpUtilFileReader(COlpUtilApplicationLayer app, Regex commentRegexp) : this(app)
        {
            m_rComment = commentRegexp;
        }

        /// <summary>
        /// Open a file for reading
        /// </summary>
        /// <param name="filename">full pathname of the file to read</param>
        /// <returns>true if open succeeded, false otherwise</returns>
        public bool OpenFile(string filename)
        {
            // A missing file yields false without an open attempt. Any exception while opening is
            // also turned into false below.
            if (!File.Exists(filename))
            {
                return false;
            }
            try
            {
                // support per robot program files encoding
                if(m_app.RobotSystem == null || m_app.RobotSystem.ProgramFilesEncoding == null)
                {
                    // With no robot system or no configured encoding, StreamReader's default
                    // detection applies: UTF-8 unless a byte order mark says otherwise.
                    m_textReader = new StreamReader(filename);
                }
                else
                {
                    m_textReader = new StreamReader(filename, m_app.RobotSystem.ProgramFilesEncoding);
                }
            }
            catch
            {
                m_textReader = null;
            }
            if (m_textReader == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Close a file
        /// </summary>
        /// <returns>nothing</returns>
        public void Close()
        {
            // Requires a successful OpenFile first, since the reader field is null before that or
            // after a failed open.
            m_textReader.Close();
        }

        /// <summary>
        /// Get next non-empty line from file with comments and surrounding whitespaces removed
        /// </summary>
        /// <returns>next line from file, null if at the end</returns>
        public string NextCleanLine
        {
            get
            {
                string line;
                // Comments are stripped before the emptiness test, so lines holding only a comment
                // are skipped too. Trimming happens once, after the loop.
                while ((line = m_textReader.ReadLine()) != null)
                {
                    if (m_rComment != null)
                    {
                        // Remove comment
                        line = m_rComment.Replace(line, "");
                    }
                    if (!COlpUtilConst.C_REGEX_EMPTY_LINE.IsMatch(line))
                    {
                        break;
                    }
                }
                
                // Remove whitespaces
                if (line != null)
                {
                    line = line.Trim();
                }
                return line;
            }
        }

        public string NextLine
        {
            get
            {
                return m_textReader.ReadLine();
            }
        }

        public string FullContents
        {
            get
            {
                return m_textReader.ReadToEnd();
            }
        }

        public string CleanFullContents
        {
            get 
            {
                // Read the contents of the TextReader from the current position,
                // remove the comments, empty lines and surrounding spaces
                // and concatenate the data lines with new line (\n)
                StringBuilder originalStringBuilder = new StringBuilder();
                // Consumes the rest of the stream, so later reads return null. Every kept line
                // ends with \n, including the last, and no data gives an empty string.
                COlpUtilStringReader originalStringReader = new COlpUtilStringReader(m_rComment, m_textReader.ReadToEnd());
                string line;
                while ((line = originalStringReader.NextCleanLine) != null)
                {
                    originalStringBuilder.Append(line).Append("\n");
                }
                return originalStringBuilder.ToString();
            }
        }

        public StringCollection AllCleanLines
        {
            get
            {
                StringCollection result = new StringCollection();
                string line;
                // Reads from the current position to the end. An already exhausted reader gives an
                // empty collection.
                while ((line = NextCleanLine) != null)
                {
                    result.Add(line);
                }
                return result;
            }
        }
    }
}
