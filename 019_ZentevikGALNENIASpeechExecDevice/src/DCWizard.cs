using System;
using System.Drawing;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.AudioManager;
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
        private const int SPEECHONE_LFH_NUMBER = 6001;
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

        /// <summary>
        /// This host knows the foot controls (see <see cref="IsFootControlDevice"/>) and the SpeechOne: a SpeechMike is a
        /// device of the SpeechMike family that is neither.
        /// </summary>
        public bool IsSpeechMikeDevice(int lfhNumber)
        {
            return lfhNumber > 0 && !IsFootControlDevice(lfhNumber) && !IsSpeechOneDevice(lfhNumber);
        }

        /// <summary>The SpeechOne headset reports the device type (LFH number) 6001.</summary>
        public bool IsSpeechOneDevice(int lfhNumber)
        {
            return lfhNumber == SPEECHONE_LFH_NUMBER;
        }

        /// <summary>What the first connected device reports; NoDeviceConnected (and empty info) when there is none.</summary>
        public enDevConfWizResult GetDeviceInfo(out DeviceInfo deviceInfo)
        {
            deviceInfo = new DeviceInfo();
            SpeechMikeDeviceInfo device = SpeechMikeManager.I.GetDeviceInfo(0);
            if (device == null)
            {
                return enDevConfWizResult.NoDeviceConnected;
            }
            deviceInfo.DeviceName = (_page ?? new FootControlWizard()).GetDeviceName(device.LFHNumber) ?? device.LFHNumber.ToString();
            deviceInfo.FirmwareVersion = device.FirmwareVersion ?? "";
            deviceInfo.SerialNumber = device.SerialNumber ?? "";
            return enDevConfWizResult.Success;
        }

        /// <summary>Resets the one connected device of the type to its shipped settings.</summary>
        public enDevConfWizResult ResetDevice(SpeechMikeDeviceType deviceType)
        {
            int count = SpeechMikeManager.I.GetNumberOfDevices(deviceType);
            if (count == 0)
            {
                return enDevConfWizResult.NoDeviceConnected;
            }
            if (count > 1)
            {
                return enDevConfWizResult.TooManyDevicesConnected;
            }
            return SpeechMikeManager.I.ResetDevice(0) ? enDevConfWizResult.Success : enDevConfWizResult.Error;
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
