/*
 * Parses a simulation-time relative move command and exposes its reference, offset and motion
 * type. The constructor first strips bracketed [name = value] motion parameters and an orientation
 * keyword, then splits the rest on whitespace. Element 1 is the command name, an optional element
 * 2 names a reference frame or location, and the tail holds x y z and optionally rx ry rz. Callers
 * use GetOffset when values need variable substitution and arithmetic, or GetPureNumericalOffset
 * once HasPureNumericalOffset confirms plain numbers.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Specialized;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
	internal class COlpUtilMoveRelSimRoboticCommand : COlpUtilRoboticCommand
	{
		/// <summary>
		/// Same bracket syntax that ExtractMotionParametersFromCommand parses back into name/value
		/// pairs.
		/// </summary>
		internal const string C_STR_MOTION_PARAM_FMT = "[{0} = {1}]";

		#region MoveRelBase Commands
		internal const string C_STR_MOVE_REL_BASE		= "MoveRelBase";
		internal const string C_STR_MOVE_REL_BASE_UC	= "MOVERELBASE";

		internal const string C_STR_MOVEJ_REL_BASE		= "MoveJRelBase";
		internal const string C_STR_MOVEJ_REL_BASE_UC	= "MOVEJRELBASE";

		internal const string C_STR_MOVEL_REL_BASE		= "MoveLRelBase";
		internal const string C_STR_MOVEL_REL_BASE_UC	= "MOVELRELBASE";

		internal const string C_STR_MOVEC_REL_BASE		= "MoveCRelBase";
		internal const string C_STR_MOVEC_REL_BASE_UC	= "MOVECRELBASE";
		#endregion

		#region MoveRelTool Commands
		internal const string C_STR_MOVE_REL_TOOL		= "MoveRelTool";
		internal const string C_STR_MOVE_REL_TOOL_UC	= "MOVERELTOOL";

		internal const string C_STR_MOVEJ_REL_TOOL		= "MoveJRelTool";
		internal const string C_STR_MOVEJ_REL_TOOL_UC	= "MOVEJRELTOOL";

		internal const string C_STR_MOVEL_REL_TOOL		= "MoveLRelTool";
		internal const string C_STR_MOVEL_REL_TOOL_UC	= "MOVELRELTOOL";

		internal const string C_STR_MOVEC_REL_TOOL		= "MoveCRelTool";
		internal const string C_STR_MOVEC_REL_TOOL_UC	= "MOVECRELTOOL";
		#endregion

		#region MoveRelFrame Commands
		internal const string C_STR_MOVE_REL_FRAME		= "MoveRelFrame";
		internal const string C_STR_MOVE_REL_FRAME_UC	= "MOVERELFRAME";

		internal const string C_STR_MOVEJ_REL_FRAME		= "MoveJRelFrame";
		internal const string C_STR_MOVEJ_REL_FRAME_UC	= "MOVEJRELFRAME";

		internal const string C_STR_MOVEL_REL_FRAME		= "MoveLRelFrame";
		internal const string C_STR_MOVEL_REL_FRAME_UC	= "MOVELRELFRAME";

		internal const string C_STR_MOVEC_REL_FRAME		= "MoveCRelFrame";
		internal const string C_STR_MOVEC_REL_FRAME_UC	= "MOVECRELFRAME";
		#endregion

		#region Move Commands
		internal const string C_STR_MOVE		= "Move";
		internal const string C_STR_MOVE_UC		= "MOVE";

		internal const string C_STR_MOVEJ		= "MoveJ";
		internal const string C_STR_MOVEJ_UC	= "MOVEJ";

		internal const string C_STR_MOVEL		= "MoveL";
		internal const string C_STR_MOVEL_UC	= "MOVEL";

		internal const string C_STR_MOVEC		= "MoveC";
		internal const string C_STR_MOVEC_UC	= "MOVEC";
		#endregion

		#region Constants
		private static readonly Regex C_REGEX_MOTION_PARAMS			= new Regex( @"^\[(.+)\]$" );
		private static readonly Regex C_REGEX_NAME_AND_VALUE		= new Regex( @"^([^=]+)\s*=\s*(.+)$" );
		private static readonly Regex C_REGEX_ROBOT_SYSTEM_FRAME	= new Regex( @"^\$Robot\.(\S+)$" );
		/// <summary>
		/// Matched case-insensitively as a whole word anywhere in the command text.
		/// </summary>
		private static readonly Regex C_REGEX_ORI_REP				= new Regex( @"\b(OriRPY|OriCardan|OriEulerZYZ)\b",
																				 RegexOptions.IgnoreCase );
		#endregion

		private string[]										m_saElements;
		private string											m_sCommandName;
		private HybridDictionary								m_hdMotionParams =
																	new HybridDictionary();
		private EnumOlpUtilOrientationRepresentation			m_oriRep =
																	EnumOlpUtilOrientationRepresentation.UNDEFINED;

		internal COlpUtilMoveRelSimRoboticCommand( COlpUtilRoboticCommand cmd ) : base( cmd )
		{
			// Parameters and the orientation keyword are removed before splitting, so they are not
			// counted as elements.
			string	sRemaining = Text;

			m_hdMotionParams	= ExtractMotionParametersFromCommand( ref sRemaining );
			m_oriRep			= ExtractOrientationRepresentationFromCommand( ref sRemaining );

			m_saElements	= Regex.Split( sRemaining, @"\s+" );
			int iLength		= m_saElements.Length;

			// Allowed counts are 2 (no arguments), 3 (reference only), 5 (xyz), 6 (reference and
			// xyz), 8 (xyz and rotations) and 9 (reference, xyz and rotations).
			if ( ( iLength != 2 ) && ( iLength != 3 ) &&
				 ( iLength != 5 ) && ( iLength != 6 ) &&
				 ( iLength != 8 ) && ( iLength != 9 ) )
			{
				throw new COlpUtilWrongStringFormatException();
			}

			m_sCommandName	= m_saElements[ 1 ];
		}

		internal bool HasReferenceLocation
		{
			get
			{
				// A composite command takes its reference from object element 1 when that is a
				// valid location operation. A text command counts as having a reference only with
				// 6 or 9 elements.
				if ( IsComposite )
				{
					ITxRoboticLocationOperation locOp = GetObjectElement( 1 ) as ITxRoboticLocationOperation;

					if ( ( locOp != null ) && locOp.IsValid() )
					{
						return true;
					}
					return false;
				}
				else
				{
					if ( ( m_saElements.Length == 6 ) || ( m_saElements.Length == 9 ) )
					{
						return true;
					}
					return false;
				}
			}
		}

		internal bool HasPureNumericalOffset
		{
			get
			{
				int iLength		= m_saElements.Length;
				// Checks every element after the name, skipping the reference when
				// HasReferenceLocation is true. With two elements the loop is empty and the result
				// is true.
				int iFirstOffset = 2;

				if ( HasReferenceLocation )
				{
					iFirstOffset = 3;
				}

				for ( int i = iFirstOffset; i < iLength; ++i )
				{
					if ( !COlpUtilMisc.IsNumeric( m_saElements[ i ] ) )
					{
						return false;
					}
				}
				return true;
			}
		}

		internal TxFrame GetReferenceFrame( COlpUtilMopSim sim )
		{
			// The text form resolves element 2 after variable replacement, first as a robot system
			// frame and then by name in the cell. If both fail, an error is reported and null is
			// returned.
			if ( IsComposite )
			{
				TxFrame txFrame = GetObjectElement( 1 ) as TxFrame;

				if ( ( txFrame != null ) && txFrame.IsValid() )
				{
					return txFrame;
				}
			}
			else if ( ( m_saElements.Length == 3 ) ||
					  ( m_saElements.Length == 6 ) || ( m_saElements.Length == 9 ) )
			{
				string sFrame		= sim.CommandExecutor.ReplaceVariables( m_saElements[ 2 ] );
				TxFrame txFrame		= sim.RobotSystem.GetSystemFrame( sFrame );
				
				if ( txFrame == null )
				{
					txFrame			= COlpUtilMisc.GetFrameByNameInCell( sFrame );
				}

				if ( txFrame == null )
				{
					m_app.ReportError( "SIM_REF_FRAME_NOT_FOUND_FRAME_IGNORED",
									   sFrame, Text );
				}

				return txFrame;
			}
			return null;
		}

		internal COlpUtilLocation GetReferenceLocation( COlpUtilRoboticOperationList potentialParentOps,
														COlpUtilMopSim sim )
		{
			if ( IsComposite )
			{
				ITxRoboticLocationOperation locOp = GetObjectElement( 1 ) as ITxRoboticLocationOperation;

				if ( ( locOp != null ) && locOp.IsValid() )
				{
					return new COlpUtilLocation( locOp, m_app, null );
				}
			}
			else if ( ( m_saElements.Length == 3 ) ||
					  ( m_saElements.Length == 6 ) || ( m_saElements.Length == 9 ) )
			{
				// Name lookup and any error reporting are left to the command executor.
				return sim.CommandExecutor.GetLocationByName( m_saElements[ 2 ], Text );
			}
			return null;
		}

		internal TxTransformation GetOffset( COlpUtilDefaultCommandExecutor commandExecutor )
		{
			int iNumElements		= m_saElements.Length;
			TxTransformation relMove	= new TxTransformation();

			// For 8 or 9 elements the last three are rotations in degrees, converted to radians,
			// and the translation sits three places earlier. Example: with 9 elements, rotations
			// come from elements 6 to 8 and translation from elements 3 to 5; with 6 elements,
			// translation comes from elements 3 to 5.
			if ( iNumElements >= 8 )
			{
				decimal dRX		= (decimal) COlpUtilMath.DegToRad(
										commandExecutor.EvaluateArithmeticExpression(
											commandExecutor.ReplaceVariables( m_saElements[ iNumElements - 3 ] ) ) );
				decimal dRY		= (decimal) COlpUtilMath.DegToRad(
										commandExecutor.EvaluateArithmeticExpression(
											commandExecutor.ReplaceVariables( m_saElements[ iNumElements - 2 ] ) ) );
				decimal dRZ		= (decimal) COlpUtilMath.DegToRad(
										commandExecutor.EvaluateArithmeticExpression(
											commandExecutor.ReplaceVariables( m_saElements[ iNumElements - 1 ] ) ) );
				relMove			= InitRotationMatrix( dRX, dRY, dRZ );
			}

			int iTOffset		= 0;
			if ( iNumElements >= 8 )
			{
				iTOffset		= 3;
			}

			decimal dX		= commandExecutor.EvaluateArithmeticExpression(
									commandExecutor.ReplaceVariables( m_saElements[ iNumElements - iTOffset - 3 ] ) );
			decimal dY		= commandExecutor.EvaluateArithmeticExpression(
									commandExecutor.ReplaceVariables( m_saElements[ iNumElements - iTOffset - 2 ] ) );
			decimal dZ		= commandExecutor.EvaluateArithmeticExpression(
									commandExecutor.ReplaceVariables( m_saElements[ iNumElements - iTOffset - 1 ] ) );

			// A component equal to the fixed value -999999.270471 is set to 0 before the
			// translation is built.
			if ( dX == -999999.270471m )
			{
				dX			= 0;
			}
			if ( dY == -999999.270471m )
			{
				dY			= 0;
			}
			if ( dZ == -999999.270471m )
			{
				dZ			= 0;
			}

			relMove.Translation	= new TxVector( (double) dX, (double) dY, (double) dZ );
			return relMove;
		}

		/// <summary>
		/// Uses the same index layout as GetOffset, but parses each element directly as a decimal
		/// without variable replacement or expression evaluation.
		/// </summary>
		internal TxTransformation GetPureNumericalOffset()
		{
			int iNumElements		= m_saElements.Length;
			TxTransformation relMove	= new TxTransformation();

			if ( iNumElements >= 8 )
			{
				decimal dRX		= COlpUtilMath.DegToRad( COlpUtilMisc.StringToDecimal(
										m_saElements[ iNumElements - 3 ] ) );
				decimal dRY		= COlpUtilMath.DegToRad( COlpUtilMisc.StringToDecimal(
										m_saElements[ iNumElements - 2 ] ) );
				decimal dRZ		= COlpUtilMath.DegToRad( COlpUtilMisc.StringToDecimal(
										m_saElements[ iNumElements - 1 ] ) );
				relMove			= InitRotationMatrix( dRX, dRY, dRZ );
			}

			int iTOffset		= 0;
			if ( iNumElements >= 8 )
			{
				iTOffset		= 3;
			}

			decimal dX			= COlpUtilMisc.StringToDecimal(
										m_saElements[ iNumElements - iTOffset - 3 ] );
			decimal dY			= COlpUtilMisc.StringToDecimal(
										m_saElements[ iNumElements - iTOffset - 2 ] );
			decimal dZ			= COlpUtilMisc.StringToDecimal(
										m_saElements[ iNumElements - iTOffset - 1 ] );

			if ( dX == -999999.270471m )
			{
				dX		= 0;
			}
			if ( dY == -999999.270471m )
			{
				dY		= 0;
			}
			if ( dZ == -999999.270471m )
			{
				dZ		= 0;
			}

			relMove.Translation	= new TxVector( (double) dX, (double) dY, (double) dZ );
			return relMove;
		}

		internal bool IsExplicitMotionTypeDefined
		{
			get
			{
				// The comparison is case-sensitive, so only the exact mixed-case generic names
				// return false. Any other name, including the upper-case forms, counts as
				// explicit.
				if ( ( m_sCommandName == C_STR_MOVE_REL_BASE ) ||
					 ( m_sCommandName == C_STR_MOVE_REL_TOOL ) ||
					 ( m_sCommandName == C_STR_MOVE_REL_FRAME ) ||
					 ( m_sCommandName == C_STR_MOVE ) )
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		internal TxRRSMotionType GetExplicitMotionType()
		{
			// Maps the J, L and C variants to joint, linear and circular motion. Generic names and
			// unknown names both throw.
			switch ( m_sCommandName )
			{
				case C_STR_MOVEJ_REL_BASE :
				case C_STR_MOVEJ_REL_TOOL :
				case C_STR_MOVEJ_REL_FRAME :
				case C_STR_MOVEJ :
					return TxRRSMotionType.MOTION_JOINT;

				case C_STR_MOVEL_REL_BASE :
				case C_STR_MOVEL_REL_TOOL :
				case C_STR_MOVEL_REL_FRAME :
				case C_STR_MOVEL :
					return TxRRSMotionType.MOTION_LINEAR;

				case C_STR_MOVEC_REL_BASE :
				case C_STR_MOVEC_REL_TOOL :
				case C_STR_MOVEC_REL_FRAME :
				case C_STR_MOVEC :
					return TxRRSMotionType.MOTION_CIRCULAR;

				default :
					throw new COlpUtilInternalErrorException(
						string.Format( "COlpUtilMoveRelSimRoboticCommand.GetMotionType invoked for {0} command",
										m_sCommandName ) );
			}
		}

		internal HybridDictionary GetOptionalMotionParameters()
		{
			return m_hdMotionParams;
		}

		internal static HybridDictionary ExtractMotionParametersFromCommand( ref string sText )
		{
			HybridDictionary hd = new HybridDictionary();

			// Each token that is entirely bracketed is removed from the text, and if its inside
			// has the form name = value the trimmed pair is stored. Example: "[speed = 50]" stores
			// speed -> 50. A repeated name makes HybridDictionary.Add throw.
			foreach ( string s in COlpUtilMisc.LineToStringCollection( sText, ' ', '[', ']', '"' ) )
			{
				Match m = C_REGEX_MOTION_PARAMS.Match( s.Trim() );

				if ( ( m != null ) && m.Success )
				{
					sText		= sText.Replace( s, "" );

					Match m2 = C_REGEX_NAME_AND_VALUE.Match( m.Groups[ 1 ].Value );

					if ( ( m2 != null ) && m2.Success )
					{
						hd.Add( m2.Groups[ 1 ].Value.Trim(), m2.Groups[ 2 ].Value.Trim() );
					}
				}
			}
			sText			= sText.Trim();
			return hd;
		}

		private EnumOlpUtilOrientationRepresentation ExtractOrientationRepresentationFromCommand( ref string sText )
		{
			// Only the first matched keyword sets the representation, and every occurrence of that
			// exact spelling is removed from the text.
			Match m	= C_REGEX_ORI_REP.Match( sText );

			if ( ( m != null ) && m.Success )
			{
				sText					= sText.Replace( m.Groups[ 1 ].Value, "" ).Trim();
				return COlpUtilMisc.StringToOrientationRepresentation( m.Groups[ 1 ].Value );
			}
			else
			{
				return EnumOlpUtilOrientationRepresentation.UNDEFINED;
			}
		}

		private TxTransformation InitRotationMatrix( decimal dRX, decimal dRY, decimal dRZ )
		{
			// Angles are applied with the orientation representation found in the command, which
			// stays UNDEFINED if none was given.
			return COlpUtilMath.InitRotationMatrix( COlpUtilMisc.DecimalToDouble( dRX ),
													COlpUtilMisc.DecimalToDouble( dRY ),
													COlpUtilMisc.DecimalToDouble( dRZ ),
													m_oriRep );
		}
	}
}
