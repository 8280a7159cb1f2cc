using Tecnomatix.Engineering;
using Tecnomatix.Engineering.PrivateImplementationDetails;

namespace TxEuOlpUtil
{
	/// <summary>
	/// This class server as the implemenation class of the ITxVrcController APIs.
	/// This class is the VRC replacement for CCoOlpUtilMopSim, and it generally implements 
	/// exactly the same methods by calling the same methods in its VrcSim member.
	/// </summary>
	public abstract class CCoOlpUtilVrcSim :
		CCoOlpUtilMopSim,
		ITxVRCController,
		ITxRobotSimulationController
	{
		/// <summary>
		/// Public constructor.
		/// </summary>
		public CCoOlpUtilVrcSim()
			: base(false)
		{
			if(COlpUtilMisc.IsVrcAsyncFeatureToggledOn)
				TxApplication.ActiveDocument.SimulationPlayer.TimeIntervalReached
					+= OnTimeIntervalReached;
		}

		/// <see cref="ITxVRCController.Init(TxRobot)"/>
		public void
			Init(TxRobot robot)
		{
			VrcSim.Init(robot);
		}

		/// <see cref="ITxVRCController.GetNextRobotPosition(out double, out double, out double, out double, out double, out double, out double)"/>
		public bool
			GetNextRobotPosition(
			                     out double msStepTime
			,			                     out double j1
			,			                     out double j2
			,			                     out double j3
			,			                     out double j4
			,			                     out double j5
			,			                     out double j6)
		{
			double[] pose = new double[6];
			bool res = GetNextRobotPosition(out msStepTime, out pose);
			if (res == true)
			{
				j1 = pose[0];
				j2 = pose[1];
				j3 = pose[2];
				j4 = pose[3];
				j5 = pose[4];
				j6 = pose[5];
				return res;
			}
			j1 = j2 = j3 = j4 = j5 = j6 = 0;
			return res;
		}

		/// <see cref="ITxVRCController.GetNextRobotPosition(out double, out double[])"/>
		public bool
			GetNextRobotPosition(
			out double msStepTime
			, out double[] nextPose) 
		{
			bool bRes = false;
			if ((VrcSim != null) && (VrcSim.RobotSystem != null))
			{
				bRes = VrcSim.GetNextRobotPosition(out msStepTime, out nextPose);
				// store the vrc pose calculated during the GetNextRobotPosition().
				if (bRes)
					VrcSim.StoreVrcPose(nextPose);
			}
			else
			{
				msStepTime = 0d;
				if (VrcSim != null)
					nextPose = VrcSim.LastValidVrcPose.ToArray();
				else
					nextPose = null;
				bRes = false;
			}
			return bRes;
		}

        /// <see cref="ITxVRCController.Clear()"/>
		public override void Clear()
		{
			m_app.Clear();
		}

		/// <summary>
		/// Called when the document is beeing unloaded.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		protected override void OnActiveDocumentUnloading(object sender, TxDocument_UnloadingEventArgs args)
		{
			// detach connection between signaling from sim-player and detection.

			if (COlpUtilMisc.IsVrcAsyncFeatureToggledOn)
			TxApplication.ActiveDocument.SimulationPlayer.TimeIntervalReached
				-= OnTimeIntervalReached;
			
			base.OnActiveDocumentUnloading(sender, args);
		}

		#region Private Properties

		/// <summary>
		/// Returns the internal application (cast into derived COlpUtilVrcSim type).
		/// Private implementation.
		/// </summary>
		COlpUtilVrcSim VrcSim
		{
			get
			{
				return m_app as COlpUtilVrcSim;
			}
		}

		#endregion //Private Properties

		#region Private handlers

		/// <summary>
		/// Listens for a 'time interval reached' notification from the player.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		void OnTimeIntervalReached(object sender, 
												TxSimulationPlayer_TimeIntervalReachedEventArgs args)
		{
			if(m_app != null)
			VrcSim.OnTimeIntervalReached();
		}

	    #endregion  //Private handlers
	}
}
