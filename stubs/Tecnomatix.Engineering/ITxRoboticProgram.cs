// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// An ordered list of robotic operations (elements) a robot executes; the program does not own them.
    public interface ITxRoboticProgram : ITxObject
    {
        ITxRobot Robot { get; }

        TxObjectList GetDirectChildElements(ITxTypeFilter filter);

        bool CanAddElement(ITxRoboticProgramElement element);

        void AddElement(ITxRoboticProgramElement element);

        bool CanMoveElementAfter(ITxRoboticProgramElement element, ITxRoboticProgramElement after);

        void MoveElementAfter(ITxRoboticProgramElement element, ITxRoboticProgramElement after);

        void RemoveElement(ITxRoboticProgramElement element);

        int GetElementNumber(ITxRoboticProgramElement element);
    }
}
