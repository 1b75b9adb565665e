/*
 * BeginUpdate suspends the label's layout, and EndUpdate resumes it and then invalidates the label
 * so the changed label repaints.
 */
using Infragistics.Win.Misc;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
    /// <summary>The label of the program's 2019 style.</summary>
    public class ExecUltraLabelCommonStyle2019 : UltraLabel
    {
        public void BeginUpdate()
        {
            SuspendLayout();
        }

        public void EndUpdate()
        {
            ResumeLayout();
            Invalidate();
        }
    }
}
