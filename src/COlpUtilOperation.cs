/*
 * Wraps engineering operations in utility objects, picking a wrapper class by the operation's
 * runtime type, and keeps the last eight wrappers in a shared static round-robin cache keyed on
 * operation and application layer. Navigation members (parent compound, containment, links) all
 * feed operations back through WrapOperation, so repeated lookups can return the same wrapper
 * instance until ResetCachedOperations clears the cache. It also renames an operation's ending
 * signal with it, derives start/end markup strings from the operation Id, and resolves which
 * planning type may be created as a child of a process. PLC-related calls quietly do nothing when
 * the operation is not a PLC operation or the call throws.
 */
using System;
using System.Collections;
using System.Linq;
using Tecnomatix.Engineering;
using Tecnomatix.Planning;
using PrivateImplementationDetails = Tecnomatix.Engineering.PrivateImplementationDetails;

namespace TxEuOlpUtil
{
  public class COlpUtilOperation : COlpUtilTxObject , IOlpUtilSimulationCallStackElement
  {
    /// <summary>
    /// Size of the shared wrapper cache; WrapOperation scans all of these slots on every call.
    /// </summary>
    private const int C_INT_MAX_CACHED_OPERATIONS = 8;

    /// <summary>
    /// The three arrays are parallel: slot i holds the wrapped operation, its application layer and
    /// the wrapper made for that pair.
    /// </summary>
    private static ITxOperation[] m_aCacheItxOp = new ITxOperation[C_INT_MAX_CACHED_OPERATIONS];
    private static COlpUtilApplicationLayer[] m_aCacheApp     = new COlpUtilApplicationLayer[C_INT_MAX_CACHED_OPERATIONS];
    private static COlpUtilOperation[] m_aCacheOlpUtilOp = new COlpUtilOperation[C_INT_MAX_CACHED_OPERATIONS];
    /// <summary>
    /// Next slot to overwrite, advanced modulo the cache size after each new wrapper is stored.
    /// </summary>
    private static int m_iEntry = 0;
    /// <summary>
    /// String.Format turns each doubled brace into one, so for Id "5" this gives "{{TX_OP ID5}}"
    /// and the end format gives "{{TX_OP_END ID5}}".
    /// </summary>
    private const string C_STR_DOWN_SIMULATION_START_MARKUP_FMT = "{{{{TX_OP ID{0}}}}}";
    private const string C_STR_DOWN_SIMULATION_END_MARKUP_FMT   = "{{{{TX_OP_END ID{0}}}}}";

    /// <summary>
    /// Each implicit frame or tool value below is paired with a Found flag; both are read and
    /// written only through the internal properties further down.
    /// </summary>
    private COlpUtilWorkToolOrFrame m_wkImplicitWorkToolOrRrsToolFrame  = null;
    private TxFrame                 m_frImplicitRrsObjectFrame          = null;
    private TxFrame                 m_frImplicitRrsToolFrame            = null;
    private bool                    m_bImplicitWorkToolOrRrsToolFrameFound = false;
    private bool                    m_bImplicitRrsObjectFrameFound      = false;
    private bool                    m_bImplicitRrsToolFrameFound        = false;



    // Constructor:
    protected COlpUtilOperation(ITxOperation op, COlpUtilApplicationLayer app)
      : base((ITxObject)op, app)
    {

    }
    // Copy Constructor:
    protected COlpUtilOperation(COlpUtilOperation op)
      : base((COlpUtilTxObject)op)
    {

    }

    /// <summary>
    /// Ending signals that follow the operation name use this scheme, e.g. "Weld1_end".
    /// </summary>
    private string C_STR_ENDING_SIGNAL_FMT = "{0}_end";

    public ITxOperation TxOperation
    {
      get
      {
        return m_txObject as ITxOperation;
      }
    }

    public override string Name
    {
      get
      {
        return base.Name;
      }
      set
      {
        // The signal is read and compared against the current name before base.Name changes,
        // because the old name is needed to see whether the signal follows the naming scheme.
        ITxPlcSignal endingSignal = EndingSignal;

        if (endingSignal != null)
        {
          // if ending signal name == this op name
          string strCurrEndingSigName = String.Format(this.C_STR_ENDING_SIGNAL_FMT, m_txObject.Name);

          // Case-insensitive match: with the operation "Weld1" and the signal "weld1_END", setting
          // the name to "Seam2" renames the signal to "Seam2_end"; a signal named anything else is
          // left untouched.
          if (endingSignal.Name.ToLower() == strCurrEndingSigName.ToLower())
          {
            // rename ending signal name to match the new op name ( * same scheme *)
            endingSignal.Name = String.Format(this.C_STR_ENDING_SIGNAL_FMT, value);
          }
        }

        base.Name = value;
      }
    }


