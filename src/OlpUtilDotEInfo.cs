/*
 * Parses the lines of a .e text into named zones, default joint turns and Cartesian motion limits.
 * Each line is tested in a fixed order: zone definition, then default_turns, then the five limit
 * keywords, and the first match wins. Init clears the zones and turns, but it does not reset the
 * five limits, so a limit missing from a later input keeps the value read earlier. Each limit
 * starts at -999999.270471 and keeps that value until a matching line is read. Rotational limits
 * are converted from radians to degrees, while linear limits are stored exactly as read.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    internal class COlpUtilDotEInfo
    {
        private COlpUtilApplicationLayer m_app;

        /// <summary>
        /// Only default_turns is anchored to the start of the line; the limit patterns can match
        /// anywhere in a line. In each pattern the greedy (.+) runs to the last ';' and can include
        /// spaces before it, which is why the captured values are trimmed.
        /// </summary>
        private static readonly Regex C_REGEX_DEFAULT_TURNS =
			new Regex(@"^\s*default_turns\s+(.+)\s*;", RegexOptions.IgnoreCase);

        private static readonly Regex C_REGEX_CART_MAX_LIN_SPEED =
            new Regex(@"\s*cart_max_lin_speed\s+(.+)\s*;", RegexOptions.IgnoreCase);
        private static readonly Regex C_REGEX_CART_MAX_LIN_ACC =
            new Regex(@"\s*cart_max_lin_acc\s+(.+)\s*;", RegexOptions.IgnoreCase);
        private static readonly Regex C_REGEX_CART_MAX_LIN_DEC =
            new Regex(@"\s*cart_max_lin_dec\s+(.+)\s*;", RegexOptions.IgnoreCase);

        private static readonly Regex C_REGEX_CART_MAX_ROT_SPEED =
            new Regex(@"\s*cart_max_rot_speed\s+(.+)\s*;", RegexOptions.IgnoreCase);
        private static readonly Regex C_REGEX_CART_MAX_ROT_ACC =
            new Regex(@"\s*cart_max_rot_acc\s+(.+)\s*;", RegexOptions.IgnoreCase);

        /// <summary>
        /// Keyed by zone name. A later definition with the same name replaces the earlier one.
        /// </summary>
        private HybridDictionary m_availableZones = new HybridDictionary();
        private List<COlpUtilDotETurn> m_turns = new List<COlpUtilDotETurn>();

        private double m_cartMaxLinSpeed = -999999.270471;
        private double m_cartMaxLinAcc = -999999.270471;
        private double m_cartMaxLinDec = -999999.270471;
        private double m_cartMaxRotSpeed = -999999.270471;
        private double m_cartMaxRotAcc = -999999.270471;

        internal COlpUtilDotEInfo(COlpUtilApplicationLayer app)
        {
            m_app = app;
        }

        internal void Init(StringCollection scDotEContents)
        {
            m_availableZones.Clear();
            m_turns.Clear();

            // A null input leaves both collections empty and the limits unchanged.
            if (scDotEContents == null) return;

            Match match;
            foreach (string dotELine in scDotEContents)
            {
                // 1. Look for an available zone
                if (COlpUtilDotEZone.IsZoneDefinition(dotELine))
                {
                    // A line that looks like a zone but fails to parse is skipped silently. In
                    // both cases continue stops the line from being tested against the other
                    // keywords.
                    try
                    {
                        COlpUtilDotEZone zone = new COlpUtilDotEZone(m_app, dotELine);
                        if (m_availableZones.Contains(zone.Name))
                        {
                            m_availableZones.Remove(zone.Name);
                        }
                        m_availableZones.Add(zone.Name, zone);
                        continue;
                    }
                    catch
                    {
                        continue;
                    }
                }

                match = C_REGEX_DEFAULT_TURNS.Match(dotELine);
                if (match != null && match.Success)
                {
                    // For example, "default_turns j1 0 -180, j4 1 0;" splits on commas into "j1 0
                    // -180" and "j4 1 0". Each entry is parsed on its own, so a malformed entry is
                    // dropped and the others are kept. Entries for the same joint are not merged.
                    foreach (string turndef in match.Groups[1].Value.Trim().Split(','))
                    {
                        try
                        {
                            COlpUtilDotETurn turn = new COlpUtilDotETurn(m_app, turndef.Trim());
                            m_turns.Add(turn);
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    match = C_REGEX_CART_MAX_LIN_SPEED.Match(dotELine);
                    if (match != null && match.Success)
                    {
                        m_cartMaxLinSpeed = COlpUtilMisc.StringToDouble(match.Groups[1].Value.Trim());
                    }
                    else
                    {
                        match = C_REGEX_CART_MAX_LIN_ACC.Match(dotELine);
                        if (match != null && match.Success)
                        {
                            m_cartMaxLinAcc = COlpUtilMisc.StringToDouble(match.Groups[1].Value.Trim());
                        }
                        else
                        {
                            match = C_REGEX_CART_MAX_LIN_DEC.Match(dotELine);
                            if (match != null && match.Success)
                            {
                                m_cartMaxLinDec = COlpUtilMisc.StringToDouble(match.Groups[1].Value.Trim());
                            }
                            else
                            {
                                match = C_REGEX_CART_MAX_ROT_SPEED.Match(dotELine);
                                if (match != null && match.Success)
                                {
                                    m_cartMaxRotSpeed = COlpUtilMisc.StringToDouble(match.Groups[1].Value.Trim());
                                    // For example, a value of 3.14159 is stored as about 180.
                                    m_cartMaxRotSpeed = COlpUtilMath.RadToDeg(m_cartMaxRotSpeed); 
                                }
                                else
                                {
                                    match = C_REGEX_CART_MAX_ROT_ACC.Match(dotELine);
                                    if (match != null && match.Success)
                                    {
                                        m_cartMaxRotAcc = COlpUtilMisc.StringToDouble(match.Groups[1].Value.Trim());
                                        m_cartMaxRotAcc = COlpUtilMath.RadToDeg(m_cartMaxRotAcc);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so callers see the contents left by the
        /// most recent Init.
        /// </summary>
        internal HybridDictionary AvailableZones
        {
             get
            {
                return m_availableZones;
            }
        }

        internal List<COlpUtilDotETurn> Turns
        {
             get
            {
                return m_turns;
            }
        }

        internal double MaxLinearSpeed
        {
            get
            {
                return m_cartMaxLinSpeed;
            }
        }

        internal double MaxLinearAcc
        {
            get
            {
                return m_cartMaxLinAcc;
            }
        }

        internal double MaxLinearDec
        {
            get
            {
                return m_cartMaxLinDec;
            }
        }

        internal double MaxRotationalSpeed
        {
            get
            {
                return m_cartMaxRotSpeed;
            }
        }

        internal double MaxRotationalAcc
        {
            get
            {
                return m_cartMaxRotAcc;
            }
        }

    }
}
