using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    /// <summary>
    /// Base class for all OLP gun utilities which are based on kinematic devices (ITxDevice).
    /// </summary>
  public abstract class COlpUtilKinematicGun : COlpUtilGun
  {
    EnumOlpUtilBool m_bIsXGun = EnumOlpUtilBool.UNDEFINED; 
    protected COlpUtilKinematicGun(Tecnomatix.Engineering.ITxGun gun, COlpUtilApplicationLayer app)
      : base(gun,app)
    {
    }

/// <summary>
/// Get the Tecnomatix.Engineering.ITxDevice object
/// </summary>

    public Tecnomatix.Engineering.ITxDevice Device
    {
      get 
      {
        return TxGun as Tecnomatix.Engineering.ITxDevice;
      }
    }

/// <summary>
/// Check if the gun is an X Gun or not. I.e. check, if it has a rotational joint
/// which is not driving
/// </summary>

    public bool IsXGun
    {
      get
      {
        if ( m_bIsXGun == EnumOlpUtilBool.UNDEFINED )
        {
          m_bIsXGun = EnumOlpUtilBool.FALSE;
          if (Device != null)
          {
            foreach (TxJoint joint in Device.AllJointsAfterCompilation)
            {
              if (!Device.DrivingJoints.Contains(joint) && joint.Type == TxJoint.TxJointType.Rotational)
              {
                m_bIsXGun = EnumOlpUtilBool.TRUE;
                break;
              }
            }
          }
        }
        return m_bIsXGun == EnumOlpUtilBool.TRUE;
      }
    }


/// <summary>
/// Get the pose of a gun for a given gun state
/// </summary>
    public TxPose GetPose(EnumOlpUtilSwGunState state)
    {
      return GetPose(GetPoseName(state));
    }

/// <summary>
/// Get a pose by name of a gun
/// </summary>
    public TxPose GetPose(string sPoseName)
    {
      if (sPoseName != null)
      {
        return COlpUtilMisc.GetPoseByName(Device, sPoseName);
      }
      return null;
    }

    private string GetPoseName(EnumOlpUtilSwGunState state)
    {
      string sPoseName = null;

      switch (state)
      {
        case EnumOlpUtilSwGunState.CLOSE:
          sPoseName = "CLOSE";
          break;
        case EnumOlpUtilSwGunState.SEMI_OPEN:
          sPoseName = "SEMI_OPEN";
          break;
        case EnumOlpUtilSwGunState.OPEN:
          sPoseName = "OPEN";
          break;
        case EnumOlpUtilSwGunState.NO_CHANGE:
          sPoseName = "NO_CHANGE";
          break;
      }

      return sPoseName;
    }
    
  }

