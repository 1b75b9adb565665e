using System.Drawing;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.DeviceConfigurationWizard.Controls
{
    /// <summary>The warning that connected devices are not supported: the list of them under an explanation.</summary>
    public class VECWarning : UserControl
    {
        private readonly Label lblDevices = new Label { Dock = DockStyle.Fill, AutoSize = false };

        public VECWarning()
        {
            Size = new Size(360, 120);
            Controls.Add(lblDevices);
        }

        /// <summary>The unsupported devices, as one text.</summary>
        public string UnsupportedDevices
        {
            get { return lblDevices.Text; }
            set { lblDevices.Text = value ?? ""; }
        }
    }
}
