using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;

namespace TxEuOlpUtil
{
  /// <summary>
  /// Wraps an ITxDevice that the base class stores as m_txObject. Every member reaches the device
  /// through TxDevice.
  /// </summary>
  public class COlpUtilDevice : COlpUtilTxObject
  {
    public COlpUtilDevice(ITxDevice device, COlpUtilApplicationLayer app)
      : base(device, app)
    {
    }

    public COlpUtilDevice(COlpUtilDevice device)
      : base(device)
    {
    }

    public ITxDevice TxDevice
    {
      // The cast yields null when the wrapped object is not an ITxDevice. Every member below then
      // throws NullReferenceException.
      get { return m_txObject as ITxDevice; }
    }

    /// <summary>
    /// Return the path to the pfolder, where the prototype is located, i.e. in case of
    /// an instance the path to the parent prototype
    /// </summary>
    public string PrototypeFolder
    {
      get
      {
        return COlpUtilMisc.GetPrototypeFolder( TxDevice as ITxComponent );
      }
    }

    /// <summary>
    /// Get the pose list of a device
    /// </summary>
    public TxObjectList PoseList
    {
      get
      {
        return TxDevice.PoseList;
      }
    }

    /// <summary>
    /// Get the number of kinematic axes of the device
    /// </summary>
    public int NumAxes
    {
      get
      {
        return TxDevice.DrivingJoints.Count;
      }
    }

    /// <summary>
    /// Get the last link in the device's kinematic hierarchy
    /// </summary>
    public TxKinematicLink LastLink
    {
      get
      {
        // Needs at least one driving joint: with NumAxes 0 the index is -1 and this throws. With 6
        // axes it takes joint index 5 and returns its child link.
        TxJoint joint = TxDevice.DrivingJoints[NumAxes-1] as TxJoint;
        return joint.ChildLink;
      }
    }

    /// <summary>
    /// Get the kinematic driving joints
    /// </summary>
    public TxJoint[] DrivingJoints
    {
      get
      {
        TxJoint[] list = new TxJoint[NumAxes];

        // NumAxes re-reads DrivingJoints.Count on every pass. An entry that is not a TxJoint
        // becomes null in the array.
        for (int i = 0; i < NumAxes; i++ )
        {
          list[i] = TxDevice.DrivingJoints[i] as TxJoint;
        }
        return list;
      }
    }

    /// <summary>
    /// Access the device's current pose
    /// </summary>
    public TxPoseData CurrentPose
    {
      get
      {
        return TxDevice.CurrentPose;
      }
      set
      {
        TxDevice.CurrentPose = value;
      }
    }

    /// <summary>
    /// Remove an attribute from the device
    /// </summary>
    public void RemoveAttribute(string sAttributeName)
    {
      TxDevice.RemoveAttribute(sAttributeName);
    }

    /// <summary>
    /// Set an integer attribute on the device
    /// </summary>
    public void SetIntAttribute(string sAttributeName, int iVal)
    {
      // -99999 is a sentinel. Setting it removes the attribute, and GetIntAttribute returns it for
      // a missing attribute, so a stored -99999 never round-trips.
      if (iVal == -99999)
      {
          RemoveAttribute(sAttributeName); 
          return;
      }
      TxIntAttribute attr = new TxIntAttribute(sAttributeName, iVal);
      SetAttribute(attr);
    }

    /// <summary>
    /// Get an integer attribute of the device
    /// </summary>
    public int GetIntAttribute(string sAttributeName)
    {
      // A missing attribute, a failed lookup and an attribute of another type all yield -99999.
      TxIntAttribute attr = GetAttribute(sAttributeName) as TxIntAttribute;
      if (attr == null)
      {
          return -99999;
      }
      return attr.Value;
    }


    /// <summary>
    /// Set an string attribute on the device
    /// </summary>
    public void SetStringAttribute(string sAttributeName, string sVal)
    {
      // null removes the attribute, matching GetStringAttribute, which returns null when the
      // attribute is absent.
      if (sVal == null)
      {
          RemoveAttribute(sAttributeName); 
          return;
      }
      TxStringAttribute attr = new TxStringAttribute(sAttributeName, sVal); 
      SetAttribute(attr);
    }

