using System;
using System.Windows.Forms;
using System.Drawing;

namespace TxEuOlpUtil
{
    /// <summary>
    /// CheckedListBox with custom background and foreground colors for items
    /// </summary>
    public class CCtrlOlpUtilCheckedListBox : CheckedListBox
    {
        /// <summary>
        /// Callback that's invoked when an item needs painting
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            Color color = this.ForeColor;

            // Use our background color
            Color backColor = this.BackColor;

            // Remove draw item's "selected/focus" state flags
            DrawItemState state = e.State;
            // Dropping the Focus and Selected flags makes the base class draw every item as
            // unselected, so no highlight ever replaces the custom colors.
            if ((state & DrawItemState.Focus) == DrawItemState.Focus)
                state &= ~DrawItemState.Focus;
            if ((state & DrawItemState.Selected) == DrawItemState.Selected)
                state &= ~DrawItemState.Selected;

            // Passing the control's own colors overrides the colors the system put in e.
            DrawItemEventArgs custom = new DrawItemEventArgs
                (e.Graphics, e.Font, e.Bounds, e.Index, state, color, backColor);

            base.OnDrawItem(custom);
        }

        /// <summary>
        /// Property used for both listbox and combobox
        /// </summary>
        public override int ItemHeight
        {
            get
            {
                // Adds 5 pixels to every item's height, so rows are spaced apart.
                return base.ItemHeight + 5;
            }
        }



    }
}