/// <summary>
/// Base class for all OLP gun utilities which are based on kinematic devices (ITxDevice), which have a main joint.
/// </summary>
  public abstract class COlpUtilKinematicGunWithMainJoint : COlpUtilKinematicGun
  {
    // The name of the user attribute of tyoe TxStringAttribute which defines the main joint (instead of automatically detecting it)
    protected internal const string C_ATTR_OLP_DUMMY_MAIN_JOINT = "OLP_DUMMY_MAIN_JOINT";

    protected COlpUtilKinematicGunWithMainJoint(Tecnomatix.Engineering.ITxGun gun, COlpUtilApplicationLayer app)
      : base(gun, app)
    {
    }

/// <summary>
/// Returns the main joint of the gun. The returned main joint might be overridden by a user attribute of the gun's device named
/// "OLP_DUMMY_MAIN_JOINT" containing the name of the dummy's joint which should be treated as the main joint.
///
/// A pneumatic servo gun dummy will have one main joint and one ore more balanced joints.
/// If the returned main joint is null, the gun is not recognized as a pneumatic servo gun.
/// </summary>

    public virtual TxJoint MainJoint
    {
      get
      {
        TxStringAttribute attr = TxGun.GetAttribute(C_ATTR_OLP_DUMMY_MAIN_JOINT) as TxStringAttribute;
        TxJoint joint = null;
        TxJoint singlePrismatic = null;
        int nNumPrismatic = 0;
        ITxDevice dummy = Device;
        if ( dummy.IsValid() )
        {
          foreach (TxJoint j in dummy.DrivingJoints)
          {
            if ( j.Type == TxJoint.TxJointType.Prismatic )
            {
              nNumPrismatic++;
              singlePrismatic = j;
            }

            if (attr != null)
            {
              if (j.Name == attr.Value)
              {
                joint = j;
                break;
              }
            }
          }
        }

        if (joint == null && nNumPrismatic == 1 && singlePrismatic != null)
        {
          joint = singlePrismatic;
        }

        return joint;
      }
    }

/// <summary>
/// Gets the index of the applica@tion main joint
/// </summary>
    public int MainJointIdx
    {
      get
      {
        int idx = -99999;
        TxJoint mainJoint = MainJoint;
        if (mainJoint != null)
        {
          idx = COlpUtilMisc.GetJointIndexByJointId(m_txObject as ITxDevice, mainJoint);
        }

        return idx;
      }
    }

/// <summary>
/// Gets the index of the first balancing joint of the application.
/// </summary>
    public int FirstBalancingJointIdx
    {
      get
      {
        int idx = -99999;
        TxJoint first = FirstBalancingJoint;
        if (first != null)
        {
          idx = COlpUtilMisc.GetJointIndexByJointId(m_txObject as ITxDevice, first);
        }

        return idx;
      }
    }

    ///<summary>
    ///  Gets or sets the main joint's lower soft limit.
    ///  The Settings of the main joint indirectly sets the lower
    ///  soft limit values of the first balanced joint as 
    ///  they are dependent according to their kinematic relation specified for the device.
    /// </summary>
    public double LowerSoftLimit
    {
      get
      {       
        double lowerSoftLimit = -999999.270471;
        TxJoint mainJoint = MainJoint;
        if (mainJoint != null)
        {
          lowerSoftLimit = mainJoint.LowerSoftLimit;

          // In case of a rotary joint, convert from radians to degrees
          if (mainJoint.Type == TxJoint.TxJointType.Rotational )
          {
            lowerSoftLimit = COlpUtilMath.RadToDeg(lowerSoftLimit);
          }
        }

        return lowerSoftLimit;
      }
      set
      {
        TxJoint mainJoint = MainJoint;
        if ( mainJoint != null )
        {
          mainJoint.LowerSoftLimit = mainJoint.Type == TxJoint.TxJointType.Rotational ? COlpUtilMath.DegToRad(value) : value;
        }
      }
    }

  ///<summary>
  ///  Gets or sets the main joint's upper soft limit.
  ///  The Settings of the main joint indirectly sets the upper
  ///  soft limit values of the first balanced joint
  ///  as they are dependent according to the applicationData xml. 
  /// </summary>
    public double UpperSoftLimit
    {
      get
      {
        double upperSoftLimit = -999999.270471;
        TxJoint mainJoint = MainJoint;
        if (mainJoint != null)
        {
          upperSoftLimit = mainJoint.UpperSoftLimit;
          // In case of a rotary joint, convert from radians to degrees
          if (mainJoint.Type == TxJoint.TxJointType.Rotational)
          {
            upperSoftLimit = COlpUtilMath.RadToDeg(upperSoftLimit);
          }
        }

        return upperSoftLimit;
      }
      set
      {
        TxJoint mainJoint = MainJoint;
        if ( mainJoint != null )
        {
          mainJoint.UpperSoftLimit = mainJoint.Type == TxJoint.TxJointType.Rotational ? COlpUtilMath.DegToRad(value) : value;
        }
      }
    }


/// <summary>
/// Gets the opening direction of the device, i.e. if increasing the value of the main joint
/// will open or close the gun in the current coordinate system.
/// </summary>
    public EnumOlpUtilDirection OpeningDirection
    {
      get
      {
        int nPrismaticIndex = MainJointIdx;

        if (nPrismaticIndex == -99999)
        {
          return EnumOlpUtilDirection.UNDEFINED;
        }

        TxPose closed = GetPose(EnumOlpUtilSwGunState.CLOSE);
        if (closed == null)
        {
          return EnumOlpUtilDirection.UNDEFINED;
        }

        double dClosedValue = (double)closed.PoseData.JointValues[nPrismaticIndex];


        TxPose opened = GetPose(EnumOlpUtilSwGunState.OPEN);
        if (opened == null)
        {
          return EnumOlpUtilDirection.UNDEFINED;
        }

        double dOpenedValue = (double)opened.PoseData.JointValues[nPrismaticIndex];

        if (dOpenedValue < dClosedValue)
        {
          return EnumOlpUtilDirection.NEGATIVE;
        }
        else
        {
          return EnumOlpUtilDirection.POSITIVE;
        }
      }
    }


    /// <summary>
    /// Returns the first balancing joint of the gun - i.e. the first driving joint which is not the main joint.
    /// If the gun has only one joint, null is returned.
    /// </summary> 
    public TxJoint FirstBalancingJoint
    {
      get
      {
        TxJoint mainJoint = MainJoint;

        ITxDevice dummy = m_txObject as ITxDevice;
        foreach (TxJoint j in dummy.DrivingJoints)
        {
          if (j != mainJoint)
          {
            return j;
          }
        }

        return null;
      }
    }

    /// <summary>
    /// Set the first-balanced-joint value according to the value of the main joint
    /// by using the device-transformation due to the pose.
    /// Not recommended to be called continuously or frequently as clearing the device-kinematic-cache
    /// causes a performance slow down for forward/inverse kinematics.
    /// </summary>
    public bool JumpBalancingJoints(TxPoseData poseData)
    {
      try
      {
        TxJoint mainJoint = MainJoint;
        if ( mainJoint == null || poseData == null )
        {
          return false;
        }

        double dMainJointValue = mainJoint.CurrentValue;

        int nMainJointIdx = MainJointIdx;
        if (nMainJointIdx == -99999 )
        {
          return false;
        }

        // Set the main joint value inside a local array of the gun's current pose data 
        COlpUtilMisc.UpdateJointValueInPoseData(poseData, nMainJointIdx, dMainJointValue);

        Device.CurrentPose=poseData;				// this sets all joints according to the posedata
      }
      catch
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Set the first-balanced-joint value according to the value of the main joint
    /// by using the device-transformation due to the pose.
    /// Not recommended to be called continuously or frequently as clearing the device-kinematic-cache
    /// causes a performance slow down for forward/inverse kinematics.
    /// </summary>
    public bool JumpBalancingJoints(EnumOlpUtilSwGunState state)
    {
      try
      {
        // Get the pose object in the simulation, corresponding to the current gun state
        TxPose pose = GetPose(state);

        if (pose != null)
        {
          // Make a copy of the pose data
          TxPoseData poseData = new TxPoseData(pose.PoseData);

          return JumpBalancingJoints(poseData);
        }

        return false;
      }
      catch
      {
        return false;
      }

    }

/// <summary>
/// Get the main joint value of the derived from a gun pose
/// </summary>
    public double GetMainJointValue( EnumOlpUtilSwGunState state )
    {
      return GetMainJointValue( GetPose(state) );
    }

/// <summary>
/// Get the main joint value of the derived from a gun pose
/// </summary>
    public double GetMainJointValue( string sPoseName  )
    {
      return GetMainJointValue(GetPose(sPoseName));
    }

/// <summary>
/// Get the main joint value derived from a gun pose
/// </summary>
    public double GetMainJointValue( TxPose  oPose)
    {
      if (oPose != null && MainJointIdx != -99999)
      {
        return (double)oPose.PoseData.JointValues[MainJointIdx];
      }
      return -999999.270471;
    }

/// <summary>
/// Get the first balancing joint value derived from a gun pose
/// </summary>
    public double GetFirstBalancingJointValue(string sPoseName)
    {
      TxPose oPose = GetPose(sPoseName); 
      if (oPose != null && FirstBalancingJointIdx != -99999)
      {
        return (double)oPose.PoseData.JointValues[FirstBalancingJointIdx];
      }
      return -999999.270471;
    }

  }
}
