using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Common.Forms
{
    /// <summary>
    /// The About window: the product picture and name, the program version, the connected recorder and
    /// the site licence, each on its own line.
    /// </summary>
    public class FrmAboutBoxBase : Form
    {
        private readonly PictureBox picPicture = new PictureBox { Dock = DockStyle.Top, Height = 120, SizeMode = PictureBoxSizeMode.Zoom };
        private readonly Label lblProduct = new Label { Dock = DockStyle.Top, Height = 24, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
        private readonly Label lblVersion = new Label { Dock = DockStyle.Top, Height = 20 };
        private readonly Label lblDPMInfo = new Label { Dock = DockStyle.Top, Height = 20 };
        private readonly Label lblSiteLicense = new Label { Dock = DockStyle.Top, Height = 40 };

        public FrmAboutBoxBase()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 290);
            Padding = new Padding(10);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            AcceptButton = CancelButton = ok;
            Controls.AddRange(new Control[] { ok, lblSiteLicense, lblDPMInfo, lblVersion, lblProduct, picPicture });
            lblVersion.Text = "Version " + (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version;
        }

        public Image Picture
        {
            get { return picPicture.Image; }
            set { picPicture.Image = value; }
        }

        /// <summary>The product name shown under the picture.</summary>
        public string GALNENIAProdName
        {
            get { return lblProduct.Text; }
            set { lblProduct.Text = value ?? ""; }
        }

        /// <summary>What the connected recorder reports ("" when none is connected).</summary>
        public string DPMInfo
        {
            get { return lblDPMInfo.Text; }
            set { lblDPMInfo.Text = value ?? ""; }
        }

        /// <summary>Shows the site licence and the days it may still be used offline; nothing when there is none.</summary>
        public void SetSiteLicenseInfo(string siteLicenseInfo, string remainingOfflineDays)
        {
            lblSiteLicense.Text = string.IsNullOrEmpty(siteLicenseInfo) ? ""
                : string.IsNullOrEmpty(remainingOfflineDays) ? siteLicenseInfo : siteLicenseInfo + Environment.NewLine + remainingOfflineDays;
        }
    }
}
