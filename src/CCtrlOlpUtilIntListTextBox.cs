/*
 * A text box for a list of integers that keeps the text in a canonical form. On each change it
 * turns every run of characters other than digits, '-' and '^' into the separator. It then checks
 * the result against a pattern of separator-joined integers and the optional bounds, and reports
 * the outcome through StringValidated. Value parses the same normalized text into an int array,
 * and its setter formats an array back through COlpUtilMisc. -99999 serves both as the "no bound"
 * marker and as the result that rejects a part.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// <summary>
    /// A text/drop box for an (space) separated list of integers 
    /// </summary>
    public class CCtrlOlpUtilIntListTextBox : TextBox
    {
        #region Public interface
        /// <summary>
        /// String validated was processed
        /// </summary>
        /// <param name="bValid">true on success</param>
        public delegate void StringValidatedHandler(bool bValid);
        /// <summary>
        /// A string validation event was processed
        /// </summary>
        [System.ComponentModel.Category("Action")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("String validated")]
        public event StringValidatedHandler StringValidated;
        #endregion
       
        #region Private data
        /// <summary>
        /// Matches runs of characters that are not digits, '-' or '^'; with a space separator, "1,
        /// 2;3" becomes "1 2 3".
        /// </summary>
        static readonly Regex C_REGEX_SEPARATORS = new Regex(@"[^\d^-]+",RegexOptions.Compiled);
        readonly char C_STR_DEFAULT_SEPARATOR = ' ';
        /// <summary>
        /// string.Format puts the escaped separator in place of {0}; for a space this gives
        /// integers each followed by one separator, then a final integer, so "1 -2 3" matches while
        /// "1 2 " and "1--2" do not.
        /// </summary>
        const string C_STR_VALID_STRING_FMT = @"^(?:(?:-?\d+){0})*(-?\d+)$";
        char m_separator;
        int m_minValue = -99999;
        /// <summary>
        /// Both bounds default to -99999, which disables the check on that side.
        /// </summary>
        int m_maxValue = -99999;
        #endregion

        #region Constructor
        /// <summary>
        /// Create an instance of CCtrlOlpUtilIntListTextBox
        /// </summary>
        public CCtrlOlpUtilIntListTextBox() 
        { 
            InitializeComponent();
            m_separator = C_STR_DEFAULT_SEPARATOR;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Get/set the separator of the list items
        /// </summary>
        public char Separator
        {
            get { return m_separator; }
            set { m_separator = value; }
        }
        /// <summary>
        /// Specified an optional lower bound for integer list value.
        /// -99999 - no lower bound (default)
        /// </summary>
        public int MinValue
        {
            get { return m_minValue; }
            set { m_minValue = value; }
        }
        /// <summary>
        /// Specified an optional upper bound for the displayed value. 
        /// -99999 - no upper bound (default)
        /// </summary>
        public int MaxValue
        {
            get { return m_maxValue; }
            set { m_maxValue = value; }
        }
        /// <summary>
        /// Get/set the displayed list of integers.
        /// May be null.
        /// </summary>
        public int[] Value
        {
            get
            {
                // The separator as a one-character string, used as the replacement for each
                // matched run.
                string sNormalized = string.Concat("", m_separator);
                string[] strParts = C_REGEX_SEPARATORS.Replace(Text, sNormalized).Trim().Split(m_separator);
                if (strParts.Length == 0)
                {
                    return null;
                }
                int[] anVal = new int[strParts.Length];
                int i = 0;
                foreach (string s in strParts)
                {
                    // Any part that StringToInt maps to -99999 makes the whole result null. Bounds
                    // are not checked here, only in TextChangedCb.
                    int nVal = COlpUtilMisc.StringToInt(s);
                    if (nVal == -99999)
                    {
                        return null;
                    }
                    anVal[i++] = nVal;
                }
                return anVal;
            }
            set
            {
                Text = COlpUtilMisc.IntListToString(value, m_separator);
            }
        }
        #endregion
                
        #region Private functions
        void InitializeComponent()
        {
            // 
            // CCtrlOlpUtilIntListTextBox
            // 
            this.SuspendLayout();
            this.TextChanged += new System.EventHandler(this.TextChangedCb);
            this.ResumeLayout(false);
        }

        void TextChangedCb(object sender, System.EventArgs e)
        {
            bool bIsValid = false;
            if (Text == string.Empty)
            {
                bIsValid = true;
            }
            else
            {
                string sNormalized = string.Concat("", m_separator);
                string sModified = C_REGEX_SEPARATORS.Replace(Text, sNormalized);
                // Rewrites the text only when normalization changed it. The caret is clamped
                // because several characters may have collapsed into one, e.g. caret 5 in "1,, 2"
                // ends at 3 in "1 2". Assigning Text raises TextChanged again, and since that text
                // is already normalized, the nested call validates it and raises StringValidated
                // without rewriting.
                if (sModified != Text)
                {
                    int nCaret = SelectionStart;
                    Text = sModified;
                    Select(Math.Min(nCaret, Text.Length), 0);
                }
                // Built on every change because Separator can be changed at any time.
                Regex regexIntList = new Regex(string.Format(C_STR_VALID_STRING_FMT, Regex.Escape(m_separator.ToString())));
                Match m = regexIntList.Match(sModified);
                if ((m != null) &&
                    (m.Success == true))
                {
                    bIsValid = true;
                    // Every part must lie within the active bounds, e.g. with MinValue 0 and
                    // MaxValue 10, "3 12" is invalid.
                    foreach (string sPart in sModified.Split(m_separator))
                    {
                        int nLastValue = COlpUtilMisc.StringToInt(sPart);
                        if (!(((m_minValue == -99999) || (nLastValue >= m_minValue))
                            && ((m_maxValue == -99999) || (nLastValue <= m_maxValue))))
                        {
                            bIsValid = false;
                        }
                    }
                }
            }

            // Raised for every change, including empty text, which counts as valid.
            if (StringValidated != null)
            {
                StringValidated(bIsValid);
            }
        }
        #endregion
    }
}
