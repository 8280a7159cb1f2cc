/*
 * Simulates welding and signal commands for a robot program as chains of steps, each returning a
 * simulation status. A step that starts a motion or a wait registers the next step with m_sim
 * (pose reached, location reached or time reached) and returns WAIT_CALLBACK. PROCESS_NEXT_STEP
 * ends a chain, and FAILURE is returned when a servo motion cannot be started. State passes
 * between steps in an ArrayList whose positional layout each later step checks by count and type
 * before use. Pneumatic welds drive guns to their CLOSE pose and wait the weld time; servo welds
 * move the gun's external robot axis closed and then back to its departure value. Signal sends
 * resolve aliases and output-signal names and go either to the simulation or to the robot held in
 * the m_currDestination field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.Olp.PrivateImplementationDetails;
using Tecnomatix.Engineering.Ui;

namespace TxEuOlpUtil
{
    public partial class COlpUtilDefaultCommandExecutor
    {
        #region Private and Protected Methods

        /// <summary>
        /// Drives a pneumatic servo gun's main joint to the opening value stored on the location.
        /// actionParams must hold exactly the gun. The move is delegated to SimulateDriveDevice
        /// with the device's current pose, so all other joints keep their present values. Errors
        /// return PROCESS_NEXT_STEP, so the simulation carries on with the next step.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulatePneumaticServoGunToState(COlpUtilLocation loc, ArrayList actionParams)
        {
            if (actionParams.Count != 1)
            {
                m_sim.ReportInternalError("SimulatePneumaticServoGunToState - wrong parameters number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            COlpUtilPneumaticServoGun currGun = actionParams[0] as COlpUtilPneumaticServoGun;

            if (currGun == null)
            {
                m_sim.ReportInternalError("SimulatePneumaticServoGunToState - wrong parameters types");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // -999999.270471 is compared here as the marker for an unset value. It is checked
            // before the unit handling and again after it, so the marker itself is never
            // converted.
            double gunvalue = loc.SwGunPosition;

            // The unit decision reads the joint type of loc.ActiveGun, while the pose written
            // below belongs to the gun passed in actionParams.
            if (loc.ActiveGunType == EnumOlpUtilGunType.PNEUMATIC_SERVO &&
                gunvalue != -999999.270471)
            {
                //  Check if should convert from rad to deg
                COlpUtilPneumaticServoGun gun = loc.ActiveGun as COlpUtilPneumaticServoGun;
                if (gun.MainJoint != null && gun.MainJoint.Type == TxJoint.TxJointType.TxJointType_revolute)
                {
                    gunvalue = COlpUtilMath.DegToRad(gunvalue);
                }
            }

            if (gunvalue == -999999.270471)
            {
                m_sim.ReportError("SIM_PNEUMATIC_SERVO_GUNSTATE_FAILED_NO_OPENING_POSITION");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // Only the main joint at MainJointIdx is replaced in the copy of the current pose. For
            // example, joints [j0, j1] with MainJointIdx 1 become [j0, gunvalue].
            TxPoseData poseData = currGun.Device.CurrentPose;
            COlpUtilMisc.UpdateJointValueInPoseData(poseData, currGun.MainJointIdx, gunvalue);

            // Only an SwGunWait of TRUE passes true as the wait flag; every other enum value,
            // including an unset one, passes false.
            bool wait = loc.SwGunWait == EnumOlpUtilBool.TRUE;

            return this.SimulateDriveDevice(loc, currGun.Device, poseData, wait, null, null);
        }


        /// <summary>
        /// First step of a pneumatic weld. It drives the active gun, and a second active gun if one
        /// exists, to the device pose named CLOSE, then waits for that pose before
        /// SimulatePneumaticWeldStep2 runs. The callback list is built as [loc, gun] or [loc, gun,
        /// secGun], which is the 2- or 3-element layout that Step2 and both Step3 variants accept.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulatePneumaticWeld(COlpUtilLocation loc, ArrayList additionalParams)
        {

            m_sim.ReportDebugNote("Simulate pneumatic weld (close gun)");

            ArrayList clbkParams = new ArrayList();
            clbkParams.Add(loc);

            try
            {
                COlpUtilGun gun = this.GetActiveGun(loc);
                COlpUtilGun secGun = this.GetSecondActiveGun(loc);

                // The gun is added even when null, but the null case is handled just below and
                // never reaches a callback.
                clbkParams.Add(gun);

                if (gun != null)
                {
                    TxPose closePose = COlpUtilMisc.GetPoseByName(gun.TxGun as ITxDevice, "CLOSE");
                    if (closePose == null)
                    {
                        m_sim.ReportError("SIM_WELD_FAILED_NO_CLOSE_POSE");
                        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                    }

                    m_sim.ReportSimulationViewMessage("Driving gun {0} to {1}", gun.Name, closePose.Name);
                    m_sim.EngineServices.DriveDevice(gun.TxGun as ITxDevice, closePose);
                    // With one gun the chain waits on a single device/pose pair. The two-gun
                    // branch below waits until both guns reach their CLOSE poses.
                    if (secGun == null)
                    {
                        m_sim.RegisterToDeviceReachedPoseNotification(
                            gun.TxGun as ITxDevice, closePose, SimulatePneumaticWeldStep2, clbkParams);
                        return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
                    }

                    // The second gun is added here, so the callback list has three elements only
                    // on the two-gun path.
                    clbkParams.Add(secGun);

                    // The first gun has already been told to move by this point. A missing CLOSE
                    // pose on the second gun therefore reports an error after the first gun's
                    // motion was issued.
                    TxPose secClosePose = COlpUtilMisc.GetPoseByName(secGun.TxGun as ITxDevice, "CLOSE");
                    if (secClosePose == null)
                    {
                        m_sim.ReportError("SIM_WELD_FAILED_NO_CLOSE_POSE");
                        return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                    }

                    m_sim.ReportSimulationViewMessage("Driving gun {0} to {1}", secGun.Name, secClosePose.Name);
                    m_sim.EngineServices.DriveDevice(secGun.TxGun as ITxDevice, secClosePose);
                    List<ITxDevice> devs = new List<ITxDevice>();
                    devs.Add(gun.TxGun as ITxDevice);
                    devs.Add(secGun.TxGun as ITxDevice);
                    List<TxPose> poses = new List<TxPose>();
                    poses.Add(closePose);
                    poses.Add(secClosePose);
                    m_sim.RegisterToDevicesReachedPosesNotification(
                        devs, poses, SimulatePneumaticWeldStep2, clbkParams);
                    return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
                }
                else
                {
                    m_sim.ReportError("SIM_WELD_FAILED_NO_GUN");
                }
            }
            catch (COlpUtilWrongToolTypeException)
            {
                // The catch covers the gun lookups and everything else in the try, so a wrong tool
                // type found anywhere there ends this weld with an error rather than propagating.
                m_sim.ReportError("SIM_WELD_FAILED_WRONG_TOOL_TYPE");
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Runs when the gun or guns reach CLOSE. It picks the third step by the first gun's type,
        /// then either waits SwTotalWeldTime through a WELDING time notification or calls the third
        /// step at once with the same list. For example, a weld time of 0.5 registers a 0.5 wait
        /// and returns WAIT_CALLBACK, while a weld time of 0 runs the third step now and returns
        /// that step's status.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulatePneumaticWeldStep2(ArrayList actionParams)
        {
            m_sim.ReportDebugNote("Simulate pneumatic weld step 2 (wait welding time)");

            if (actionParams.Count < 2 || actionParams.Count > 3)
            {
                m_sim.ReportInternalError("SimulatePneumaticWeldStep2 - wrong parameters number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            COlpUtilLocation loc = actionParams[0] as COlpUtilLocation;

            if (loc == null)
            {
                m_sim.ReportInternalError("SimulatePneumaticWeldStep2 - wrong parameters number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // Two guns are recognised only by the list length set in SimulatePneumaticWeld. A
            // third element of another type fails the check below.
            bool twoGuns = actionParams.Count == 3;
            COlpUtilGun gun = actionParams[1] as COlpUtilGun;
            COlpUtilGun secGun = twoGuns ? actionParams[2] as COlpUtilGun : null;

            if (gun == null || (twoGuns && secGun == null))
            {
                m_sim.ReportInternalError("SimulatePneumaticWeldStep2 - wrong parameters type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            OlpUtilOnTuneEventDelegate step3Delegate = null;
            // Only the first gun's type decides this. In the two-gun case,
            // SimulatePneumaticServoWeldStep3 then also requires the second gun to be a pneumatic
            // servo gun.
            if (gun.Type == EnumOlpUtilGunType.PNEUMATIC_SERVO)
            {
                step3Delegate = SimulatePneumaticServoWeldStep3;
            }
            else
            {
                step3Delegate = SimulatePneumaticWeldStep3;
            }
            try
            {
                double weldTime = loc.SwTotalWeldTime;

                if (weldTime > 0)
                {
                    m_sim.RegisterToTimeReachedNotification(EnumOlpUtilWaitTimeType.WELDING, weldTime, step3Delegate, actionParams);
                    return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
                }
                else
                {
                    return step3Delegate(actionParams);
                }
            }
            catch
            {
                // An exception while reading the weld time, registering the wait or running the
                // third step directly is reported against the weld-time name, and the chain ends
                // with PROCESS_NEXT_STEP.
                m_sim.ReportError("SIM_FAILED_TO_EXECUTE", COlpUtilDefaultCommandExecutor.C_STR_WELD_TIME_NAME);
            }
            return  EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }


        /// <summary>
        /// Final step of a plain pneumatic weld. It moves no device and always returns
        /// PROCESS_NEXT_STEP.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulatePneumaticWeldStep3(ArrayList actionParams)
        {
            ArrayList robPrmArraylist = new ArrayList();
            COlpUtilLocation loc = actionParams[0] as COlpUtilLocation;

            if (loc != null)
            {
                robPrmArraylist.Add(loc.TxLocation);
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }


        /// <summary>
        /// Final step for pneumatic servo guns, run after the weld time. It calls
        /// JumpBalancingJoints with OPEN on each gun, then ends the chain. It expects the same
        /// [loc, gun] or [loc, gun, secGun] list as Step2.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulatePneumaticServoWeldStep3(ArrayList actionParams)
        {
            m_sim.ReportDebugNote("Simulate pneumatic servo weld step 3 (reopen balancing joints)");

            // The location at index 0 is only type-checked here and is not used further.
            if (actionParams.Count < 2 || actionParams.Count > 3 || !(actionParams[0] is COlpUtilLocation))
            {
                m_sim.ReportInternalError("SimulatePneumaticServoWeldStep3 - wrong parameters number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            bool twoGuns = actionParams.Count == 3;
            COlpUtilPneumaticServoGun gun = actionParams[1] as COlpUtilPneumaticServoGun;
            COlpUtilPneumaticServoGun secGun = twoGuns ? actionParams[2] as COlpUtilPneumaticServoGun : null;

            if (gun == null || (twoGuns && secGun == null))
            {
                m_sim.ReportInternalError("SimulatePneumaticServoWeldStep3 - wrong parameters type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            gun.JumpBalancingJoints(EnumOlpUtilSwGunState.OPEN);

            if (twoGuns)
            {
                secGun.JumpBalancingJoints(EnumOlpUtilSwGunState.OPEN);
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }


        /// <summary>
        /// First step of a servo weld, where each gun is driven through a robot external axis. It
        /// sets each gun's axis in the arrival external axes data to its close value. It then
        /// starts a joint or PTP motion to that data, through the RRS simulator when RrsSim is set
        /// and through the MOP engine otherwise. It waits for an Exact arrival before
        /// SimulateServoWeldStep2 runs. If the motion cannot be started, it returns FAILURE rather
        /// than PROCESS_NEXT_STEP.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateServoWeld(COlpUtilLocation loc, ArrayList additionalParams)
        {
            m_sim.ReportDebugNote("Simulate servo weld (close gun)");

            COlpUtilServoGun gun = this.GetActiveGun(loc) as COlpUtilServoGun;
            COlpUtilServoGun secGun = this.GetSecondActiveGun(loc) as COlpUtilServoGun;
            bool twoGuns = secGun != null;

            // -99999 in RobotExternalJointIdx means the gun has no external axis on the robot.
            // That index is used to index the axes array below.
            if (gun.RobotExternalJointIdx == -99999)
            {
                m_sim.ReportError("SIM_SERVO_WELD_FAILED_ACTIVE_GUN_NOT_CONNECTED", gun.Name);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            if (twoGuns && secGun.RobotExternalJointIdx == -99999)
            {
                m_sim.ReportError("SIM_SERVO_WELD_FAILED_ACTIVE_GUN_NOT_CONNECTED", secGun.Name);
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // A close value that comes back unset is replaced by 0, so the axis is still driven.
            // For example, unset becomes 0 and 12.5 stays 12.5.
            double closeValue = this.GetMainJointCloseValue(gun);
            if (closeValue == -999999.270471)
            {
                closeValue = 0;
            }

            // In the one-gun case secCloseValue just mirrors closeValue and is not used.
            double secCloseValue = closeValue;
            if (twoGuns)
            {
                secCloseValue = this.GetMainJointCloseValue(secGun);
                if (secCloseValue == -999999.270471)
                {
                    secCloseValue = 0;
                }
            }

            // Only the gun axes are overwritten; every other external axis keeps its arrival value
            // from the location.
            TxRobotExternalAxisData[] extAxesData = this.GetArrivalExternalAxesData(loc);
            extAxesData[gun.RobotExternalJointIdx].JointValue = closeValue;
            if (twoGuns)
            {
                extAxesData[secGun.RobotExternalJointIdx].JointValue = secCloseValue;
            }

            if (RrsSim != null)
            {
                try
                {
                    RrsSim.RrsEngineServices.SelectMotionType(TxRRSMotionType.Joint);
                    COlpUtilLocation targetLoc = RrsSim.SetNextTarget(extAxesData);
                    if (targetLoc != null)
                    {
                        // The target returned by SetNextTarget is stored on
                        // m_sim.StoredServoWeldLoc. A null return leaves the previously stored
                        // value in place.
                        m_sim.StoredServoWeldLoc = targetLoc.TxLocation;
                    }
                }
                catch (TxRRSException e)
                {
                    string errMsg = m_sim.RobotSystem.GetRrsExceptionMessage(e);
                    m_sim.ReportError("SIM_SERVO_WELD_CLOSE_FAILED", errMsg);
                    return EnumOlpUtilSimulationStatus.FAILURE;
                }

                // StartMotion runs only after SetNextTarget succeeds. A TxRRSException above
                // returns before any motion starts.
                RrsSim.RrsEngineServices.StartMotion();
            }
            else
            {
                try
                {
                    TxRoboticLocationOperationMotionParameters mop = m_sim.MopMotionParamsHandler.GetMotionParams(false);
                    // On the MOP path the stored location is the currently simulated location, not
                    // a newly computed target.
                    m_sim.StoredServoWeldLoc = m_sim.CurrentSimulatedLocation.TxLocation;
                    mop.MotionType = TxMotionType.PTP;
                    mop.RobotExternalAxes = extAxesData;
                    m_sim.MopEngineServices.StartMotionToTarget(mop);
                }
                catch (Exception e)
                {
                    m_sim.ReportError("SIM_SERVO_WELD_CLOSE_FAILED", e.Message);
                    return EnumOlpUtilSimulationStatus.FAILURE;
                }
            }

            // The Departed event carries only the first gun's device and close value; no separate
            // event is raised for the second gun here.
            m_sim.NotifySimulationEvent(new TxOlpCTREventInfo(TxOlpCTRInternalEvent.SecondServoStarts, TxOlpCTREventStatus.Departed, gun.Device, loc.Robot.TxRobot, closeValue));

            // Changes the location itself when its servo value is unset and its gun state is OPEN
            // or SEMI_OPEN. ServoGunValue takes the main-joint value from that state's pose, and
            // SwGunState becomes UNDEFINED. For example, a revolute main joint at 0.5 in the pose
            // is reported and stored as about 28.65. This runs before GetDepartureExternalAxesData
            // is called at the end of the method.
            if (loc.ServoGunValue == -999999.270471)
            {
                EnumOlpUtilSwGunState gunState = loc.SwGunState;
                if (gunState == EnumOlpUtilSwGunState.OPEN || gunState == EnumOlpUtilSwGunState.SEMI_OPEN)
                {
                    TxPose statePose = gun.GetPose(gunState);
                    int jointIdx = gun.MainJointIdx;
                    if (statePose != null && jointIdx != -99999)
                    {
                        // The value is converted with RadToDeg only for revolute joints; prismatic
                        // values are stored as read.
                        double jointValue = (double)statePose.PoseData.JointValues[jointIdx];
                        if (gun.MainJoint.Type == TxJoint.TxJointType.TxJointType_revolute)
                        {
                            jointValue = COlpUtilMath.RadToDeg(jointValue);
                        }
                        m_sim.ReportWarning("SIM_SETTING_MISSING_SERVO_VALUE_FROM_GUN_STATE", gunState.ToString(), COlpUtilMisc.DoubleToString(jointValue));
                        loc.ServoGunValue = jointValue;
                        loc.SwGunState = EnumOlpUtilSwGunState.UNDEFINED;
                    }
                }
            }

            // Same fill for the second gun, using the location's second-gun value and second-gun
            // state.
            if (twoGuns && loc.SecondServoGunValue == -999999.270471)
            {
                EnumOlpUtilSwGunState secGunState = loc.SecondSwGunState;
                if (secGunState == EnumOlpUtilSwGunState.OPEN || secGunState == EnumOlpUtilSwGunState.SEMI_OPEN)
                {
                    TxPose secStatePose = secGun.GetPose(secGunState);
                    int secJointIdx = secGun.MainJointIdx;
                    if (secStatePose != null && secJointIdx != -99999)
                    {
                        double secJointValue = (double)secStatePose.PoseData.JointValues[secJointIdx];
                        if (secGun.MainJoint.Type == TxJoint.TxJointType.TxJointType_revolute)
                        {
                            secJointValue = COlpUtilMath.RadToDeg(secJointValue);
                        }
                        m_sim.ReportWarning("SIM_SETTING_MISSING_SERVO_VALUE_FROM_GUN_STATE", secGunState.ToString(), COlpUtilMisc.DoubleToString(secJointValue));
                        loc.SecondServoGunValue = secJointValue;
                        loc.SecondSwGunState = EnumOlpUtilSwGunState.UNDEFINED;
                    }
                }
            }

            // Callback layout for Step2 is [closeValue, departure external axes, gun], with secGun
            // as a fourth element when two guns are used.
            ArrayList stepParams = new ArrayList();
            stepParams.Add(closeValue);
            stepParams.Add(this.GetDepartureExternalAxesData(loc));
            stepParams.Add(gun);
            if (twoGuns)
            {
                stepParams.Add(secGun);
            }

            m_sim.RegisterToLocationReachedNotification(TxRobotTargetReachAccuracy.Exact,
                this.SimulateServoWeldStep2, stepParams);
            return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
        }


        /// <summary>
        /// Runs when the robot reaches the close target exactly. It raises the Arrived event with
        /// the close value and moves the balancing joints of both guns to CLOSE. It then waits
        /// SwTotalWeldTime, or, if that is zero or less, calls SimulateServoWeldStep3 directly.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateServoWeldStep2(COlpUtilLocation loc, ArrayList actionParams)
        {
            m_sim.ReportDebugNote("Simulate servo weld step 2 (close balancing joints and wait welding time)");

            COlpUtilServoGun gun = null;

            // The second gun is present only as a fourth element; a 3-element list means one gun.
            if (actionParams.Count == 4)
            {
                gun = actionParams[3] as COlpUtilServoGun;
            }

            // Accepts 3 elements, or 4 with a servo gun in the last slot. A 4-element list whose
            // last item is not a servo gun is rejected.
            if (actionParams.Count != 3 && gun == null)
            {
                m_sim.ReportInternalError("SimulateServoWeldStep3 - wrong parameters number");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // Index 2 holds the first gun, placed there by SimulateServoWeld.
            COlpUtilServoGun gunsForMotionParams = actionParams[2] as COlpUtilServoGun;

            // Index 0 holds the close value from SimulateServoWeld, after any unset value was
            // turned into 0.
            double gunValue = COlpUtilMisc.ObjectToDouble(actionParams[0]);
            m_sim.NotifySimulationEvent(new TxOlpCTREventInfo(TxOlpCTRInternalEvent.SecondServoStarts, TxOlpCTREventStatus.Arrived, gunsForMotionParams.Device, loc.Robot.TxRobot, gunValue));
            if (gunsForMotionParams != null)
            {
                gunsForMotionParams.JumpBalancingJoints(EnumOlpUtilSwGunState.CLOSE);
            }

            if (gun != null)
            {
                gun.JumpBalancingJoints(EnumOlpUtilSwGunState.CLOSE);
            }

            // Shifts the layout to [loc, closeValue, departure axes, gun, secGun?].
            // SimulateServoWeldStep3 and SimulateServoWeldStep4 read the axes at index 2, the gun
            // at index 3 and the second gun at index 4 from this shape. The insert changes the
            // same list object this callback received.
            actionParams.Insert(0, loc);
            try
            { 
                double weldTime = loc.SwTotalWeldTime;

                if (weldTime > 0)
                { 
                    m_sim.RegisterToTimeReachedNotification(EnumOlpUtilWaitTimeType.WELDING, weldTime, SimulateServoWeldStep3, actionParams);
                    return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
                }
                else
                {
                    // With a zero weld time there is no wait callback between closing and
                    // reopening. The display is therefore refreshed here, when the player is in
                    // refresh mode, before Step3 starts the reopen motion.
                    if (TxApplication.ActiveDocument.SimulationPlayer.RefreshMode)
                    {
                        TxApplication.RefreshDisplay();
                    }
                    return SimulateServoWeldStep3(actionParams);
                }
            }
            catch
            {
                m_sim.ReportError("SIM_FAILED_TO_EXECUTE", COlpUtilDefaultCommandExecutor.C_STR_WELD_TIME_NAME);
            }
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Reopens the gun or guns after the weld time. Balancing joints jump to OPEN, and the
        /// departure external axes captured in SimulateServoWeld become the next motion target. An
        /// Exact location-reached callback then hands the same list to SimulateServoWeldStep4. As
        /// in the close step, a failed motion start returns FAILURE.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateServoWeldStep3(ArrayList actionParams)
        {
            m_sim.ReportDebugNote("Simulate servo gun step 3 (reopen to departure gun position)");

            COlpUtilLocation loc = actionParams[0] as COlpUtilLocation;

            if (loc == null)
            {
                m_sim.ReportInternalError("SimulateServoWeldStep3 - wrong parameters types");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            COlpUtilServoGun secGun = null;

            // Five elements mean a second gun was passed on through Step2, and it must be a servo
            // gun.
            if (actionParams.Count == 5)
            {
                secGun = actionParams[4] as COlpUtilServoGun;
                if (secGun == null)
                {
                    m_sim.ReportInternalError("SimulateServoWeldStep3 - wrong parameters number");
                    return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
                }
            }

            TxRobotExternalAxisData[] extAxesData = actionParams[2] as TxRobotExternalAxisData[];
            COlpUtilServoGun gun = actionParams[3] as COlpUtilServoGun;

            if (extAxesData == null)
            {
                m_sim.ReportInternalError("SimulateServoWeldStep3 - wrong parameters types");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            if (gun != null)
            {
                gun.JumpBalancingJoints(EnumOlpUtilSwGunState.OPEN);
            }

            if (secGun != null)
            {
                secGun.JumpBalancingJoints(EnumOlpUtilSwGunState.OPEN);
            }
            // The Departed event reports the first gun's axis value from the departure data, which
            // is the value the gun reopens to.
            double gunValue = extAxesData[gun.RobotExternalJointIdx].JointValue;
            m_sim.NotifySimulationEvent(new TxOlpCTREventInfo(TxOlpCTRInternalEvent.SecondServoStarts, TxOlpCTREventStatus.Departed, gun.Device, m_sim.RobotSystem.Robot.TxRobot, gunValue));

            if (RrsSim != null)
            {
                try
                {
                    // RRS motion parameters for the reopen are set from the location before the
                    // target is given, whereas the close step selects joint motion directly.
                    SetServoReopenRrsMotionParameters(loc);
                    RrsSim.SetNextTarget(extAxesData);
                }
                catch (TxRRSException e)
                {
                    string errMsg = m_sim.RobotSystem.GetRrsExceptionMessage(e);
                    m_sim.ReportError("SIM_SERVO_WELD_REOPEN_FAILED", errMsg);
                    return EnumOlpUtilSimulationStatus.FAILURE; 
                }

                RrsSim.RrsEngineServices.StartMotion();
            }
            else
            {
                try
                {
                    // The MOP path uses the current motion parameters with PTP motion and the
                    // departure axes as target. StoredServoWeldLoc is not updated on reopen.
                    TxRoboticLocationOperationMotionParameters mop = m_sim.MopMotionParamsHandler.GetMotionParams(false);
                    mop.MotionType = TxMotionType.PTP;
                    mop.RobotExternalAxes = extAxesData;
                    m_sim.MopEngineServices.StartMotionToTarget(mop);
                }
                catch (Exception e)
                {
                    m_sim.ReportError("SIM_SERVO_WELD_REOPEN_FAILED", e.Message);
                    return EnumOlpUtilSimulationStatus.FAILURE;
                }
            }

            m_sim.RegisterToLocationReachedNotification(TxRobotTargetReachAccuracy.Exact,
                this.SimulateServoWeldStep4, actionParams);
            return EnumOlpUtilSimulationStatus.WAIT_CALLBACK;
        }

        /// <summary>
        /// Final servo weld step. Once the reopen target is reached exactly, it raises the Arrived
        /// event for the first gun with its departure axis value and ends the chain. It reads the
        /// [loc, closeValue, axes, gun, ...] list built in Step2, while the location itself comes
        /// from the notification.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateServoWeldStep4(COlpUtilLocation loc, ArrayList additionalParams)
        {
            var extAxesData = additionalParams[2] as TxRobotExternalAxisData[];
            var gun = additionalParams[3] as COlpUtilServoGun;

            if (extAxesData == null)
            {
                m_sim.ReportInternalError("SimulateServoWeldStep4 - wrong parameters types");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }
            double gunValue = extAxesData[gun.RobotExternalJointIdx].JointValue;
            m_sim.NotifySimulationEvent(new TxOlpCTREventInfo(TxOlpCTRInternalEvent.SecondServoStarts, TxOlpCTREventStatus.Arrived, gun.Device, loc.Robot.TxRobot, gunValue));
            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }

        /// <summary>
        /// Sends one signal value, with actionParams as [signal name, value]. The value is tried as
        /// both an int and a double and is rejected only if neither conversion gives a set value.
        /// Group-signal aliases are sent through their group object. Otherwise the name is resolved
        /// to a PLC alias or a robot output signal and sent either to the robot in
        /// m_currDestination or to the simulation, followed by a Departed and then an Arrived
        /// SendSignal event.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateSendSignalStep2(COlpUtilLocation loc, ArrayList actionParams)
        {
            if (actionParams.Count != 2)
            {
                m_sim.ReportInternalError("SimulateSendSignalStep2 : wrong number of parameters");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            string signalName = actionParams[0] as string;
            object param = actionParams[1];
            Int32 intVal = COlpUtilMisc.ObjectToInt(param);
            double realVal = COlpUtilMisc.ObjectToDouble(param);

            // -99999 and -999999.270471 are compared here as the unset results of the int and
            // double conversions.
            if (signalName == null || (intVal == -99999 && realVal == -999999.270471))
            {
                m_sim.ReportInternalError("SimulateSendSignalStep2 : wrong params type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            TxRobot currDestRobot = null;
            // SimulateSendSignalToRobotStep2 sets m_currDestination for the length of this call. A
            // destination that is not a TxRobot leaves currDestRobot null, so the signal goes to
            // the simulation.
            if (m_currDestination != null)
            {
                currDestRobot = m_currDestination as TxRobot;
            }

            string plcSignalName = null;
            string groupAliasName = null;
            IOlpUtilGroupSignal groupSignal = null;
            // Group aliases are sent only when the value converts to an int; a real-only value for
            // a group alias sends nothing and raises no event. The group path also ignores
            // currDestRobot.
            if (RobotSystem.IsSignalAlias(signalName, out groupSignal))
            {
                if (intVal != -99999)
                {
                    // Standard Values
                    if (groupSignal is COlpUtilGroupSignalDefinedAsInt)
                    {
                        groupAliasName = signalName;
                        signalName = ((COlpUtilGroupSignalDefinedAsInt)groupSignal).GroupSignalName;
                        m_sim.DisplayMessage(true, "SENDING_ALIAS_SIGNAL", groupAliasName, signalName, intVal);
                        ((COlpUtilGroupSignalDefinedAsInt)groupSignal).SendSignal(m_sim, groupAliasName, (decimal)intVal);
                    }
                    else if (groupSignal is COlpUtilGroupSignalDefinedAsBoolList)
                    {
                        groupAliasName = signalName;
                        // The message shows the bool list as a range of its first and last signal
                        // names; for example, signals A, B and C display as "A...C".
                        // BoolSignalCount must be at least 1.
                        signalName = String.Format("{0}...{1}", ((COlpUtilGroupSignalDefinedAsBoolList)groupSignal).BoolSignalNames[0], ((COlpUtilGroupSignalDefinedAsBoolList)groupSignal).BoolSignalNames[((COlpUtilGroupSignalDefinedAsBoolList)groupSignal).BoolSignalCount - 1]);
                        m_sim.DisplayMessage(true, "SENDING_ALIAS_SIGNAL", signalName, groupAliasName, intVal);
                        ((COlpUtilGroupSignalDefinedAsBoolList)groupSignal).SendSignal(m_sim, (decimal)intVal);
                    }
                }
            }
            else
            {
                // A plain alias is replaced by its PLC signal name, and the alias is kept for the
                // message.
                if (RobotSystem.IsSignalAlias(signalName, out plcSignalName))
                {
                    groupAliasName = signalName;
                    signalName = plcSignalName;
                }
                else
                {
                    // A robot output signal is sent under its private name. If none is found, the
                    // original name is still sent, with a warning only in line simulation without
                    // a destination robot.
                    TxPlcFromRobotSignal outSignal = m_sim.RobotSystem.GetOutputSignalByName(signalName);
                    if (outSignal != null)
                    {
                        signalName = COlpUtilMisc.GetSignalPrivateName(outSignal);
                    }
                    else if ((m_sim.IsLineSimulation) && (currDestRobot == null))
                    {
                        m_sim.ReportWarning("SIM_OUTPUT_SIGNAL_NOT_FOUND", signalName);
                    }
                }
            
                try
                {
                    if (currDestRobot != null)
                    {
                        // The integer form wins whenever the int conversion succeeded, so a value
                        // that converts both ways is sent as an int.
                        if (intVal != -99999)
                        {
                            m_sim.DisplayMessage(true, "SENDING_SIGNAL_TO_ROBOT", signalName, intVal, currDestRobot.Name);
                            m_sim.EngineServices.SendSignalToRobot(currDestRobot, signalName, intVal);
                        }
                        else
                        {
                            m_sim.DisplayMessage(true, "SENDING_SIGNAL_TO_ROBOT", signalName, realVal, currDestRobot.Name);
                            m_sim.EngineServices.SendSignalToRobot(currDestRobot, signalName, realVal);
                        }
                        // The same event object is notified twice, first as Departed and then,
                        // after its Status is changed, as Arrived, so the send is reported as both
                        // started and finished within this step.
                        TxOlpCTREventInfo evtInfo = new TxOlpCTREventInfo(TxOlpCTRInternalEvent.SendSignal, TxOlpCTREventStatus.Departed, signalName, RobotSystem.TxRobot, param, currDestRobot);
                        m_sim.NotifySimulationEvent(evtInfo);
                        evtInfo.Status = TxOlpCTREventStatus.Arrived;
                        m_sim.NotifySimulationEvent(evtInfo);
                    }
                    else
                    {
                        if (intVal != -99999)
                        {
                            if (groupAliasName != null)
                            {
                                m_sim.DisplayMessage(true, "SENDING_ALIAS_SIGNAL", signalName, groupAliasName, intVal);
                            }
                            else
                            {
                                m_sim.DisplayMessage(true, "SENDING_SIGNAL", signalName, intVal);
                            }
                            m_sim.EngineServices.SendSignal(signalName, intVal);
                        }
                        else
                        {
                            if (groupAliasName != null)
                            {
                                m_sim.DisplayMessage(true, "SENDING_ALIAS_SIGNAL", signalName, groupAliasName, realVal);
                            }
                            else
                            {
                                m_sim.DisplayMessage(true, "SENDING_SIGNAL", signalName, realVal);
                            }
                            m_sim.EngineServices.SendSignal(signalName, realVal);
                        }
                        TxOlpCTREventInfo evtInfo = new TxOlpCTREventInfo(TxOlpCTRInternalEvent.SendSignal, TxOlpCTREventStatus.Departed, signalName, RobotSystem.TxRobot, param);
                        m_sim.NotifySimulationEvent(evtInfo);
                        evtInfo.Status = TxOlpCTREventStatus.Arrived;
                        m_sim.NotifySimulationEvent(evtInfo);
                    }
                }
                catch
                {
                    // The failure text includes the signal name, the value in the form that was
                    // sent and, for a robot destination, the robot's name. The chain still
                    // continues with PROCESS_NEXT_STEP.
                    string err;
                    if (intVal != -99999) 
                    {
                        err = String.Format("SendSignal {0} {1}", signalName, intVal);
                    }
                    else
                    {
                        err = String.Format("SendSignal {0} {1}", signalName, realVal);
                    }
                    if (currDestRobot != null)
                    {
                        err += " " + currDestRobot.Name;
                    }
                    m_sim.ReportError("SIM_FAILED_TO_EXECUTE", err);
                }
            }

            return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
        }


        /// <summary>
        /// Sends a signal to a given robot by reusing SimulateSendSignalStep2, with actionParams as
        /// [robot, signal name, value]. The robot is set as m_currDestination for the call, and the
        /// previous destination is restored afterwards.
        /// </summary>
        private EnumOlpUtilSimulationStatus SimulateSendSignalToRobotStep2(COlpUtilLocation loc, ArrayList actionParams)
        {
            if (actionParams.Count != 3)
            {
                m_sim.ReportInternalError("SimulateSendSignalToRobotStep2: wrong number of parameters");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            COlpUtilRobot robot = actionParams[0] as COlpUtilRobot;
            string signalName = actionParams[1] as string;
            object param = actionParams[2];

            if (robot == null || signalName == null)
            {
                m_sim.ReportInternalError("SimulateSendSignalToRobotStep2: wrong params type");
                return EnumOlpUtilSimulationStatus.PROCESS_NEXT_STEP;
            }

            // The previous destination is saved so this call does not leave robot routing set for
            // later SimulateSendSignalStep2 calls.
            ITxDevice currDest = m_currDestination;
            m_currDestination = robot.TxRobot;

            ArrayList al = new ArrayList();
            al.Add(signalName);
            al.Add(param);

            // loc is passed through unchanged; SimulateSendSignalStep2 does not read it.
            EnumOlpUtilSimulationStatus st = SimulateSendSignalStep2(loc, al);

            m_currDestination = currDest;

            return st;
        }


        #endregion
    }
}
