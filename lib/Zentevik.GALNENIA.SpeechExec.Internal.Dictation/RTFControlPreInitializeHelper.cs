using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Internal.Dictation
{
    /// <summary>Creates a rich text control once at start, so the first one the user opens comes up without the load delay.</summary>
    public class RTFControlPreInitializeHelper
    {
        public void PreInitializeRTFControl()
        {
            using (var rtf = new RichTextBox())
            {
                rtf.CreateControl();
            }
        }
    }
}
