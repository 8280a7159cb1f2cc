/*
 * Wraps a PLC conveyor so robot programs can read and set its position, either relative to or
 * absolute from a per-conveyor system frame offset that the robot supplies. A position is kept in
 * up to three places: the generic PLC conveyor's own position, an optional moving frame placed
 * along the conveyor direction from a base frame, and, during line simulation, a signal value read
 * through the simulation. Reading or setting a position keeps the moving frame in step with the
 * conveyor. Instances come from WrapConveyor, which gives the robot a ref to the new wrapper so it
 * may replace it.
 */
using System;
using Tecnomatix.Engineering;
using Plc = Tecnomatix.Engineering.Plc;

namespace TxEuOlpUtil
{
	public class COlpUtilConveyor : COlpUtilTxObject
	{
		/// <summary>
		/// Robot-side conveyor number. It stays at 65535 unless a matching robot conveyor is found
		/// or a number is passed in.
		/// </summary>
		private ushort m_iRobotConveyorNumber = 65535;

		/// <summary>
		/// Copies the number from the first robot conveyor that Equals this wrapper. With no robot
		/// or no conveyors, the default is kept.
		/// </summary>
		private COlpUtilConveyor( ITxPlcConveyor conveyor,
								  COlpUtilApplicationLayer app )
								  : base( conveyor, app )
		{
			if ( ( m_app.RobotSystem != null ) && ( m_app.RobotSystem.Robot != null ) &&
				 ( m_app.RobotSystem.Robot.NumConveyors > 0 ) )
			{
				foreach ( COlpUtilConveyor c in m_app.RobotSystem.Robot.Conveyors )
				{
					if ( Equals( c ) )
					{
						m_iRobotConveyorNumber = c.RobotConveyorNumber;
						break;
					}
				}
			}
		}

		internal COlpUtilConveyor( ITxPlcConveyor conveyor,
									ushort iRobotConveyorNumber,
									COlpUtilApplicationLayer app )
									: base( conveyor, app )
		{
			m_iRobotConveyorNumber	= iRobotConveyorNumber;
		}

		protected COlpUtilConveyor( COlpUtilConveyor conveyor ) : base( conveyor )
		{
			m_iRobotConveyorNumber	= conveyor.m_iRobotConveyorNumber;
		}

		/// <summary>
		/// Callers must use the returned object, because the robot may swap in its own instance
		/// through the ref parameter.
		/// </summary>
		internal static COlpUtilConveyor WrapConveyor( ITxPlcConveyor conveyor,
													   COlpUtilApplicationLayer app )
		{
			COlpUtilConveyor conv	= new COlpUtilConveyor( conveyor, app );

			if ( ( app.RobotSystem != null ) && ( app.RobotSystem.Robot != null ) )
			{
				// Force a potential callback into the robot so that we have to traverse the
				// downloaded conveyors only once:

				app.RobotSystem.Robot.WrapConveyor( ref conv );
			}
			return conv;
		}

		public double CurrentPosition
		{
			get
			{
				// In line simulation the position comes only from the simulation signal, and no
				// frame is touched.
				if ( ( m_app is COlpUtilMopSim ) && ( m_app as COlpUtilMopSim ).IsLineSimulation )
				{
					return ( m_app as COlpUtilMopSim ).GetConveyorPositionSignalValue( this );
				}
				else
				{
					double dConvPos;

					if ( TxConveyor is ITxPlcGenericConveyor )
					{
						// Reading the PLC position also may reposition the moving frame, so this
						// getter has a side effect. Example: PLC position 250 and system offset
						// 100 place the frame 150 along the direction; the getter returns 150 in
						// RELATIVE mode and 250 in ABSOLUTE mode.
						dConvPos = ( TxConveyor as ITxPlcGenericConveyor ).CurrentPosition;

						SetConveyorMovingFrameOffset( dConvPos - ConveyorSystemFrameOffset );

						if ( m_app.RobotSystem.Robot.ConveyorPositionMode ==
							 EnumOlpUtilConveyorPositionMode.RELATIVE )
						{
							dConvPos -= ConveyorSystemFrameOffset;
						}
						return dConvPos;
					}
					// The frame offset is already relative, so only ABSOLUTE mode adds the system
					// offset back.
					dConvPos = GetConveyorMovingFrameOffset();
					if ( m_app.RobotSystem.Robot.ConveyorPositionMode ==
						 EnumOlpUtilConveyorPositionMode.ABSOLUTE )
					{
						dConvPos += ConveyorSystemFrameOffset;
					}
					return dConvPos;
				}
			}
			set
			{
				// In simulation the stored frame offset is relative, and the PLC position is
				// shifted by the change rather than overwritten. Example: in ABSOLUTE mode, with
				// offset 100, value 250 and old frame offset 120, the new offset is 150 and 30 is
				// added to the PLC position.
				if ( m_app is COlpUtilMopSim )
				{
					double dOldOffset = GetConveyorMovingFrameOffset();
					double dNewOffset = value;

					if ( m_app.RobotSystem.Robot.ConveyorPositionMode ==
						 EnumOlpUtilConveyorPositionMode.ABSOLUTE )
					{
						dNewOffset -= ConveyorSystemFrameOffset;
					}

					if ( TxConveyor is ITxPlcGenericConveyor )
					{
						( TxConveyor as ITxPlcGenericConveyor ).CurrentPosition += ( dNewOffset - dOldOffset );
					}

					SetConveyorMovingFrameOffset( dNewOffset );
				}
				else
				{
					// Outside simulation the value is made absolute for the PLC, and the frame
					// gets the relative part.
					double dConvPos = value;

					if ( m_app.RobotSystem.Robot.ConveyorPositionMode ==
						 EnumOlpUtilConveyorPositionMode.RELATIVE )
					{
						dConvPos += ConveyorSystemFrameOffset;
					}

					if ( TxConveyor is ITxPlcGenericConveyor )
					{
						( TxConveyor as ITxPlcGenericConveyor ).CurrentPosition = dConvPos;
					}
					SetConveyorMovingFrameOffset( dConvPos - ConveyorSystemFrameOffset );
				}
			}
		}

