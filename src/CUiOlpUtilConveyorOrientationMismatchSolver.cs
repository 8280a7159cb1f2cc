/*
 * Reuses the cell/mada mismatch solver dialog and only swaps in a conveyor-orientation title and
 * question text.
 */
namespace TxEuOlpUtil
{
	public class CUiOlpUtilConveyorOrientationMismatchSolver : CUiOlpUtilCellMadaMismatchSolver
	{
		public CUiOlpUtilConveyorOrientationMismatchSolver( COlpUtilApplicationLayer app )
		: base(app)
		{
			this.Text = Properties.Resources.CONVEYOR_ORIENTATION;
			m_tbxQuestion.Text = app.GetString( "CONVEYOR_ORIENTATION_MISMATCH_UPDATE_CELL_OR_MADA" );
		}
	}
}
