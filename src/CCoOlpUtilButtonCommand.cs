using Tecnomatix.Engineering;
using TxEuOlpUtil;

namespace TxEuOlpUtil
{
    public abstract class CCoOlpUtilButtonCommand : TxButtonCommand
    {
    }
}
