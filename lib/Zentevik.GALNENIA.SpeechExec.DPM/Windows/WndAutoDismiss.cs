/*
 * Builds a fixed-size modal dialog entirely in code: an image docked on the left, a padded content
 * panel filling the rest and a right-to-left button row at the bottom. ShowDialog(IntPtr) reads
 * AutoDismissTimeInSeconds and, when it is positive, starts a timer whose tick closes the window
 * with OK as though the user had accepted. The timer is stopped again however the dialog ends. Set
 * the title, image, content and delay before calling ShowDialog, since the delay is read only
 * there.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.DPM.Windows
{
    /// <summary>
    /// A message window with an icon, a content control and OK (and Cancel) that closes itself after
    /// AutoDismissTimeInSeconds; 0 keeps it open until the user closes it.
    /// </summary>
    public class WndAutoDismiss : Form
    {
        /// <summary>
        /// A fixed 48-pixel strip; CenterImage shows the bitmap unscaled, so a larger icon is
        /// cropped at the edges.
        /// </summary>
        private readonly PictureBox picImage = new PictureBox { Dock = DockStyle.Left, Width = 48, SizeMode = PictureBoxSizeMode.CenterImage };
        private readonly Panel panContent = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
        private readonly Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
        private readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        /// <summary>
        /// A Windows Forms timer, so its Tick runs on the UI thread and may set DialogResult
        /// directly.
        /// </summary>
        private readonly Timer timer = new Timer();

        public WndAutoDismiss()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // A fixed dialog with no minimize or maximize box and no taskbar entry; CenterParent
            // places it over its owner when one is given.
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(440, 220);
            // Docking follows reverse add order: the button row, added last, takes the bottom
            // first, then the picture takes the left, and the panel fills what remains.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            // With RightToLeft flow the first control added sits at the right edge, so Cancel is
            // rightmost and OK is to its left.
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK });
            // Added first so that it docks last with Fill and does not cover the image or the
            // buttons.
            Controls.Add(panContent);
            Controls.Add(picImage);
            Controls.Add(buttons);
            // Enter clicks OK and Esc clicks Cancel; each button's DialogResult then closes the
            // modal form with that result.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            // Setting DialogResult on a modal form closes it; stopping the timer first keeps a
            // second tick from firing while the dialog closes.
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                DialogResult = DialogResult.OK;
            };
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public Icon Image
        {
            // Null clears the picture; otherwise the icon is converted with ToBitmap at its own
            // size.
            set { picImage.Image = value == null ? null : value.ToBitmap(); }
        }

        /// <summary>Seconds until the window closes by itself; 0 means never.</summary>
        public int AutoDismissTimeInSeconds { get; set; }

        public bool IsCancelButtonVisible
        {
            get { return btnCancel.Visible; }
            set { btnCancel.Visible = value; }
        }

        /// <summary>The control shown in the window.</summary>
        public Control Content
        {
            // Reports only the first child, which is the single control the setter keeps.
            get { return panContent.Controls.Count == 0 ? null : panContent.Controls[0]; }
            set
            {
                // Clear removes the previous control without disposing it, so whoever supplied
                // that control still owns it.
                panContent.Controls.Clear();
                if (value != null)
                {
                    // Fill makes the content resize with the panel and respect the panel's 8-pixel
                    // padding.
                    value.Dock = DockStyle.Fill;
                    panContent.Controls.Add(value);
                }
            }
        }

        /// <summary>Shows the window modally over the window with the handle.</summary>
        public DialogResult ShowDialog(IntPtr ownerHandle)
        {
            if (AutoDismissTimeInSeconds > 0)
            {
                // Seconds become milliseconds: 5 gives an interval of 5000.
                timer.Interval = AutoDismissTimeInSeconds * 1000;
                timer.Start();
            }
            try
            {
                // A zero handle shows the dialog without an owner. Otherwise a NativeWindow
                // wrapping the handle is used, or else the Windows Forms control with that handle.
                // If neither is found, the owner is null and the dialog shows unowned.
                return ownerHandle == IntPtr.Zero ? ShowDialog() : ShowDialog(NativeWindow.FromHandle(ownerHandle) ?? (IWin32Window)Control.FromHandle(ownerHandle));
            }
            finally
            {
                // Runs whether the dialog closed by button, by tick or through an exception, so a
                // later show starts counting afresh.
                timer.Stop();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is not in Controls, so the base Dispose does not release it; it is
            // released here.
            if (disposing)
                timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
