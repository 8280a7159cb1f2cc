/*
 * Reads a string line by line with a movable cursor. NextLine returns raw lines split on '\n'
 * without the trailing '\r'. The clean readers strip text matched by the optional comment pattern,
 * skip lines the shared empty-line pattern matches, and trim what is left. All reads share the
 * cursor m_iIdx, which Pos, Rewind, Forward and RewindToPreviousCleanLine keep between 0 and the
 * buffer length. LastCleanLine scans a second reader over the same buffer, so this reader's cursor
 * is left where it was.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Specialized;

using COM.EMPTYPELIBRARYLib;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil 
{
    public class COlpUtilStringReader : IOlpUtilStreamReader
    {
        #region private fields
        /// <summary>
        /// Cursor into m_sOriginalBuffer; every member that sets it clamps it to the range 0 to
        /// m_iLength.
        /// </summary>
        private int m_iIdx;
        private int m_iLength;
        private string m_sOriginalBuffer;
        private readonly static Regex C_REGEX_LINE = new Regex(@"\s*(.*)\s*$", RegexOptions.Multiline);
        /// <summary>
        /// Optional; when null, lines are not stripped of comments and only the empty-line test
        /// applies.
        /// </summary>
        private Regex m_rComment;
        #endregion

        #region constructors
        /// <summary>
        /// With no buffer, every read returns null until SetBuffer is called.
        /// </summary>
        public COlpUtilStringReader()
        {
        }
        public COlpUtilStringReader(Regex commentRegexp)
        {
            m_rComment = commentRegexp;
        }
        public COlpUtilStringReader(string buffer)
        {
            SetBuffer(buffer);
        }
        public COlpUtilStringReader(Regex commentRegexp, string buffer)
            : this(buffer)
        {
            m_rComment = commentRegexp;
        }
        public COlpUtilStringReader(StringCollection buffer)
        {
            // Lines are joined with '\n', which NextLine later splits on, so the collection's
            // lines come back one per read.
            SetBuffer(COlpUtilMisc.JoinStringCollection('\n', buffer));
        }
        #endregion

        #region public IOlpUtilStreamReader implementation
        /// <summary>
        /// Virtual so a derived reader can return larger blocks; in this class a block is one clean
        /// line.
        /// </summary>
        public virtual string NextCleanBlock
        {
            get { return NextCleanLine; }
        }
        public int Pos
        {
            get { return m_iIdx; }
            // Out-of-range values are clamped: -5 becomes 0, and any value past the end becomes
            // the buffer length.
            set
            {
                if (value < 0)
                {
                    m_iIdx = 0;
                }
                else if (value > m_iLength)
                {
                    m_iIdx = m_iLength;
                }
                else
                {
                    m_iIdx = value;
                }
            }
        }
        public string LastCleanLine
        {
            get
            {
                string sLastLine = GetLastCleanLine(m_sOriginalBuffer);
                if (sLastLine != null)
                {
                    return sLastLine.TrimEnd(new char[] { '\r', '\n' }).Trim();
                }
                return null;
            }
        }
        #endregion

        #region public properties
        public string NextLine
        {
            get
            {
                if (m_sOriginalBuffer == null)
                {
                    return null;
                }

                if (m_iIdx >= m_iLength)
                {
                    return null;
                }

                // Example: on "ab\r\ncd" with the cursor at 0, '\n' is found at 3, so "ab\r" is
                // cut to "ab" and the cursor moves to 4. The next read finds no '\n' and returns
                // "cd", leaving the cursor at 6.
                int iIndex = m_sOriginalBuffer.IndexOf('\n', m_iIdx);
                if (iIndex >= 0)
                {
                    int iPos = m_iIdx;
                    m_iIdx = iIndex + 1;
                    return m_sOriginalBuffer.Substring(iPos, iIndex - iPos).TrimEnd(new char[] {'\r'});
                }

                // Handles a last line with no trailing newline: the rest of the buffer is returned
                // and the cursor is put at the end.
                string sLine = m_sOriginalBuffer.Substring(m_iIdx).TrimEnd(new char[] {'\r'});
                m_iIdx = m_iLength;
                return sLine;
            }
        }
        public string NextCleanLine
        {
            get
            {
                string sNextLine = GetNextCleanLine();
                if (sNextLine != null)
                {
                    return sNextLine.TrimEnd(new char[] { '\r', '\n' }).Trim();
                }
                return null;
            }
        }
        public StringCollection AllCleanLines
        {
            get
            {
                StringCollection strColAllLines = new StringCollection();
                string sLine;
                // Reads from the current cursor, not from the start, and leaves the cursor at the
                // end of the buffer.
                while ((sLine = NextCleanLine) != null)
                {
                    strColAllLines.Add(sLine);
                }
                return strColAllLines;
            }
        }
        public StringCollection AllLines
        {
            get
            {
                StringCollection strColAllLines = new StringCollection();
                string sLine;
                while ((sLine = NextLine) != null)
                {
                    strColAllLines.Add(sLine);
                }
                return strColAllLines;
            }
        }
        #endregion

        #region public methods
        public void SetBuffer(string sBuffer)
        {
            // A null buffer is ignored, so the previous buffer and cursor stay as they were.
            if (sBuffer == null)
            {
                return;
            }

            m_sOriginalBuffer = sBuffer;
            m_iLength = sBuffer.Length;

            Rewind();
        }
        public void Rewind()
        {
            m_iIdx = 0;
        }
        public void Rewind(int iIdx)
        {
            // Moves back by iIdx characters and stops at 0.
            m_iIdx -= iIdx;
            if (m_iIdx < 0)
            {
                m_iIdx = 0;
            }
        }
        public void RewindToPreviousCleanLine()
        {
            int iPos = Math.Max(m_iIdx - 1, 0);

            while (true)
            {
                // rewind until end of previous line
                while (iPos > 0)
                {
                    // Decrements before testing, so the search always starts at least one
                    // character back from the start position.
                    --iPos;
                    if (m_sOriginalBuffer[iPos] == '\n')
                    {
                        break;
                    }
                }
                // The cursor is left on the found '\n'. Reading from there returns an empty piece
                // first and then the following lines, and GetNextCleanLine skips the empty piece.
                m_iIdx = iPos;
                // On reaching the start, the cursor is put at 0 without checking whether the first
                // line is clean.
                if (iPos == 0)
                {
                    // reached the beginning of the buffer
                    return;
                }

                // read the line following the found end of line
                string sLine = GetNextCleanLine();
                // If a clean line follows, the cursor stays on that newline so the next clean read
                // returns that line; otherwise the search continues further back from the same
                // newline. For example, "a\nb\n" with the cursor at the end stops at index 1, so
                // the next clean read gives "b".
                if ((sLine != null) && (!COlpUtilConst.C_REGEX_EMPTY_LINE.IsMatch(sLine)))
                {
                    m_iIdx = iPos;
                    return;
                }
                // line is empty or comment only - continue rewinding
            }
        }
        public void Forward(int iIdx)
        {
            m_iIdx += iIdx;
            if (m_iIdx > m_iLength)
            {
                m_iIdx = m_iLength;
            }
        }
        public void Forward()
        {
            // Jumps to the end; further reads return null until the cursor is moved back.
            m_iIdx = m_iLength;
        }
        #endregion

        #region private methods
        private string GetLastCleanLine(string sBuffer)
        {
            if (sBuffer == null)
            {
                return null;
            }

            string sLineToReturn = null;
            string sCurrentLine = null;
            // A separate reader with the same comment pattern does the scan, so this reader's
            // cursor does not move; each call scans the whole buffer.
            COlpUtilStringReader strReader = new COlpUtilStringReader(m_rComment, sBuffer);

            while ((sCurrentLine = strReader.GetNextCleanLine()) != null)
            {
                sLineToReturn = sCurrentLine;
            }
            return sLineToReturn;
        }
        private string GetNextCleanLine()
        {
            string sLine;
            while ((sLine = NextLine) != null)
            {
                if (m_rComment != null)
                {
                    // Comment text is removed before the empty test, so a line holding only a
                    // comment counts as empty and is skipped.
                    sLine = m_rComment.Replace(sLine, "");
                }
                if (!COlpUtilConst.C_REGEX_EMPTY_LINE.IsMatch(sLine))
                {
                    break;
                }
            }
            // A null result means the end of the buffer was reached with no clean line left.
            if (sLine != null)
            {
                sLine = sLine.Trim();
            }
            return sLine;
        }
        #endregion
    }
}
