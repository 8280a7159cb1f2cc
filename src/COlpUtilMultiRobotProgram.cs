/*
 * Presents a compound operation as a multi-robot program. Its underlying object is the compound
 * operation's own operation. One property returns every child operation. The other builds a new
 * list on each call, holding only the children that are concurrent multi-robot robotic operations.
 */
using Tecnomatix.Engineering;
using Tecnomatix.Engineering.Ui;
using Tecnomatix.Engineering.Olp;

namespace TxEuOlpUtil
{
  public class COlpUtilMultiRobotProgram : COlpUtilTxObject
  {
    private COlpUtilCompoundOperation m_compOp;

    protected COlpUtilMultiRobotProgram(COlpUtilCompoundOperation compOp, COlpUtilApplicationLayer app) : base(compOp.TxOperation, app)
    {
      m_compOp = compOp;
    }

    public COlpUtilOperationList MultiRobotRoboticOperations
    {
      get
      {
        return m_compOp.OperationList;
      }
    }

    public COlpUtilOperationList ConcurrentRoboticOperations
    {
      get
      {
        TxObjectList opList = new TxObjectList();

        foreach (COlpUtilOperation op in m_compOp.OperationList)
        {
          // The wrapper returned here is discarded, so the type test below checks the list's own
          // element.
          COlpUtilOperation.WrapOperation(op.TxOperation, m_app);
          if (op is COlpUtilMultiRobotConcurrentRoboticOperation)
          {
            // Only the underlying operation is collected; the returned list rewraps these with
            // this program's application layer.
            opList.Add(op.TxOperation);
          }
        }
        return new COlpUtilOperationList(opList, m_app);
      }
    }
  }
} // end of namespace TxEuOlpUtil
