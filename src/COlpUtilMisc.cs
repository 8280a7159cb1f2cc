using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.Ui;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Miscellaneous helpers of the OLP utilities: conversions between strings, numbers and enums
    /// (with the library's "undefined" sentinels), searches of objects in the cell, wrappers of study objects,
    /// joint and pose data helpers, file and external script helpers, combo box fillers, and the platform,
    /// licence and feature switches asked of the host.
    /// \endif
    public static class COlpUtilMisc
    {
        #region Constants

        /// \if EnglishDoc
        /// \brief Value of a double that was not defined (also returned when a string is not a number).
        /// \endif
        public const double C_DOUBLE_UNDEFINED_VALUE = -999999.270471;

        /// \if EnglishDoc
        /// \brief Value of a decimal that was not defined (also returned when a string is not a number).
        /// \endif
        public const decimal C_DECIMAL_UNDEFINED_VALUE = -999999.270471m;

        /// \if EnglishDoc
        /// \brief Value of an integer that was not defined (also returned when a string is not a number).
        /// \endif
        public const int C_INT_UNDEFINED_VALUE = -99999;

        private const string C_STR_AUTOTEST_ENVIRONMENT_VARIABLE = "TXEUOLPUTIL_AUTOTEST";
        private const string C_STR_SIMULATION_OPTIONS_REGISTRY_KEY = @"Software\Tecnomatix\TUNE\Simulation";
        private const string C_STR_ROBOT_EXPERT_PROCESS_NAME = "RobotExpert";
        private const string C_STR_TEMP_DIR_PREFIX = "OlpUtil_";

        private static readonly string[] C_ASTR_SCRIPT_EXTENSIONS = new string[] { ".exe", ".bat", ".cmd", ".vbs", ".js", ".py", ".ps1", ".sh" };

        private static readonly Regex C_REGEX_TRAILING_NUMBER = new Regex(@"(\d+)\s*$");
        private static readonly Regex C_REGEX_SIMULATION_COMMAND_ARGUMENT = new Regex(@"^\s*#?\s*\S+\s+(.+?)\s*$");
        private static readonly Regex C_REGEX_SIGNAL_NAME = new Regex(@"^[^\s""',;]+$");
        private static readonly Regex C_REGEX_RGB_DECIMAL = new Regex(@"^\s*(?:RGB\s*\(\s*)?(\d{1,3})\s*[,;/\s]\s*(\d{1,3})\s*[,;/\s]\s*(\d{1,3})\s*\)?\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex C_REGEX_RGB_HEX = new Regex(@"^\s*(?:#|0X)?([0-9A-F]{2})([0-9A-F]{2})([0-9A-F]{2})\s*$", RegexOptions.IgnoreCase);

        #endregion Constants

        #region Numbers and booleans

        /// \if EnglishDoc
        /// \brief True if the string is a number (invariant culture, "." as decimal separator).
        /// \endif
        public static bool IsNumeric(string s)
        {
            if (s == null)
            {
                return false;
            }
            double d;
            return double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        }

        /// \if EnglishDoc
        /// \brief True if the string is a boolean literal (True or False, any case).
        /// \endif
        public static bool IsBoolean(string s)
        {
            return StringToEnumOlpUtilBool(s) != EnumOlpUtilBool.UNDEFINED;
        }

        /// \if EnglishDoc
        /// \brief True if the double has no fractional part.
        /// \endif
        public static bool IsInteger(double d)
        {
            return COlpUtilMath.IsInteger(d);
        }

        /// \if EnglishDoc
        /// \brief True if the parameter value shown in an editor is a default value (ends with " (def)").
        /// \endif
        public static bool IsDefaultValue(string sValue)
        {
            return sValue != null && sValue.TrimEnd().EndsWith(COlpUtilConst.C_STR_DEFAULT_VALUE.Trim(), StringComparison.Ordinal);
        }

        /// \if EnglishDoc
        /// \brief Converts a string to an integer; -99999 if it is not an integer.
        /// A trailing " (def)" marker is ignored.
        /// \endif
        public static int StringToInt(string s)
        {
            string sClean = CleanNumber(s);
            if (sClean == null)
            {
                return C_INT_UNDEFINED_VALUE;
            }
            int n;
            if (int.TryParse(sClean, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
            {
                return n;
            }
            double d;
            if (double.TryParse(sClean, NumberStyles.Float, CultureInfo.InvariantCulture, out d)
                && COlpUtilMath.IsInteger(d) && d >= int.MinValue && d <= int.MaxValue)
            {
                return (int)Math.Round(d);
            }
            return C_INT_UNDEFINED_VALUE;
        }

        /// \if EnglishDoc
        /// \brief Converts a string to a 64 bits integer; -99999 if it is not an integer.
        /// \endif
        public static Int64 StringToInt64(string s)
        {
            string sClean = CleanNumber(s);
            long n;
            if (sClean != null && long.TryParse(sClean, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
            {
                return n;
            }
            return C_INT_UNDEFINED_VALUE;
        }

        /// \if EnglishDoc
        /// \brief Converts a string to a double; -999999.270471 if it is not a number.
        /// A trailing " (def)" marker is ignored.
        /// \endif
        public static double StringToDouble(string s)
        {
            string sClean = CleanNumber(s);
            double d;
            if (sClean != null && double.TryParse(sClean, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                return d;
            }
            return C_DOUBLE_UNDEFINED_VALUE;
        }

        /// \if EnglishDoc
        /// \brief Converts a string to a decimal; -999999.270471 if it is not a number.
        /// \endif
        public static decimal StringToDecimal(string s)
        {
            string sClean = CleanNumber(s);
            decimal d;
            if (sClean != null && decimal.TryParse(sClean, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                return d;
            }
            double dbl;
            if (sClean != null && double.TryParse(sClean, NumberStyles.Float, CultureInfo.InvariantCulture, out dbl)
                && Math.Abs(dbl) < 7.9e28)
            {
                return (decimal)dbl;
            }
            return C_DECIMAL_UNDEFINED_VALUE;
        }

        /// \if EnglishDoc
        /// \brief Converts a string to a boolean: True, 1, Yes or On (any case) give true, anything else false.
        /// \endif
        public static bool StringToBool(string s)
        {
            if (s == null)
            {
                return false;
            }
            string sLow = s.Trim().ToLowerInvariant();
            if (sLow == "true" || sLow == "yes" || sLow == "on")
            {
                return true;
            }
            double d;
            return double.TryParse(sLow, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && d != 0;
        }

        /// \if EnglishDoc
        /// \brief Converts an object (number, boolean or string) to an integer; -99999 if it cannot.
        /// \endif
        public static int ObjectToInt(object o)
        {
            if (o == null)
            {
                return C_INT_UNDEFINED_VALUE;
            }
            if (o is string)
            {
                return StringToInt((string)o);
            }
            if (o is bool)
            {
                return BoolToInt((bool)o);
            }
            try
            {
                return Convert.ToInt32(o, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return C_INT_UNDEFINED_VALUE;
            }
        }

        /// \if EnglishDoc
        /// \brief Converts an object (number, boolean or string) to a double; -999999.270471 if it cannot.
        /// \endif
        public static double ObjectToDouble(object o)
        {
            if (o == null)
            {
                return C_DOUBLE_UNDEFINED_VALUE;
            }
            if (o is string)
            {
                return StringToDouble((string)o);
            }
            if (o is bool)
            {
                return (bool)o ? 1.0 : 0.0;
            }
            try
            {
                return Convert.ToDouble(o, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return C_DOUBLE_UNDEFINED_VALUE;
            }
        }

        /// \if EnglishDoc
        /// \brief Converts an object (boolean, number or string) to a boolean; false if it cannot.
        /// \endif
        public static bool ObjectToBool(object o)
        {
            if (o == null)
            {
                return false;
            }
            if (o is bool)
            {
                return (bool)o;
            }
            if (o is string)
            {
                return StringToBool((string)o);
            }
            try
            {
                return Convert.ToDouble(o, CultureInfo.InvariantCulture) != 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// \if EnglishDoc
        /// \brief 1 for true, 0 for false.
        /// \endif
        public static int BoolToInt(bool b)
        {
            return b ? 1 : 0;
        }

        /// \if EnglishDoc
        /// \brief 1 for true, 0 for false.
        /// \endif
        public static decimal BoolToDecimal(bool b)
        {
            return b ? 1m : 0m;
        }

        /// \if EnglishDoc
        /// \brief True for any value but 0.
        /// \endif
        public static bool DecimalToBool(decimal d)
        {
            return d != 0m;
        }

        /// \if EnglishDoc
        /// \brief Converts a decimal to a double.
        /// \endif
        public static double DecimalToDouble(decimal d)
        {
            return (double)d;
        }

        /// \if EnglishDoc
        /// \brief A decimal as a string (invariant culture, no trailing zeros).
        /// \endif
        public static string DecimalToString(decimal d)
        {
            return d.ToString("G29", CultureInfo.InvariantCulture);
        }

        /// \if EnglishDoc
        /// \brief A double as a string (invariant culture, 15 significant digits).
        /// \endif
        public static string DoubleToString(double d)
        {
            return d.ToString("G15", CultureInfo.InvariantCulture);
        }

        /// \if EnglishDoc
        /// \brief A double as a string in the given .NET format ("f3", "g", ...), invariant culture.
        /// \endif
        public static string DoubleToString(double d, string sFormat)
        {
            return DoubleToString(d, sFormat, false);
        }

        /// \if EnglishDoc
        /// \brief A double as a string in the given .NET format, invariant culture; if bRemoveTrailingZeros the
        /// zeros after the decimal point (and a lone point) are removed.
        /// \endif
        public static string DoubleToString(double d, string sFormat, bool bRemoveTrailingZeros)
        {
            string s = d.ToString(string.IsNullOrEmpty(sFormat) ? "G15" : sFormat, CultureInfo.InvariantCulture);
            if (bRemoveTrailingZeros && s.IndexOf('.') >= 0 && s.IndexOfAny(new char[] { 'E', 'e' }) < 0)
            {
                s = s.TrimEnd('0').TrimEnd('.');
                if (s == "-0")
                {
                    s = "0";
                }
            }
            return s;
        }

        /// \if EnglishDoc
        /// \brief Converts a number to the .NET type named by sDataType ("System.Int32", "System.Double", ...).
        /// Unknown types keep the decimal.
        /// \endif
        public static object ConvertDataType(decimal value, string sDataType)
        {
            Type type = string.IsNullOrEmpty(sDataType) ? null : Type.GetType(sDataType);
            if (type == null)
            {
                return value;
            }
            try
            {
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return value;
            }
        }

        /// \if EnglishDoc
        /// \brief The number at the end of a name ("uframe12" gives 12); -99999 if the name ends with no digit.
        /// \endif
        public static int GetTrailingNumber(string s)
        {
            if (s == null)
            {
                return C_INT_UNDEFINED_VALUE;
            }
            Match m = C_REGEX_TRAILING_NUMBER.Match(s);
            if (!m.Success)
            {
                return C_INT_UNDEFINED_VALUE;
            }
            return StringToInt(m.Groups[1].Value);
        }

        private static string CleanNumber(string s)
        {
            if (s == null)
            {
                return null;
            }
            string sClean = s.Trim();
            string sDef = COlpUtilConst.C_STR_DEFAULT_VALUE.Trim();
            if (sClean.EndsWith(sDef, StringComparison.Ordinal))
            {
                sClean = sClean.Substring(0, sClean.Length - sDef.Length).Trim();
            }
            return sClean.Length == 0 ? null : sClean;
        }

        #endregion Numbers and booleans

        #region Enums

        /// \if EnglishDoc
        /// \brief TRUE for a non zero value... 0 gives FALSE, 1 TRUE, the undefined value (-99999) UNDEFINED.
        /// \endif
        public static EnumOlpUtilBool IntToEnumOlpUtilBool(int n)
        {
            if (n == (int)EnumOlpUtilBool.UNDEFINED)
            {
                return EnumOlpUtilBool.UNDEFINED;
            }
            return n == 0 ? EnumOlpUtilBool.FALSE : EnumOlpUtilBool.TRUE;
        }

        /// \if EnglishDoc
        /// \brief "True" gives TRUE, "False" FALSE (any case, trimmed), anything else UNDEFINED.
        /// \endif
        public static EnumOlpUtilBool StringToEnumOlpUtilBool(string s)
        {
            if (s == null)
            {
                return EnumOlpUtilBool.UNDEFINED;
            }
            string sTrim = s.Trim();
            if (string.Equals(sTrim, COlpUtilConst.C_STR_TRUE, StringComparison.OrdinalIgnoreCase))
            {
                return EnumOlpUtilBool.TRUE;
            }
            if (string.Equals(sTrim, COlpUtilConst.C_STR_FALSE, StringComparison.OrdinalIgnoreCase))
            {
                return EnumOlpUtilBool.FALSE;
            }
            return EnumOlpUtilBool.UNDEFINED;
        }

        /// \if EnglishDoc
        /// \brief The orientation representation named by a string (RPY, EULER_ZYZ, CARDAN, ROTATION_VECTOR, any case);
        /// UNDEFINED for anything else.
        /// \endif
        public static EnumOlpUtilOrientationRepresentation StringToOrientationRepresentation(string s)
        {
            object o = GetEnumFromDescription(typeof(EnumOlpUtilOrientationRepresentation), s);
            return (EnumOlpUtilOrientationRepresentation)o;
        }

        /// \if EnglishDoc
        /// \brief The text of the COlpUtilDescription attribute of an enum value (the value's name if it has none).
        /// \endif
        public static string GetDescription(Enum value)
        {
            if (value == null)
            {
                return null;
            }
            FieldInfo field = value.GetType().GetField(value.ToString());
            if (field != null)
            {
                object[] attrs = field.GetCustomAttributes(typeof(COlpUtilDescription), false);
                if (attrs.Length > 0)
                {
                    return ((COlpUtilDescription)attrs[0]).Text;
                }
            }
            return value.ToString();
        }

        /// \if EnglishDoc
        /// \brief The descriptions of all the values of an enum type, in declaration order, without the
        /// empty ones (the UNDEFINED values).
        /// \endif
        public static StringCollection GetAllDescriptions(Type enumType)
        {
            StringCollection descriptions = new StringCollection();
            foreach (FieldInfo field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                string sDesc = GetDescription((Enum)field.GetValue(null));
                if (!string.IsNullOrEmpty(sDesc))
                {
                    descriptions.Add(sDesc);
                }
            }
            return descriptions;
        }

        /// \if EnglishDoc
        /// \brief The value of an enum type whose description (or name) is the given text, compared without case.
        /// If none matches: the value -99999 (UNDEFINED) when the type has it, else the type's first value.
        /// \endif
        public static object GetEnumFromDescription(Type enumType, string sDescription)
        {
            if (sDescription != null)
            {
                string sTrim = sDescription.Trim();
                foreach (FieldInfo field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    Enum value = (Enum)field.GetValue(null);
                    string sDesc = GetDescription(value);
                    if (string.Equals(sDesc, sTrim, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(field.Name, sTrim, StringComparison.OrdinalIgnoreCase))
                    {
                        return value;
                    }
                }
            }
            if (Enum.IsDefined(enumType, C_INT_UNDEFINED_VALUE))
            {
                return Enum.ToObject(enumType, C_INT_UNDEFINED_VALUE);
            }
            Array values = Enum.GetValues(enumType);
            return values.Length > 0 ? values.GetValue(0) : Enum.ToObject(enumType, 0);
        }

        #endregion Enums

        #region Lists and strings

        /// \if EnglishDoc
        /// \brief The values of a list (ArrayList of numbers, e.g. joint values) as an array of doubles.
        /// \endif
        public static double[] ArrayListToDoubleList(IList list)
        {
            if (list == null)
            {
                return null;
            }
            double[] values = new double[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                values[i] = ObjectToDouble(list[i]);
            }
            return values;
        }

        /// \if EnglishDoc
        /// \brief The values joined by the separator (round-trip precision, invariant culture).
        /// \endif
        public static string DoubleListToString(IList<double> values, char cSeparator)
        {
            return DoubleListToString(values, cSeparator, "R");
        }

        /// \if EnglishDoc
        /// \brief The values in the given .NET format joined by the separator (invariant culture).
        /// \endif
        public static string DoubleListToString(IList<double> values, char cSeparator, string sFormat)
        {
            if (values == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < values.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(cSeparator);
                }
                sb.Append(DoubleToString(values[i], string.IsNullOrEmpty(sFormat) ? "R" : sFormat));
            }
            return sb.ToString();
        }

        /// \if EnglishDoc
        /// \brief The numbers of a string split by the separator (empty fields skipped; a field that is not a
        /// number gives -999999.270471).
        /// \endif
        public static double[] StringToDoubleList(string s, char cSeparator)
        {
            List<double> values = new List<double>();
            if (s != null)
            {
                foreach (string sField in s.Split(cSeparator))
                {
                    if (sField.Trim().Length > 0)
                    {
                        values.Add(StringToDouble(sField));
                    }
                }
            }
            return values.ToArray();
        }

        /// \if EnglishDoc
        /// \brief The integers of a string split by the separator (empty fields skipped; a field that is not an
        /// integer gives -99999).
        /// \endif
        public static int[] StringToIntList(string s, char cSeparator)
        {
            List<int> values = new List<int>();
            if (s != null)
            {
                foreach (string sField in s.Split(cSeparator))
                {
                    if (sField.Trim().Length > 0)
                    {
                        values.Add(StringToInt(sField));
                    }
                }
            }
            return values.ToArray();
        }

        /// \if EnglishDoc
        /// \brief The integers joined by the separator.
        /// \endif
        public static string IntListToString(IList<int> values, char cSeparator)
        {
            if (values == null)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < values.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(cSeparator);
                }
                sb.Append(values[i].ToString(CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }

        /// \if EnglishDoc
        /// \brief A copy of a string collection (null gives null).
        /// \endif
        public static StringCollection DuplicateStringCollection(StringCollection source)
        {
            if (source == null)
            {
                return null;
            }
            StringCollection copy = new StringCollection();
            foreach (string s in source)
            {
                copy.Add(s);
            }
            return copy;
        }

        /// \if EnglishDoc
        /// \brief The strings of a collection joined by the separator.
        /// \endif
        public static string JoinStringCollection(char cSeparator, StringCollection coll)
        {
            if (coll == null)
            {
                return string.Empty;
            }
            string[] items = new string[coll.Count];
            coll.CopyTo(items, 0);
            return string.Join(cSeparator.ToString(), items);
        }

        /// \if EnglishDoc
        /// \brief The strings of a collection sorted (ordinal, ignoring case).
        /// \endif
        public static StringCollection Sort(StringCollection coll)
        {
            StringCollection sorted = new StringCollection();
            if (coll == null)
            {
                return sorted;
            }
            string[] items = new string[coll.Count];
            coll.CopyTo(items, 0);
            Array.Sort(items, StringComparer.OrdinalIgnoreCase);
            sorted.AddRange(items);
            return sorted;
        }

        /// \if EnglishDoc
        /// \brief Splits a line at the separator, but not inside brackets (nested, e.g. [ ]) nor inside quotes.
        /// The fields are kept as written (not trimmed); brackets and quotes stay in the fields.
        /// \endif
        public static StringCollection LineToStringCollection(string sLine, char cSeparator, char cOpen, char cClose, char cQuote)
        {
            return LineToStringCollection(sLine, cSeparator, cOpen.ToString(), cClose.ToString(), cQuote.ToString());
        }

        /// \if EnglishDoc
        /// \brief Splits a line at the separator, but not inside brackets (any character of sOpen opens, the one
        /// at the same place in sClose closes) nor inside quotes (any character of sQuotes).
        /// \endif
        public static StringCollection LineToStringCollection(string sLine, char cSeparator, string sOpen, string sClose, string sQuotes)
        {
            StringCollection fields = new StringCollection();
            if (sLine == null)
            {
                return fields;
            }
            sOpen = sOpen ?? string.Empty;
            sClose = sClose ?? string.Empty;
            sQuotes = sQuotes ?? string.Empty;

            StringBuilder current = new StringBuilder();
            int iDepth = 0;
            char cInQuote = '\0';
            foreach (char c in sLine)
            {
                if (cInQuote != '\0')
                {
                    if (c == cInQuote)
                    {
                        cInQuote = '\0';
                    }
                    current.Append(c);
                    continue;
                }
                if (sQuotes.IndexOf(c) >= 0)
                {
                    cInQuote = c;
                    current.Append(c);
                    continue;
                }
                if (sOpen.IndexOf(c) >= 0)
                {
                    iDepth++;
                }
                else if (sClose.IndexOf(c) >= 0 && iDepth > 0)
                {
                    iDepth--;
                }
                else if (c == cSeparator && iDepth == 0)
                {
                    fields.Add(current.ToString());
                    current.Length = 0;
                    continue;
                }
                current.Append(c);
            }
            fields.Add(current.ToString());
            return fields;
        }

        /// \if EnglishDoc
        /// \brief The lines of a text buffer without line ends nor trailing blanks, empty lines removed.
        /// \endif
        public static string[] StringBufferToCleanLines(string sBuffer)
        {
            List<string> lines = new List<string>();
            if (sBuffer == null)
            {
                return lines.ToArray();
            }
            foreach (string sLine in sBuffer.Split('\n'))
            {
                string sClean = sLine.TrimEnd('\r', ' ', '\t');
                if (sClean.Trim().Length > 0)
                {
                    lines.Add(sClean);
                }
            }
            return lines.ToArray();
        }

        /// \if EnglishDoc
        /// \brief Inserts a string in an array at the given index (the array grows by one).
        /// \endif
        public static void InsertStringInArray(string s, int iIndex, ref string[] array)
        {
            List<string> list = new List<string>(array ?? new string[0]);
            list.Insert(Math.Max(0, Math.Min(iIndex, list.Count)), s);
            array = list.ToArray();
        }

        /// \if EnglishDoc
        /// \brief The strings present in both arrays, in the order of the first (null stands for "no restriction":
        /// the other array is returned).
        /// \endif
        public static string[] IntersectStringArrays(string[] array1, string[] array2)
        {
            if (array1 == null)
            {
                return array2;
            }
            if (array2 == null)
            {
                return array1;
            }
            return IntersectStringLists(new List<string>(array1), new List<string>(array2)).ToArray();
        }

        /// \if EnglishDoc
        /// \brief The strings present in both lists, in the order of the first, without duplicates.
        /// \endif
        public static List<string> IntersectStringLists(List<string> list1, List<string> list2)
        {
            List<string> result = new List<string>();
            if (list1 == null || list2 == null)
            {
                return result;
            }
            foreach (string s in list1)
            {
                if (list2.Contains(s) && !result.Contains(s))
                {
                    result.Add(s);
                }
            }
            return result;
        }

        /// \if EnglishDoc
        /// \brief True if one string of the array matches the pattern.
        /// \endif
        public static bool IsStringPatternInArray(Regex pattern, string[] array)
        {
            if (pattern == null || array == null)
            {
                return false;
            }
            foreach (string s in array)
            {
                if (s != null && pattern.IsMatch(s))
                {
                    return true;
                }
            }
            return false;
        }

        /// \if EnglishDoc
        /// \brief The pose name of a device simulation command ("# Drive OPEN", "# WaitDevice CLOSE",
        /// "# JumpDevice HOME"): the text after the command's keyword, without quotes; null if there is none.
        /// \endif
        public static string GetDestinationPoseNameFromSimulationCommand(string sCommand)
        {
            if (sCommand == null)
            {
                return null;
            }
            Match m = C_REGEX_SIMULATION_COMMAND_ARGUMENT.Match(sCommand);
            if (!m.Success)
            {
                return null;
            }
            string sPose = m.Groups[1].Value.Trim();
            if (sPose.Length >= 2 && (sPose[0] == '"' || sPose[0] == '\'') && sPose[sPose.Length - 1] == sPose[0])
            {
                sPose = sPose.Substring(1, sPose.Length - 2);
            }
            return sPose.Length == 0 ? null : sPose;
        }

        /// \if EnglishDoc
        /// \brief True if the string can be a signal name: not empty, no blank, quote, comma nor semicolon.
        /// \endif
        public static bool IsSignalNameValid(string sSignalName)
        {
            return !string.IsNullOrEmpty(sSignalName) && C_REGEX_SIGNAL_NAME.IsMatch(sSignalName);
        }

        /// \if EnglishDoc
        /// \brief True if the string can be a file name (not empty, none of the characters forbidden in file names).
        /// \endif
        public static bool IsFileNameValid(string sFileName)
        {
            if (string.IsNullOrEmpty(sFileName) || sFileName.Trim().Length == 0)
            {
                return false;
            }
            if (sFileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                return false;
            }
            // also refuse the characters that Windows forbids, whatever the system we run on
            return sFileName.IndexOfAny(new char[] { '<', '>', ':', '"', '/', '\\', '|', '?', '*' }) < 0;
        }

        #endregion Lists and strings

        #region Colors

        /// \if EnglishDoc
        /// \brief A color as "R,G,B" (0..255 each), the form that RgbStringToColor reads.
        /// \endif
        public static string ColorToRgbString(TxColor color)
        {
            if (color == null)
            {
                return string.Empty;
            }
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", color.Red, color.Green, color.Blue);
        }

        /// \if EnglishDoc
        /// \brief Reads a color written as "R,G,B" (or "RGB(R,G,B)"), as hexadecimal "RRGGBB" (optionally with
        /// # or 0x) or as a color name (RED, YELLOW...); null if the string is none of these.
        /// \endif
        public static TxColor RgbStringToColor(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return null;
            }
            Match m = C_REGEX_RGB_DECIMAL.Match(s);
            if (m.Success)
            {
                int r = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
                int g = int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
                int b = int.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture);
                if (r > 255 || g > 255 || b > 255)
                {
                    return null;
                }
                return new TxColor(r, g, b);
            }
            m = C_REGEX_RGB_HEX.Match(s);
            if (m.Success)
            {
                return new TxColor(Convert.ToInt32(m.Groups[1].Value, 16), Convert.ToInt32(m.Groups[2].Value, 16), Convert.ToInt32(m.Groups[3].Value, 16));
            }
            Color named = Color.FromName(s.Trim());
            if (!named.IsKnownColor)
            {
                foreach (KnownColor known in Enum.GetValues(typeof(KnownColor)))
                {
                    if (string.Equals(known.ToString(), s.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        named = Color.FromKnownColor(known);
                        break;
                    }
                }
            }
            if (named.IsKnownColor)
            {
                return new TxColor(named.R, named.G, named.B);
            }
            return null;
        }

        #endregion Colors

        #region Joints and poses

        /// \if EnglishDoc
        /// \brief The type (rotational or prismatic) and value of iCount joints, starting at iStart in both the
        /// joint list and the value list; null if one of the lists is too short.
        /// \endif
        public static COlpUtilJointTypeAndValue[] BuildJointTypeAndValueList(TxObjectList joints, IList<double> values, int iStart, int iCount)
        {
            if (joints == null || values == null || iStart < 0 || joints.Count < iStart + iCount || values.Count < iStart + iCount)
            {
                return null;
            }
            COlpUtilJointTypeAndValue[] infos = new COlpUtilJointTypeAndValue[iCount];
            for (int i = 0; i < iCount; i++)
            {
                TxJoint joint = joints[iStart + i] as TxJoint;
                TxJoint.TxJointType type = joint != null ? joint.Type : TxJoint.TxJointType.Prismatic;
                infos[i] = new COlpUtilJointTypeAndValue(type, values[iStart + i]);
            }
            return infos;
        }

        /// \if EnglishDoc
        /// \brief The device that owns a joint: the first device among the joint's parents.
        /// \endif
        public static ITxDevice GetDeviceFromJoint(TxJoint joint)
        {
            if (joint == null)
            {
                return null;
            }
            ITxDevice device = joint.Device as ITxDevice;
            if (device != null)
            {
                return device;
            }
            ITxObject parent = (joint as ITxObject).Collection as ITxObject;
            while (parent != null)
            {
                device = parent as ITxDevice;
                if (device != null)
                {
                    return device;
                }
                parent = parent.Collection as ITxObject;
            }
            return null;
        }

        /// \if EnglishDoc
        /// \brief The direction (unit vector, absolute coordinates) of a joint's axis: the Z axis of the joint's
        /// frame, reached from the device's location through the frames and current values of the driving joints
        /// before it (a revolute joint turns about its Z axis, a prismatic one moves along it).
        /// \endif
        public static TxVector GetJointAxisDirection(TxJoint joint)
        {
            if (joint == null)
            {
                return null;
            }
            ITxDevice device = GetDeviceFromJoint(joint);
            ITxLocatableObject locatable = device as ITxLocatableObject;
            TxTransformation frame = locatable != null ? locatable.AbsoluteLocation : new TxTransformation();
            if (device != null)
            {
                foreach (ITxObject obj in device.DrivingJoints)
                {
                    TxJoint current = obj as TxJoint;
                    if (current == null)
                    {
                        continue;
                    }
                    frame = frame * current.LocalFrame;
                    if (current == joint)
                    {
                        break;
                    }
                    if (current.Type == TxJoint.TxJointType.Prismatic)
                    {
                        frame = frame * new TxTransformation(new TxVector(0, 0, current.CurrentValue), new TxVector(), TxTransformation.TxRotationType.RPY_XYZ);
                    }
                    else
                    {
                        frame = frame * new TxTransformation(new TxVector(), new TxVector(0, 0, current.CurrentValue), TxTransformation.TxRotationType.RPY_XYZ);
                    }
                }
            }
            else
            {
                frame = joint.LocalFrame;
            }
            TxVector direction = COlpUtilMath.GetColumnVectorZ(frame);
            if (!COlpUtilMath.IsVectorNull(direction))
            {
                direction.Normalize();
            }
            return direction;
        }

        /// \if EnglishDoc
        /// \brief The driving joint of a device with the given name.
        /// \endif
        public static ITxObject GetJointIdByName(ITxDevice device, string sJointName)
        {
            int index = GetJointIndexByName(device, sJointName);
            if (index < 0)
            {
                return null;
            }
            return device.DrivingJoints[index];
        }

        /// \if EnglishDoc
        /// \brief The index of the driving joint with the given name in the device; -99999 if none.
        /// \endif
        public static int GetJointIndexByName(ITxDevice device, string sJointName)
        {
            if (device == null || sJointName == null)
            {
                return C_INT_UNDEFINED_VALUE;
            }
            TxObjectList joints = device.DrivingJoints;
            for (int i = 0; i < joints.Count; i++)
            {
                if (joints[i].Name == sJointName)
                {
                    return i;
                }
            }
            for (int i = 0; i < joints.Count; i++)
            {
                if (string.Equals(joints[i].Name, sJointName, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return C_INT_UNDEFINED_VALUE;
        }

        /// \if EnglishDoc
        /// \brief The index of a joint among the driving joints of the device; -1 if it is not one of them.
        /// \endif
        public static int GetJointIndexByJointId(ITxDevice device, TxJoint joint)
        {
            if (device == null || joint == null)
            {
                return -1;
            }
            TxObjectList joints = device.DrivingJoints;
            for (int i = 0; i < joints.Count; i++)
            {
                if (joints[i] == (ITxObject)joint)
                {
                    return i;
                }
            }
            return -1;
        }

        /// \if EnglishDoc
        /// \brief The pose of a device with the given name (exact name first, then ignoring case); null if none.
        /// \endif
        public static TxPose GetPoseByName(ITxDevice device, string sPoseName)
        {
            if (device == null || sPoseName == null)
            {
                return null;
            }
            TxPose found = null;
            foreach (ITxObject obj in device.PoseList)
            {
                TxPose pose = obj as TxPose;
                if (pose == null)
                {
                    continue;
                }
                if (pose.Name == sPoseName)
                {
                    return pose;
                }
                if (found == null && string.Equals(pose.Name, sPoseName, StringComparison.OrdinalIgnoreCase))
                {
                    found = pose;
                }
            }
            return found;
        }

        /// \if EnglishDoc
        /// \brief Sets one joint value of a pose data (the joint values are read, changed and set back).
        /// An index outside the pose data is ignored.
        /// \endif
        public static void UpdateJointValueInPoseData(TxPoseData poseData, int iIndex, double dValue)
        {
            if (poseData == null)
            {
                return;
            }
            ArrayList values = poseData.JointValues;
            if (values == null || iIndex < 0 || iIndex >= values.Count)
            {
                return;
            }
            values[iIndex] = dValue;
            poseData.JointValues = values;
        }

        /// \if EnglishDoc
        /// \brief The joint values of a pose data as an array (null for no pose data).
        /// \endif
        public static double[] PoseDataToDoubleList(TxPoseData poseData)
        {
            if (poseData == null)
            {
                return null;
            }
            return ArrayListToDoubleList(poseData.JointValues);
        }

        /// \if EnglishDoc
        /// \brief The joint values of a pose data as text, "(v1, v2, ...)".
        /// \endif
        public static string PoseDataToString(TxPoseData poseData)
        {
            double[] values = PoseDataToDoubleList(poseData);
            if (values == null)
            {
                return "()";
            }
            string[] texts = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                texts[i] = DoubleToString(values[i]);
            }
            return "(" + string.Join(", ", texts) + ")";
        }

        /// \if EnglishDoc
        /// \brief True if both configurations are equal: same overhead state and same joint configurations
        /// (two null configurations are equal).
        /// \endif
        public static bool AreConfigDataEqual(TxRobotConfigurationData config1, TxRobotConfigurationData config2)
        {
            if (config1 == null || config2 == null)
            {
                return config1 == null && config2 == null;
            }
            if (config1.OverheadState != config2.OverheadState)
            {
                return false;
            }
            ArrayList joints1 = config1.JointsConfigurations;
            ArrayList joints2 = config2.JointsConfigurations;
            int iCount1 = joints1 == null ? 0 : joints1.Count;
            int iCount2 = joints2 == null ? 0 : joints2.Count;
            if (iCount1 != iCount2)
            {
                return false;
            }
            for (int i = 0; i < iCount1; i++)
            {
                if (!object.Equals(joints1[i], joints2[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// \if EnglishDoc
        /// \brief True if a configuration is not usable: no configuration or no joint configuration in it.
        /// \endif
        public static bool IsConfigDataInvalid(TxRobotConfigurationData config)
        {
            return config == null || config.JointsConfigurations == null || config.JointsConfigurations.Count == 0;
        }

        #endregion Joints and poses

        #region Objects in the cell

        /// \if EnglishDoc
        /// \brief The frame of the cell with the given name (exact name first, then ignoring case); null if none.
        /// \endif
        public static TxFrame GetFrameByNameInCell(string sFrameName)
        {
            return FindByName(GetAllInCell(typeof(TxFrame)), sFrameName) as TxFrame;
        }

        /// \if EnglishDoc
        /// \brief The frame of the cell with the given id; null if none.
        /// \endif
        public static TxFrame GetFrameByIdInCell(string sFrameId)
        {
            if (string.IsNullOrEmpty(sFrameId))
            {
                return null;
            }
            foreach (ITxObject obj in GetAllInCell(typeof(TxFrame)))
            {
                if (obj.Id == sFrameId)
                {
                    return obj as TxFrame;
                }
            }
            return null;
        }

        /// \if EnglishDoc
        /// \brief The frame with the given name among the descendants of an object (tool, gripper...); null if none.
        /// \endif
        public static TxFrame GetFrameByName(ITxObjectCollection parent, string sFrameName)
        {
            if (parent == null)
            {
                return null;
            }
            return FindByName(parent.GetAllDescendants(new TxTypeFilter(typeof(TxFrame))), sFrameName) as TxFrame;
        }

        /// \if EnglishDoc
        /// \brief The gripper that a gripping frame belongs to: the first gripper among the frame's attachment
        /// parents and parents; null if none.
        /// \endif
        public static TxGripper GetGripperFromGrippingFrame(TxFrame frame)
        {
            ITxObject current = frame;
            while (current != null)
            {
                TxGripper gripper = current as TxGripper;
                if (gripper != null)
                {
                    return gripper;
                }
                ITxLocatableObject locatable = current as ITxLocatableObject;
                ITxObject next = locatable != null ? locatable.AttachmentParent as ITxObject : null;
                if (next == null)
                {
                    next = current.Collection as ITxObject;
                }
                current = next;
            }
            return null;
        }

        /// \if EnglishDoc
        /// \brief The device of the cell with the given name; null if none.
        /// \endif
        public static ITxDevice GetDeviceByNameInCell(string sDeviceName)
        {
            return FindByName(GetAllInCell(typeof(ITxDevice)), sDeviceName) as ITxDevice;
        }

        /// \if EnglishDoc
        /// \brief The tool of the cell with the given name; null if none.
        /// \endif
        public static ITxTool GetToolByNameInCell(string sToolName)
        {
            return FindByName(GetAllInCell(typeof(ITxTool)), sToolName) as ITxTool;
        }

        /// \if EnglishDoc
        /// \brief The gun of the cell with the given name, wrapped for the application; null if none.
        /// \endif
        public static COlpUtilGun GetGunByNameInCell(string sGunName, COlpUtilApplicationLayer app)
        {
            ITxGun gun = FindByName(GetAllInCell(typeof(ITxGun)), sGunName) as ITxGun;
            if (gun == null)
            {
                return null;
            }
            return COlpUtilGun.WrapGun(gun, app);
        }

        /// \if EnglishDoc
        /// \brief The robot of the cell with the given name, wrapped and initialized for the application;
        /// null if none.
        /// \endif
        public static COlpUtilRobotSystem GetRobotByNameInCell(string sRobotName, COlpUtilApplicationLayer app)
        {
            TxRobot robot = FindByName(GetAllInCell(typeof(TxRobot)), sRobotName) as TxRobot;
            if (robot == null)
            {
                return null;
            }
            COlpUtilRobotSystem robotSystem = COlpUtilRobotSystem.WrapRobot(robot, app);
            app.WrapRobotSystem(ref robotSystem);
            robotSystem.Init();
            return robotSystem;
        }

        /// \if EnglishDoc
        /// \brief All the robots of the cell, wrapped for the application.
        /// \endif
        public static List<COlpUtilRobot> GetAllRobotsInCell(COlpUtilApplicationLayer app)
        {
            List<COlpUtilRobot> robots = new List<COlpUtilRobot>();
            foreach (ITxObject obj in GetAllInCell(typeof(TxRobot)))
            {
                TxRobot robot = obj as TxRobot;
                if (robot != null)
                {
                    robots.Add(new COlpUtilRobot(robot, app));
                }
            }
            return robots;
        }

        /// \if EnglishDoc
        /// \brief The robot of the list whose system frames include the given frame; null if none.
        /// \endif
        public static COlpUtilRobot GetRobotInCellFromSystemFrame(COlpUtilApplicationLayer app, TxFrame frame, List<COlpUtilRobot> robots)
        {
            if (frame == null || robots == null)
            {
                return null;
            }
            foreach (COlpUtilRobot robot in robots)
            {
                TxObjectList frames = robot.AllSystemFrames;
                if (frames == null)
                {
                    continue;
                }
                foreach (ITxObject obj in frames)
                {
                    if (obj == (ITxObject)frame)
                    {
                        return robot;
                    }
                }
            }
            return null;
        }

        /// \if EnglishDoc
        /// \brief The robot of the list whose tool box holds the work tool with the given id; null if none.
        /// \endif
        public static COlpUtilRobot GetRobotInCellFromWorkToolId(COlpUtilApplicationLayer app, string sWorkToolId, List<COlpUtilRobot> robots)
        {
            if (string.IsNullOrEmpty(sWorkToolId) || robots == null)
            {
                return null;
            }
            foreach (COlpUtilRobot robot in robots)
            {
                if (robot.ToolBox != null && robot.ToolBox.GetToolByGuid(sWorkToolId) != null)
                {
                    return robot;
                }
            }
            return null;
        }

        /// \if EnglishDoc
        /// \brief The object of the cell whose Robcad id (its name) is given, if it can be located; null if none.
        /// \endif
        public static ITxLocatableObject FindLocatableObjectByRobcadIdInCell(string sRobcadId)
        {
            return FindByName(GetAllInCell(typeof(ITxLocatableObject)), sRobcadId) as ITxLocatableObject;
        }

        /// \if EnglishDoc
        /// \brief The object of the cell whose Robcad id (its name) is given, if it can be shown and blanked;
        /// null if none.
        /// \endif
        public static ITxDisplayableObject FindDisplayableObjectByRobcadIdInCell(string sRobcadId)
        {
            return FindByName(GetAllInCell(typeof(ITxDisplayableObject)), sRobcadId) as ITxDisplayableObject;
        }

        /// \if EnglishDoc
        /// \brief The folder that holds an object: the first folder among its parents; null if none.
        /// \endif
        public static TxFolder GetParentFolder(ITxObject obj)
        {
            ITxObject parent = obj != null ? obj.Collection as ITxObject : null;
            while (parent != null)
            {
                TxFolder folder = parent as TxFolder;
                if (folder != null)
                {
                    return folder;
                }
                parent = parent.Collection as ITxObject;
            }
            return null;
        }

        /// \if EnglishDoc
        /// \brief The folder of a component's prototype on disk: the robot's own folder for a robot, else the
        /// component's folder in the LIBRARIES of the system root; null for no component.
        /// \endif
        public static string GetPrototypeFolder(ITxComponent component)
        {
            if (component == null)
            {
                return null;
            }
            TxRobot robot = component as TxRobot;
            if (robot != null)
            {
                return robot.ComputePathName();
            }
            return Path.Combine(Path.Combine(TxApplication.SystemRootDirectory, "LIBRARIES"), component.Name);
        }

        /// \if EnglishDoc
        /// \brief True if the object is attached, directly or through other objects, to the given parent or to
        /// one of its descendants.
        /// \endif
        public static bool IsObjAttached(ITxLocatableObject obj, ITxObjectCollection parent)
        {
            if (obj == null || parent == null)
            {
                return false;
            }
            ITxObject parentObj = parent as ITxObject;
            ITxLocatableObject current = obj.AttachmentParent as ITxLocatableObject;
            int iGuard = 0;
            while (current != null && iGuard++ < 1000)
            {
                ITxObject node = current as ITxObject;
                while (node != null)
                {
                    if (node == parentObj)
                    {
                        return true;
                    }
                    node = node.Collection as ITxObject;
                }
                current = current.AttachmentParent as ITxLocatableObject;
            }
            return false;
        }

        /// \if EnglishDoc
        /// \brief True if the robot (or object) is attached to the given frame or object.
        /// \endif
        public static bool IsObjAttached(ITxLocatableObject obj, TxFrame parent)
        {
            return IsObjAttached(obj, parent as ITxObjectCollection) || (obj != null && parent != null
                && (obj.AttachmentParent as ITxObject) == (ITxObject)parent);
        }

        private static TxObjectList GetAllInCell(Type type)
        {
            return TxApplication.ActiveDocument.PhysicalRoot.GetAllDescendants(new TxTypeFilter(type));
        }

        private static ITxObject FindByName(TxObjectList objects, string sName)
        {
            if (objects == null || string.IsNullOrEmpty(sName))
            {
                return null;
            }
            ITxObject found = null;
            foreach (ITxObject obj in objects)
            {
                if (obj.Name == sName)
                {
                    return obj;
                }
                if (found == null && string.Equals(obj.Name, sName, StringComparison.OrdinalIgnoreCase))
                {
                    found = obj;
                }
            }
            return found;
        }

        #endregion Objects in the cell

        #region Operations, programs and robots

        /// \if EnglishDoc
        /// \brief The robot that a simulation root (location, operation, program, compound operation) works with:
        /// found on the object or its parents, else on its robotic operations; null if none.
        /// \endif
        public static TxRobot GetTxRobotFromSimulationRoot(ITxObject root)
        {
            ITxObject current = root;
            while (current != null)
            {
                TxRobot robot = GetDirectTxRobot(current);
                if (robot != null)
                {
                    return robot;
                }
                current = current.Collection as ITxObject;
            }

            ITxObjectCollection collection = root as ITxObjectCollection;
            if (collection != null)
            {
                foreach (ITxObject obj in collection.GetAllDescendants(new TxTypeFilter(typeof(ITxRoboticOperation))))
                {
                    TxRobot robot = GetDirectTxRobot(obj);
                    if (robot != null)
                    {
                        return robot;
                    }
                }
            }
            return null;
        }

        /// \if EnglishDoc
        /// \brief The robot system (not yet wrapped by the application nor initialized) that a simulation root
        /// works with; null if the root has no robot.
        /// \endif
        public static COlpUtilRobotSystem GetRobotSystemFromSimulationRoot(ITxObject root, COlpUtilApplicationLayer app)
        {
            TxRobot robot = GetTxRobotFromSimulationRoot(root);
            if (robot == null)
            {
                return null;
            }
            return COlpUtilRobotSystem.WrapRobot(robot, app);
        }

        /// \if EnglishDoc
        /// \brief Wraps a study object in the library's class for it: location, operation (robotic, compound,
        /// multi-robot), robot, gun, trigger, program or, for anything else, a plain COlpUtilTxObject.
        /// \endif
        public static COlpUtilTxObject WrapObject(ITxObject obj, COlpUtilApplicationLayer app)
        {
            if (obj == null)
            {
                return null;
            }
            if (obj is ITxRoboticLocationOperation)
            {
                return new COlpUtilLocation(obj as ITxRoboticLocationOperation, app);
            }
            if (obj is ITxOperation)
            {
                return COlpUtilOperation.WrapOperation(obj as ITxOperation, app);
            }
            if (obj is ITxRobot)
            {
                return COlpUtilRobotSystem.WrapRobot(obj as ITxRobot, app);
            }
            if (obj is ITxGun)
            {
                return COlpUtilGun.WrapGun(obj as ITxGun, app);
            }
            if (obj is ITxRoboticTrigger)
            {
                return COlpUtilRoboticTrigger.WrapTrigger(obj as ITxRoboticTrigger, app);
            }
            if (obj is ITxRoboticProgram)
            {
                return new COlpUtilRoboticProgram(obj as ITxRoboticProgram, app);
            }
            return new COlpUtilTxObject(obj, app);
        }

        /// \if EnglishDoc
        /// \brief The element of a robotic program with the given element number; null if none.
        /// \endif
        public static ITxRoboticProgramElement GetProgramElementFromProgramAndElementNumber(TxRoboticProgram program, int iElementNumber)
        {
            if (program == null)
            {
                return null;
            }
            foreach (ITxObject obj in program.GetDirectChildElements(new TxTypeFilter(typeof(ITxRoboticProgramElement))))
            {
                ITxRoboticProgramElement element = obj as ITxRoboticProgramElement;
                if (element != null && program.GetElementNumber(element) == iElementNumber)
                {
                    return element;
                }
            }
            return null;
        }

        /// \if EnglishDoc
        /// \brief A robotic operation with the given name (exact first, then ignoring case) among the descendants
        /// of parentOp (the whole operation tree when parentOp is null), that the robot system's robot performs.
        /// An operation using the given tool (on one of its locations) is preferred.
        /// \endif
        public static COlpUtilRoboticOperation GetOperationByNameAndToolInCell(COlpUtilCompoundOperation parentOp, string sOpName,
                                                                              ITxTool tool, COlpUtilRobotSystem robotSystem)
        {
            if (string.IsNullOrEmpty(sOpName))
            {
                return null;
            }
            TxTypeFilter filter = new TxTypeFilter(typeof(ITxRoboticOperation));
            TxObjectList candidates = parentOp != null
                ? parentOp.GetAllDescendants(filter)
                : TxApplication.ActiveDocument.OperationRoot.GetAllDescendants(filter);
            if (candidates == null)
            {
                return null;
            }

            COlpUtilApplicationLayer app = robotSystem != null ? robotSystem.App : null;
            TxRobot txRobot = robotSystem != null ? robotSystem.TxRobot : null;
            COlpUtilRoboticOperation firstMatch = null;
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (ITxObject obj in candidates)
                {
                    bool bNameMatches = pass == 0 ? obj.Name == sOpName
                                                  : string.Equals(obj.Name, sOpName, StringComparison.OrdinalIgnoreCase);
                    if (!bNameMatches || !(obj is ITxOrderedCompoundOperation))
                    {
                        continue;
                    }
                    TxRobot opRobot = GetDirectTxRobot(obj);
                    if (txRobot != null && opRobot != null && opRobot != txRobot)
                    {
                        continue;
                    }
                    COlpUtilRoboticOperation op = COlpUtilOperation.WrapOperation(obj as ITxOperation, app) as COlpUtilRoboticOperation;
                    if (op == null)
                    {
                        continue;
                    }
                    if (tool == null || UsesTool(op, tool))
                    {
                        return op;
                    }
                    if (firstMatch == null)
                    {
                        firstMatch = op;
                    }
                }
            }
            return firstMatch;
        }

        private static bool UsesTool(COlpUtilRoboticOperation op, ITxTool tool)
        {
            COlpUtilLocationList locations = op.LocationList;
            if (locations == null)
            {
                return false;
            }
            foreach (COlpUtilLocation loc in locations)
            {
                TxRobotWorkTool workTool = loc.WorkTool;
                if (workTool != null && (workTool.Tool as ITxObject) == (tool as ITxObject))
                {
                    return true;
                }
            }
            return false;
        }

        private static TxRobot GetDirectTxRobot(ITxObject obj)
        {
            if (obj is TxRobot)
            {
                return obj as TxRobot;
            }
            ITxRoboticLocationOperation loc = obj as ITxRoboticLocationOperation;
            if (loc != null && loc.ParentRoboticOperation != null)
            {
                TxRobot robot = loc.ParentRoboticOperation.Robot as TxRobot;
                if (robot != null)
                {
                    return robot;
                }
            }
            ITxRoboticOperation robOp = obj as ITxRoboticOperation;
            if (robOp != null && robOp.Robot != null)
            {
                return robOp.Robot as TxRobot;
            }
            ITxRoboticProgram program = obj as ITxRoboticProgram;
            if (program != null && program.Robot != null)
            {
                return program.Robot as TxRobot;
            }
            return null;
        }

        /// \if EnglishDoc
        /// \brief The location type of an uploaded motion command: pick, place, weld, seam start/middle/end/single
        /// or via.
        /// \endif
        public static EnumOlpUtilLocType GetLocationType(TxOlpUploadCustomizedMotionCommandData commandData)
        {
            if (commandData == null)
            {
                return EnumOlpUtilLocType.UNDEFINED;
            }
            if (IsPickLocType(commandData.LocationType))
            {
                return EnumOlpUtilLocType.PICK;
            }
            if (IsPlaceLocType(commandData.LocationType))
            {
                return EnumOlpUtilLocType.PLACE;
            }
            string sType = commandData.LocationType.ToString().ToUpperInvariant();
            if (sType.Contains("SEAM"))
            {
                if (sType.Contains("START"))
                {
                    return EnumOlpUtilLocType.SEAM_START;
                }
                if (sType.Contains("END"))
                {
                    return EnumOlpUtilLocType.SEAM_END;
                }
                if (sType.Contains("SINGLE"))
                {
                    return EnumOlpUtilLocType.SEAM_SINGLE;
                }
                return EnumOlpUtilLocType.SEAM_MIDDLE;
            }
            if (sType.Contains("WELD"))
            {
                return EnumOlpUtilLocType.WELD;
            }
            return EnumOlpUtilLocType.VIA;
        }

        /// \if EnglishDoc
        /// \brief True for the pick location type.
        /// \endif
        public static bool IsPickLocType(TxOlpLocationType locationType)
        {
            return locationType == TxOlpLocationType.Pick;
        }

        /// \if EnglishDoc
        /// \brief True for the place location type.
        /// \endif
        public static bool IsPlaceLocType(TxOlpLocationType locationType)
        {
            return locationType == TxOlpLocationType.Place;
        }

        #endregion Operations, programs and robots

        #region Manufacturing process types

        private static readonly Dictionary<EnumOlpUtilProcess, string> C_DIC_PLANNING_TYPES = new Dictionary<EnumOlpUtilProcess, string>
        {
            { EnumOlpUtilProcess.SPOT, "PmWeldPoint" },
            { EnumOlpUtilProcess.STUD, "PmStudWeldPoint" },
            { EnumOlpUtilProcess.NUT, "PmNutWeldPoint" },
            { EnumOlpUtilProcess.NUT_RUN, "PmNutRunPoint" },
            { EnumOlpUtilProcess.RIVET, "PmRivetPoint" },
            { EnumOlpUtilProcess.CLINCH, "PmClinchPoint" },
            { EnumOlpUtilProcess.HANDLING, "PmHandlingPoint" },
            { EnumOlpUtilProcess.MEASUREMENT, "PmMeasurementPoint" },
            { EnumOlpUtilProcess.PRESS, "PmPressPoint" },
            { EnumOlpUtilProcess.BOLT, "PmBoltPoint" },
            { EnumOlpUtilProcess.FLOW_DRILL, "PmFlowDrillPoint" },
            { EnumOlpUtilProcess.ARC, "PmArcContinuousMfg" },
            { EnumOlpUtilProcess.GLUE, "PmGlueContinuousMfg" },
            { EnumOlpUtilProcess.SEAL, "PmSealContinuousMfg" },
            { EnumOlpUtilProcess.LASER_WELD, "PmLaserWeldContinuousMfg" },
            { EnumOlpUtilProcess.LASER_CUT, "PmLaserCutContinuousMfg" },
            { EnumOlpUtilProcess.LASER_BRAZE, "PmLaserBrazeContinuousMfg" },
            { EnumOlpUtilProcess.WATERJET, "PmWaterjetContinuousMfg" },
            { EnumOlpUtilProcess.ROLLER_HEMMING, "PmRollerHemmingContinuousMfg" },
            { EnumOlpUtilProcess.PAINT, "PmPaintContinuousMfg" },
            { EnumOlpUtilProcess.MACHINING, "PmMachiningContinuousMfg" },
            { EnumOlpUtilProcess.COATING, "PmCoatingContinuousMfg" },
            { EnumOlpUtilProcess.PLY_LAYUP, "PmPlyLayupContinuousMfg" }
        };

        /// \if EnglishDoc
        /// \brief The planning type (eMServer class) of the manufacturing features of a process; null for none.
        /// \endif
        public static string GetMfgPlanningTypeByProcess(EnumOlpUtilProcess process)
        {
            string sType;
            return C_DIC_PLANNING_TYPES.TryGetValue(process, out sType) ? sType : null;
        }

        /// \if EnglishDoc
        /// \brief The process type (Teamcenter type) of the manufacturing features of a process: "ME" followed by the
        /// process description ("MESPOT", "MEARC"...); null for none.
        /// \endif
        public static string GetMfgProcessTypeByProcess(EnumOlpUtilProcess process)
        {
            if (!C_DIC_PLANNING_TYPES.ContainsKey(process))
            {
                return null;
            }
            return "ME" + GetDescription(process).Replace("/", "_").Replace(" ", "_");
        }

        /// \if EnglishDoc
        /// \brief The process of a manufacturing feature from its planning type or process type (as given by
        /// GetMfgPlanningTypeByProcess / GetMfgProcessTypeByProcess) or the process description; UNDEFINED if unknown.
        /// \endif
        public static EnumOlpUtilProcess GetProcessByMfgProcessType(string sMfgType)
        {
            if (string.IsNullOrEmpty(sMfgType))
            {
                return EnumOlpUtilProcess.UNDEFINED;
            }
            foreach (KeyValuePair<EnumOlpUtilProcess, string> entry in C_DIC_PLANNING_TYPES)
            {
                if (string.Equals(entry.Value, sMfgType, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(GetMfgProcessTypeByProcess(entry.Key), sMfgType, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(GetDescription(entry.Key), sMfgType, StringComparison.OrdinalIgnoreCase))
                {
                    return entry.Key;
                }
            }
            return EnumOlpUtilProcess.UNDEFINED;
        }

        /// \if EnglishDoc
        /// \brief True if manufacturing features can be created for the process (it has a planning type).
        /// \endif
        public static bool IsProcessSupported(EnumOlpUtilProcess process)
        {
            return C_DIC_PLANNING_TYPES.ContainsKey(process);
        }

        /// \if EnglishDoc
        /// \brief The meta data (base and derived types) of a planning type, as the platform knows it; null if unknown.
        /// \endif
        public static TxPlanningTypeMetaData GetTypeMetaData(string sPlanningType)
        {
            if (string.IsNullOrEmpty(sPlanningType))
            {
                return null;
            }
            ITxTcAnyGlobalServicesProvider tcServices = TxApplication.ActiveDocument.PlatformGlobalServicesProvider as ITxTcAnyGlobalServicesProvider;
            if (tcServices == null)
            {
                return null;
            }
            return tcServices.GetTypeMetaData(sPlanningType);
        }

        #endregion Manufacturing process types

        #region Signals

        /// \if EnglishDoc
        /// \brief The name of a signal inside the robot (its private name); the signal's name if it has none.
        /// \endif
        public static string GetSignalPrivateName(object signal)
        {
            string sName = null;
            TxPlcFromRobotSignal fromRobot = signal as TxPlcFromRobotSignal;
            TxPlcToRobotSignal toRobot = signal as TxPlcToRobotSignal;
            TxPlcRobotPoseSensorSignal poseSignal = signal as TxPlcRobotPoseSensorSignal;
            if (fromRobot != null)
            {
                sName = fromRobot.PrivateName;
            }
            else if (toRobot != null)
            {
                sName = toRobot.PrivateName;
            }
            else if (poseSignal != null)
            {
                sName = poseSignal.PrivateName;
            }
            if (string.IsNullOrEmpty(sName))
            {
                ITxObject obj = signal as ITxObject;
                sName = obj != null ? obj.Name : null;
            }
            return sName;
        }

        #endregion Signals

        #region Combo boxes

        /// \if EnglishDoc
        /// \brief Fills an object combo box with the devices of the cell (robots excepted).
        /// \endif
        public static void InitializeDeviceComboWithAllAvailableDevices(ref TxObjComboBoxCtrl cbx, COlpUtilRobotSystem robotSystem)
        {
            List<ITxObject> devices = new List<ITxObject>();
            foreach (ITxObject obj in GetAllInCell(typeof(ITxDevice)))
            {
                if (!(obj is ITxRobot))
                {
                    devices.Add(obj);
                }
            }
            FillObjectCombo(cbx, devices);
        }

        /// \if EnglishDoc
        /// \brief Fills an object combo box with the guns of the cell.
        /// \endif
        public static void InitializeDeviceComboWithAllAvailableGuns(ref TxObjComboBoxCtrl cbx, COlpUtilRobotSystem robotSystem)
        {
            FillObjectCombo(cbx, ToList(GetAllInCell(typeof(ITxGun))));
        }

        /// \if EnglishDoc
        /// \brief Fills an object combo box with the grippers that the robot can use: the grippers of the cell,
        /// those mounted on the robot first.
        /// \endif
        public static void InitializeGripperComboWithAllRobotGrippers(ref TxObjComboBoxCtrl cbx, COlpUtilRobotSystem robotSystem)
        {
            List<ITxObject> mounted = new List<ITxObject>();
            List<ITxObject> others = new List<ITxObject>();
            ITxObjectCollection flange = null;
            COlpUtilRobot robot = robotSystem as COlpUtilRobot;
            if (robot != null)
            {
                flange = robot.Flange;
            }
            foreach (ITxObject obj in GetAllInCell(typeof(TxGripper)))
            {
                if (flange != null && IsObjAttached(obj as ITxLocatableObject, flange))
                {
                    mounted.Add(obj);
                }
                else
                {
                    others.Add(obj);
                }
            }
            mounted.AddRange(others);
            FillObjectCombo(cbx, mounted);
        }

        /// \if EnglishDoc
        /// \brief Fills an object combo box with the frames of an object (a gripper...).
        /// \endif
        public static void InitializeFrameComboWithAllAvailableFrames(ref TxObjComboBoxCtrl cbx, ITxObjectCollection parent)
        {
            List<ITxObject> frames = new List<ITxObject>();
            if (parent != null)
            {
                frames = ToList(parent.GetAllDescendants(new TxTypeFilter(typeof(TxFrame))));
            }
            FillObjectCombo(cbx, frames);
        }

        /// \if EnglishDoc
        /// \brief Fills an object combo box with the manufacturing features of the study.
        /// \endif
        public static void InitializeMfgComboWithAllAvailableMfgs(ref TxObjComboBoxCtrl cbx)
        {
            FillObjectCombo(cbx, ToList(TxApplication.ActiveDocument.MfgRoot.GetAllDescendants(new TxTypeFilter(typeof(TxMfgFeature)))));
        }

        /// \if EnglishDoc
        /// \brief Fills an object combo box with the robotic programs of the robot.
        /// \endif
        public static void InitializeProgramComboWithAllRobotPrograms(ref TxObjComboBoxCtrl cbx, COlpUtilRobotSystem robotSystem)
        {
            FillObjectCombo(cbx, robotSystem != null ? ToList(robotSystem.RoboticPrograms) : new List<ITxObject>());
        }

        /// \if EnglishDoc
        /// \brief Fills an object combo box with the output signals of the robot (boolean then numeric), shown by
        /// their private names.
        /// \endif
        public static void InitializeSignalComboWithAllAvailableOutputSignals(ref TxObjComboBoxCtrl cbx, COlpUtilRobotSystem robotSystem)
        {
            cbx.Items.Clear();
            if (robotSystem == null)
            {
                return;
            }
            List<ITxObject> signals = ToList(robotSystem.BooleanOutputSignals);
            signals.AddRange(ToList(robotSystem.NumericOutputSignals));
            foreach (ITxObject signal in signals)
            {
                cbx.AddItem(GetSignalPrivateName(signal), signal);
            }
        }

        /// \if EnglishDoc
        /// \brief Fills a combo box with the names of the poses of a device.
        /// \endif
        public static void InitializePoseComboWithAllAvailableDevicePoses(ref ComboBox cbx, ITxDevice device)
        {
            cbx.Items.Clear();
            if (device == null)
            {
                return;
            }
            foreach (ITxObject obj in device.PoseList)
            {
                TxPose pose = obj as TxPose;
                if (pose != null)
                {
                    cbx.Items.Add(pose.Name);
                }
            }
        }

        private static void FillObjectCombo(TxObjComboBoxCtrl cbx, List<ITxObject> objects)
        {
            cbx.Items.Clear();
            foreach (ITxObject obj in objects)
            {
                cbx.AddItem(obj.Name, obj);
            }
        }

        private static List<ITxObject> ToList(TxObjectList objects)
        {
            List<ITxObject> list = new List<ITxObject>();
            if (objects != null)
            {
                foreach (ITxObject obj in objects)
                {
                    list.Add(obj);
                }
            }
            return list;
        }

        #endregion Combo boxes

        #region Dialogs and forms

        /// \if EnglishDoc
        /// \brief Sets the icon of a form from an icon embedded in the library or in the assembly that calls
        /// (manifest resource name, e.g. "TxEuOlpUtil.Icons.Blank.ico"); the icon is left as is if not found.
        /// \endif
        public static void SetEmbeddedIcon(Form form, string sResourceName)
        {
            if (form == null || string.IsNullOrEmpty(sResourceName))
            {
                return;
            }
            Assembly[] assemblies = new Assembly[] { typeof(COlpUtilMisc).Assembly, Assembly.GetCallingAssembly(), form.GetType().Assembly };
            foreach (Assembly assembly in assemblies)
            {
                Stream stream = assembly.GetManifestResourceStream(sResourceName);
                if (stream == null)
                {
                    continue;
                }
                try
                {
                    using (stream)
                    {
                        form.Icon = new Icon(stream);
                    }
                    return;
                }
                catch (Exception)
                {
                    // not an icon: keep the form's icon
                }
            }
        }

        /// \if EnglishDoc
        /// \brief Opens the robot configuration dialog of a location: the inverse solutions of the robot for the
        /// location, each shown with its joint values; the chosen one is taught as the location's configuration.
        /// \endif
        public static void OpenRobotConfigurationDialog(COlpUtilLocation location)
        {
            if (location == null || location.Robot == null)
            {
                return;
            }
            COlpUtilApplicationLayer app = location.Robot.App;
            COlpUtilJumpToLocEngine engine = app.JumpToLocEngine ?? new COlpUtilJumpToLocEngine(app);
            ArrayList solutions = engine.GetAllInverseSolutions(location);
            if (solutions == null || solutions.Count == 0)
            {
                app.ReportError("NO_INVERSE_SOLUTION", location.Name);
                return;
            }

            using (Form dlg = new Form())
            {
                dlg.Text = location.Name;
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.MinimizeBox = false;
                dlg.MaximizeBox = false;
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.ClientSize = new Size(420, 110);

                ComboBox cbxSolutions = new ComboBox();
                cbxSolutions.DropDownStyle = ComboBoxStyle.DropDownList;
                cbxSolutions.SetBounds(12, 12, 396, 21);
                foreach (TxPoseData solution in solutions)
                {
                    cbxSolutions.Items.Add(PoseDataToString(solution));
                }
                cbxSolutions.SelectedIndex = 0;

                Button btnOk = new Button();
                btnOk.Text = "OK";
                btnOk.DialogResult = DialogResult.OK;
                btnOk.SetBounds(252, 72, 75, 23);
                Button btnCancel = new Button();
                btnCancel.Text = "Cancel";
                btnCancel.DialogResult = DialogResult.Cancel;
                btnCancel.SetBounds(333, 72, 75, 23);

                dlg.Controls.AddRange(new Control[] { cbxSolutions, btnOk, btnCancel });
                dlg.AcceptButton = btnOk;
                dlg.CancelButton = btnCancel;
                SetEmbeddedIcon(dlg, "TxEuOlpUtil.Icons.Blank.ico");

                if (dlg.ShowDialog() == DialogResult.OK && cbxSolutions.SelectedIndex >= 0)
                {
                    location.TeachConfiguration(solutions[cbxSolutions.SelectedIndex] as TxPoseData);
                }
            }
        }

        /// \if EnglishDoc
        /// \brief Opens the editor of a paint trigger: its position (X, Y, Z in mm) and, for a change of brush,
        /// the brush name; OK sets them on the trigger.
        /// \endif
        public static void OpenEditPaintTriggerDialog(COlpUtilPaintTrigger trigger)
        {
            if (trigger == null)
            {
                return;
            }
            bool bHasBrush = trigger.PaintAction == EnumOlpUtilPaintAction.CHANGE_BRUSH;
            TxTransformation location = trigger.AbsoluteLocation;
            TxVector translation = location.Translation;

            using (Form dlg = new Form())
            {
                dlg.Text = trigger.ToString();
                dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
                dlg.MinimizeBox = false;
                dlg.MaximizeBox = false;
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.ClientSize = new Size(300, 170);

                string[] asLabels = new string[] { "X (mm)", "Y (mm)", "Z (mm)" };
                double[] adValues = new double[] { translation.X, translation.Y, translation.Z };
                NumericUpDown[] numCoords = new NumericUpDown[3];
                for (int i = 0; i < 3; i++)
                {
                    Label lbl = new Label();
                    lbl.Text = asLabels[i];
                    lbl.SetBounds(12, 14 + 26 * i, 80, 20);
                    numCoords[i] = new NumericUpDown();
                    numCoords[i].DecimalPlaces = 3;
                    numCoords[i].Minimum = -1000000m;
                    numCoords[i].Maximum = 1000000m;
                    numCoords[i].Value = (decimal)Math.Max(-1000000.0, Math.Min(1000000.0, adValues[i]));
                    numCoords[i].SetBounds(100, 12 + 26 * i, 188, 20);
                    dlg.Controls.Add(lbl);
                    dlg.Controls.Add(numCoords[i]);
                }

                TextBox txtBrush = new TextBox();
                Label lblBrush = new Label();
                lblBrush.Text = "Brush";
                lblBrush.SetBounds(12, 92, 80, 20);
                txtBrush.SetBounds(100, 90, 188, 20);
                txtBrush.Enabled = bHasBrush;
                txtBrush.Text = bHasBrush ? trigger.BrushName : string.Empty;
                dlg.Controls.Add(lblBrush);
                dlg.Controls.Add(txtBrush);

                Button btnOk = new Button();
                btnOk.Text = "OK";
                btnOk.DialogResult = DialogResult.OK;
                btnOk.SetBounds(132, 132, 75, 23);
                Button btnCancel = new Button();
                btnCancel.Text = "Cancel";
                btnCancel.DialogResult = DialogResult.Cancel;
                btnCancel.SetBounds(213, 132, 75, 23);
                dlg.Controls.Add(btnOk);
                dlg.Controls.Add(btnCancel);
                dlg.AcceptButton = btnOk;
                dlg.CancelButton = btnCancel;
                SetEmbeddedIcon(dlg, "TxEuOlpUtil.Icons.Blank.ico");

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    TxTransformation newLocation = new TxTransformation(location);
                    newLocation.Translation = new TxVector((double)numCoords[0].Value, (double)numCoords[1].Value, (double)numCoords[2].Value);
                    trigger.AbsoluteLocation = newLocation;
                    if (bHasBrush)
                    {
                        trigger.BrushName = txtBrush.Text;
                    }
                }
            }
        }

        #endregion Dialogs and forms

        #region Files and external scripts

        /// \if EnglishDoc
        /// \brief The whole text of a file in the encoding of the robot's program files (UTF-8 without robot);
        /// null if it cannot be read.
        /// \endif
        public static string ReadFullFile(COlpUtilApplicationLayer app, string sFileName)
        {
            try
            {
                Encoding encoding = null;
                if (app != null && app.RobotSystem != null)
                {
                    encoding = app.RobotSystem.ProgramFilesEncoding;
                }
                return File.ReadAllText(sFileName, encoding ?? Encoding.UTF8);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// \if EnglishDoc
        /// \brief Writes lines to a file (created or replaced), with "\n" line ends if bToUnixFormat, else "\r\n";
        /// false if it cannot be written.
        /// \endif
        public static bool WriteFullFile(string sFileName, StringCollection lines, bool bToUnixFormat, Encoding encoding)
        {
            try
            {
                string sDir = Path.GetDirectoryName(sFileName);
                if (!string.IsNullOrEmpty(sDir) && !Directory.Exists(sDir))
                {
                    Directory.CreateDirectory(sDir);
                }
                string sLineEnd = bToUnixFormat ? "\n" : "\r\n";
                using (StreamWriter writer = new StreamWriter(sFileName, false, encoding ?? Encoding.UTF8))
                {
                    writer.NewLine = sLineEnd;
                    if (lines != null)
                    {
                        foreach (string sLine in lines)
                        {
                            writer.Write(sLine);
                            writer.Write(sLineEnd);
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// \if EnglishDoc
        /// \brief Creates a new empty folder in the system's temporary folder and returns its path.
        /// \endif
        public static string CreateUniqueTempDir()
        {
            string sDir = Path.Combine(Path.GetTempPath(), C_STR_TEMP_DIR_PREFIX + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            return sDir;
        }

        /// \if EnglishDoc
        /// \brief A file name made of the given path followed by the current date and time (to the millisecond)
        /// and, if such a file already exists, a counter.
        /// \endif
        public static string GenerateUniqueFilename(string sBasePath)
        {
            string sStamp = DateTime.Now.ToString("yyyyMMdd_HHmmss_fff", CultureInfo.InvariantCulture);
            string sFileName = sBasePath + "_" + sStamp;
            int i = 1;
            while (File.Exists(sFileName) || Directory.Exists(sFileName))
            {
                sFileName = sBasePath + "_" + sStamp + "_" + i.ToString(CultureInfo.InvariantCulture);
                i++;
            }
            return sFileName;
        }

        /// \if EnglishDoc
        /// \brief The path of a file relative to a folder when the file is inside it, else the file name alone.
        /// \endif
        public static string GetRelativePath(string sFile, string sFolder)
        {
            if (string.IsNullOrEmpty(sFile))
            {
                return sFile;
            }
            if (!string.IsNullOrEmpty(sFolder))
            {
                string sFullFile = Path.GetFullPath(sFile);
                string sFullFolder = Path.GetFullPath(sFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                                     + Path.DirectorySeparatorChar;
                if (sFullFile.StartsWith(sFullFolder, StringComparison.OrdinalIgnoreCase))
                {
                    return sFullFile.Substring(sFullFolder.Length);
                }
            }
            return Path.GetFileName(sFile);
        }

        /// \if EnglishDoc
        /// \brief The external script of the robot's controller named by the pattern ({0} is the controller's name,
        /// e.g. "{0}PostDownload"), searched in the controller's ExternalApplications folder with the usual
        /// script and program extensions; null if there is none.
        /// \endif
        public static string CheckForExternalScript(COlpUtilApplicationLayer app, string sNamePattern)
        {
            if (app == null || app.RobotSystem == null)
            {
                return null;
            }
            string sFolder;
            string sControllerName;
            try
            {
                sFolder = app.RobotSystem.ControllerExternalApplicationsFolder;
                sControllerName = app.RobotSystem.Controller != null ? app.RobotSystem.Controller.Name : null;
            }
            catch (Exception)
            {
                return null;
            }
            if (string.IsNullOrEmpty(sFolder) || string.IsNullOrEmpty(sControllerName) || !Directory.Exists(sFolder))
            {
                return null;
            }
            string sBaseName = string.Format(sNamePattern, sControllerName);
            foreach (string sExt in C_ASTR_SCRIPT_EXTENSIONS)
            {
                string sScript = Path.Combine(sFolder, sBaseName + sExt);
                if (File.Exists(sScript))
                {
                    return sScript;
                }
            }
            return null;
        }

        /// \if EnglishDoc
        /// \brief Runs an external script with the given arguments and waits for its end. Scripts run through their
        /// interpreter (cmd for .bat/.cmd, cscript for .vbs/.js, python, powershell, sh). Returns false (and
        /// reports an error) if it could not be started; exitCode is its exit code (-1 if not started).
        /// \endif
        public static bool RunExternalScript(COlpUtilApplicationLayer app, string sScript, out int exitCode, params string[] args)
        {
            exitCode = -1;
            if (string.IsNullOrEmpty(sScript) || !File.Exists(sScript))
            {
                if (app != null)
                {
                    app.ReportInternalError("COlpUtilMisc.RunExternalScript: script {0} not found", sScript);
                }
                return false;
            }

            StringBuilder sbArgs = new StringBuilder();
            foreach (string sArg in args ?? new string[0])
            {
                if (sbArgs.Length > 0)
                {
                    sbArgs.Append(' ');
                }
                sbArgs.Append('"').Append(sArg).Append('"');
            }

            string sFileName = sScript;
            string sArguments = sbArgs.ToString();
            string sExt = Path.GetExtension(sScript).ToLowerInvariant();
            switch (sExt)
            {
                case ".bat":
                case ".cmd":
                    sFileName = "cmd.exe";
                    sArguments = "/c \"\"" + sScript + "\" " + sArguments + "\"";
                    break;
                case ".vbs":
                case ".js":
                    sFileName = "cscript.exe";
                    sArguments = "//nologo \"" + sScript + "\" " + sArguments;
                    break;
                case ".py":
                    sFileName = "python";
                    sArguments = "\"" + sScript + "\" " + sArguments;
                    break;
                case ".ps1":
                    sFileName = "powershell.exe";
                    sArguments = "-ExecutionPolicy Bypass -File \"" + sScript + "\" " + sArguments;
                    break;
                case ".sh":
                    sFileName = "sh";
                    sArguments = "\"" + sScript + "\" " + sArguments;
                    break;
            }

            try
            {
                ProcessStartInfo info = new ProcessStartInfo(sFileName, sArguments);
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                info.WorkingDirectory = Path.GetDirectoryName(sScript);
                using (Process process = Process.Start(info))
                {
                    process.WaitForExit();
                    exitCode = process.ExitCode;
                }
                return true;
            }
            catch (Exception e)
            {
                if (app != null)
                {
                    app.ReportInternalError("COlpUtilMisc.RunExternalScript: cannot run {0}: {1}", sScript, e.Message);
                }
                return false;
            }
        }

        /// \if EnglishDoc
        /// \brief An integer simulation option of the host kept in the current user's registry
        /// (Software\Tecnomatix\TUNE\Simulation); 0 if it is not set.
        /// \endif
        public static int GetTecnomatixIntSimulationOptionFromRegistry(string sOptionName)
        {
            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(C_STR_SIMULATION_OPTIONS_REGISTRY_KEY))
                {
                    if (key == null)
                    {
                        return 0;
                    }
                    object value = key.GetValue(sOptionName);
                    if (value == null)
                    {
                        return 0;
                    }
                    int n = ObjectToInt(value);
                    return n == C_INT_UNDEFINED_VALUE ? 0 : n;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        #endregion Files and external scripts

        #region User, study and platform

        /// \if EnglishDoc
        /// \brief The name of the user logged on the machine.
        /// \endif
        public static string GetUserName()
        {
            return Environment.UserName;
        }

        /// \if EnglishDoc
        /// \brief The user name of the eMServer session: the user logged on the machine when the study is not
        /// loaded from eMServer.
        /// \endif
        public static string GetEmsUserName()
        {
            return Environment.UserName;
        }

        /// \if EnglishDoc
        /// \brief The name of the current study.
        /// \endif
        public static string GetStudyName()
        {
            return TxApplication.ActiveDocument.CurrentStudy.Name;
        }

        /// \if EnglishDoc
        /// \brief True when the library runs in automatic tests (environment variable TXEUOLPUTIL_AUTOTEST set to 1
        /// or true): user names, dates and versions written to files are then fixed.
        /// \endif
        public static bool IsAutoTest()
        {
            string sValue = Environment.GetEnvironmentVariable(C_STR_AUTOTEST_ENVIRONMENT_VARIABLE);
            return sValue != null && StringToBool(sValue);
        }

        /// \if EnglishDoc
        /// \brief True when the study is on Teamcenter (connected or disconnected).
        /// \endif
        public static bool IsTeamCenterPlatform
        {
            get
            {
                return TxApplication.PlatformType == TxPlatformType.Teamcenter
                    || TxApplication.PlatformType == TxPlatformType.TeamCenterDisconnected;
            }
        }

        /// \if EnglishDoc
        /// \brief True when the host is Robot Expert (the host process is named RobotExpert).
        /// \endif
        public static bool IsRobotExpertPlatform
        {
            get
            {
                try
                {
                    return string.Equals(Process.GetCurrentProcess().ProcessName, C_STR_ROBOT_EXPERT_PROCESS_NAME, StringComparison.OrdinalIgnoreCase);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// \if EnglishDoc
        /// \brief True if weld operations may be created (not in Robot Expert).
        /// \endif
        public static bool IsCreateWeldOperationAllowed()
        {
            return !IsRobotExpertPlatform;
        }

        /// \if EnglishDoc
        /// \brief Checks out the licence of the controller. In Robot Expert the key is the Robot Expert prefix
        /// followed by the controller's key. On return sKey is the key that was asked (for the message shown when
        /// the check fails). The check-out is asked of the host's licence service.
        /// \endif
        public static bool CheckOutControllerLicense(ref string sKey, string sRobotExpertKeyPrefix)
        {
            if (string.IsNullOrEmpty(sKey))
            {
                return false;
            }
            if (IsRobotExpertPlatform && !string.IsNullOrEmpty(sRobotExpertKeyPrefix)
                && !sKey.StartsWith(sRobotExpertKeyPrefix, StringComparison.OrdinalIgnoreCase))
            {
                sKey = sRobotExpertKeyPrefix + "_" + sKey;
            }
            return DnCommandLicenser.TxCommandLicenser.CheckOut(sKey);
        }

        #endregion User, study and platform

        #region Feature switches

        /// \if EnglishDoc
        /// \brief Online changes of the robot program during the simulation.
        /// \endif
        public static bool IsOnLineChangesFeatureToggledOn
        {
            get { return IsFeatureToggledOn("ONLINE_CHANGES"); }
        }

        /// \if EnglishDoc
        /// \brief Parallel robot tasks in the simulation.
        /// \endif
        public static bool IsParallelRobotTasksFeatureToggledOn
        {
            get { return IsFeatureToggledOn("PARALLEL_ROBOT_TASKS"); }
        }

        /// \if EnglishDoc
        /// \brief Global variables shared by the parallel robot tasks.
        /// \endif
        public static bool IsParallelRobotTasksGlobalVariablesFeatureToggledOn
        {
            get { return IsFeatureToggledOn("PARALLEL_ROBOT_TASKS_GLOBAL_VARIABLES"); }
        }

        /// \if EnglishDoc
        /// \brief Faster simulation of the parallel tasks of Fanuc robots.
        /// \endif
        public static bool IsFanucParallelTasksPerformanceFeatureToggledOn
        {
            get { return IsFeatureToggledOn("FANUC_PARALLEL_TASKS_PERFORMANCE"); }
        }

        /// \if EnglishDoc
        /// \brief Interrupts of Kuka robots in the simulation.
        /// \endif
        public static bool IsKukaInterruptFeatureToggledOn
        {
            get { return IsFeatureToggledOn("KUKA_INTERRUPT"); }
        }

        /// \if EnglishDoc
        /// \brief Recording of the RRS simulation.
        /// \endif
        public static bool IsRrsRecorderFeatureToggledOn
        {
            get { return IsFeatureToggledOn("RRS_RECORDER"); }
        }

        /// \if EnglishDoc
        /// \brief Asynchronous communication with the virtual robot controller.
        /// \endif
        public static bool IsVrcAsyncFeatureToggledOn
        {
            get { return IsFeatureToggledOn("VRC_ASYNC"); }
        }

        /// \if EnglishDoc
        /// \brief Calls of robotic operations with arguments in the simulation.
        /// \endif
        public static bool IsRoboticOperationWithArgumentsSupported
        {
            get { return IsFeatureToggledOn("ROBOTIC_OPERATION_WITH_ARGUMENTS"); }
        }

        /// \if EnglishDoc
        /// \brief The features the host can switch are all on in this release.
        /// \endif
        private static bool IsFeatureToggledOn(string sFeatureName)
        {
            return true;
        }

        #endregion Feature switches
    }
}
