/*
 * Gives named wrapper data a natural sort order, so names that embed a number compare by that
 * number's value rather than character by character. CompareTo splits each name into a leading
 * non-digit prefix, a digit run and the remaining suffix, and compares those three parts in turn;
 * if either name does not fit that pattern, the whole names are compared instead.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    public abstract class COlpUtilData : IComparable
    {
        //==============================
        // Fields
        //==============================

        protected string m_name;
        protected COlpUtilApplicationLayer m_app;
        /// <summary>
        /// Group 1 needs at least one non-digit at the very start, so a name that begins with a
        /// digit, or is made only of digits, never matches.
        /// </summary>
        private static readonly Regex C_REGEX_PREFIX_VALUE_SUFFIX = new Regex(@"^(\D+)(\d+)(.*)$");

        //==============================
        // Properties
        //==============================

        public string Name
        {
            get
            {
                return m_name;
            }
        }

        //==============================
        // Methods
        //==============================

        public virtual int CompareTo(object obj)
        {
            int result = 0;

            COlpUtilData d = obj as COlpUtilData;
            if (d == null)
            {
                // Invalid objects are considered "Greater"
                return 1;
            }

            string str1 = this.Name;
            string str2 = d.Name;

            Match match1 = C_REGEX_PREFIX_VALUE_SUFFIX.Match(str1);
            Match match2 = match1;
            if (match1 != null && match2.Success)
            {
                Match match3 = C_REGEX_PREFIX_VALUE_SUFFIX.Match(str2);
                Match match4 = match3;
                if (match3 != null && match4.Success)
                {
                    string name1 = match2.Groups[1].Value;
                    string name2 = match4.Groups[1].Value;
                    long value1 = long.Parse(match2.Groups[2].Value);
                    long value2 = long.Parse(match4.Groups[2].Value);
                    string suffix1 = match2.Groups[3].Value;
                    string suffix2 = match4.Groups[3].Value;

                    result = Comparer.Default.Compare(name1, name2);
                    if (result != 0)
                    {
                        return result;
                    }

                    // Example: "Loc2" and "Loc10" share the prefix "Loc", then 2 < 10 orders Loc2
                    // first, whereas comparing the full strings would put "Loc10" first because
                    // '1' precedes '2'.
                    result = Comparer.Default.Compare(value1, value2);
                    if (result != 0)
                    {
                        return result;
                    }

                    // Leading zeros vanish in the numeric parse, so "P07" and "P7" compare equal
                    // here: both parse to 7 and both suffixes are empty.
                    result = Comparer.Default.Compare(suffix1, suffix2);

                    return result;
                }
            }

            // Reached when either name fails the pattern, e.g. "Loc5" against "5Loc", so mixed
            // names are ordered by whole-string comparison.
            result = Comparer.Default.Compare(this.Name, d.Name);

            return result;
        }
    }
}
