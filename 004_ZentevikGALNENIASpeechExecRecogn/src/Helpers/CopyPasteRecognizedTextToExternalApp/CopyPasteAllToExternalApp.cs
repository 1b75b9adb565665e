using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Controls;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Helpers.CopyPasteRecognizedTextToExternalApp
{
    /// <summary>
    /// Copies the whole recognized text (rich text and plain text) to the clipboard, moves the recognition window out of
    /// the way so that the application behind it gets the focus, and pastes the text there.
    /// </summary>
    internal class CopyPasteAllToExternalApp
    {
        private readonly RecognitionControl _recognitionControl;

        public CopyPasteAllToExternalApp(RecognitionControl recognitionControl)
        {
            _recognitionControl = recognitionControl;
        }

        public void Execute()
        {
            Trace.LogEnter("CopyPasteAllToExternalApp", "Execute");

            var rtf = _recognitionControl.RtfControl;
            if (string.IsNullOrEmpty(rtf.Text))
                return;

            DataObject data = new DataObject();
            data.SetData(DataFormats.Rtf, rtf.TextRTF);
            data.SetData(DataFormats.UnicodeText, rtf.Text);
            Clipboard.SetDataObject(data, true);

            Form host = _recognitionControl.FindForm();
            if (host != null)
                host.WindowState = FormWindowState.Minimized;
            SendKeys.SendWait("^v");
        }
    }
}
