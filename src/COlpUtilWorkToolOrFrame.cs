/*
 * Wraps either a robot work tool or a plain frame together with the robot it belongs to, so that
 * callers can treat both alike. The constructor used decides the kind, and most members test the
 * work tool first and then the frame. The robot supplies the flange, tool frame, name prefixes,
 * definition types and tool box that the location, attachment, display-name and delete operations
 * use. Equality compares work tools by Guid and frames with ==, and a work tool never equals a
 * frame.
 */
using System;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
	public class COlpUtilWorkToolOrFrame
	{
		/// <summary>
		/// Not checked for null, but it is dereferenced by IsAttachedToRobotFlange, ToString,
		/// AttachToRobotFlange, Detach and Delete.
		/// </summary>
		private COlpUtilRobot		m_robot;
		/// <summary>
		/// Only one of this field and m_frame is set by a constructor. Delete clears the one that
		/// is set, and after that Name and AbsoluteLocation return null.
		/// </summary>
		private TxRobotWorkTool		m_workTool;
		private TxFrame				m_frame;

		//-----------------------------------------------------------------------------------------------
		// constructor
		//-----------------------------------------------------------------------------------------------
		public COlpUtilWorkToolOrFrame( COlpUtilRobot robot, TxFrame frame )
		{
			m_robot = robot;
			m_frame = frame;
		}

		//-----------------------------------------------------------------------------------------------
		// constructor
		//-----------------------------------------------------------------------------------------------
		public COlpUtilWorkToolOrFrame( COlpUtilRobot robot, TxRobotWorkTool workTool )
		{
			m_robot = robot;
			m_workTool = workTool;
		}

		//-----------------------------------------------------------------------------------------------
		public override bool Equals( object obj )
		{
			// The exact type must match, so an instance of a derived class never equals a base
			// instance.
			if ( obj == null || GetType() != obj.GetType() ) {
				return false;
			}

			COlpUtilWorkToolOrFrame w = ( COlpUtilWorkToolOrFrame )obj;
			if ( w.IsWorkTool != IsWorkTool ) {
				return false; //a work tool cannot be a frame
			}
			if ( IsWorkTool ) {
				// Two wrappers holding different work tool objects with the same Guid count as
				// equal.
				return w.WorkTool.Guid == WorkTool.Guid;
			}
			else {
				return w.Frame == Frame;
			}
		}

		//-----------------------------------------------------------------------------------------------
		public override int GetHashCode()
		{
			// The hash comes from whichever object is wrapped, following the same branch as
			// Equals.
			if ( IsWorkTool ) {
				return m_workTool.GetHashCode();
			}
			else {
				return m_frame.GetHashCode();
			}
		}

		//-----------------------------------------------------------------------------------------------
		public bool IsWorkTool
		{ 
			get
			{
				return m_workTool != null;
			}
		}
		
		//-----------------------------------------------------------------------------------------------
		public bool IsPhysicalFrameWorkTool
		{
			get
			{
				// False for frames and for a null work tool, because `is` fails on null.
				return m_workTool is TxRobotPhysicalFrameWorkTool;
			}
		}

		//-----------------------------------------------------------------------------------------------
		public bool IsVirtualFrameWorkTool
		{
			get
			{
				return m_workTool is TxRobotVirtualFrameWorkTool;
			}
		}

		//-----------------------------------------------------------------------------------------------
		public bool IsFrame
		{
			get
			{
				return m_frame != null;
			}
		}

		//-----------------------------------------------------------------------------------------------
		public TxRobotWorkTool WorkTool
		{
			get
			{
				return m_workTool;
			}
		}

		//-----------------------------------------------------------------------------------------------
		public TxRobotPhysicalFrameWorkTool PhysicalFrameWorkTool
		{
			get
			{
				// Null for frames and for work tools of any other kind.
				return m_workTool as TxRobotPhysicalFrameWorkTool;
			}
		}

		//-----------------------------------------------------------------------------------------------
		public TxRobotVirtualFrameWorkTool VirtualFrameWorkTool
		{
			get
			{
				return m_workTool as TxRobotVirtualFrameWorkTool;
			}
		}

		//-----------------------------------------------------------------------------------------------
		public TxFrame Frame
		{
			get
			{
				return m_frame;
			}
		}

		//-----------------------------------------------------------------------------------------------
		public TxTransformation AbsoluteLocation
		{
			get
			{
				if ( m_workTool != null ) {
					// A virtual-frame work tool that is not attached to the flange returns its
					// stored TCPF offset as it is. Every other work tool has its TCPF absolute
					// location computed.
					if ( IsVirtualFrameWorkTool && !IsAttachedToRobotFlange ) {
						return VirtualFrameWorkTool.TCPFOffset;
					} else {
						return m_workTool.GetTCPFAbsoluteLocation();
					}
				}
				else if ( m_frame != null ) {
					return m_frame.AbsoluteLocation;
				}
				// This is reached only when nothing is wrapped, for example after Delete.
				return null;
			}
		}

		//-----------------------------------------------------------------------------------------------
		public string Name
		{
			get
			{
				if ( m_workTool != null ) {
					return m_workTool.Name;
				}
				else if ( m_frame != null ) {
					return m_frame.Name;
				}
				return null;
			}
		}

		//-----------------------------------------------------------------------------------------------
		public bool IsAttachedToRobotFlange 
		{
			get
			{
				// A work tool whose Tool is null counts as not attached.
				if ( m_workTool != null && m_workTool.Tool != null ) {
					return COlpUtilMisc.IsObjAttached( m_workTool.Tool as ITxLocatableObject, m_robot.Flange );
				}
				else if ( m_frame != null ) {
					// The robot's own tool frame counts as attached without any check.
					// AttachToRobotFlange and Detach also leave it alone.
					if ( m_frame == m_robot.Toolframe ) {
						return true;
					}
					return COlpUtilMisc.IsObjAttached( m_frame, m_robot.Flange );
				}
				return false;
			}
		}

		//----------------------------------------------------------------------------------------
		//----------------------------------------------------------------------------------------
		public override string ToString()
		{
			// Stays empty when nothing is wrapped.
			string sName = "";

			if ( IsFrame ) {
				sName = m_frame.Name;

				// For example, with tool prefix P and frame name P3 the prefix is removed to give
				// "3". NUMERIC then gives "3 - (defined)", NAME leaves "3", and any other type
				// gives "3 - (x)", where x is GetToolName(3).
				if ( sName.StartsWith( m_robot.ToolFramePrefix ) ) {
					sName = sName.Substring( m_robot.ToolFramePrefix.Length );
					if ( m_robot.ToolDefType != EnumOlpUtilToolUframeType.NAME && m_robot.ToolDefType != EnumOlpUtilToolUframeType.NUMERIC ) {
						sName = string.Format( "{0} - ({1})", sName, m_robot.GetToolName( COlpUtilMisc.StringToInt( sName ) ) );
					}
					else if ( m_robot.ToolDefType == EnumOlpUtilToolUframeType.NUMERIC ) {
						sName += " - (defined)";
					}
				}
				// This test runs on the name as already changed by the tool-prefix step.
				if ( sName.StartsWith( m_robot.UserFramePrefix ) ) {
					sName = sName.Substring( m_robot.UserFramePrefix.Length );
					if ( m_robot.UserFrameDefType != EnumOlpUtilToolUframeType.NAME && m_robot.UserFrameDefType != EnumOlpUtilToolUframeType.NUMERIC ) {
						sName = string.Format( "{0} - ({1})", sName, m_robot.GetUserFrameName( COlpUtilMisc.StringToInt( sName ) ) );
					}
					else if ( m_robot.UserFrameDefType == EnumOlpUtilToolUframeType.NUMERIC ) {
						sName += " - (defined)";
					}
				}
			}
			else if ( IsWorkTool ) {
				sName = m_workTool.Name;
				// The prefix is removed only when the tool definition type is not NAME. The " -
				// (wt)" suffix is added in every case.
				if ( m_robot.ToolDefType != EnumOlpUtilToolUframeType.NAME && sName.StartsWith( m_robot.WorkToolPrefix ) ) {
					sName = sName.Substring( m_robot.WorkToolPrefix.Length );
				}
				sName += " - (wt)";
			}

			return sName;
		}

		//-----------------------------------------------------------------------------------------------
		public void AttachToRobotFlange()
		{
			if ( m_workTool != null ) {
				// The tool object is attached, not the work tool itself. Nothing happens when
				// there is no Tool.
				if( m_workTool.Tool != null ) {
					( m_workTool.Tool as ITxLocatableObject ).AttachTo( m_robot.Flange as ITxLocatableObject );
				}
			}
			else if ( m_frame != null && m_frame != m_robot.Toolframe && m_frame.CanAttachTo( m_robot.Flange as ITxLocatableObject ) ) {
				// A frame is attached only if it is not the robot's tool frame and CanAttachTo
				// allows it. Otherwise the call does nothing.
				m_frame.AttachTo( m_robot.Flange as ITxLocatableObject );
			}
		}

		//-----------------------------------------------------------------------------------------------
		public void Detach()
		{
			if ( m_workTool != null ) {
				if ( m_workTool.Tool != null ) {
					(m_workTool.Tool as ITxLocatableObject ).Detach();
				}
			}
			else if ( m_frame != null && m_frame != m_robot.Toolframe ) {
				// The robot's tool frame is never detached.
				m_frame.Detach();
			}
		}

		//-----------------------------------------------------------------------------------------------
		public void Delete()
		{
			if ( m_workTool != null ) {
				// The work tool is removed from the robot's tool box, and the field is cleared so
				// the wrapper no longer holds anything.
				m_robot.ToolBox.RemoveTool(m_workTool);
				m_workTool = null;
			}
			else if ( m_frame != null ) {
				// The frame is deleted and the field is cleared, so IsFrame then returns false.
				m_frame.Delete();
				m_frame = null;
			}
		}
	}
}