    /// <summary>
    /// Get a string attribute of the device
    /// </summary>
    public string GetStringAttribute(string sAttributeName)
    {
      TxStringAttribute attr = GetAttribute(sAttributeName) as TxStringAttribute;
      if (attr == null)
      {
          return null;
      }
      return attr.Value;
    }

    /// <summary>
    /// Get the device pose data of a pose of the device
    /// </summary>
    public TxDevicePoseData GetDevicePoseData(TxPose pose)
    {
      return new TxDevicePoseData(TxDevice, pose.PoseData);
    }

    /// <summary>
    /// Create a pose with the given joint values or update an existing pose with the same name
    /// </summary>
    public TxPose CreateUpdatePose(string sPoseName, double[] extJointValues)
    {
      TxPose pose = GetPoseByName(sPoseName);
      // The base is the current pose, not the existing pose. Joints not reached by extJointValues
      // therefore take their current values even when an existing pose is updated.
      TxDevicePoseData newPoseData = new TxDevicePoseData(TxDevice, TxDevice.CurrentPose);
      TxDevicePoseData existingPoseData = null;
      if (pose != null)
      {
        existingPoseData = new TxDevicePoseData(TxDevice, pose.PoseData);
      }

      int nValueIdx = 0;
      TxPoseCreationData creationData;
      foreach (TxJoint joint in DrivingJoints)
      {
        // Values are used in driving-joint order, one per joint that the pose data has. A skipped
        // joint does not use up a value, so later values shift onto the next joint. Surplus values
        // are ignored.
        if (newPoseData.DoesHaveJoint(joint) && nValueIdx < extJointValues.Length)
        {
          newPoseData.SetJointValue(joint, extJointValues[nValueIdx++]);
        }
      }

      creationData = new TxPoseCreationData(sPoseName, newPoseData.PoseData);
      try
      {
        if (pose == null)
        {
          // When the component is open for modeling, CreateAtInstance is false, so the pose is not
          // created at the instance.
          if ((TxDevice as ITxComponent).IsOpenForModeling)
          {
            creationData.CreateAtInstance = false;
          }
          pose = TxDevice.CreatePose(creationData);
        }
        else
        {
          TxPoseData oldData = existingPoseData.PoseData;
          TxPoseData newData = newPoseData.PoseData;
          double[] oldValues = COlpUtilMisc.ArrayListToDoubleList(oldData.JointValues);
          double[] newValues = COlpUtilMisc.ArrayListToDoubleList(newData.JointValues);
          // This only warns; the existing pose is overwritten either way.
          if (!COlpUtilMath.AreDoubleArraysEqual(oldValues, newValues))
          {
            m_app.ReportWarning("EXISTING_ROBOT_POSE_HAS_DIFFERENT_JOINT_VALUES_EXISTING_POSE_WILL_BE_OVERRIDDEN", new object[] { sPoseName });
          }
          pose.PoseData = newData;
        }
      }
      catch
      {
        // Any exception is reported and the method returns null, so callers must check for null.
        m_app.ReportInternalError("CreateUpdatePose : Failed to create pose {0}", new object[] { sPoseName });
        pose = null;
      }
      return pose;
    }

    /// <summary>
    /// Create a pose or update an existing pose with the same name, setting the value of one joint
    /// </summary>
    public TxPose CreateUpdatePose(string sPoseName, double extJointValue, TxJoint oJoint)
    {
      TxPose pose = GetPoseByName(sPoseName);
      TxDevicePoseData poseData = new TxDevicePoseData(TxDevice, TxDevice.CurrentPose);
      if (pose != null)
      {
        // Unlike the array overload, an existing pose keeps its own values here, and only oJoint
        // changes.
        poseData = new TxDevicePoseData(TxDevice, pose.PoseData);
      }

      // With a null joint, or one the pose lacks, the pose is still created or updated with
      // unchanged values.
      if (oJoint != null && poseData.DoesHaveJoint(oJoint))
      {
        poseData.SetJointValue(oJoint, extJointValue);
      }

      TxPoseCreationData creationData = new TxPoseCreationData(sPoseName, poseData.PoseData);
      try
      {
        if (pose == null)
        {
          if ((TxDevice as ITxComponent).IsOpenForModeling)
          {
            creationData.CreateAtInstance = false;
          }
          pose = TxDevice.CreatePose(creationData);
        }
        else
        {
          pose.PoseData = poseData.PoseData;
        }
      }
      catch
      {
        m_app.ReportInternalError("CreateUpdatePose : Failed to create pose {0}", new object[] { sPoseName });
        pose = null;
      }
      return pose;
    }

