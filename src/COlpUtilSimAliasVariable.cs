/*
 * Wraps a named string variable whose text form is its stored value, overriding how the base class
 * renders it.
 */
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Olp;

namespace TxEuOlpUtil
{
    public class COlpUtilSimAliasVariable : COlpUtilSimStringVariable
    {
        public COlpUtilSimAliasVariable(string name, string val)
            : base(name, val)
        {
        }

        public override string ValueAsString
        {
            get
            {
                // A null Value is returned as is, with no fallback to the name.
                return this.Value;
            }
        }
    }
}
