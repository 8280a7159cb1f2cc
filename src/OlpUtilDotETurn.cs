/*
 * Holds one default-turn entry of the form "jN turn minAngle". The constructor throws
 * COlpUtilWrongStringFormatException when the text does not match. The pattern is not anchored: it
 * takes the first "j" followed by digits and then two tokens without whitespace, so "j4 1 -180"
 * gives joint 4, turn 1 and minimum angle -180. Only the joint number is exposed.
 */
using System.Text.RegularExpressions;

using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;

namespace TxEuOlpUtil
{
    public class COlpUtilDotETurn
    {
        private int m_iJointNumber = -99999;
        private double m_dMinAngle = -999999.270471;
        private int m_iDefaultTurn = -99999;

        internal COlpUtilDotETurn(COlpUtilApplicationLayer app, string sTurnDefinition)
        {
            Match match = C_REGEX_SINGLE_TURN_DEFINITION.Match(sTurnDefinition);
            if(match == null || !match.Success)
            {
                throw new COlpUtilWrongStringFormatException();
            }

            m_iJointNumber = COlpUtilMisc.StringToInt(match.Groups[1].Value);
            m_iDefaultTurn = COlpUtilMisc.StringToInt(match.Groups[2].Value);
            m_dMinAngle = COlpUtilMisc.StringToDouble(match.Groups[3].Value);
        }

        public int JointNumber
        {
            get
            {
                return m_iJointNumber;
            }
        }

        private static readonly Regex C_REGEX_SINGLE_TURN_DEFINITION =
            new Regex(@"j(\d+)\s+(\S+)\s+(\S+)", RegexOptions.IgnoreCase);
    }
}