    public COlpUtilCompoundOperation ParentCompoundOperation
    {
      get
      {
        // Walks up the Collection chain, skipping plain operations, and returns the first compound
        // operation or process found as a new wrapper that does not come from the cache; null once
        // the chain leaves operations.
        ITxOperation parentOp = TxOperation.Collection as ITxOperation;

        while (parentOp != null)
        {
          TxCompoundOperation compundOp = parentOp as TxCompoundOperation;

          if (compundOp != null)
          {
            return new COlpUtilCompoundOperation(compundOp, m_app);
          }

          TxTcProcess tcOp = parentOp as TxTcProcess;

          if (tcOp != null)
          {
            return new COlpUtilCompoundOperation(tcOp , m_app);
          }

          parentOp = parentOp.Collection as ITxOperation;
        }

        return null;
      }
    }

    public COlpUtilTxObjectList AssignedResources {
      get
      {
        // Goes through the planning representation, so the engineering operation must have one
        // that is a planning operation.
        return new COlpUtilTxObjectList(((this.TxOperation as ITxProcessModelObject).PlanningRepresentation as TxPlanningOperation).AssignedResources.EngineeringRepresentations, m_app);
      }
    }

    public string DownSimulationStartMarkup
    {
      get
      {
        return String.Format(C_STR_DOWN_SIMULATION_START_MARKUP_FMT, TxOperation.Id);
      }
    }
    public string DownSimulationEndMarkup
    {
      get
      {
        return String.Format(C_STR_DOWN_SIMULATION_END_MARKUP_FMT, TxOperation.Id);
      }
    }

    internal COlpUtilWorkToolOrFrame ImplicitWorkToolOrRrsToolFrame
    {
      get
      {
        return (this.m_wkImplicitWorkToolOrRrsToolFrame);
      }
      set
      {
        this.m_wkImplicitWorkToolOrRrsToolFrame = value;
      }
    }

    internal bool ImplicitWorkToolOrRrsToolFrameFound
    {
      get
      {
        return (this.m_bImplicitWorkToolOrRrsToolFrameFound);
      }
      set
      {
        this.m_bImplicitWorkToolOrRrsToolFrameFound = value;
      }
    }

    internal bool ImplicitRrsObjectFrameFound
    {
      get
      {
        return (this.m_bImplicitRrsObjectFrameFound);
      }
      set
      {
        this.m_bImplicitRrsObjectFrameFound = value;
      }
    }

    internal TxFrame ImplicitRrsObjectFrame
    {
      get
      {
        return (this.m_frImplicitRrsObjectFrame);
      }
      set
      {
        this.m_frImplicitRrsObjectFrame = value;
      }
    }

    internal bool ImplicitRrsToolFrameFound
    {
      get
      {
        return (this.m_bImplicitRrsToolFrameFound);
      }
      set
      {
        this.m_bImplicitRrsToolFrameFound = value;
      }
    }

    internal TxFrame ImplicitRrsToolFrame
    {
      get
      {
        return (this.m_frImplicitRrsToolFrame);
      }
      set
      {
        this.m_frImplicitRrsToolFrame = value;
      }
    }

    /// <summary>
    /// Does nothing if either operation is not a PLC operation, and any exception from the copy is
    /// swallowed.
    /// </summary>
    public void CopyTransitionCondition(COlpUtilOperation copyFromOp)
    {
      ITxPlcOperation thisTxPlcOperation = this.TxOperation as ITxPlcOperation;
      ITxPlcOperation copyFromTxPlcOperation = copyFromOp.TxOperation as ITxPlcOperation;

      try
      {
        if (thisTxPlcOperation != null &&
            copyFromTxPlcOperation != null)
        {
          thisTxPlcOperation.CopyTransitionCondition(copyFromTxPlcOperation);
        }
      }
      catch { }
    }

    public void ResetTransitionConditionToDefault()
    {
      ITxPlcOperation plcOperation = m_txObject as ITxPlcOperation;

      try
      {
        if (plcOperation != null)
        {
          plcOperation.ResetTransitionConditionToDefault();
        }
      }
      catch { }
    }

