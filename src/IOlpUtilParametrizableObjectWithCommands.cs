using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;

namespace TxEuOlpUtil
{
    public interface IOlpUtilParametrizableObjectWithCommands : IOlpUtilParametrizableObject, IOlpUtilObjectWithCommands
    {
    }
}
