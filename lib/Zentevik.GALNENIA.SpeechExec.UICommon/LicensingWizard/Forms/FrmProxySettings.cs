/*
 * A fixed dialog that edits the proxy settings. SetProxySettings fills the controls, the user
 * edits them, and GetProxySettings builds a new ProxySettings from them. updateEnabled runs
 * whenever either check box changes, so the address, port and log-in fields are enabled only when
 * they apply. If SelectFirstEnabledText is set, OnShown puts the focus in the first enabled text
 * box.
 */
using System.Drawing;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Forms
{
    /// <summary>Edits the proxy that the licence and account requests go through: none, or a server with an optional log-in.</summary>
    public class FrmProxySettings : Form
    {
        private readonly CheckBox m_useProxy = new CheckBox { Text = "Use a proxy server", Bounds = new Rectangle(12, 12, 300, 20) };
        private readonly TextBox m_address = new TextBox { Bounds = new Rectangle(112, 40, 200, 20) };
        /// <summary>
        /// The range is 0 to 65535, the valid TCP port numbers.
        /// </summary>
        private readonly NumericUpDown m_port = new NumericUpDown { Maximum = 65535, Bounds = new Rectangle(112, 66, 80, 20) };
        private readonly CheckBox m_useAuthentication = new CheckBox { Text = "The proxy needs a log-in", Bounds = new Rectangle(12, 94, 300, 20) };
        private readonly TextBox m_userName = new TextBox { Bounds = new Rectangle(112, 120, 200, 20) };
        private readonly TextBox m_password = new TextBox { UseSystemPasswordChar = true, Bounds = new Rectangle(112, 146, 200, 20) };

        public FrmProxySettings()
        {
            Text = "Proxy settings";
            ClientSize = new Size(324, 212);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(156, 178, 75, 24) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(237, 178, 75, 24) };
            AcceptButton = ok;
            CancelButton = cancel;
            // Both check boxes re-run updateEnabled, so the enabled state always follows the
            // current ticks.
            m_useProxy.CheckedChanged += (s, e) => updateEnabled();
            m_useAuthentication.CheckedChanged += (s, e) => updateEnabled();
            Controls.AddRange(new Control[]
            {
                m_useProxy, label("Address", 42), m_address, label("Port", 68), m_port, m_useAuthentication,
                label("User name", 122), m_userName, label("Password", 148), m_password, ok, cancel
            });
            // Called once here so the fields start disabled while nothing is ticked.
            updateEnabled();
        }

        /// <summary>Whether the first enabled text box gets the focus (and its text selected) when the form opens.</summary>
        public bool SelectFirstEnabledText { get; set; }

        public void SetProxySettings(ProxySettings settings)
        {
            // Only the Custom mode ticks the box, so any other mode read in comes back from
            // GetProxySettings as NoProxy.
            m_useProxy.Checked = settings.ProxyMode == ProxyMode.Custom;
            m_address.Text = settings.ProxyServerAddress;
            // NumericUpDown.Value throws ArgumentOutOfRangeException for a port outside 0 to
            // 65535, so the stored port must lie in that range.
            m_port.Value = settings.ProxyServerPort;
            m_useAuthentication.Checked = settings.UseCustomProxyAuthentication;
            m_userName.Text = settings.CustomAuthenticationUserName;
            m_password.Text = settings.CustomAuthenticationPassword;
        }

        public ProxySettings GetProxySettings()
        {
            // Every field is returned as typed, even one that is disabled. For example, the
            // address is returned while the proxy is off.
            return new ProxySettings
            {
                ProxyMode = m_useProxy.Checked ? ProxyMode.Custom : ProxyMode.NoProxy,
                ProxyServerAddress = m_address.Text.Trim(),
                ProxyServerPort = (int)m_port.Value,
                UseCustomProxyAuthentication = m_useAuthentication.Checked,
                CustomAuthenticationUserName = m_userName.Text,
                CustomAuthenticationPassword = m_password.Text
            };
        }

        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            // By default the form keeps the focus wherever WinForms puts it.
            if (!SelectFirstEnabledText)
                return;
            // The boxes are checked in this order. With the proxy on and log-in off, the address
            // gets the focus. With the proxy off, no box is enabled and nothing is selected.
            foreach (TextBox box in new[] { m_address, m_userName, m_password })
            {
                if (box.Enabled)
                {
                    box.Focus();
                    box.SelectAll();
                    break;
                }
            }
        }

        private void updateEnabled()
        {
            // The address, the port and the log-in check box follow the proxy tick alone.
            m_address.Enabled = m_port.Enabled = m_useAuthentication.Enabled = m_useProxy.Checked;
            // The user name and password need both ticks. If the proxy is ticked and log-in is
            // not, they are disabled.
            m_userName.Enabled = m_password.Enabled = m_useProxy.Checked && m_useAuthentication.Checked;
        }

        /// <summary>
        /// All labels share a left column 96 pixels wide, placed at the given top so each lines up
        /// with its field.
        /// </summary>
        private static Label label(string text, int top)
        {
            return new Label { Text = text, Bounds = new Rectangle(12, top, 96, 20) };
        }
    }
}