    public void AssignResource(COlpUtilTxObject obj)
    {
      ((m_txObject as ITxProcessModelObject).PlanningRepresentation as TxPlanningOperation).AssignResource(obj.TxObject);
    }

    /// <summary>
    /// The search starts at the parent of subOp, so an operation does not contain itself; the check
    /// compares references at every ancestor level.
    /// </summary>
    public bool Contains(COlpUtilOperation subOp)
    {
      ITxOperation parentOp = subOp.TxOperation.Collection as ITxOperation;
      
      while (parentOp != null)
      {
        if (parentOp == this.TxOperation)
        {
          return (true);
        }
        parentOp = parentOp.Collection as ITxOperation;
      }
      return (false);
    }

    // Static retrievals:
    static public COlpUtilOperation[] InitNewArray(TxObjectList opList, COlpUtilApplicationLayer app)
    {
      // Items that are not operations become null entries, because WrapOperation returns null for
      // null input.
      int iCount = opList.Count;

      COlpUtilOperation[] aResult = new COlpUtilOperation[iCount];

      for (int iIdx = 0; iIdx < iCount; iIdx++)
      {
        aResult[iIdx] = COlpUtilOperation.WrapOperation(opList[iIdx] as ITxOperation, app);
      }

      return aResult;
    }

    static public COlpUtilOperation WrapOperation(ITxOperation op, COlpUtilApplicationLayer app)
    {
      // Null input is returned without touching the cache.
      if (op == null)
      {
        return null;
      }

      // Lookup in cache:
      for (int i = 0; i < C_INT_MAX_CACHED_OPERATIONS; i++)
      {
        // A hit requires the same operation reference and the same application layer, so one
        // operation wrapped for two layers takes two slots.
        if ((m_aCacheItxOp[i] == op) && (m_aCacheApp[i] == app))
        {
          return (m_aCacheOlpUtilOp[i]);
        }
      }

      // Wrap:
      COlpUtilOperation utilOp = null;

      // Order matters: compound and process types are tested before robotic ones, and the three
      // multi-robot kinds before the generic robotic case.
      if ((op as TxCompoundOperation) != null)
      {
        utilOp = new COlpUtilCompoundOperation(op as TxCompoundOperation, app);
      }
      else if ((op as TxTcProcess) != null)
      {
        utilOp = new COlpUtilCompoundOperation(op as TxTcProcess, app);
      }
      else if (op is PrivateImplementationDetails.ITxAsynchronousRoboticOperation)
      {
        utilOp = new COlpUtilMultiRobotAsyncRoboticOperation(op as PrivateImplementationDetails.ITxAsynchronousRoboticOperation, app);
      }
      else if (op is PrivateImplementationDetails.ITxCooperativeRoboticOperation)
      {
        utilOp = new COlpUtilMultiRobotCoopRoboticOperation(op as PrivateImplementationDetails.ITxCooperativeRoboticOperation, app);
      }
      else if (op is PrivateImplementationDetails.ITxSynchronizedRoboticOperation)
      {
        utilOp = new COlpUtilMultiRobotSyncRoboticOperation(op as PrivateImplementationDetails.ITxSynchronizedRoboticOperation, app);
      }
      else if (op is ITxRoboticOperation)
      {
        // use an 'native' Tx robot:

        COlpUtilRoboticOperation roboOp = new COlpUtilRoboticOperation(op as ITxOrderedCompoundOperation, app, null);

        // Now check if a 'new' robot type is added in this application:
        if (app.RobotSystem != null)
        {
          // Give COlpUtilApplicationLayer  a chance to re-wrap in a different (later) type
          app.RobotSystem.WrapRoboticOperation(ref roboOp);
        }
        // The robot system may have replaced roboOp through the ref parameter, so the final
        // wrapper can be a later subclass.
        utilOp = roboOp;
      }

      else
      {
        utilOp = new COlpUtilOperation(op, app);
      }

      // Update cache:
      m_aCacheItxOp[m_iEntry] = op;
      m_aCacheOlpUtilOp[m_iEntry] = utilOp;
      m_aCacheApp[m_iEntry] = app;

      m_iEntry = (m_iEntry + 1) % C_INT_MAX_CACHED_OPERATIONS;

      return (utilOp);
    }

    /// <summary>
    /// Goes through the cache, so the result is the existing wrapper when the pair is still cached
    /// and a fresh one otherwise.
    /// </summary>
    static public COlpUtilOperation DuplicateOperation(COlpUtilOperation op)
    {
      return WrapOperation(op.TxOperation, op.m_app);
    }

