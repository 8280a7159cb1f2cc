// Stand-in for Process Simulate (Tecnomatix API): a plain replacement written from the library's callers.
using System;

namespace Tecnomatix.Engineering
{
    /// The root of the study's robotic programs.
    public class TxRoboticProgramRoot : TxObjectBase, ITxObjectCollection
    {
        public TxRoboticProgramRoot()
            : base("Programs")
        {
        }

        public TxObjectList DirectChildPrograms
        {
            get { return GetDirectDescendants(new TxTypeFilter(typeof(ITxRoboticProgram))); }
        }

        public bool CanCreateProgram(TxRoboticProgramCreationData data)
        {
            return data != null && data.Robot != null;
        }

        public ITxRoboticProgram CreateProgram(TxRoboticProgramCreationData data)
        {
            if (!CanCreateProgram(data))
            {
                throw new InvalidOperationException("A program needs a robot.");
            }
            TxRoboticProgram program = new TxRoboticProgram(data);
            AddObject(program);
            return program;
        }
    }
}
