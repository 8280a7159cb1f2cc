/*
 * Wraps either a compound operation or a Teamcenter process so that utility code can create child
 * operations, list them, order them by their links, and move, join or remove them without breaking
 * the link chain. Child creation always checks a matching Can... method before the Create... call,
 * and returns null when creation is refused. On the Teamcenter platform a robotic operation can
 * sit inside a TxTcOperation container. Methods that move, link or delete an operation therefore
 * first swap it for that container, while the listings do the reverse and unwrap a container to
 * its single robotic child. Errors go to the application layer given to the constructors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EMPTYPELIBRARYLib;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;
using Tecnomatix.Engineering.PrivateImplementationDetails;
using Tecnomatix.Planning;
using EngineeringInternalExtension.ModelObjects;

using EngineeringInternalExtension;

namespace TxEuOlpUtil
{
    /// <summary>
    /// One instance holds either a TxCompoundOperation or a TxTcProcess as its TxOperation. The
    /// private cast properties near the end yield null for whichever type it is not, and most
    /// branches below choose their path by testing them.
    /// </summary>
    public class COlpUtilCompoundOperation: COlpUtilOperation
    {
        /// <summary>
        /// Wraps a plain compound operation.
        /// </summary>
        public COlpUtilCompoundOperation(TxCompoundOperation compOperation, COlpUtilApplicationLayer app)
            : base(compOperation, app)
        {
        }

        /// <summary>
        /// Wraps a Teamcenter process; the TxTcProcess branches throughout the class apply to this
        /// form.
        /// </summary>
        public COlpUtilCompoundOperation(TxTcProcess compOperation, COlpUtilApplicationLayer app)
            : base(compOperation, app)
        {
        }

        /// <summary>
        /// Chooses a default parent and forwards to the overload below. On Teamcenter that parent
        /// is the first process found by the breadth-first search in GetTcProcessRoot; elsewhere it
        /// is the document's operation root. Returns null and reports an error when Teamcenter has
        /// no process.
        /// </summary>
        public static COlpUtilCompoundOperation CreateCompoundOperation(string sName, string sDescription, COlpUtilApplicationLayer app)
        {
            if (COlpUtilMisc.IsTeamCenterPlatform)
            {
                TxTcProcess tcProcessRoot = GetTcProcessRoot();

                if (tcProcessRoot == null)
                {
                    app.ReportError("TC_PROCESS_ROOT_NOT_FOUND");
                    return null;
                }

                return CreateCompoundOperation(sName, sDescription, app, tcProcessRoot);
            }
            else
            {
                return CreateCompoundOperation(sName, sDescription, app, TxApplication.ActiveDocument.OperationRoot);
            }
        }

    /// <summary>
    /// The null scope branch calls the overload above, which always passes a non-null scope or
    /// returns, so the two overloads cannot call each other endlessly.
    /// </summary>
    public static COlpUtilCompoundOperation CreateCompoundOperation(string sName, string sDescription, COlpUtilApplicationLayer app, ITxOperationCreation opScope)
    {
      if ( opScope == null )
      {
        return CreateCompoundOperation(sName, sDescription, app);
      }

            if (COlpUtilMisc.IsTeamCenterPlatform)
            {
                // On Teamcenter the scope itself must be a process; any other creation scope, such
                // as the operation root, is rejected with the same error as a missing root.
                TxTcProcess tcProcessRoot = opScope as TxTcProcess;
                if (tcProcessRoot == null)
                {
                    app.ReportError("TC_PROCESS_ROOT_NOT_FOUND");
                    return null;
                }
                TxTcProcessCreationData newTcProcessData;
                // The creation data is chosen by which strings are given: a null name uses the
                // default data and ignores any description, a name without a description uses the
                // name-only form, and only both strings together use the three-argument form.
                if (sName == null)
    {
          newTcProcessData = new TxTcProcessCreationData(); 
    }
    else if (sDescription == null)
    {
          newTcProcessData = new TxTcProcessCreationData(sName);
    }
    else
    {
          newTcProcessData = new TxTcProcessCreationData(sName, 5, sDescription);
    }
                // If no allowed process subtype is found, execution falls through to the final
                // return null without reporting an error.
                string allowedChildType = GetAllowedChildOperationType(tcProcessRoot, C_STR_TC_PROCESS_TYPE, true);
                if (allowedChildType != null)
                {
                    newTcProcessData.TypeName = allowedChildType;
                    if (tcProcessRoot.CanCreateTcProcess(newTcProcessData))
                    {
                        return new COlpUtilCompoundOperation(tcProcessRoot.CreateTcProcess(newTcProcessData), app);
                    }
                }
            }
            else
            {
                TxCompoundOperationCreationData crData;
                if (sName == null)
    {
        crData = new TxCompoundOperationCreationData(); 
    }
    else if (sDescription == null)
    {
        crData = new TxCompoundOperationCreationData(sName); 
    }
    else
    {
        crData = new TxCompoundOperationCreationData(sName, 5, sDescription); 
    }
    
                // The scope is asked first, so a refused creation returns null rather than
                // throwing from CreateCompoundOperation.
                if (opScope.CanCreateCompoundOperation(crData))
                {
                    return new COlpUtilCompoundOperation(opScope.CreateCompoundOperation(crData), app);
                }
            }
            
            // Reached on either platform when the type lookup or the Can check fails; no error is
            // reported for these cases.
            return null;
        }

        /// <summary>
        /// Returns a list of all robotic and non robotic operations in the compound
        /// </summary>
        public COlpUtilOperationList OperationList
        {
            get
            {
                // Takes every direct child with no type filter, so nested compounds and
                // non-robotic operations are included, and location operations are dropped just
                // below.
                TxObjectList infoObjList = TxOperationAsObjectCollection.GetDirectDescendants(new TxNoTypeFilter());
                TxObjectList retObjList = new TxObjectList();

                foreach (ITxObject child in infoObjList)
                {
                    if (child is ITxLocationOperation)
                    {
                        continue;
                    }
                    else
                    {
                        // A TxTcOperation container stands in for the robotic operation inside it.
                        // For example, children [container holding weld W, location L, compound C]
                        // give the list [W, C]. A container with zero or several robotic children
                        // is left out completely.
                        TxTcOperation tcOp;
                        if ((tcOp = child as TxTcOperation) != null)
                        {
                            ITxRoboticOperation roboticChild;
                            if ((roboticChild = GetSingleRoboticOperationChild(tcOp)) != null)
                            {
                                retObjList.Add(roboticChild);
                            }
                        }
                        else
                        {
                            retObjList.Add(child);
                        }
                    }
                }

                return new COlpUtilOperationList(retObjList, m_app);
            }
        }

        public COlpUtilOperationList DirectChildCompoundOperationList
        {
            get
            {
                // Returns only the immediate child compounds and processes, not those nested
                // deeper.
                return new COlpUtilOperationList(TxOperationAsObjectCollection.GetDirectDescendants(
                    new TxTypeFilter(new Type[] {typeof(TxCompoundOperation), typeof(TxTcProcess)})),
                    m_app);
            }
        }

        /// <summary>
        /// Returns a list of all robotic and non robotic operations in the compound in the links order
        /// </summary>
        public COlpUtilOperationList OperationListInLinkOrder
        {
            get
            {
                // Starts from the OperationList order. Each pass goes over every child link and
                // swaps any linked pair whose from-operation stands after its to-operation, and
                // passes repeat until one makes no swap. For example, [B, A] with link A→B becomes
                // [A, B] in pass one, and pass two ends the loop.
                COlpUtilOperationList linkedOperations = OperationList;
                bool isLinkedOperations;


                //Bubble sort
                do
                {
                    isLinkedOperations = false;

                    foreach (ITxObject link in ChildLinks)
                    {
                        TxOperationLink operationLink = (TxOperationLink)link;
                        // A link end that is a TxTcOperation container is mapped to its single
                        // robotic child, so it can match the entries OperationList produced.
                        ITxOperation fromOperation = operationLink.FromOperation;

                        TxTcOperation fromOpAsTcOp;
                        if ((fromOpAsTcOp = fromOperation as TxTcOperation) != null)
                        {
                            ITxRoboticOperation roboticChild;
                            if ((roboticChild = GetSingleRoboticOperationChild(fromOpAsTcOp)) != null)
                            {
                                fromOperation = roboticChild;
                            }
                        }

                        ITxOperation toOperation = operationLink.ToOperation;
                        
                        TxTcOperation toOpAsTcOp;
                        if ((toOpAsTcOp = toOperation as TxTcOperation) != null)
                        {
                            ITxRoboticOperation roboticChild;
                            if ((roboticChild = GetSingleRoboticOperationChild(toOpAsTcOp)) != null)
                            {
                                toOperation = roboticChild;
                            }
                        }

                        // Both ends are wrapped so they can be looked up in the wrapped list. A
                        // link whose ends are not both in the list, such as one touching a
                        // location operation, is ignored.
                        COlpUtilOperation fromOp = COlpUtilOperation.WrapOperation(fromOperation, m_app);
                        COlpUtilOperation toOp = COlpUtilOperation.WrapOperation(toOperation, m_app);

                        if (linkedOperations.Contains(fromOp) && linkedOperations.Contains(toOp))
                        {
                            int fromOperationIndex = linkedOperations.GetOperationIndex(fromOp);
                            int toOperationIndex = linkedOperations.GetOperationIndex(toOp);

                            if (fromOperationIndex > toOperationIndex) //If the operations are not in the right order swap them
                            {
                                linkedOperations.SwapOperations(fromOp, toOp);
                                isLinkedOperations = true;
                            }
                        }
                    }
                }
                while (isLinkedOperations);   //More work to be done, continue the sorting

                return linkedOperations;
            }
        }

        public bool ContainsScheduler
        {
            get
            {
                // Each call rebuilds the whole operation list through GetScheduler.
                return GetScheduler() != null;
            }
        }

        /// <summary>
        /// Returns the first robotic entry of OperationList whose IsScheduler is true, or null.
        /// Operations inside nested compounds are not searched.
        /// </summary>
        public COlpUtilRoboticOperation GetScheduler()
        {
            foreach (COlpUtilOperation operation in OperationList)
            {
                COlpUtilRoboticOperation robotOperation = operation as COlpUtilRoboticOperation;
                if (robotOperation != null)
                {
                    if (robotOperation.IsScheduler())
                    {
                        return robotOperation;
                    }
                }
            }

            return null;
        }

        public COlpUtilRoboticOperation CreateAndAppendContinuousOperation(string name, COlpUtilRobot robot)
        {
            // Takes one of three paths. The first is a Teamcenter process whose continuous
            // operation type exists in Teamcenter metadata, where the operation is created
            // straight in the process. The second is any other process, where a TxTcOperation
            // container is created first and the operation goes inside it. The third is a plain
            // compound, where the operation is created directly.
            ITxContinuousOperation newOp = null;
            
            if (TxOperationAsTcProcess != null && IsTcContinuousOperationSupported)
            {
                TxTcContinuousOperationCreationData crData = new TxTcContinuousOperationCreationData(name);

                if (robot != null)
                {
                    crData.Robot = robot.TxRobot;
                }

                // Unlike the process creation paths, a null allowed type here does not abort; the
                // creation data keeps its own default type.
                string allowedChildType = GetAllowedChildOperationType(TxOperationAsTcProcess, C_STR_TC_CONTINUOUS_OPERATION_TYPE, false);
                if (allowedChildType != null)
                {
                    crData.TypeName = allowedChildType;
                }


                // Refused creation returns null without reporting an error, as do the other
                // refusals in this method.
                if (!TxOperationAsTcProcess.CanCreateTcContinuousOperation(crData))
                {
                    return null;
                }

                newOp = TxOperationAsTcProcess.CreateTcContinuousOperation(crData);
            } 
            else
            {
                TxContinuousRoboticOperationCreationData contOpCreationData = new TxContinuousRoboticOperationCreationData(name);
                
                ITxOperationCreation opCreation = TxOperationAsTxCompoundOperation;

                if (TxOperationAsTcProcess != null)
                {
                    // The container is created before the Can check on the robotic operation, and
                    // the robotic operation is then created inside it. This nesting is what
                    // OperationList later unwraps.
                    opCreation = CreateAndAppendTcOperation(name);
                    if (opCreation == null)
                    {
                        return null;
                    }
                }

                if (!opCreation.CanCreateContinuousRoboticOperation(contOpCreationData))
                {
                    return null;
                }

                newOp = opCreation.CreateContinuousRoboticOperation(contOpCreationData);

                // On these paths the robot is set on the created operation rather than in the
                // creation data.
                if (robot != null)
                {
                    (newOp as ITxRoboticOrderedCompoundOperation).Robot = robot.TxRobot;
                }
            }

            return new COlpUtilRoboticOperation(newOp, m_app, robot);
        }

        public COlpUtilRoboticOperation CreateAndAppendWeldOperation(string name, COlpUtilRobot robot, EnumOlpUtilProcess process)
        {
            // When weld creation is not available, a generic robotic operation with an empty
            // process type is created instead, so callers still get a robotic operation back.
            if (COlpUtilMisc.IsRobotExpertPlatform || !COlpUtilMisc.IsCreateWeldOperationAllowed())
            {
                return CreateAndAppendGenericRoboticOperation(name, robot, string.Empty);
            }
            else
            {
                ITxWeldOperation newOp = null;

                // Follows the same three paths as CreateAndAppendContinuousOperation, using the
                // discrete operation type for the direct Teamcenter path.
                if (TxOperationAsTcProcess != null && IsTcDiscreteOperationSupported)
                {
                    TxTcDiscreteOperationCreationData crData = new TxTcDiscreteOperationCreationData(name);

                    if (robot != null)
                    {
                        crData.Robot = robot.TxRobot;
                    }

                    string allowedChildType = GetAllowedChildOperationType(TxOperationAsTcProcess, C_STR_TC_DISCRETE_OPERATION_TYPE, false);
                    if (allowedChildType != null)
                    {
                        crData.TypeName = allowedChildType;
                    }

                    if (!TxOperationAsTcProcess.CanCreateTcDiscreteOperation(crData))
                    {
                        return null;
                    }

                    newOp = TxOperationAsTcProcess.CreateTcDiscreteOperation(crData);
                } 
                else
                {
                    // Here the robot is passed in the creation data, not set after creation as in
                    // the continuous path.
                    TxWeldOperationCreationData weldOpCreationData = new TxWeldOperationCreationData(name);

                    if (robot != null)
                    {
                        weldOpCreationData.Robot = robot.TxRobot;
                    }

                    ITxOperationCreation opCreation = TxOperationAsTxCompoundOperation;

                    if (TxOperationAsTcProcess != null)
                    {
                        opCreation = CreateAndAppendTcOperation(name);
                        if (opCreation == null)
                        {
                            return null;
                        }
                    }

                    if (!opCreation.CanCreateWeldOperation(weldOpCreationData))
                    {
                        return null;
                    }

                    newOp = opCreation.CreateWeldOperation(weldOpCreationData);
                }
                return new COlpUtilRoboticOperation(newOp, m_app, robot);
            }
        }


        public COlpUtilRoboticOperation CreateAndAppendPickAndPlaceOperation(string name, COlpUtilRobot robot)
        {
            // A pick and place operation is a generic robotic operation marked only by this
            // process type string.
            return CreateAndAppendGenericRoboticOperation(name, robot, "PICK_AND_PLACE_OPERATION");
        }

        public COlpUtilRoboticOperation CreateAndAppendSchedulerOperation(string name, COlpUtilRobot robot)
        {
            // A scheduler is a generic robotic operation marked by this process type string.
            return CreateAndAppendGenericRoboticOperation(name, robot, "SCHEDULER_OPERATION");
        }

        public COlpUtilRoboticOperation CreateAndAppendSchedulerOperation(COlpUtilRobot robot)
        {
            // Uses the fixed default scheduler name.
            return CreateAndAppendSchedulerOperation(C_STR_SCHEDULER_NAME, robot);
        }

        /// <summary>
        /// Always creates through an ITxOperationCreation: inside a new TxTcOperation container
        /// when this wraps a process, or directly in the compound otherwise. There is no direct
        /// Teamcenter generic operation path.
        /// </summary>
        public COlpUtilRoboticOperation CreateAndAppendGenericRoboticOperation(string name, COlpUtilRobot robot, string processType)
        {
            TxGenericRoboticOperationCreationData crData = new TxGenericRoboticOperationCreationData(name);

            if (robot != null)
            {
                crData.Robot = robot.TxRobot;
            }

            ITxOperationCreation opCreation = TxOperationAsTxCompoundOperation;

            if (TxOperationAsTcProcess != null)
            {
                opCreation = CreateAndAppendTcOperation(name);
                if (opCreation == null)
                {
                    return null;
                }
            }

            if (!opCreation.CanCreateGenericRoboticOperation(crData))
            {
                return null;
            }

            TxGenericRoboticOperation newOp = opCreation.CreateGenericRoboticOperation(crData);
            // The process type is set after creation; the weld fallback passes an empty string
            // here.
            newOp.ProcessType = processType;

            return new COlpUtilRoboticOperation(newOp, m_app, robot);
        }

        /// <summary>
        /// Creates a scheduler operation with the specified instructions
        /// </summary>
        public COlpUtilRoboticOperation CreateAndAppendSchedulerOperation(COlpUtilRobot robot, ArrayList instructions)
        {
            // Returns null without appending when the scheduler cannot be created.
            COlpUtilRoboticOperation schedulerOp = CreateAndAppendSchedulerOperation(robot);

            if (schedulerOp == null)
            {
                return null;
            }

            // Commands are appended in the ArrayList order. The foreach casts each element to
            // COlpUtilRoboticCommand, so an element of another type throws InvalidCastException
            // partway through.
            foreach (COlpUtilRoboticCommand instruction in instructions)
            {
                schedulerOp.AppendCommand(instruction);
            }

            return schedulerOp;
        }

        /// <summary>
        /// In a process this creates a child process, returning null if no allowed process subtype
        /// exists; robotSystem is not used on that path. In a plain compound it creates a child
        /// compound.
        /// </summary>
        public COlpUtilCompoundOperation CreateAndAppendCompoundOperation(string name, COlpUtilRobotSystem robotSystem = null)
        {
            if (TxOperationAsTcProcess != null)
            {
                TxTcProcessCreationData crData = new TxTcProcessCreationData(name);

                string allowedChildType = GetAllowedChildOperationType(TxOperationAsTcProcess, C_STR_TC_PROCESS_TYPE, true);
                if (allowedChildType == null)
                {
                    return null;
                }

                crData.TypeName = allowedChildType;

                if (!TxOperationAsTcProcess.CanCreateTcProcess(crData))
                {
                    return null;
                }

                return new COlpUtilCompoundOperation(TxOperationAsTcProcess.CreateTcProcess(crData), m_app);
            }

            TxCompoundOperationCreationData compCreationData = new TxCompoundOperationCreationData(name);

            if (!TxOperationAsTxCompoundOperation.CanCreateCompoundOperation(compCreationData))
            {
                return null;
            }

            var createdCompoundOperation = new COlpUtilCompoundOperation(TxOperationAsTxCompoundOperation.CreateCompoundOperation(compCreationData), m_app);

            // Assign a robot system for the operation in case TIA is enabled.
            if (robotSystem != null)
            {
                // The robot system is assigned as a resource of the new compound's planning
                // representation, which GetOperatingRobot later reads first.
                var compoundPlanningOperation = createdCompoundOperation.TxOperationAsTxCompoundOperation.PlanningRepresentation as TxPlanningCompoundOperation;
                compoundPlanningOperation.AssignResource(robotSystem.TxObject);
            }

            return createdCompoundOperation;
        }

        public COlpUtilMultiRobotSyncRoboticOperation CreateAndAppendMultiRobotSyncOperation(string sName, COlpUtilMultiRobotSystem multiRobot, List<COlpUtilRoboticOperation> lstChildOps)
        {
            // Every operation in lstChildOps becomes a related operation, and the multi-robot
            // system supplies the robot.
            TxSynchronizedRoboticOperationCreationData syncOpCreationData = new TxSynchronizedRoboticOperationCreationData(sName);

            TxObjectList<ITxRoboticOperation> participants = new TxObjectList<ITxRoboticOperation>();

            syncOpCreationData.Robot = multiRobot.TxRobot;

            foreach (COlpUtilRoboticOperation op in lstChildOps)
            {
                participants.Add(op.TxOperationAsRobotic);
            }

            syncOpCreationData.RelatedOperations = participants;

            ITxOperationCreation opCreation = TxOperationAsTxCompoundOperation;

            if (TxOperationAsTcProcess != null)
            {
                opCreation = CreateAndAppendTcOperation(sName);
                if (opCreation == null)
                {
                    return null;
                }
            }

            if (!opCreation.CanCreateSynchronizedRoboticOperation(syncOpCreationData))
            {
                return null;
            }

            ITxSynchronizedRoboticOperation newMultiRobotSyncOperation = opCreation.CreateSynchronizedRoboticOperation(syncOpCreationData) as ITxSynchronizedRoboticOperation;

            // The wrapper gets the multi-robot system's application layer rather than this
            // compound's.
            return new COlpUtilMultiRobotSyncRoboticOperation(newMultiRobotSyncOperation, multiRobot.App);
        }

        /// <summary>
        /// The first list entry becomes the master operation and the rest become related
        /// operations. For example, [A, B, C] gives master A and related [B, C]. An empty list
        /// throws at lstChildOps[0].
        /// </summary>
        public COlpUtilMultiRobotCoopRoboticOperation CreateAndAppendMultiRobotCoopOperation(string sName, COlpUtilMultiRobotSystem multiRobot, List<COlpUtilRoboticOperation> lstChildOps)
        {
            TxCooperativeRoboticOperationCreationData coopOpCreationData = new TxCooperativeRoboticOperationCreationData(sName);

            TxObjectList<ITxRoboticOperation> participants = new TxObjectList<ITxRoboticOperation>();

            coopOpCreationData.Robot = multiRobot.TxRobot;

            coopOpCreationData.MasterOperation = lstChildOps[0].TxOperationAsRobotic;

            int countOperations = lstChildOps.Count;
            for (int i = 1; i < countOperations; i++)
            {
                participants.Add(lstChildOps[i].TxOperationAsRobotic);
            }

            coopOpCreationData.RelatedOperations = participants;

            ITxOperationCreation opCreation = TxOperationAsTxCompoundOperation;

            if (TxOperationAsTcProcess != null)
            {
                opCreation = CreateAndAppendTcOperation(sName);
                if (opCreation == null)
                {
                    return null;
                }
            }

            if (!opCreation.CanCreateCooperativeRoboticOperation(coopOpCreationData))
            {
                return null;
            }

            ITxCooperativeRoboticOperation newMultiRobotCoopOperation = opCreation.CreateCooperativeRoboticOperation(coopOpCreationData) as ITxCooperativeRoboticOperation;

            return new COlpUtilMultiRobotCoopRoboticOperation(newMultiRobotCoopOperation, multiRobot.App);
        }

        /// <summary>
        /// Returns a new robotic program based on the content of the compound, the operation in the compound are linked according to links order 
        /// </summary>
        public COlpUtilRoboticProgram GenerateRoboticProgram(string name)
        {
            // The program is created for the application's current robot system and filled in link
            // order. A multi-robot system keeps only multi-robot concurrent operations, and any
            // other system keeps only robotic operations, so nested compounds are always skipped.
            COlpUtilRobotSystem robot = m_app.RobotSystem;

            if (robot == null)
            {
                m_app.ReportError("NO_ROBOT_FOUND");
                return null;
            }

            // A creation failure is reported with the requested name, and null is returned.
            COlpUtilRoboticProgram prog = COlpUtilRoboticProgram.CreateEmptyRoboticProgram(name, robot);

            if (prog == null)
            {
                m_app.ReportError("FAILED_TO_CREATE_ROBOTIC_PROGRAM", name);		//Localized
                return null;
            }

            if (robot is COlpUtilMultiRobotSystem)
            {
                foreach (COlpUtilOperation currOp in OperationListInLinkOrder)
                {
                    COlpUtilMultiRobotConcurrentRoboticOperation multiRobotOperation = currOp as COlpUtilMultiRobotConcurrentRoboticOperation;
                    if (multiRobotOperation != null)
                    {
                        prog.AddElement(multiRobotOperation);
                    }
                }
            }
            else
            {
                foreach (COlpUtilOperation currOp in OperationListInLinkOrder)
                {
                    COlpUtilRoboticOperation roboticOp = currOp as COlpUtilRoboticOperation;
                    if (roboticOp != null)
                    {
                        prog.AddElement(roboticOp);
                    }
                }
            }

            return prog;
        }

        /// <summary>
        /// Move the specified operation to the end of the child operation list, therefore it is moved to the end
        /// of the sequnce
        /// </summary>
        public void MoveOperationToEnd(COlpUtilOperation operation)
        {
            // On Teamcenter, when the operation sits in a TxTcOperation container, the container
            // is moved so that it and its robotic child stay together.
            COlpUtilOperation opToMove = operation;
            if (COlpUtilMisc.IsTeamCenterPlatform)
            {
                TxTcOperation tcOp = operation.TxOperation.Collection as TxTcOperation;
                if (tcOp != null)
                {
                    opToMove = COlpUtilOperation.WrapOperation(tcOp, m_app);
                }
            }
            TxOperation.MoveChildOperationToEnd(opToMove.TxOperation);
        }

        /// <summary>
        /// Add an existing operation to the end of this compound.
        /// If the operation is part of another compound, it will be moved to this one
        /// </summary>
        /// <param name="operation"></param>
        public void AppendOperation(COlpUtilOperation operation)
        {
            // On Teamcenter the container is appended instead of the robotic operation inside it,
            // as in MoveOperationToEnd.
            COlpUtilOperation opToAdd = operation;
            if (COlpUtilMisc.IsTeamCenterPlatform)
            {
                TxTcOperation tcOp = operation.TxOperation.Collection as TxTcOperation;
                if (tcOp != null)
                {
                    opToAdd = COlpUtilOperation.WrapOperation(tcOp, m_app);
                }
            }

            // The case is chosen by the current parent: no parent means a plain add, this compound
            // means an internal error report, and any other compound means a move that patches the
            // links left behind.
            COlpUtilCompoundOperation parentOp = opToAdd.ParentCompoundOperation;
            if (parentOp == null)  //The operation is not part of a compound
            {
                TxOperationAsObjectCollection.AddObject(opToAdd.TxOperation);
            }
            else if (parentOp.TxOperation == TxOperation) //It's already a member of this compound
            {
                m_app.ReportInternalError("COlpUtilCompoundOperation.AppendOperation : operation {0} is already in compound {1}", opToAdd.Name, Name);
            }
            else //The operation belongs in another compounds, it will be removed from there, and added to this one
            {
                if (TxOperationAsObjectCollection.CanBeAdded(opToAdd.TxOperation))
                {
                    // The links are read before AddObject moves the operation, so the neighbours
                    // it had in the old compound are still known.
                    tOlpUtilOperationLink[] incomingLinks = opToAdd.IncomingLinks;
                    tOlpUtilOperationLink[] outgoingLinks = opToAdd.OutgoingLinks;

                    TxOperationAsObjectCollection.AddObject(opToAdd.TxOperation);


                    // In the old parent, every incoming link is joined to every outgoing link with
                    // the offsets added. For example, X→op with offset 1 and op→Y with offset 2
                    // give X→Y with offset 3, so the old sequence stays connected.
                    foreach (tOlpUtilOperationLink inLink in incomingLinks)
                    {
                        foreach (tOlpUtilOperationLink outLink in outgoingLinks)
                        {
                            parentOp.AddLink(inLink.Name, inLink.Operation, outLink.Operation, inLink.TimeOffset + outLink.TimeOffset);
                        }
                    }
                }
                else
                {
                    m_app.ReportError("FAILED_TO_ADD_OPERATION_INTO_COMPOUND_OPERATION", opToAdd.Name, Name);
                }
            }


        }

        public void JoinRoboticOperations(COlpUtilRoboticOperation first, COlpUtilRoboticOperation second)
        {
            if (first == null || second == null)
            {
                return;
            }

            // Index of first's last location, or -1 when first has no locations.
            int lloopCount = first.LocationList.Count - 1;
            foreach (COlpUtilRoboticCommand command in second.RoboticCommands)
            {
                // Each command of second is copied, not shared, and goes to first's original last
                // location. Second's locations are only appended afterwards, so they do not
                // receive these commands. With no locations the commands go on the operation
                // itself.
                COlpUtilRoboticCommand newCommand = new COlpUtilRoboticCommand(command);
                if (lloopCount >= 0)
                {
                    first.LocationList[lloopCount].AppendCommand(newCommand);
                }
                else
                {
                    first.AppendCommand(newCommand);
                }
            }

            foreach (COlpUtilLocation location in second.LocationList)
            {
                first.AppendLocation(location);
            }

            // The outgoing links move to first before second is deleted, so RemoveOperation finds
            // them already gone from second and does not build bypass links for them.
            MoveOutgoingLinks(second, first);

            first.CopyTransitionCondition(second);

            // second is deleted last, after its commands, locations, links and transition
            // condition have been taken over.
            RemoveOperation(second);
        }

        public void RemoveOperation(COlpUtilOperation op)
        {
            // A null operation is ignored.
            if (op == null)
            {
                return;
            }

            COlpUtilOperation opToRemove = op;
            // On Teamcenter the container holding the operation is deleted, so the container and
            // its robotic child go together.
            if (COlpUtilMisc.IsTeamCenterPlatform)
            {
                TxTcOperation tcOp = op.TxOperation.Collection as TxTcOperation;
                if (tcOp != null)
                {
                    opToRemove = COlpUtilOperation.WrapOperation(tcOp, m_app);
                }
            }

            // Links are read before Delete, because the deleted operation can no longer supply
            // them.
            tOlpUtilOperationLink[] incomingLinks = opToRemove.IncomingLinks;    
            tOlpUtilOperationLink[] outgoingLinks = opToRemove.OutgoingLinks;

            opToRemove.TxOperation.Delete();    

            // Bridges the gap: each incoming source is linked to each outgoing target with summed
            // offsets. Two incoming and three outgoing links give six new links in this compound.
            foreach (tOlpUtilOperationLink inLink in incomingLinks)
            {
                foreach (tOlpUtilOperationLink outLink in outgoingLinks)
                {
                    AddLink(inLink.Name, inLink.Operation, outLink.Operation, inLink.TimeOffset + outLink.TimeOffset);
                }
            }
        }

        /// <summary>
        /// Removes the scheduler from the compound operation
        /// </summary>
        public void RemoveScheduler()
        {
            // Removes only the first scheduler GetScheduler finds; nothing happens when there is
            // none.
            COlpUtilRoboticOperation scheduler = GetScheduler();

            if (scheduler != null)
            {
                RemoveOperation(scheduler);
            }
        }

        /// <summary>
        /// Removes the last operation in the compound operation
        /// </summary>
        public void RemoveLastOperation()
        {
            // Last comes from OperationList, so location operations are never picked. On
            // Teamcenter it is the unwrapped robotic child, which RemoveOperation maps back to its
            // container.
            COlpUtilOperation lastOp = OperationList.Last;
            if (lastOp != null)
            {
                RemoveOperation(lastOp);
            }
        }

        /// <summary>
        /// Moves the outgoing links of operation 1 to operation 2
        /// </summary>
        public bool MoveOutgoingLinks(COlpUtilOperation op1, COlpUtilOperation op2)
        {
            COlpUtilOperation opToDelete = op1;
            COlpUtilOperation opToAdd = op2;
            // On Teamcenter both operations are replaced by their containers, since links join
            // containers rather than the robotic operations inside them.
            if (COlpUtilMisc.IsTeamCenterPlatform)
            {
                TxTcOperation tcOp = op1.TxOperation.Collection as TxTcOperation;
                if (tcOp != null)
                {
                    opToDelete = COlpUtilOperation.WrapOperation(tcOp, m_app);
                }
                tcOp = op2.TxOperation.Collection as TxTcOperation;
                if (tcOp != null)
                {
                    opToAdd = COlpUtilOperation.WrapOperation(tcOp, m_app);
                }
            }

            bool result = true;
            // For each outgoing link of the source, an equivalent link with the same name, target
            // and offset is built from the destination.
            foreach (TxOperationLink link in opToDelete.TxOperation.OutgoingLinks)
            {
                tOlpUtilOperationLink ptrLinkTO = new tOlpUtilOperationLink(link.Name, COlpUtilOperation.WrapOperation(link.ToOperation, m_app), link.TimeOffset);
                TxOperationLinkCreationData data = new TxOperationLinkCreationData(ptrLinkTO.Name,
                                                                                        opToAdd.TxOperation,
                                                                                        ptrLinkTO.Operation.TxOperation,
                                                                                        ptrLinkTO.TimeOffset);
                // The old link is deleted only when the new one is allowed. A refused link stays
                // on the source, is reported, and makes the result false, while the remaining
                // links are still processed.
                if (CanCreateLink(data))
                {
                    link.Delete();
                    CreateLink(data);
                }
                else
                {
                    m_app.ReportError("CANNOT_LINK_OPERATIONS", opToAdd.Name, ptrLinkTO.Operation.Name);
                    result = false;
                }
            }
            return result;
        }

        public bool AddLink(string linkName, COlpUtilOperation fromOp, COlpUtilOperation toOp)
        {
            // Same as the four-argument form with a zero time offset.
            return AddLink(linkName, fromOp, toOp, 0);
        }

        public bool AddLink(string linkName, COlpUtilOperation fromOp, COlpUtilOperation toOp, double timeOffset)
        {
            COlpUtilOperation opFrom = fromOp;
            COlpUtilOperation opTo = toOp;
            // The link is made between the containers on Teamcenter, but the error report below
            // uses the names of the operations passed in.
            if (COlpUtilMisc.IsTeamCenterPlatform)
            {
                TxTcOperation tcOp = fromOp.TxOperation.Collection as TxTcOperation;
                if (tcOp != null)
                {
                    opFrom = COlpUtilOperation.WrapOperation(tcOp, m_app);
                }
                tcOp = toOp.TxOperation.Collection as TxTcOperation;
                if (tcOp != null)
                {
                    opTo = COlpUtilOperation.WrapOperation(tcOp, m_app);
                }
            }
            TxOperationLinkCreationData data = new TxOperationLinkCreationData(linkName, opFrom.TxOperation, opTo.TxOperation, timeOffset);
            if (CanCreateLink(data))
            {
                CreateLink(data);
            }
            else
            {
                m_app.ReportError("CANNOT_LINK_OPERATIONS", fromOp.Name, toOp.Name);		//localized
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the operating robot of all operations in compound or null in case of error / more than one robot is used
        /// </summary>
        public COlpUtilRobot GetOperatingRobot()
        {
            // First looks at the compound's planning representation and returns the first assigned
            // resource if it is a COlpUtilRobot. Processes skip this step because they have no
            // compound cast.
            COlpUtilRobot operatingRobot = null;

            var compoundPlanningOperation = TxOperationAsTxCompoundOperation != null ? TxOperationAsTxCompoundOperation.PlanningRepresentation as TxPlanningCompoundOperation : null;
            if (compoundPlanningOperation != null)
            {
                var resources = compoundPlanningOperation.AssignedResources;

                if ((resources != null) && (resources.Count >= 1))
                {
                    operatingRobot = resources[0] as COlpUtilRobot;
                    if (operatingRobot != null)
                    {
                        return operatingRobot;
                    }
                }
            }

            // Otherwise it checks the robotic children, ignoring those without a robot. Robots
            // [R1, none, R1] give R1, and robots [R1, R2] give null as soon as the mismatch is
            // found.
            foreach (COlpUtilOperation currOp in OperationList)
            {
                COlpUtilRoboticOperation roboticOp = currOp as COlpUtilRoboticOperation;
                if (roboticOp != null)
                {
                    COlpUtilRobot currRobot = roboticOp.GetOperatingRobot();
                    if (currRobot != null)
                    {
                        if (operatingRobot == null)
                        {
                            operatingRobot = roboticOp.GetOperatingRobot();
                        }
                        else if (!operatingRobot.Equals(currRobot))
                        {
                            operatingRobot = null;
                            break;
                        }
                    }
                }
            }
            return operatingRobot;
        }

        internal TxObjectList GetAllDescendants(ITxTypeFilter filter)
        {
            // Searches the whole subtree, not only direct children, applying the caller's filter.
            return TxOperationAsObjectCollection.GetAllDescendants(filter);
        }

        #region Private members

        /// <summary>
        /// The cast properties below yield null when TxOperation is not of that type, which is how
        /// the branches tell a process from a plain compound.
        /// </summary>
        private ITxObjectCollection TxOperationAsObjectCollection
        {
            get
            {
                return TxOperation as ITxObjectCollection;
            }
        }

        private TxTcProcess TxOperationAsTcProcess
        {
            get
            {
                return TxOperation as TxTcProcess;
            }
        }

        private TxCompoundOperation TxOperationAsTxCompoundOperation
        {
            get
            {
                return TxOperation as TxCompoundOperation;
            }
        }

        /// <summary>
        /// When TxOperation is neither type, an empty list is returned, so ordering by links then
        /// makes no swaps.
        /// </summary>
        private TxObjectList ChildLinks
        {
            get
            {
                if (TxOperationAsTcProcess != null)
                {
                    return TxOperationAsTcProcess.ChildLinks;
                }
                else if (TxOperationAsTxCompoundOperation != null)
                {
                    return TxOperationAsTxCompoundOperation.ChildLinks;
                }
                else
                {
                    return new TxObjectList();
                }
            }
        }

        /// <summary>
        /// Searches the tree breadth first, one level at a time from the operation root, following
        /// only object collections. It returns the first process at the shallowest level that has
        /// one, or null once a level yields no children.
        /// </summary>
        private static TxTcProcess GetTcProcessRoot()
        {
            TxOperationRoot opRoot = TxApplication.ActiveDocument.OperationRoot;

            TxObjectList targetObjects = new TxObjectList();
            targetObjects.Add(opRoot);

            TxTcProcess result = null;
            TxObjectList tempTargetObjects;
            while (result == null && targetObjects.Count > 0)
            {
                tempTargetObjects = GetDirectDescendants(targetObjects);

                // The foreach cast is safe because GetDirectDescendants below only returns object
                // collections.
                foreach (ITxObjectCollection obj in tempTargetObjects)
                {
                    if (obj is TxTcProcess)
                    {
                        result = obj as TxTcProcess;
                        break;
                    }
                }

                targetObjects = tempTargetObjects;
            }

            return result;
        }

        /// <summary>
        /// Gathers the collection children of every node in one level into a single list, which
        /// becomes the next level to search.
        /// </summary>
        private static TxObjectList GetDirectDescendants(TxObjectList roots)
        {
            TxObjectList retTxObjList = new TxObjectList();

            foreach (ITxObjectCollection curRoot in roots)
            {
                retTxObjList.AddRange(curRoot.GetDirectDescendants(new TxTypeFilter(typeof(ITxObjectCollection))));
            }

            return retTxObjList;
        }

        /// <summary>
        /// Asks whichever of the two wrapped types is present; false when it is neither.
        /// </summary>
        private bool CanCreateLink(TxOperationLinkCreationData linkCrData)
        {
            if (TxOperationAsTcProcess != null)
            {
                return TxOperationAsTcProcess.CanCreateLink(linkCrData);
            }
            else if (TxOperationAsTxCompoundOperation != null)
            {
                return TxOperationAsTxCompoundOperation.CanCreateLink(linkCrData);
            }

            return false;
        }

        /// <summary>
        /// Returns null when the wrapped operation is neither a process nor a compound.
        /// </summary>
        private TxOperationLink CreateLink(TxOperationLinkCreationData linkCrData)
        {
            if (TxOperationAsTcProcess != null)
            {
                return TxOperationAsTcProcess.CreateLink(linkCrData);
            }
            else if (TxOperationAsTxCompoundOperation != null)
            {
                return TxOperationAsTxCompoundOperation.CreateLink(linkCrData);
            }

            return null;
        }

        /// <summary>
        /// Creates the TxTcOperation container that the robotic creation methods build inside when
        /// this wraps a process. Returns null if this is not a process, no allowed operation
        /// subtype exists, or the process refuses. Creation failures here are not reported.
        /// </summary>
        private ITxOperationCreation CreateAndAppendTcOperation(string name)
        {
            if (TxOperationAsTcProcess == null)
            {
                return null;
            }

            TxTcOperationCreationData crData = new TxTcOperationCreationData(name);

            string allowedChildType = GetAllowedChildOperationType(TxOperationAsTcProcess, C_STR_TC_OPERATION_TYPE, true);
            if (allowedChildType == null)
            {
                return null;
            }

            crData.TypeName = allowedChildType;

            if (!TxOperationAsTcProcess.CanCreateTcOperation(crData))
            {
                return null;
            }

            return TxOperationAsTcProcess.CreateTcOperation(crData);
        }

        /// <summary>
        /// Returns the only robotic child, or null when there are none or several. For example, a
        /// container holding two robotic operations yields null and so is dropped from
        /// OperationList.
        /// </summary>
        private ITxRoboticOperation GetSingleRoboticOperationChild(TxTcOperation tcOperation)
        {
            TxObjectList childOperations = tcOperation.GetDirectDescendants(new TxTypeFilter(typeof(ITxRoboticOperation)));

            if (childOperations.Count != 1)
            {
                return null;
            }

            return childOperations[0] as ITxRoboticOperation;
        }

        #endregion

        #region Teamcenter-Aware Operation type determination

        private bool IsTcDiscreteOperationSupported
        {
            get
            {
                return IsTcOperationSupported(C_STR_TC_DISCRETE_OPERATION_TYPE);
            }
        }

        private bool IsTcContinuousOperationSupported
        {
            get
            {
                return IsTcOperationSupported(C_STR_TC_CONTINUOUS_OPERATION_TYPE);
            }
        }

        private bool IsTcGenericOperationSupported
        {
            get
            {
                return IsTcOperationSupported(C_STR_TC_GENERIC_OPERATION_TYPE);
            }
        }

        /// <summary>
        /// Reports whether Teamcenter metadata knows the given type. Returns false when the
        /// document's platform services are not Teamcenter ones.
        /// </summary>
        private bool IsTcOperationSupported(string sPlanningOperationType)
        {
            var TCService = TxApplication.ActiveDocument.PlatformGlobalServicesProvider as ITxTcAnyGlobalServicesProvider;
            if (TCService == null)
            {
                return false;
            }

            return (TCService.GetTypeMetaData(sPlanningOperationType) != null);
        }

        #endregion

        /// <summary>
        /// Default name used by the one-argument CreateAndAppendSchedulerOperation.
        /// </summary>
        private const string C_STR_SCHEDULER_NAME = "Scheduler";

        #region Constants

        /// <summary>
        /// Teamcenter type names passed to GetAllowedChildOperationType and to the metadata lookup
        /// in IsTcOperationSupported.
        /// </summary>
        private const string C_STR_TC_PROCESS_TYPE = "MEProcessRevision";
        private const string C_STR_TC_OPERATION_TYPE = "MEOPRevision";
        private const string C_STR_TC_DISCRETE_OPERATION_TYPE = "Mfg0MEDiscreteOPRevision";
        private const string C_STR_TC_CONTINUOUS_OPERATION_TYPE = "Mfg0MEContJoinOPRevision";
        private const string C_STR_TC_GENERIC_OPERATION_TYPE = "MEGenRoboticOpRevision";

        #endregion
    }
}
