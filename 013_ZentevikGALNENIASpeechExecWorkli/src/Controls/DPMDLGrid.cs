using Infragistics.Win.UltraWinGrid;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls
{
    public class DPMDLGrid : ExecUltraGrid
    {
        public DPMDLGrid()
        {
            Trace.LogEnter("DPMDLGrid", "DPMDLGrid");
            StyleLibraryName = "NEWSTYLESET";
            StyleSetName = "ULTRAGRID";
        }

        /// <summary>
        /// When clicking on an checkbox, activate it.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLeftMouseDown(MouseEventArgs e)
        {
            Trace.LogEnter("DPMDLGrid", "OnLeftMouseDown");
            CellUIElement cellui = getCellUIElementFromPoint(e);

            bool bDoBaseProc = true;
            if (cellui != null && cellui.Column.DataType == typeof(bool))
            {
                bDoBaseProc = false;
                cellui.Cell.Value = !(bool)cellui.Cell.Value;
                this.UpdateData();
            }

            if (bDoBaseProc)
            {
                base.OnLeftMouseDown(e);
            }
        }

        /// <summary>
        /// Clears all data bindings on the child-items of the control, and it self.
        /// </summary>
        /// <param name="c">The control whos databinding are to be removed.</param>
        private void clearChildBindings(Control c)
        {
            Trace.LogEnter("DPMDLGrid", "clearChildBindings");
            if (!c.IsDisposed)
            {
                c.DataBindings.Clear();

                // recurse to children controls
                foreach (Control ctrl in c.Controls)
                {
                    clearChildBindings(ctrl);
                }
            }
        }

        /// <summary>
        /// Clears all data bindings on the child-items of the control.
        /// EXE-218873 - Crash when leaving a DPM page view.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            Trace.LogEnter("DPMDLGrid", "Dispose", "{0}", disposing);
            if (disposing)
            {
                clearChildBindings(this);
            }
            base.Dispose(disposing);
        }
    }
}
