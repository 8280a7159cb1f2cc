/*
 * Abstract multi-arm controller that forwards active-arm selection to the application object,
 * which must be a COlpUtilRrsSim, or RrsSim yields null.
 */
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
  public abstract class CCoOlpUtilMultiArmRrsSim : CCoOlpUtilRrsSim, ITxMultiArmRRSController
  {
    protected CCoOlpUtilMultiArmRrsSim()
    {
    }

    #region Other methods

    public void SelectActiveArm( ITxRobot arm )
    {
      this.RrsSim.SelectActiveArm( arm );
    }
    #endregion

    #region Private methods
    private COlpUtilRrsSim RrsSim
    {
      get { return m_app as COlpUtilRrsSim; }
    }
    #endregion
  }
}