		protected internal virtual double ConveyorSystemFrameOffset
		{
			get
			{
				// Any explicit offset other than the fixed value -999999.270471 is used as is;
				// that value yields 0.
				double dExplicitOffset
					= m_app.RobotSystem.Robot.GetConveyorExplicitSystemFrameOffset( this );

				if ( dExplicitOffset != -999999.270471 )
				{
					return dExplicitOffset;
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// Both frames are null here, so the frame sync does nothing and the frame offset reads 0
		/// unless a derived class supplies the frames.
		/// </summary>
		protected virtual TxFrame ConveyorBaseFrame
		{
			get { return null; }
		}

		protected virtual TxFrame ConveyorMovingFrame
		{
			get { return null; }
		}

		internal ITxPlcConveyor TxConveyor
		{
			get { return m_txObject as ITxPlcConveyor; }
		}

		public ushort RobotConveyorNumber
		{
			get { return m_iRobotConveyorNumber; }
		}

		public EnumOlpUtilConveyorType Type
		{
			get
			{
				if ( TxConveyor.Direction is Plc.TxPlcLinearConveyorDirectionData )
				{
					return EnumOlpUtilConveyorType.LINEAR;
				}
				else if ( TxConveyor.Direction is Plc.TxPlcAngularConveyorDirectionData )
				{
					return EnumOlpUtilConveyorType.ANGULAR;
				}
				else
				{
					return EnumOlpUtilConveyorType.UNDEFINED;
				}
			}
		}
		public TxVector Direction
		{
			get
			{
				Plc.TxPlcLinearConveyorDirectionData txLinDir
					= TxConveyor.Direction as Plc.TxPlcLinearConveyorDirectionData;
				
				// Only linear conveyors have a direction vector. Angular or undefined conveyors
				// report an internal error and return null.
				if ( txLinDir == null )
				{
					m_app.ReportInternalError( "COlpUtilConveyor.Direction: " +
						"cannot determine conveyor direction" );
					return null;
				}
				else
				{
					return txLinDir.Direction;
				}
			}
		}

		internal void SetConveyorMovingFrameOffset( double dFrameDelta )
		{
			TxFrame txBase	= ConveyorBaseFrame;
			TxFrame txMoving= ConveyorMovingFrame;

			// The moving frame keeps the base frame's rotation and is shifted along Direction by
			// the offset. It is written only when the result differs from its current location.
			if ( ( txBase != null ) && ( txMoving != null ) )
			{
				TxVector delta		= dFrameDelta * Direction;
				TxTransformation te = txBase.AbsoluteLocation;
				TxTransformation teNew
					= new TxTransformation( te.Translation + delta,
											te.RotationRPY_XYZ,
											TxTransformation.TxRotationType.RPY );

				if ( !COlpUtilMath.AreMatricesEqual( teNew, txMoving.AbsoluteLocation ) )
				{
					txMoving.AbsoluteLocation	= teNew;
				}
			}
		}

		private double GetConveyorMovingFrameOffset()
		{
			TxFrame txBase		= ConveyorBaseFrame;
			TxFrame txMoving	= ConveyorMovingFrame;

			if ( txBase == null || txMoving == null )
			{
				return 0;
			}

			// Projects the base-to-moving translation onto Direction, so for a unit direction this
			// inverts SetConveyorMovingFrameOffset.
			TxVector delta		= txMoving.AbsoluteLocation.Translation -
									txBase.AbsoluteLocation.Translation;
			return TxVector.DotProduct( Direction, delta );
		}
	}
}
