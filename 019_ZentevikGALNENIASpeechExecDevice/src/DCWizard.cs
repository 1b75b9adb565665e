using System;
using System.Drawing;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.AudioManager.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;

namespace Zentevik.GALNENIA.SpeechExec.DeviceConfigurationWizard
{
    /// <summary>
    /// The device configuration wizard dialog: it hosts the foot control page and steps through it with
    /// Back, Next (Finish on the last step) and Cancel; Finish stores the chosen layout in the device.
    /// </summary>
    public class DCWizard : Form
    {
        private readonly Button btnBack = new Button { Text = "< Back", Size = new Size(80, 25) };
        private readonly Button btnNext = new Button { Text = "Next >", Size = new Size(80, 25) };
        private readonly Button btnCancel = new Button { Text = "Cancel", Size = new Size(80, 25), DialogResult = DialogResult.Cancel };
        private FootControlWizard _page;

        public event TemplatedDelegate<bool, bool> SetHandsFreeMode;
        public event TemplatedEmptyDelegate<bool> GetHandsFreeMode;
        public event VoidDelegate ReInitializeAudioControl;

        public DCWizard()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            CancelButton = btnCancel;
            btnBack.Click += (sender, e) => ShowPreviousPage();
            btnNext.Click += (sender, e) => ShowNextPage();
        }

        /// <summary>The result of the last run: Success once the layout was stored, else why not.</summary>
        public enDevConfWizResult Result { get; private set; }

        /// <summary>The page of the current run (null before the first).</summary>
        public FootControlWizard Page
        {
            get { return _page; }
        }

        /// <summary>Opens the wizard for the device type; this host has the foot control pages.</summary>
        public enDevConfWizResult ShowWizard(IWin32Window owner, SpeechMikeDeviceType deviceType, bool openedFromNewUserWizard)
        {
            if (!LoadPage())
            {
                return Result;
            }
            ShowDialog(owner);
            return Result;
        }

        /// <summary>Creates the page and reads the device; false (with Result set) when that fails.</summary>
        public bool LoadPage()
        {
            Controls.Clear();
            _page = new FootControlWizard();
            _page.SetHandsFreeMode += mode => SetHandsFreeMode != null && SetHandsFreeMode(mode);
            _page.GetHandsFreeMode += () => GetHandsFreeMode != null && GetHandsFreeMode();
            _page.ReInitializeAudioControl += () =>
            {
                if (ReInitializeAudioControl != null)
                {
                    ReInitializeAudioControl();
                }
            };
            Result = enDevConfWizResult.Cancelled;
            if (!_page.LoadWizard())
            {
                return false;
            }
            Text = _page.FirstPage;
            ClientSize = new Size(_page.Width, _page.Height + 40);
            btnCancel.Location = new Point(ClientSize.Width - 90, _page.Height + 8);
            btnNext.Location = new Point(btnCancel.Left - 90, btnCancel.Top);
            btnBack.Location = new Point(btnNext.Left - 85, btnCancel.Top);
            Controls.AddRange(new Control[] { _page, btnBack, btnNext, btnCancel });
            UpdateButtons();
            return true;
        }

        public bool IsFootControlDevice(int lfhNumber)
        {
            return (_page ?? new FootControlWizard()).IsFootControlDevice(lfhNumber);
        }

        /// <summary>The layout read from the foot control.</summary>
        public enFootControlPedalStyle GetFootControlPedalStyle()
        {
            return LoadPage() ? _page.PedalStyle : enFootControlPedalStyle.enUnknownPedalStyle;
        }

        public void ShowNextPage()
        {
            if (_page.IsMandatorySelectionPage)
            {
                return;
            }
            if (_page.IsLastPage)
            {
                Result = _page.UploadDeviceSettings();
                Close();
                return;
            }
            _page.ShowNextPage();
            UpdateButtons();
        }

        public void ShowPreviousPage()
        {
            _page.ShowPreviousPage();
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            btnBack.Enabled = !_page.IsFirstPage;
            btnNext.Text = _page.IsLastPage ? "Finish" : "Next >";
        }
    }
}