    static internal void ResetCachedOperations()
    {
      for (int i = 0; i < C_INT_MAX_CACHED_OPERATIONS; i++)
      {
        m_aCacheApp[i] = null;
        m_aCacheItxOp[i] = null;
        m_aCacheOlpUtilOp[i] = null;
      }
      m_iEntry = 0;
    }
    static internal uint GetTcOperationNameMaxLength()
    {
      return (EngineeringInternalExtension.TxTcUtilities.TcObjectNameMaxLength());
    }
    /// <summary>
    /// Returns sBaseType itself if the parent's planning type allows it, else the first derived
    /// type it allows, in the order DerivedTypes lists them; null when the parent has no planning
    /// type, metadata is missing or nothing matches.
    /// </summary>
    static internal string GetAllowedChildOperationType(TxTcProcess parentOp, string sBaseType, bool bBaseFirst = true)
    {
      string parentPlanningType = COlpUtilOperation.GetPlanningType(parentOp);
      if (parentPlanningType == null)
      {
        return (null);
      }
      string res = null;

      TxPlanningTypeMetaData metaFrom = COlpUtilMisc.GetTypeMetaData(parentPlanningType);
      TxPlanningTypeMetaData metaTo   = COlpUtilMisc.GetTypeMetaData(sBaseType);

      if (metaFrom != null && metaTo != null)
      {
        ArrayList derived = metaTo.DerivedTypes;

        // Putting the base type at index 0 makes it win over every derived type.
        derived.Insert( 0, metaTo );

        ArrayList allowedChildren = metaFrom.AllowedChildrenTypes;

        foreach (var d in derived)
        {
          string currDerived = (d as TxPlanningTypeMetaData).TypeName;

          foreach (var allowedChild in allowedChildren)
          {
            if (currDerived == (allowedChild as TxPlanningTypeMetaData).TypeName)
            {
              res = currDerived;
              // Only the inner loop ends here; the check below stops the outer loop as well.
              break;
            }
          }
          if (res != null)
          {
            break;
          }
        }

      }

      return (res);
    }
    /// <summary>
    /// Null unless the object has a planning representation that is a planning object.
    /// </summary>
    static private string GetPlanningType(TxTcProcess obj)
    {
      string result = null;
      ITxProcessModelObject engRep = obj as ITxProcessModelObject;
      if(engRep != null)
      {
        ITxPlanningObject planningRep = engRep.PlanningRepresentation as ITxPlanningObject;
        if(planningRep != null)
        {
          result = planningRep.PlanningType;
        }
      }
      return result;
    }

    internal tOlpUtilOperationLink[] IncomingLinks
    {
      get
      {
        // The array is sized from the link count and filled in enumeration order; each link must
        // be a TxOperationLink or the cast throws.
        tOlpUtilOperationLink[] aResult = new tOlpUtilOperationLink[this.TxOperation.IncomingLinks.Count];
        int iIdx = 0;

        foreach (ITxObject itxLink in this.TxOperation.IncomingLinks)
        {
          TxOperationLink opLink = (TxOperationLink)itxLink;
          // The source operation is wrapped through the shared cache, so it may be an instance
          // already held elsewhere.
          aResult[iIdx++] = new tOlpUtilOperationLink(opLink.Name, COlpUtilOperation.WrapOperation(opLink.FromOperation, m_app), opLink.TimeOffset);
        }

        return (aResult);
      }
    }
    internal tOlpUtilOperationLink[] OutgoingLinks
    {
      get
      {
        tOlpUtilOperationLink[] aResult = new tOlpUtilOperationLink[this.TxOperation.OutgoingLinks.Count];
        int iIdx = 0;

        foreach (ITxObject itxLink in this.TxOperation.OutgoingLinks)
        {
          TxOperationLink opLink = (TxOperationLink)itxLink;
          aResult[iIdx++] = new tOlpUtilOperationLink(opLink.Name, COlpUtilOperation.WrapOperation(opLink.ToOperation, m_app), opLink.TimeOffset);
        }

        return (aResult);
      }
    }

    /// <summary>
    /// Null when the operation is not a PLC operation or reading the signal throws.
    /// </summary>
    private ITxPlcInputSignal EndingSignal
    {
      get
      {
        ITxPlcOperation plcOperation = TxOperation as ITxPlcOperation;
      
        try
        {
          if (plcOperation != null)
          {
            return (plcOperation.EndingSignal);
          }
        }
        catch
        {
          return (null);
        }
      
        return (null);
      }
    }

  }
}
