using System.Drawing;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms
{
    /// <summary>Tells the user that the wireless SpeechMike is out of its base station's range; the caller closes it when the device is back in range.</summary>
    public class FrmSpeechMikeOutOfRange : FrmBase
    {
        public FrmSpeechMikeOutOfRange()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            RestorePositionInFirstPaint = false;
            RestoreSizeInFirstPaint = false;
            ClientSize = new Size(380, 80);
            Text = "SpeechMike";

            var message = new Label { Text = "The SpeechMike is out of range. Bring it closer to its docking station." };
            message.SetBounds(12, 12, 356, 56);
            Controls.Add(message);
        }
    }
}
