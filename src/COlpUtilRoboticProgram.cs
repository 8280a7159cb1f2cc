/*
 * Wraps a robotic program of the active document. It creates an empty program for a robot system,
 * lists the program's direct operations as wrapper objects, and adds, moves, removes and finds
 * operations through the program's own element API. Elements builds a fresh wrapper list on every
 * read, and LastElement, FirstRoboticOperation, GetScheduler and ContainsScheduler all go through
 * it, so each call queries the program again. Changes first ask the program whether they are
 * allowed; when refused, they either do nothing or report an error.
 */
using System.Windows.Forms;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;

namespace TxEuOlpUtil
{
    public class COlpUtilRoboticProgram : COlpUtilTxObject, IOlpUtilSimulationCallStackElement
    {
        public COlpUtilRoboticProgram(ITxRoboticProgram program, COlpUtilApplicationLayer app) :base(program, app)
        {
        }

        public static COlpUtilRoboticProgram CreateEmptyRoboticProgram(string name, COlpUtilRobotSystem robotSystem)
        {
            TxRoboticProgramRoot root = TxApplication.ActiveDocument.RoboticProgramRoot;
            // A multi-robot system passes its own TxRobot, and any other system passes the TxRobot
            // of its single robot.
            TxRoboticProgramCreationData progData = new TxRoboticProgramCreationData(robotSystem is COlpUtilMultiRobotSystem ? robotSystem.TxRobot : robotSystem.Robot.TxRobot);
            progData.Name = name;

            // Verify a Robotic program with the same name is not existing.
            if (root.CanCreateProgram(progData))
            {
                // Only the first program under the root with the same name and robot is handled;
                // the loop then stops.
                foreach (TxRoboticProgram prog in root.DirectChildPrograms)
                {
                    if (prog.Name == progData.Name &&
                        prog.Robot == progData.Robot)
                    {
                        string sMsg = string.Format(robotSystem.App.GetString("ROBOTIC_PROGRAM_EXISTS"), progData.Name);

                        // DEF101661 Disables this pop up in Autotest
                        if (!COlpUtilMisc.IsAutoTest() && MessageBox.Show(sMsg, robotSystem.App.GetString("WARNING_TITLE"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                        {
                            break;
                        }
                        prog.Delete();
                        break;
                    }
                }
                // The created object is cast with as, so a result of another type gives a wrapper
                // around null.
                return new COlpUtilRoboticProgram(root.CreateProgram(progData) as TxRoboticProgram, robotSystem.App);
            }
            // Returns null when the root refuses the creation data.
            return null;
        }
        /// <summary>
        /// Keeps the order of progList; an entry that is not an ITxRoboticProgram gives a wrapper
        /// around null rather than being skipped.
        /// </summary>
        public static COlpUtilRoboticProgram[] InitNewArray(TxObjectList progList, COlpUtilApplicationLayer app)
        {
            int nb = progList.Count;
            COlpUtilRoboticProgram[] progs = new COlpUtilRoboticProgram[nb];

            for(int i=0;i<nb;i++)
            {
                progs[i] = new COlpUtilRoboticProgram(progList[i] as ITxRoboticProgram,app);
            }
            return progs;
        }

        public ITxRoboticProgram TxProgram
        {
            get { return m_txObject as ITxRoboticProgram; }
        }
        public COlpUtilTxObjectList Elements
        {
            get
            {
                COlpUtilTxObjectList elementsList = new COlpUtilTxObjectList(m_app);
                // Only direct children that are robotic operations are visited. Location
                // operations become COlpUtilLocation, other operations go through
                // COlpUtilOperation.WrapOperation, and anything else is left out of the list.
                foreach (ITxObject operation in TxProgram.GetDirectChildElements(new TxTypeFilter(typeof(ITxRoboticOperation))))
                {
                    ITxRoboticLocationOperation loc = operation as ITxRoboticLocationOperation;
                    if (loc != null)
                    {
                        elementsList.Add(new COlpUtilLocation(loc, m_app, null));
                    }
                    else
                    {
                        ITxOperation op = operation as ITxOperation;
                        if (op != null)
                        {
                            COlpUtilOperation utilOp = COlpUtilOperation.WrapOperation(op, m_app);
                            elementsList.Add(utilOp);
                        }
                    }
                }
                return elementsList;
            }
        }
        public IOlpUtilMotionParametrizableObjectWithCommands LastElement
        {
            get
            {
                COlpUtilTxObjectList list = Elements;
                if (list.Count == 0)
                {
                    return null;
                }
                // Also returns null when the last wrapper does not implement the motion interface.
                return list.Last as IOlpUtilMotionParametrizableObjectWithCommands;
            }
        }
        public COlpUtilRoboticOperation FirstRoboticOperation
        {
            get
            {
                foreach (IOlpUtilMotionParametrizableObjectWithCommands elem in this.Elements)
                {
                    if (elem is COlpUtilRoboticOperation)
                    {
                        return elem as COlpUtilRoboticOperation;
                    }
                }
                return null;
            }
        }
        public bool ContainsScheduler
        {
            get
            {
                return GetScheduler() != null;
            }
        }

        public void AddElement(COlpUtilRobotSystemRoboticOperation operation)
        {
            // Operations whose TxOperation is not a program element are ignored silently, without
            // the error report below.
            ITxRoboticProgramElement opObject = operation.TxOperation as ITxRoboticProgramElement;
            if (opObject == null)
            {
                return;
            }
            if (TxProgram.CanAddElement(opObject))
            {
                TxProgram.AddElement(opObject);
            }
            else
            {
                m_app.ReportError("FAILED_TO_ADD_OPERATION_INTO_ROBOTIC_PROGRAM", operation.Name, this.Name);
            }
        }

        public COlpUtilRoboticOperation GetScheduler()
        {
            foreach (object elem in this.Elements)
            {
                // Each element is cast twice with as, so elements of other types are skipped
                // instead of throwing.
                COlpUtilRoboticOperation scheduler = elem as IOlpUtilMotionParametrizableObjectWithCommands as COlpUtilRoboticOperation;
                if (scheduler != null && scheduler.IsScheduler())
                {
                    return scheduler;
                }
            }
            return null;
        }

        public void MoveOperationToEnd(COlpUtilRoboticOperation operation)
        {
            ITxRoboticProgramElement opElem = operation.TxOperation as ITxRoboticProgramElement;
            // The target position follows the current last element, read from a freshly built
            // Elements list; if the program refuses the move, nothing happens and no error is
            // reported.
            ITxRoboticProgramElement endElem = LastElement.TxOperation as ITxRoboticProgramElement;
            if (TxProgram.CanMoveElementAfter(opElem,endElem))
            {
                TxProgram.MoveElementAfter(opElem,endElem);
            }
        }

        public void RemoveLastOperation()
        {
            // Takes out the element that LastElement returns; an empty program is left unchanged.
            IOlpUtilMotionParametrizableObjectWithCommands last = this.LastElement;
            if (last != null)
            {
                TxProgram.RemoveElement(last.TxOperation as ITxRoboticProgramElement);
            }
        }

        public COlpUtilRobotSystemRoboticOperation GetRoboticOperationByPathNumber(int iPathNumber)
        {
            foreach (ITxRoboticOperation robOp in TxProgram.GetDirectChildElements(new TxTypeFilter(typeof(ITxRoboticOperation))))
            {
                // Linear scan comparing each direct robotic operation's element number with
                // iPathNumber; the first equal one is wrapped. The result is null when none
                // matches or when the wrapper is not a COlpUtilRobotSystemRoboticOperation.
                if (TxProgram.GetElementNumber(robOp as ITxRoboticProgramElement) == iPathNumber)
                {
                    return COlpUtilOperation.WrapOperation(robOp, m_app) as COlpUtilRobotSystemRoboticOperation;
                }
            }
            return null;
        }
    }
}
