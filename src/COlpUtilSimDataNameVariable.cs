/*
 * Wraps a named string variable whose text form falls back to its own name when it holds no value.
 */
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;

namespace TxEuOlpUtil
{
    public class COlpUtilSimDataNameVariable : COlpUtilSimStringVariable
    {
        public COlpUtilSimDataNameVariable(string name, string val)
            : base(name, val)
        {
        }

        public override string ValueAsString
        {
            get
            {
                // Only null triggers the fallback, so an empty string is returned unchanged rather
                // than replaced by Name.
                return this.Value ?? this.Name;
            }
        }
    }
}
