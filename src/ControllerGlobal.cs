/*
 * Defines an enum of two explicit integer codes for controller message close types.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using Tecnomatix.Engineering;


namespace TxEuOlpUtil
{
    enum EnumControllerMessageCloseTypeCode
    {
        CONTROLLER_MSG_CLOSE_TYPE = 1,
        CONTROLLER_ALL_MSG_CLOSE_TYPE = 3
    };
}
