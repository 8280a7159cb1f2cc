/*
 * Wraps an asynchronous robotic operation as a multi-robot concurrent operation. The copy
 * constructor builds a new wrapper around the same underlying operation and application layer.
 */
using Tecnomatix.Engineering.PrivateImplementationDetails;

namespace TxEuOlpUtil
{
  public class COlpUtilMultiRobotAsyncRoboticOperation : COlpUtilMultiRobotConcurrentRoboticOperation
  {
    public COlpUtilMultiRobotAsyncRoboticOperation(ITxAsynchronousRoboticOperation compOperation, COlpUtilApplicationLayer app) : base(compOperation, app)
    {
    }

    /// <summary>
    /// Takes the underlying operation and application layer from the given wrapper, so both
    /// wrappers refer to one underlying operation.
    /// </summary>
    public COlpUtilMultiRobotAsyncRoboticOperation(COlpUtilMultiRobotAsyncRoboticOperation compOperation) : base(compOperation.TxAsyncOperation, compOperation.m_app)
    {
    }

    private ITxAsynchronousRoboticOperation TxAsyncOperation
    {
      get
      {
        // Yields null if the wrapped object is not an asynchronous robotic operation.
        return m_txObject as ITxAsynchronousRoboticOperation;
      }
    }
  }
} // end of namespace TxEuOlpUtil
