namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms
{
    /// <summary>The progress window shown while the speech recognition engine starts, opens a profile or a dictation, or stops.</summary>
    public class FrmInitSREngine : FrmProgress
    {
        public FrmInitSREngine()
        {
            IsCancelVisible = false;
        }

        /// <summary>The window's title.</summary>
        public string FormText
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>What the engine is doing.</summary>
        public string LabelText
        {
            get { return ProgressText; }
            set { ProgressText = value; }
        }
    }
}
