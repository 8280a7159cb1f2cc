/*
 * Models a program holding a list of procedures, each pointing back to its parent program; nothing
 * here keeps the two links consistent.
 */
using System.Collections.Generic;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    public class TxVRCProgram : ITxVRCProgramOrProcedure
    {
        public string Name { get; set; }

        public List<TxVRCProcedure> Procedures { get; set; }
    };

    public class TxVRCProcedure : ITxVRCProgramOrProcedure
    {
        public string Name { get; set; }

        public TxVRCProgram ParentProgram { get; set; }
    };
}
