/*
 * The constructor builds the form in code; Find next reads the text and the case option each time
 * it is pressed, so changes between presses take effect. It searches from the end of the editor's
 * selection, and when nothing is found there and that search did not already start at 0, it
 * searches once more from 0. A hit is selected in the editor, so the next press starts from its
 * end; no hit shows a message and leaves the selection as it was.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SubSystems.TE;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Controls;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Forms
{
    /// <summary>
    /// The correction editor's Find window (not modal): Find next selects the next place of the text after the
    /// selection, going on from the start of the document at its end.
    /// </summary>
    public class FrmRecognizerControlFind : FrmBase
    {
        private readonly CorrectionControl _correctionControl;
        private readonly Label lblFindWhat = new Label();
        private readonly TextBox txtFindWhat = new TextBox();
        private readonly CheckBox chkMatchCase = new CheckBox();
        private readonly Button btnFindNext = new Button();
        private readonly Button btnClose = new Button();

        public FrmRecognizerControlFind(CorrectionControl correctionControl)
        {
            Trace.LogEnter();
            _correctionControl = correctionControl;

            Text = SRUIStrings.TITLE_FIND;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            RestorePositionInFirstPaint = false;
            RestoreSizeInFirstPaint = false;
            ClientSize = new Size(380, 84);

            lblFindWhat.Text = SRUIStrings.TEXT_FIND_WHAT;
            lblFindWhat.SetBounds(12, 15, 80, 20);
            txtFindWhat.Name = "txtFindWhat";
            txtFindWhat.SetBounds(95, 12, 180, 20);
            chkMatchCase.Name = "chkMatchCase";
            chkMatchCase.Text = SRUIStrings.TEXT_MATCH_CASE;
            chkMatchCase.SetBounds(12, 48, 180, 24);
            btnFindNext.Name = "btnFindNext";
            btnFindNext.Text = SRUIStrings.TEXT_FIND_NEXT;
            btnFindNext.SetBounds(288, 10, 80, 25);
            btnFindNext.Click += btnFindNext_Click;
            btnClose.Text = CommonStrings.CLOSE;
            btnClose.SetBounds(288, 46, 80, 25);
            btnClose.Click += delegate { Close(); };
            Controls.AddRange(new Control[] { lblFindWhat, txtFindWhat, chkMatchCase, btnFindNext, btnClose });
            // Enter runs Find next and Escape closes the window.
            AcceptButton = btnFindNext;
            CancelButton = btnClose;
        }

        /// <summary>
        /// Lets the caller fill in the search text before the form is shown.
        /// </summary>
        public string TextToFind
        {
            get { return txtFindWhat.Text; }
            set { txtFindWhat.Text = value; }
        }

        private void btnFindNext_Click(object sender, EventArgs e)
        {
            Trace.LogEnter(TextToFind);
            // An empty search text does nothing, not even the message.
            if (string.IsNullOrEmpty(TextToFind))
                return;

            // Match case adds Tern.SRCH_MATCH_CASE; otherwise no flag is passed.
            int flags = chkMatchCase.Checked ? Tern.SRCH_MATCH_CASE : 0;
            int start = _correctionControl.GetSelectionEnd();
            int found = _correctionControl.FindText(TextToFind, flags, start);
            // A negative result is taken as no hit. From 0 the first search already covered the
            // whole text, so it is not repeated; if the only hit is the current selection, the
            // second search finds and selects it again.
            if (found < 0 && start > 0)
            {
                found = _correctionControl.FindText(TextToFind, flags, 0);
            }

            if (found < 0)
            {
                MessageBox.Show(this, string.Format(SRUIStrings.MESSAGE_TEXT_NOT_FOUND, TextToFind), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The selection ends TextToFind.Length characters after the hit.
            _correctionControl.SelectText(found, found + TextToFind.Length, true);
        }
    }
}
