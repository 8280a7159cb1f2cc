/*
 * Parses one zone definition line made of zone_define, a name, a type keyword, an optional space
 * keyword and further parameters, ending in a semicolon. The regex matches case-insensitively, and
 * keywords are lowered before they are looked up through their description attributes. Of the
 * parsed data, only the name and whether the type is no_smooth are exposed.
 */
using System;
using System.Text.RegularExpressions;

namespace TxEuOlpUtil
{
	public class COlpUtilDotEZone
	{
		#region Constants
		/// <summary>
		/// Group 1 is the name, which contains no whitespace; group 2 is everything before the
		/// semicolon.
		/// </summary>
		private static readonly Regex C_REGEX_ZONE_DEFINITION	=
			new Regex( @"^\s*zone_define\s+(\S+)\s+(.+)\s*;", RegexOptions.IgnoreCase );
		#endregion

		private enum EnumZoneType
		{
			UNDEFINED	= -99999,
			[COlpUtilDescription("dist")]				DIST,
			[COlpUtilDescription("rel_dist")]			REL_DIST,
			[COlpUtilDescription("speed")]				SPEED,
			[COlpUtilDescription("time")]				TIME,
			[COlpUtilDescription("min")]				MIN,
			[COlpUtilDescription("max")]				MAX,
			[COlpUtilDescription("no_decel")]			NO_DECEL,
			[COlpUtilDescription("no_smooth")]			NO_SMOOTH,
			[COlpUtilDescription("no_settle_time")]		NO_SETTLE_TIME,
		}

		private enum EnumZoneSpace
		{
			UNDEFINED	= -99999,
			[COlpUtilDescription("joints")]			JOINTS,
			[COlpUtilDescription("cartesian")]		CARTESIAN,
		}

		private string				m_sName;
		private string[]			m_params;
		private EnumZoneType		m_type			= EnumZoneType.UNDEFINED;
		private EnumZoneSpace		m_space			= EnumZoneSpace.UNDEFINED;

		internal COlpUtilDotEZone( COlpUtilApplicationLayer app, string sZoneDefinition )
		{
			// A line that does not match throws COlpUtilWrongStringFormatException. Example:
			// "zone_define z1 dist cartesian 5 10;" gives name z1, type DIST, space CARTESIAN and
			// params 5 and 10. With fewer than three tokens, m_params stays null.
			Match m	= C_REGEX_ZONE_DEFINITION.Match( sZoneDefinition );

			if ( ( m == null ) || !m.Success )
			{
				throw new COlpUtilWrongStringFormatException();
			}

			m_sName			= m.Groups[ 1 ].Value;

			string[] sa	= Regex.Split( m.Groups[ 2 ].Value.Trim(), @"\s+" );

			m_type	= (EnumZoneType) COlpUtilMisc.GetEnumFromDescription( typeof( EnumZoneType ),
																			sa[ 0 ].Trim().ToLower() );
			if ( sa.Length > 1 )
			{
				m_space = (EnumZoneSpace) COlpUtilMisc.GetEnumFromDescription( typeof( EnumZoneSpace ),
																				sa[ 1 ].Trim().ToLower() );
			}

			if ( sa.Length > 2 )
			{
				m_params	= new string[ sa.Length - 2 ];

				for ( int i = 2; i < sa.Length; ++i )
				{
					m_params[ i - 2 ]	= sa[ i ];
				}
			}
		}

		public static bool IsZoneDefinition( string sDef )
		{
			return C_REGEX_ZONE_DEFINITION.IsMatch( sDef );
		}

		public string Name
		{
			get { return m_sName; }
		}

		/// <summary>
		/// True only for a no_smooth zone.
		/// </summary>
		public bool IsFullArrivalZone
		{
			get
			{
				if ( m_type == EnumZoneType.NO_SMOOTH )
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}
	}
}