    /// <summary>
    /// Find a pose of the device by its name. If the controller language is not case sensitive,
    /// the name is also compared ignoring the case.
    /// </summary>
    public TxPose GetPoseByName(string sPoseName)
    {
      foreach (ITxObject obj in PoseList)
      {
        TxPose pose = (TxPose)obj;
        if (GetDevicePoseData(pose) != null && pose.Name == sPoseName)
        {
          return pose;
        }
      }

      // The case-insensitive second pass runs only when the controller language is not case
      // sensitive. The first pose in PoseList order wins, and a null sPoseName throws here.
      if (m_app.RobotSystem != null && !m_app.RobotSystem.IsControllerLanguageCaseSensitive)
      {
        string sLowerName = sPoseName.ToLower();
        foreach (ITxObject obj in PoseList)
        {
          TxPose pose = (TxPose)obj;
          if (pose.Name.ToLower() == sLowerName)
          {
            return pose;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Convert joint coordinates from radians to degrees for all rotational joints
    /// </summary>
    public double[] ConvertJointCoordinatesFromRadToDeg(double[] radJointCoords)
    {
      // Fewer values than axes returns null. Only the first NumAxes values are passed on. For
      // example, a rotational 3.14159 becomes about 180, while non-rotational values pass
      // unchanged.
      if (radJointCoords == null || radJointCoords.Length < NumAxes)
      {
        return null;
      }
      COlpUtilJointTypeAndValue[] jointList = COlpUtilMisc.BuildJointTypeAndValueList(TxDevice.DrivingJoints, radJointCoords, 0, NumAxes);
      double[] result = new double[jointList.Length];
      for (int i = 0; i < jointList.Length; i++)
      {
        COlpUtilJointTypeAndValue joint = jointList[i];
        if (joint.Type == TxJoint.TxJointType.Rotational)
        {
          result[i] = COlpUtilMath.RadToDeg(joint.Value);
        }
        else
        {
          result[i] = joint.Value;
        }
      }
      return result;
    }

    /// <summary>
    /// Convert joint coordinates from degrees to radians for all rotational joints
    /// </summary>
    public double[] ConvertJointCoordinatesFromDegToRad(double[] degJointCoords)
    {
      // Same rules as the reverse conversion. For example, a rotational 90 becomes about 1.5708,
      // while non-rotational values are copied.
      if (degJointCoords == null || degJointCoords.Length < NumAxes)
      {
        return null;
      }
      COlpUtilJointTypeAndValue[] jointList = COlpUtilMisc.BuildJointTypeAndValueList(TxDevice.DrivingJoints, degJointCoords, 0, NumAxes);
      double[] result = new double[jointList.Length];
      for (int i = 0; i < jointList.Length; i++)
      {
        COlpUtilJointTypeAndValue joint = jointList[i];
        if (joint.Type == TxJoint.TxJointType.Rotational)
        {
          result[i] = COlpUtilMath.DegToRad(joint.Value);
        }
        else
        {
          result[i] = joint.Value;
        }
      }
      return result;
    }

    private TxAttribute GetAttribute(string attributeName)
    {
      try
      {
        // Any exception from the device lookup is treated as the attribute being absent.
        return TxDevice.GetAttribute(attributeName);
      }
      catch
      {
        return null;
      }
    }

    private void SetAttribute(TxAttribute attribute)
    {
      // Every attribute written through this class gets this flag set before it is stored.
      attribute.ShouldBeCopiedAsInstanceAttribute = true;
      TxDevice.SetAttribute(attribute);
    }

  }
}
