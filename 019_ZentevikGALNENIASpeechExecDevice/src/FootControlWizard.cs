using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using Infragistics.Win.UltraWinTabControl;
using Zentevik.GALNENIA.SpeechExec.AudioManager;
using Zentevik.GALNENIA.SpeechExec.AudioManager.Enums;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using Zentevik.GALNENIA.SpeechExec.DeviceConfigurationWizard.Resources;

namespace Zentevik.GALNENIA.SpeechExec.DeviceConfigurationWizard
{
    public partial class FootControlWizard : DevConfWizardControlBase, IWizardControl
    {
        /// <summary>
        /// Vendor ID checked in GetDeviceInfo. If a device carrying it is found before any known
        /// foot control, detection ends with VECDeviceConnected instead of UnknownLFHNumber.
        /// </summary>
        public const int VECVendorID = 1523;

        #region Member Variables

        /// <summary>
        /// Instance ID of the foot control matched in GetDeviceInfo. It stays -1 until a match is
        /// found.
        /// </summary>
        int m_iDeviceID = -1;
        /// <summary>
        /// LFH number of the detected foot control, -1 until GetDeviceInfo matches one. Most
        /// branches depend on it: 2330 means the four-pedal page and pedal indices 1 to 4, and any
        /// other value means the three-pedal page. 6220 also switches three-pedal reads and writes
        /// to FootControlTranscrPool.
        /// </summary>
        int m_iCurrLFHNumber = -1;
        /// <summary>
        /// Firmware version parsed from the device's version string in GetDeviceInfo. A string that
        /// is not a plain integer leaves it 0.
        /// </summary>
        int m_iFirmwareVersion = -1;
        /// <summary>
        /// Style recognised from the pedal assignments read in GetDeviceSettings and exposed
        /// through PedalStyle. The upload paths never change it.
        /// </summary>
        enFootControlPedalStyle m_pedalStyle;
        /// <summary>
        /// Maps each supported LFH number (boxed int key) to the name used as the first tab's
        /// title; 6212 and 6220 share one name. It is filled once in the constructor and doubles as
        /// the list of devices GetDeviceInfo accepts.
        /// </summary>
        Hashtable m_htFootControlDevices = new Hashtable();

        // was the Reset function used ?
        bool deviceResetPerformed = false;

       // event to be hooked in dialog, fired if a foot
        // control is changed to start churning all enabling/disabling
        // in miscPref panel
        public event EventHandler RadioButtonCheckedChanged;

        #endregion Member Variables

        #region Events

        /// <summary>
        /// Raised by the reset button with false. Its bool result decides whether the reset counts
        /// as done.
        /// </summary>
        public event TemplatedDelegate<bool, bool> SetHandsFreeMode;

        public event TemplatedEmptyDelegate<bool> GetHandsFreeMode;

        /// <summary>
        /// Event which is fired to let the dialog know that dictation or recording can be stopped.
        /// Used because the Reset function of the device stops device dictation performance.
        /// </summary>
        public event VoidDelegate ReInitializeAudioControl;

        #endregion Events

        #region Constructor and Destructor

        /// <summary>
        /// The application role is read once here, so the combo contents and the hidden options
        /// follow the role in effect when the wizard is built.
        /// </summary>
        public FootControlWizard()
        {
            m_ClassNameForLogging = "FootControlWizard";
            LEn("ctor");

            InitializeComponent();

            // Fills the device table first, because GetDeviceInfo, InitControlStrings and
            // IsFootControlDevice all look devices up in it.
            InitDeviceNames();

            // The play-behaviour combo offers only Play and PlayStop. The four-pedal read and
            // write paths expect its key to be one of these two.
            cmbPlayPedalBehavior.DataSource = new List<FootControlPedalItem>()
            {
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.Play,     DevConfWizResources.FCPlayPedalBehaviorPlay),
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.PlayStop, DevConfWizResources.FCPlayPedalBehaviorPlayStopToggle)
            };
            // Authors get the longer event list and the hands-free recording label, and the two
            // transcription-only four-pedal radios are hidden. Each combo gets a fresh list,
            // because combos bound to one shared list instance would share a single current item
            // through the binding context and change together.
            if (AppType.I.IsAuthor)
            {
                radPedalTranscriptionHandsFreeMode.Text = DevConfWizResources.TEXT_HANDS_FREE_RECORDING_MODE;
                radPedalInternationalWithoutEOL.Visible = false;
                radPedalAdvanced2.Visible = false;
                cmb3ButtonPedal1.DataSource = CreatePedalItemsForAuthor();
                cmb3ButtonPedal2.DataSource = CreatePedalItemsForAuthor();
                cmb3ButtonPedal3.DataSource = CreatePedalItemsForAuthor();
                cmbPedal1.DataSource = CreatePedalItemsForAuthor();
                cmbPedal2.DataSource = CreatePedalItemsForAuthor();
                cmbPedal3.DataSource = CreatePedalItemsForAuthor();
                cmbPedal4.DataSource = CreatePedalItemsForAuthor();
            }
            else
            {
                // radPedalNormalModeWORec is hidden for transcriptionists, and
                // radPedalCustom3Button is moved 24 pixels up while it is hidden.
                radPedalNormalModeWORec.Visible = false;
                radPedalCustom3Button.Top -= 24;
                cmb3ButtonPedal1.DataSource = CreatePedalItemsForTranscriptionist();
                cmb3ButtonPedal2.DataSource = CreatePedalItemsForTranscriptionist();
                cmb3ButtonPedal3.DataSource = CreatePedalItemsForTranscriptionist();
                cmbPedal1.DataSource = CreatePedalItemsForTranscriptionist();
                cmbPedal2.DataSource = CreatePedalItemsForTranscriptionist();
                cmbPedal3.DataSource = CreatePedalItemsForTranscriptionist();
                cmbPedal4.DataSource = CreatePedalItemsForTranscriptionist();
            }
        }

        /// <summary>
        /// Author event list: the transcriptionist events plus Record, Insert, Priority, Command
        /// and Trigger, ending with None. Each key appears once, which the Single lookups in the
        /// read paths depend on. A pedal reporting an event missing from the list makes those
        /// lookups throw and triggers their fallback layout.
        /// </summary>
        private List<FootControlPedalItem> CreatePedalItemsForAuthor()
        {
            return new List<FootControlPedalItem>()
            {
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.Stop,     DevConfWizResources.FCPedalStop),
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.Play,     DevConfWizResources.FCPedalPlay),
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.PlayStop, DevConfWizResources.FCPedalPlayStopToggle),
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.Eol,      DevConfWizResources.FCPedalEOL),
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.REW,      DevConfWizResources.FCPedalFastRewind),
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.FWD,      DevConfWizResources.FCPedalFastForward),
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.Record,   DevConfWizResources.FCPedalRecord),
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.Insert,   DevConfWizResources.FCPedalInsert),
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.Priority, DevConfWizResources.FCPedalPriority),
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.Command,  DevConfWizResources.FCPedalCommand),
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.Trigger,  DevConfWizResources.FCPedalTrigger),
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.None,     DevConfWizResources.FCPedalNoEvent),
            };
        }

        /// <summary>
        /// Transcriptionist event list, without Record and the other author-only events. A device
        /// pedal currently set to Record cannot be shown in these combos, so the read paths fall
        /// back to a preset.
        /// </summary>
        private List<FootControlPedalItem> CreatePedalItemsForTranscriptionist()
        {
            return new List<FootControlPedalItem>()
            {
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.Stop,     DevConfWizResources.FCPedalStop),
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.Play,     DevConfWizResources.FCPedalPlay),
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.PlayStop, DevConfWizResources.FCPedalPlayStopToggle),
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.Eol,      DevConfWizResources.FCPedalEOL),
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.REW,      DevConfWizResources.FCPedalFastRewind),
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.FWD,      DevConfWizResources.FCPedalFastForward),
                new FootControlPedalItem(SpeechMikeControlDeviceEvent.None,     DevConfWizResources.FCPedalNoEvent),
            };
        }
        #endregion Constructor and Destructor


        #region Properties

        /// <summary>
        /// True once m_iCurrTabIndex reaches the last tab. After SetTabs there are three tabs
        /// (welcome, one style page, completed), so index 2 is the last; before SetTabs there are
        /// four.
        /// </summary>
        public bool IsLastPage
        {
            get
            {
                LEn("IsLastPage.get");

                if (m_iCurrTabIndex < tcWizardPages.Tabs.Count - 1)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Reports whether a layout choice is still missing. It returns true only while the welcome
        /// tab is current and no style radio of the device's page is checked.
        /// </summary>
        public bool IsMandatorySelectionPage
        {
            get
            {
                LEn("IsMandatorySelectionPage.get");

                // Three-pedal devices offer radPedalTranscriptionHandsFreeMode and
                // radPedalCustom3Button, plus radPedalNormalModeWORec for authors, the only role
                // where that radio is visible.
                if (m_iCurrLFHNumber != 2330)
                {
                    if (!(radPedalTranscriptionHandsFreeMode.Checked
                        || radPedalCustom3Button.Checked)
                        && tcWizardPages.Tabs[m_iCurrTabIndex].Key == tpWelcome.Name)
                    {
                        if (!AppType.I.IsAuthor)
                        {
                            return true;
                        }
                        else
                        {
                            if (!radPedalNormalModeWORec.Checked)
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }

                // Four-pedal device: for authors only the four shared radios count.
                // Transcriptionists also have radPedalInternationalWithoutEOL and
                // radPedalAdvanced2, so either of those counts as a selection for them.
                if (!radPedalClassic.Checked
                    && !radPedalInternational.Checked
                    && !radPedalAdvanced.Checked
                    && !radPedalCustom4Button.Checked
                    && tcWizardPages.Tabs[m_iCurrTabIndex].Key == tpWelcome.Name)
                {
                    if (AppType.I.IsAuthor)
                    {
                        return true;
                    }
                    else
                    {
                        if (!radPedalInternationalWithoutEOL.Checked
                            && !radPedalAdvanced2.Checked)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Title of tab 0, which InitControlStrings sets to the detected device's name. For
        /// example, LFH 6212 and 6220 both give the name ending in "2310, 2320".
        /// </summary>
        public string FirstPage
        {
            get
            {
                LEn("FirstPage.get");

                return (tcWizardPages.Tabs[0].Text);
            }
        }

        /// <summary>
        /// Property to get the tab control of the wizard pages.
        /// </summary>
        protected override UltraTabControl TabCtrl
        {
            get
            {
                LEn("TabCtrl");
                return tcWizardPages;
            }
        }

        /// <summary>
        /// The style recognised when the device was read, not the style the user picks later. It
        /// keeps its default value until GetDeviceSettings has run.
        /// </summary>
        public enFootControlPedalStyle PedalStyle
        {
            get
            {
                LEn("PedalStyle");

                return m_pedalStyle;
            }
        }

        #endregion Properties


        #region Public Methods

        /// <summary>
        /// Runs in a fixed order. Detection fills m_iCurrLFHNumber, which InitControlStrings needs
        /// for the tab title and which GetDeviceSettings and SetTabs need to choose the three- or
        /// four-pedal path. A failed step returns false without running the later ones, and any
        /// exception is logged, shown in a message box and also returned as false.
        /// </summary>
        public bool LoadWizard()
        {
            LEn("LoadWizard");
            try
            {
                if (GetDeviceInfoShowErrors() != enDevConfWizResult.Success)
                {
                    return false;
                }
                InitControlStrings();
                if (GetDeviceSettings() != enDevConfWizResult.Success)
                {
                    return false;
                }
                // Removing the unused style page comes after the reads, so the page the device
                // needs is already filled when it becomes the second tab.
                SetTabs();

                return true;
            }
            catch (Exception loadEx)
            {
                LErr("FootControlWizard.LoadWizard", loadEx);
                MsgBoxErrOk(loadEx.Message);
                return false;
            }
        }

        /// <summary>
        /// Shows next page and returns title of next page
        /// </summary>
        /// <returns>Name of next page</returns>
        public string ShowNextPage()
        {
            LEn("ShowNextPage");
            // dont do antyhing if there is no next page
            if (IsLastPage)
            {
                // At the end the index is left unchanged and the current title is returned, so
                // repeated calls change nothing.
                return tcWizardPages.ActiveTab.Text;
            }
            
            // so there has to be a next page
            tcWizardPages.SelectedTab = tcWizardPages.Tabs[++m_iCurrTabIndex];
            
            return tcWizardPages.SelectedTab.Text;
        }

        /// <summary>
        /// Shows previous page and returns previous page title
        /// </summary>
        /// <returns>Name of previous page</returns>
        public string ShowPreviousPage()
        {
            LEn("ShowPreviousPage");

            // if there is no prev, don't do anytihng
            if (IsFirstPage)
            {
                return tcWizardPages.ActiveTab.Text;
            }

            // The pre-decrement moves the index before the tab list is indexed, which keeps
            // m_iCurrTabIndex and the selected tab in step.
            tcWizardPages.SelectedTab = tcWizardPages.Tabs[--m_iCurrTabIndex];
            
            return tcWizardPages.SelectedTab.Text;
        }

        /// <summary>
        /// Sets the first tab's title from the device table and the texts of the three shared
        /// four-pedal radios by role. The same radio shows a different style text for authors and
        /// for transcriptionists.
        /// </summary>
        private void InitControlStrings()
        {
            LEn("InitControlStrings");

            // If m_iCurrLFHNumber is not a table key, the Hashtable returns null and the title
            // becomes null. LoadWizard calls this only after detection succeeded.
            tcWizardPages.Tabs[0].Text = (string)m_htFootControlDevices[m_iCurrLFHNumber];
            if (AppType.I.IsAuthor)
            {
                radPedalAdvanced.Text = DevConfWizResources.TEXT_PEDAL_STYLE_1_AUTHOR;
                radPedalInternational.Text = DevConfWizResources.TEXT_PEDAL_STYLE_2_AUTHOR;
                radPedalClassic.Text = DevConfWizResources.TEXT_PEDAL_STYLE_3_AUTHOR;
            }
            else
            {
                radPedalClassic.Text = DevConfWizResources.TEXT_PEDAL_STYLE_1_TRANSCRIPTIONIST;
                radPedalInternational.Text = DevConfWizResources.TEXT_PEDAL_STYLE_2_TRANSCRIPTIONIST;
                radPedalAdvanced.Text = DevConfWizResources.TEXT_PEDAL_STYLE_3_TRANSCRIPTIONIST;
            }
            
        }

        /// <summary>
        /// Removes the style page that does not match the device, so the wizard always runs
        /// welcome, one style page, completed.
        /// </summary>
        private void SetTabs()
        {
            LEn("SetTabs");

            // delete the right tabs
            if (m_iCurrLFHNumber != 2330)
            {
                tcWizardPages.Tabs.Remove(getUltraTabByName(tpPedalStyle4Button.Name));
                // The removed page's field is set to null, so no code that runs after SetTabs may
                // dereference it.
                tpPedalStyle4Button = null;
            }
            else
            {
                tcWizardPages.Tabs.Remove(getUltraTabByName(tpPedalStyle3Button.Name));
                tpPedalStyle3Button = null;
            }
        }

        /// <summary>
        /// Initialize all device names known to this application
        /// </summary>
        private void InitDeviceNames()
        {
            LEn("InitDeviceNames");

            // 6212 and 6220 map to the same name. 6220 is also the number that switches
            // three-pedal reads and writes to FootControlTranscrPool.
            m_htFootControlDevices.Add(6212,   string.Format("{0} 2310, 2320", CommonStrings.FOOTCONTROL));
            m_htFootControlDevices.Add(6220,   string.Format("{0} 2310, 2320", CommonStrings.FOOTCONTROL));
            m_htFootControlDevices.Add(2330,   string.Format("{0} 2330",CommonStrings.FOOTCONTROL));
        }

        protected override string GetNoDeviceConnectedErrorMessage()
        {
            LEn("GetNoDeviceConnectedErrorMessage");

            return DevConfWizResources.ERR_MESSAGE_TEXT_NO_FOOTCONTROL_NO_RETRY;
        }

        /// <summary>
        /// Detects the single connected foot control and records its LFH number, instance ID and
        /// firmware version. No foot control, or more than one, fails early. Otherwise device
        /// indices are scanned, and the first device whose LFH number is in the device table wins.
        /// </summary>
        public override enDevConfWizResult GetDeviceInfo()
        {
            LEn("GetDeviceInfo");

            int nFootControlDevices = SpeechMikeManager.I.GetNumberOfDevices(SpeechMikeDeviceType.SpeechMikeControlDevice);
            if (nFootControlDevices == 0)
            {
                return enDevConfWizResult.NoDeviceConnected;
            }

            if (nFootControlDevices > 1)
            {
                // This situation isn't handled. When we reach here its very unlikely
                // that the wizard call was done. It would be quite nice to fix this.
                return enDevConfWizResult.TooManyDevicesConnected;
            }

            // The scan covers recorders, remote controls and the one foot control, so it runs to
            // their sum plus one. With 2 recorders and 1 remote control it checks indices 0 to 3.
            int nRecorders = SpeechMikeManager.I.GetNumberOfDevices(SpeechMikeDeviceType.DeviceTypeNotSet);
            int nRemoteControls = SpeechMikeManager.I.GetNumberOfDevices(SpeechMikeDeviceType.SpeechMikeRemoteControl);
            SpeechMikeDeviceInfo device = null;

            for (int nDevice = 0; nDevice < nRecorders + nRemoteControls + 1; nDevice++)
            {
                // Null results are skipped instead of ending the scan.
                device = SpeechMikeManager.I.GetDeviceInfo(nDevice);

                if (device != null && m_htFootControlDevices.Contains(device.LFHNumber))
                {
                    m_iCurrLFHNumber = device.LFHNumber;
                    m_iDeviceID = device.InstanceID;

                    string firmwareVersion = device.FirmwareVersion;
                    m_iFirmwareVersion = 0;
                    // TryParse sets the field to 0 when parsing fails, so a version string such as
                    // "1.02" leaves 0.
                    Int32.TryParse(firmwareVersion, out m_iFirmwareVersion);
                    return enDevConfWizResult.Success;
                }
                else if (device != null && device.VendorID == VECVendorID)
                {
                    // A device with VECVendorID ends the scan only when no known foot control was
                    // found at a lower index.
                    return enDevConfWizResult.VECDeviceConnected;
                }
            }

            // Reached when no scanned index held a known LFH number. m_iCurrLFHNumber keeps
            // whatever value it had before.
            return enDevConfWizResult.UnknownLFHNumber;
        }  // GetDeviceInfo()

        /// <summary>
        /// Gets the device settings.
        /// </summary>
        /// <returns></returns>
        public enDevConfWizResult GetDeviceSettings()
        {
            LEn("GetDeviceSettings");

            // Each read path sets m_pedalStyle, one radio and the combo selections as side
            // effects. Both end with Success on every path.
            if (m_iCurrLFHNumber != 2330)
            {
                if (GetPedalSettingsFor3ButtonDevice() != enDevConfWizResult.Success)
                {
                    return enDevConfWizResult.Error;
                }
            }
            else
            {
                if (GetPedalSettingsFor4ButtonDevice() != enDevConfWizResult.Success)
                {
                    return enDevConfWizResult.Error;
                }
            }

            return enDevConfWizResult.Success;
        }

        /// <summary>
        /// Reads pedals 1 to 3, classifies them as a preset or Custom, and mirrors the three events
        /// in the custom combos. For example, an author app on LFH 6212 reading REW, Play, FWD gets
        /// AuthClassic and radPedalNormalModeWORec; the same buttons on LFH 6220 give TranClassic.
        /// </summary>
        private enDevConfWizResult GetPedalSettingsFor3ButtonDevice()
        {


            // LFH 6220 is read as FootControlTranscrPool and every other three-pedal number as
            // FootControlNormal. The upload path makes the same choice, so reads and writes
            // address the same configuration.
            var deviceId = SpeechMikeDeviceID.FootControlNormal;
            if (m_iCurrLFHNumber == 6220)
                deviceId = SpeechMikeDeviceID.FootControlTranscrPool;


            var button1 = SpeechMikeManager.I.GetFootControlPedalMessage(deviceId, 1);
            var button2 = SpeechMikeManager.I.GetFootControlPedalMessage(deviceId, 2);
            var button3 = SpeechMikeManager.I.GetFootControlPedalMessage(deviceId, 3);

            if (button1 == SpeechMikeControlDeviceEvent.REW
             && button2 == SpeechMikeControlDeviceEvent.Play
             && button3 == SpeechMikeControlDeviceEvent.FWD)
            {
                // The Auth/Tran part of the style comes from the device ID, not the app role:
                // FootControlNormal yields the Auth style and FootControlTranscrPool the Tran
                // style.
                m_pedalStyle = (((int)deviceId == (int)SpeechMikeDeviceID.FootControlNormal)) ?
                    enFootControlPedalStyle.AuthClassic : enFootControlPedalStyle.TranClassic;
                if (AppType.I.IsAuthor)
                {
                    radPedalNormalModeWORec.Checked = true;
                }
                else
                {
                    radPedalTranscriptionHandsFreeMode.Checked = true;
                }
            }
            else if (button1 == SpeechMikeControlDeviceEvent.REW
             && button2 == SpeechMikeControlDeviceEvent.Play
             && button3 == SpeechMikeControlDeviceEvent.Record)
            {
                m_pedalStyle = (((int)deviceId == (int)SpeechMikeDeviceID.FootControlNormal)) ?
                    enFootControlPedalStyle.AuthInternational : enFootControlPedalStyle.TranInternational;
                // REW, Play, Record is the layout the author hands-free upload writes. Reading it
                // back checks the hands-free radio for either role.
                radPedalTranscriptionHandsFreeMode.Checked = true;
            }
            else
            {
                m_pedalStyle = enFootControlPedalStyle.Custom;
                // Any other combination is Custom. Checking the radio runs
                // radPedal3Button_CheckedChanged, which shows the per-pedal combos.
                radPedalCustom3Button.Checked = true;
            }
            try
            {
                // Single throws when a pedal's event is not in the role's list, such as Record on
                // a transcriptionist combo. The catch then selects hands-free with REW, Play, FWD;
                // combos set before the failing one keep their values until the catch overwrites
                // them.
                cmb3ButtonPedal1.SelectedItem = ((List<FootControlPedalItem>)cmb3ButtonPedal1.DataSource).Single(x => x.Key == button1);
                cmb3ButtonPedal2.SelectedItem = ((List<FootControlPedalItem>)cmb3ButtonPedal2.DataSource).Single(x => x.Key == button2);
                cmb3ButtonPedal3.SelectedItem = ((List<FootControlPedalItem>)cmb3ButtonPedal3.DataSource).Single(x => x.Key == button3);
            }
            catch
            {
                radPedalTranscriptionHandsFreeMode.Checked = true;
                cmb3ButtonPedal1.SelectedItem = ((List<FootControlPedalItem>)cmb3ButtonPedal1.DataSource).Single(x => x.Key == SpeechMikeControlDeviceEvent.REW);
                cmb3ButtonPedal2.SelectedItem = ((List<FootControlPedalItem>)cmb3ButtonPedal2.DataSource).Single(x => x.Key == SpeechMikeControlDeviceEvent.Play);
                cmb3ButtonPedal3.SelectedItem = ((List<FootControlPedalItem>)cmb3ButtonPedal3.DataSource).Single(x => x.Key == SpeechMikeControlDeviceEvent.FWD);
            }

            return enDevConfWizResult.Success;
        }

        /// <summary>
        /// Reads the four pedals, tests them against eight preset patterns in order and takes the
        /// first match, falling back to Custom. Throughout this class pedal index 3 is left, 1
        /// right, 4 middle and 2 center.
        /// </summary>
        private enDevConfWizResult GetPedalSettingsFor4ButtonDevice()
        {

            LEn("GetPedalSettingsFor4ButtonDevice");

            SpeechMikeControlDeviceEvent _leftButton = SpeechMikeManager.I.GetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 3); // left button
            SpeechMikeControlDeviceEvent _rightButton = SpeechMikeManager.I.GetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 1); // right button
            SpeechMikeControlDeviceEvent _middleButton = SpeechMikeManager.I.GetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 4); // middle button
            SpeechMikeControlDeviceEvent _centerButton = SpeechMikeManager.I.GetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 2); // center button

            // Every preset accepts Play or PlayStop on its play pedal, and the one found is copied
            // into cmbPlayPedalBehavior so a later upload writes the same behaviour. Example: left
            // REW, center PlayStop, middle Eol and right Record match here, giving AuthAdvanced
            // with PlayStop selected.
            if (_leftButton == SpeechMikeControlDeviceEvent.REW &&
                (_centerButton == SpeechMikeControlDeviceEvent.PlayStop || _centerButton == SpeechMikeControlDeviceEvent.Play) &&
                _middleButton == SpeechMikeControlDeviceEvent.Eol &&
                _rightButton == SpeechMikeControlDeviceEvent.Record)
            {
                m_pedalStyle = enFootControlPedalStyle.AuthAdvanced;
                getPLAYPedalSetting(_centerButton);
            }
            else if (_leftButton == SpeechMikeControlDeviceEvent.REW &&
                (_centerButton == SpeechMikeControlDeviceEvent.PlayStop || _centerButton == SpeechMikeControlDeviceEvent.Play) &&
                _middleButton == SpeechMikeControlDeviceEvent.Record &&
                _rightButton == SpeechMikeControlDeviceEvent.Eol)
            {
                m_pedalStyle = enFootControlPedalStyle.AuthInternational;
                getPLAYPedalSetting(_centerButton);
            }
            else if (_leftButton == SpeechMikeControlDeviceEvent.REW &&
                (_rightButton == SpeechMikeControlDeviceEvent.PlayStop || _rightButton == SpeechMikeControlDeviceEvent.Play) &&
                _middleButton == SpeechMikeControlDeviceEvent.Record &&
                _centerButton == SpeechMikeControlDeviceEvent.None)
            {
                // Classic layouts put the play pedal on the right and need None on the center
                // pedal, so the behaviour is read from _rightButton.
                m_pedalStyle = enFootControlPedalStyle.AuthClassic;
                getPLAYPedalSetting(_rightButton);
            }
            else if (_leftButton == SpeechMikeControlDeviceEvent.REW &&
                (_rightButton == SpeechMikeControlDeviceEvent.PlayStop || _rightButton == SpeechMikeControlDeviceEvent.Play) &&
                _middleButton == SpeechMikeControlDeviceEvent.FWD &&
                _centerButton == SpeechMikeControlDeviceEvent.None)
            {
                m_pedalStyle = enFootControlPedalStyle.TranClassic;
                getPLAYPedalSetting(_rightButton);
            }
            else if (_middleButton == SpeechMikeControlDeviceEvent.Eol &&
                (_centerButton == SpeechMikeControlDeviceEvent.PlayStop || _centerButton == SpeechMikeControlDeviceEvent.Play) &&
                _leftButton == SpeechMikeControlDeviceEvent.FWD &&
                _rightButton == SpeechMikeControlDeviceEvent.REW)
            {
                // Transcriptionist International reverses the wind pedals: FWD on the left, REW on
                // the right.
                m_pedalStyle = enFootControlPedalStyle.TranInternational;
                getPLAYPedalSetting(_centerButton);
            }
            else if (_middleButton == SpeechMikeControlDeviceEvent.None &&
                    (_centerButton == SpeechMikeControlDeviceEvent.PlayStop || _centerButton == SpeechMikeControlDeviceEvent.Play) &&
                    _leftButton == SpeechMikeControlDeviceEvent.FWD &&
                    _rightButton == SpeechMikeControlDeviceEvent.REW)
            {
                // Same layout as TranInternational, but with None on the middle pedal instead of
                // Eol.
                m_pedalStyle = enFootControlPedalStyle.TranInternationalWithoutEOL;
                getPLAYPedalSetting(_centerButton);
            }
            else if (_middleButton == SpeechMikeControlDeviceEvent.Eol &&
                (_centerButton == SpeechMikeControlDeviceEvent.PlayStop || _centerButton == SpeechMikeControlDeviceEvent.Play) &&
                _leftButton == SpeechMikeControlDeviceEvent.REW &&
                _rightButton == SpeechMikeControlDeviceEvent.FWD)
            {
                m_pedalStyle = enFootControlPedalStyle.TranAdvancedA;
                getPLAYPedalSetting(_centerButton);
            }
            else if (_leftButton == SpeechMikeControlDeviceEvent.REW &&
                (_rightButton == SpeechMikeControlDeviceEvent.PlayStop || _rightButton == SpeechMikeControlDeviceEvent.Play) &&
                _middleButton == SpeechMikeControlDeviceEvent.Eol &&
                _centerButton == SpeechMikeControlDeviceEvent.FWD)
            {
                // Advanced B puts play on the right pedal and FWD on the center pedal.
                m_pedalStyle = enFootControlPedalStyle.TranAdvancedB;
                getPLAYPedalSetting(_rightButton);
            }
            else
            {
                // No pattern matched, so cmbPlayPedalBehavior keeps its current item. The custom
                // layout hides that panel and writes each pedal from its own combo.
                m_pedalStyle = enFootControlPedalStyle.Custom;
            }

            // Turns the style into a radio on the four-pedal page; a style belonging to the other
            // role checks radPedalClassic instead. Each Checked assignment runs
            // radPedal4Button_CheckedChanged, which updates the preview and raises
            // RadioButtonCheckedChanged.
            switch (m_pedalStyle)
            {
                case enFootControlPedalStyle.AuthClassic:
                    if (AppType.I.IsAuthor)
                    {
                        radPedalClassic.Checked = true;
                    }
                    else
                    {
                        // Not Checked
                        radPedalClassic.Checked = true;
                    }
                    break;
                case enFootControlPedalStyle.AuthInternational:
                    if (AppType.I.IsAuthor)
                    {
                        radPedalInternational.Checked = true;
                    }
                    else
                    {
                        // Not Checked
                        radPedalClassic.Checked = true;
                    }
                    break;
                case enFootControlPedalStyle.AuthAdvanced:
                    if (AppType.I.IsAuthor)
                    {
                        radPedalAdvanced.Checked = true;
                    }
                    else
                    {
                        // Not Checked
                        radPedalClassic.Checked = true;
                    }
                    break;
                case enFootControlPedalStyle.TranClassic:
                    if (!AppType.I.IsAuthor)
                    {
                        radPedalClassic.Checked = true;
                    }
                    else
                    {
                        // Not Checked
                        radPedalClassic.Checked = true;
                    }
                    break;
                case enFootControlPedalStyle.TranInternational:
                    if (!AppType.I.IsAuthor)
                    {
                        radPedalInternational.Checked = true;
                    }
                    else
                    {
                        // Not Checked
                        radPedalClassic.Checked = true;
                    }
                    break;
                case enFootControlPedalStyle.TranAdvancedA:
                    if (!AppType.I.IsAuthor)
                    {
                        radPedalAdvanced.Checked = true;
                    }
                    else
                    {
                        // Not Checked
                        radPedalClassic.Checked = true;
                    }
                    break;
                case enFootControlPedalStyle.TranInternationalWithoutEOL:
                    if (!AppType.I.IsAuthor)
                    {
                        radPedalInternationalWithoutEOL.Checked = true;
                    }
                    else
                    {
                        // Not Checked
                        radPedalClassic.Checked = true;
                    }
                    break;
                case enFootControlPedalStyle.TranAdvancedB:
                    if (!AppType.I.IsAuthor)
                    {
                        radPedalAdvanced2.Checked = true;
                    }
                    else
                    {
                        // Not Checked
                        radPedalClassic.Checked = true;
                    }
                    break;
                case enFootControlPedalStyle.Custom:
                    radPedalCustom4Button.Checked = true;
                    break;
            }

            // Combo 1 shows the right pedal, 2 center, 3 left and 4 middle, the same indices the
            // custom upload writes back. If any event is missing from the role's list, the catch
            // checks radPedalClassic and shows Play, None, REW, FWD, which is the transcriptionist
            // Classic layout of the upload path.
            try
            {
                cmbPedal1.SelectedItem = ((List<FootControlPedalItem>)cmbPedal1.DataSource).Single(x => x.Key == _rightButton);
                cmbPedal2.SelectedItem = ((List<FootControlPedalItem>)cmbPedal2.DataSource).Single(x => x.Key == _centerButton);
                cmbPedal3.SelectedItem = ((List<FootControlPedalItem>)cmbPedal3.DataSource).Single(x => x.Key == _leftButton);
                cmbPedal4.SelectedItem = ((List<FootControlPedalItem>)cmbPedal4.DataSource).Single(x => x.Key == _middleButton);
            }
            catch
            {
                radPedalClassic.Checked = true;
                cmbPedal1.SelectedItem = ((List<FootControlPedalItem>)cmbPedal1.DataSource).Single(x => x.Key == SpeechMikeControlDeviceEvent.Play);
                cmbPedal2.SelectedItem = ((List<FootControlPedalItem>)cmbPedal2.DataSource).Single(x => x.Key == SpeechMikeControlDeviceEvent.None);
                cmbPedal3.SelectedItem = ((List<FootControlPedalItem>)cmbPedal3.DataSource).Single(x => x.Key == SpeechMikeControlDeviceEvent.REW);
                cmbPedal4.SelectedItem = ((List<FootControlPedalItem>)cmbPedal4.DataSource).Single(x => x.Key == SpeechMikeControlDeviceEvent.FWD);
            }

            return enDevConfWizResult.Success;
        }

        /// <summary>
        /// Selects the play-behaviour item that matches the device's play pedal. Callers pass only
        /// Play or PlayStop, the two keys of that combo, so Single finds exactly one.
        /// </summary>
        private void getPLAYPedalSetting(SpeechMikeControlDeviceEvent playButton)
        {
            LEn("getPLAYPedalSetting", "{0}", playButton);
            cmbPlayPedalBehavior.SelectedItem = ((List<FootControlPedalItem>)cmbPlayPedalBehavior.DataSource).Single(x => x.Key == playButton);
        }

        /// <summary>
        /// Checks the device again before writing. WirelessOutOfRange is passed back unchanged, any
        /// other failure becomes Cancelled, and on success m_iCurrLFHNumber chooses the three- or
        /// four-pedal writer.
        /// </summary>
        public enDevConfWizResult UploadDeviceSettings()
        {
            LEn("UploadDeviceSettings");

            switch (GetDeviceInfoShowErrors())
            {
                case enDevConfWizResult.WirelessOutOfRange:
                    return enDevConfWizResult.WirelessOutOfRange;
                case enDevConfWizResult.Success:

                    if (m_iCurrLFHNumber != 2330)
                    {
                        if (UploadPedalSettingsFor3ButtonDevice() != enDevConfWizResult.Success)
                        {
                            return enDevConfWizResult.Error;
                        }
                    }
                    else
                    {
                        if (UploadPedalSettingsFor4ButtonDevice() != enDevConfWizResult.Success)
                        {
                            return enDevConfWizResult.Error;
                        }
                    }

                    break;
                default:
                    return enDevConfWizResult.Cancelled;
            }

            return enDevConfWizResult.Success;
        }

        /// <summary>
        /// Writes pedals 1 to 3 according to the role and the checked radio, then raises
        /// ReInitializeAudioControl. Each preset writes exactly a pattern the read path recognises,
        /// so reading back restores the same radio. If no radio is checked, nothing is written but
        /// Success is still returned.
        /// </summary>
        private enDevConfWizResult UploadPedalSettingsFor3ButtonDevice()
        {
            // Same device-ID choice as GetPedalSettingsFor3ButtonDevice, so LFH 6220 is written as
            // FootControlTranscrPool.
            var deviceId = SpeechMikeDeviceID.FootControlNormal;
            if (m_iCurrLFHNumber == 6220)
                deviceId = SpeechMikeDeviceID.FootControlTranscrPool;

            if (AppType.I.IsAuthor)
            {
                if (radPedalTranscriptionHandsFreeMode.Checked)
                {
                    SpeechMikeManager.I.SetFootControlPedalMessage(deviceId, 1, SpeechMikeControlDeviceEvent.REW);
                    SpeechMikeManager.I.SetFootControlPedalMessage(deviceId, 2, SpeechMikeControlDeviceEvent.Play);
                    SpeechMikeManager.I.SetFootControlPedalMessage(deviceId, 3, SpeechMikeControlDeviceEvent.Record);
                }
                else if (radPedalNormalModeWORec.Checked)
                {
                    SpeechMikeManager.I.SetFootControlPedalMessage(deviceId, 1, SpeechMikeControlDeviceEvent.REW);
                    SpeechMikeManager.I.SetFootControlPedalMessage(deviceId, 2, SpeechMikeControlDeviceEvent.Play);
                    SpeechMikeManager.I.SetFootControlPedalMessage(deviceId, 3, SpeechMikeControlDeviceEvent.FWD);
                }
                else if (radPedalCustom3Button.Checked)
                {
                    // Custom writes take each combo's selected key. Loading always leaves a
                    // selection in these combos, either the value read or the fallback; a null
                    // SelectedItem would throw here.
                    SpeechMikeManager.I.SetFootControlPedalMessage(deviceId, 1, ((FootControlPedalItem)cmb3ButtonPedal1.SelectedItem).Key);
                    SpeechMikeManager.I.SetFootControlPedalMessage(deviceId, 2, ((FootControlPedalItem)cmb3ButtonPedal2.SelectedItem).Key);
                    SpeechMikeManager.I.SetFootControlPedalMessage(deviceId, 3, ((FootControlPedalItem)cmb3ButtonPedal3.SelectedItem).Key);

                }
            }
            else
            {
                // Transcriptionists have only hands-free (REW, Play, FWD) and custom, because
                // radPedalNormalModeWORec is hidden for them.
                if (radPedalTranscriptionHandsFreeMode.Checked)
                {
                    SpeechMikeManager.I.SetFootControlPedalMessage(deviceId, 1, SpeechMikeControlDeviceEvent.REW);
                    SpeechMikeManager.I.SetFootControlPedalMessage(deviceId, 2, SpeechMikeControlDeviceEvent.Play);
                    SpeechMikeManager.I.SetFootControlPedalMessage(deviceId, 3, SpeechMikeControlDeviceEvent.FWD);
                }
                else if (radPedalCustom3Button.Checked)
                {
                    SpeechMikeManager.I.SetFootControlPedalMessage(deviceId, 1, ((FootControlPedalItem)cmb3ButtonPedal1.SelectedItem).Key);
                    SpeechMikeManager.I.SetFootControlPedalMessage(deviceId, 2, ((FootControlPedalItem)cmb3ButtonPedal2.SelectedItem).Key);
                    SpeechMikeManager.I.SetFootControlPedalMessage(deviceId, 3, ((FootControlPedalItem)cmb3ButtonPedal3.SelectedItem).Key);

                }
            }

            
            // Raised after all writes, so the dialog can reload audio handling with the new
            // assignments.
            if (ReInitializeAudioControl != null)
            {
                ReInitializeAudioControl();
            }

            return enDevConfWizResult.Success;
        }

        /// <summary>
        /// Writes the four-pedal layout for the checked radio. Each preset writes three fixed
        /// pedals and lets setPLAYPedalSetting put Play or PlayStop on the play pedal, index 2
        /// (center) or 1 (right). Every result matches one of the read path's patterns, so reading
        /// back restores the radio; Custom writes all four combos by index.
        /// </summary>
        private enDevConfWizResult UploadPedalSettingsFor4ButtonDevice()
        {
            LEn("UploadPedalStyleAndSetting");

            // FootControl (4 buttons) device type can be used as an Author or Transcriber.
            // Author pedal styles are Advanced, International and Classic.
            // Transcriber pedal styles are Classic, International, Advanced A and Advanced B.
            if (AppType.I.IsAuthor)
            {
                // Example: radPedalAdvanced with PlayStop selected writes left REW, right Record,
                // middle Eol and center PlayStop, which is the AuthAdvanced pattern.
                if (radPedalAdvanced.Checked)
                {
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 3, SpeechMikeControlDeviceEvent.REW); // left
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 1, SpeechMikeControlDeviceEvent.Record); // right
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 4, SpeechMikeControlDeviceEvent.Eol); // middle

                    setPLAYPedalSetting(2);
                }
                else if (radPedalInternational.Checked)
                {
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 3, SpeechMikeControlDeviceEvent.REW); // left
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 1, SpeechMikeControlDeviceEvent.Eol); // right
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 4, SpeechMikeControlDeviceEvent.Record); // middle

                    setPLAYPedalSetting(2);
                }
                else if (radPedalClassic.Checked)
                {
                    // Classic writes None to the center pedal explicitly, because the read path
                    // recognises Classic only when the center pedal holds None.
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 3, SpeechMikeControlDeviceEvent.REW); // left
                    setPLAYPedalSetting(1);
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 4, SpeechMikeControlDeviceEvent.Record); // middle
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 2, SpeechMikeControlDeviceEvent.None); // center
                }
                else if (radPedalCustom4Button.Checked)
                {
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 1, ((FootControlPedalItem)cmbPedal1.SelectedItem).Key);
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 2, ((FootControlPedalItem)cmbPedal2.SelectedItem).Key);
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 3, ((FootControlPedalItem)cmbPedal3.SelectedItem).Key);
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 4, ((FootControlPedalItem)cmbPedal4.SelectedItem).Key);
                }
            }
            else
            {
                if (radPedalClassic.Checked)
                {
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 3, SpeechMikeControlDeviceEvent.REW); // left
                    setPLAYPedalSetting(1);
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 4, SpeechMikeControlDeviceEvent.FWD); // middle
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 2, SpeechMikeControlDeviceEvent.None); // center
                }
                else if (radPedalInternational.Checked)
                {
                    // Transcriptionist International reverses the wind pedals: FWD on the left,
                    // REW on the right.
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 3, SpeechMikeControlDeviceEvent.FWD); // left
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 1, SpeechMikeControlDeviceEvent.REW); // right
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 4, SpeechMikeControlDeviceEvent.Eol); // middle
                    setPLAYPedalSetting(2);
                }
                else if (radPedalInternationalWithoutEOL.Checked)
                {
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 3, SpeechMikeControlDeviceEvent.FWD); // left
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 1, SpeechMikeControlDeviceEvent.REW); // right
                    // Writing None to the middle pedal is what the read path maps to
                    // TranInternationalWithoutEOL.
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 4, SpeechMikeControlDeviceEvent.None); // middle
                    setPLAYPedalSetting(2);
                }
                else if (radPedalAdvanced.Checked)
                {
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 3, SpeechMikeControlDeviceEvent.REW); // left
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 1, SpeechMikeControlDeviceEvent.FWD); // right
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 4, SpeechMikeControlDeviceEvent.Eol); // middle

                    setPLAYPedalSetting(2);
                }
                else if (radPedalAdvanced2.Checked)
                {
                    // Advanced B keeps play on the right pedal and puts FWD on the center pedal.
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 3, SpeechMikeControlDeviceEvent.REW); // left
                    setPLAYPedalSetting(1);
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 2, SpeechMikeControlDeviceEvent.FWD); // center
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 4, SpeechMikeControlDeviceEvent.Eol); // middle
                }
                else if (radPedalCustom4Button.Checked)
                {
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 1, ((FootControlPedalItem)cmbPedal1.SelectedItem).Key);
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 2, ((FootControlPedalItem)cmbPedal2.SelectedItem).Key);
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 3, ((FootControlPedalItem)cmbPedal3.SelectedItem).Key);
                    SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, 4, ((FootControlPedalItem)cmbPedal4.SelectedItem).Key);
                }
            }

            // Raised after all writes, as on the three-pedal path.
            callReInitializeAudioControlSafe();

            return enDevConfWizResult.Success;
        }

        /// <summary>
        /// Raises ReInitializeAudioControl only when a handler is attached, and logs that it did
        /// so.
        /// </summary>
        private void callReInitializeAudioControlSafe()
        {
            LEn("callReInitializeAudioControlSafe");
            if (ReInitializeAudioControl != null)
            {
                LI("FootControlWizard.callReInitializeAudioControlSafe: firing event");
                ReInitializeAudioControl(); // recorder may be stopped here, need to reload settings
            }
        }

        /// <summary>
        /// Writes the play-behaviour choice (Play or PlayStop) to the given pedal index. It needs
        /// an item selected in cmbPlayPedalBehavior, which the read path sets whenever the device
        /// matched a preset.
        /// </summary>
        private void setPLAYPedalSetting(int playButton)
        {
            LEn("setPLAYPedalSetting", "{0}", playButton);

            var keyCode = ((FootControlPedalItem)cmbPlayPedalBehavior.SelectedItem).Key;


            SpeechMikeManager.I.SetFootControlPedalMessage(SpeechMikeDeviceID.FootControl3Buttons, playButton, keyCode);
        }

        /// <summary>
        /// True for the LFH numbers in the device table: 6212, 6220 and 2330.
        /// </summary>
        /// <summary>The name of the foot control with the LFH number, or null for other devices.</summary>
        internal string GetDeviceName(int lfhNumber)
        {
            return m_htFootControlDevices[lfhNumber] as string;
        }

        internal bool IsFootControlDevice(int lfhNumber)
        {
            LEn("IsFootControlDevice", "{0}", lfhNumber);

            return m_htFootControlDevices.ContainsKey(lfhNumber);
        }
        #endregion Public Methods

        /// <summary>
        /// Handles all three-pedal radios. It forwards the change to the dialog first, then updates
        /// preview images and custom-combo visibility by role. It does not test Checked, and
        /// CheckedChanged also fires on the radio being unchecked, so it runs for both radios of a
        /// switch.
        /// </summary>
        private void radPedal3Button_CheckedChanged(object sender, EventArgs e)
        {
            // determine who called this event
            // fire event ro inform to dialog that it changed
            if (RadioButtonCheckedChanged != null)
            {
                RadioButtonCheckedChanged(sender, e);
            }
            // A sender that is not a RadioButton becomes null and matches no branch, so only the
            // forwarded event happens.
            RadioButton rbtnSender = sender as RadioButton;
            if (AppType.I.IsAuthor)
            {
                if (rbtnSender == radPedalTranscriptionHandsFreeMode)
                {
                    SetCustomPedalCombosVisibilityFor3ButtonDevice(false);
                    panPedalStyle2310.BackgroundImage = DevConfWizResources.AuthAdvanced;
                    panPedalStyle2320.BackgroundImage = DevConfWizResources.AuthHandsFreeRec2320;
                }
                else if (rbtnSender == radPedalNormalModeWORec)
                {
                    SetCustomPedalCombosVisibilityFor3ButtonDevice(false);
                    panPedalStyle2310.BackgroundImage = DevConfWizResources.TranClassic;
                    panPedalStyle2320.BackgroundImage = DevConfWizResources.TranTrancriptionMode2320;
                }
                else if (rbtnSender == radPedalCustom3Button)
                {
                    SetCustomPedalCombosVisibilityFor3ButtonDevice(true);
                }
            }
            else
            {
                if (rbtnSender == radPedalTranscriptionHandsFreeMode)
                {
                    SetCustomPedalCombosVisibilityFor3ButtonDevice(false);
                    panPedalStyle2310.BackgroundImage = DevConfWizResources.TranClassic;
                    panPedalStyle2320.BackgroundImage = DevConfWizResources.TranTrancriptionMode2320;
                }

                else if (rbtnSender == radPedalCustom3Button)
                {
                    SetCustomPedalCombosVisibilityFor3ButtonDevice(true);
                }
            }
        }

        /// <summary>
        /// Shows or hides the three pedal labels and combos together. Only showing changes the
        /// images, to the custom previews, so callers that hide them set their own images
        /// afterwards.
        /// </summary>
        private void SetCustomPedalCombosVisibilityFor3ButtonDevice(bool value)
        {
            lblPedal1.Visible = lblPedal2.Visible = lblPedal3.Visible = value;
            cmb3ButtonPedal1.Visible = cmb3ButtonPedal2.Visible = cmb3ButtonPedal3.Visible = value;

            if (value)
            {
                panPedalStyle2310.BackgroundImage = DevConfWizResources.Custom2310;
                panPedalStyle2320.BackgroundImage = DevConfWizResources.Custom2320;
            }
        }

        /// <summary>
        /// Handles all four-pedal radios the same way: it forwards the change, then shows either
        /// the preview for the chosen style or the custom combos. Authors never see
        /// radPedalInternationalWithoutEOL or radPedalAdvanced2, so those branches run only for
        /// transcriptionists.
        /// </summary>
        private void radPedal4Button_CheckedChanged(object sender, EventArgs e)
        {
            LEn("radPedal4Button_CheckedChanged");
            if (RadioButtonCheckedChanged != null)
            {
                RadioButtonCheckedChanged(sender, e);
            }

            RadioButton rbtnSender = sender as RadioButton;
            if (AppType.I.IsAuthor)
            {
                if (rbtnSender == radPedalAdvanced)
                {
                    SetCustomPedalCombosVisibility(false);
                    panPedalStyle.BackgroundImage = DevConfWizResources.AuthClassic;
                }
                else if (rbtnSender == radPedalInternational)
                {
                    SetCustomPedalCombosVisibility(false);
                    panPedalStyle.BackgroundImage = DevConfWizResources.AuthInternational;
                }
                else if (rbtnSender == radPedalClassic)
                {
                    SetCustomPedalCombosVisibility(false);
                    panPedalStyle.BackgroundImage = DevConfWizResources.AuthAdvanced;
                }
                else if (rbtnSender == radPedalCustom4Button)
                {
                    SetCustomPedalCombosVisibility(true);
                }
            }
            else
            {
                if (rbtnSender == radPedalClassic)
                {
                    SetCustomPedalCombosVisibility(false);
                    panPedalStyle.BackgroundImage = DevConfWizResources.TranClassic;
                }
                else if (rbtnSender == radPedalInternational)
                {
                    SetCustomPedalCombosVisibility(false);
                    panPedalStyle.BackgroundImage = DevConfWizResources.TranInternational;
                }
                else if (rbtnSender == radPedalAdvanced)
                {
                    SetCustomPedalCombosVisibility(false);
                    panPedalStyle.BackgroundImage = DevConfWizResources.TranAdvancedA;
                }
                else if (rbtnSender == radPedalInternationalWithoutEOL)
                {
                    SetCustomPedalCombosVisibility(false);
                    panPedalStyle.BackgroundImage = DevConfWizResources.TranInternationalWithoutEOL;
                }
                else if (rbtnSender == radPedalAdvanced2)
                {
                    SetCustomPedalCombosVisibility(false);
                    panPedalStyle.BackgroundImage = DevConfWizResources.TranAdvancedB;
                }
                else if (rbtnSender == radPedalCustom4Button)
                {
                    SetCustomPedalCombosVisibility(true);
                }
            }
        }

        /// <summary>
        /// Custom shows the four pedal combos and hides the play-behaviour panel, because the
        /// custom upload writes each pedal from its combo and never calls setPLAYPedalSetting. The
        /// presets do the reverse.
        /// </summary>
        private void SetCustomPedalCombosVisibility(bool value)
        {
            // visible custom stuff
            cmbPedal1.Visible = cmbPedal2.Visible = cmbPedal3.Visible = cmbPedal4.Visible = value;
            panPlayPedalBehavior.Visible = !value;

            if (value)
            {
                panPedalStyle.BackgroundImage = DevConfWizResources.Custom4Button;
            }
        }

        // mid-wizard device reset handling
        private void btnResetHandsFreeMode_Click(object sender, EventArgs e)
        {
            LEn("btnResetHandsFreeMode_Click");
            // Nothing happens without a subscriber. Only a true result from the handler sets
            // deviceResetPerformed, shows the success message and raises ReInitializeAudioControl.
            if (SetHandsFreeMode != null)
            {
                if (SetHandsFreeMode(false))
                {
                    deviceResetPerformed = true;
                    MessageBox.Show(UICommon.Resources.UICommonStrings.MESSAGE_RESET_DEVICE_SUCCESSFUL, UICommon.Resources.UICommonStrings.FORM_TITLE_RESET_DEVICE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    if (ReInitializeAudioControl != null)
                    {
                        ReInitializeAudioControl();
                    }
                }
            }
        }

        /// <summary>
        /// On the drop down of FCW pedal combo boxes, 
        /// these comboboxes needs to display completed string of the selected entry
        /// so the below works
        /// </summary>
        private void cmbPedalAny_DropDown(object sender, EventArgs e)
        {
            // The drop-down list is widened to the widest item text, measured in the combo's font,
            // and is never narrower than the combo itself. Example: a combo 120 wide whose longest
            // item measures 153.6 gets DropDownWidth 153, because the cast drops the fraction.
            LEn("cmbPedalAny_DropDown");
            ComboBox frmbox = sender as ComboBox;

            if (frmbox.Items != null && frmbox.Items.Count > 0)
            {
                Graphics g = this.CreateGraphics();
                float maxWidth = frmbox.Width;
                SizeF stringMeasurement = new SizeF(0, 0);
                try
                {
                    // Items are cast to FootControlPedalItem, which holds for every combo bound in
                    // the constructor. A failure is logged, and the width found so far is still
                    // applied.
                    foreach (FootControlPedalItem item in frmbox.Items)
                    {
                        stringMeasurement = g.MeasureString(item.DisplayedName, frmbox.Font);
                        if (stringMeasurement.Width > maxWidth)
                        {
                            maxWidth = stringMeasurement.Width;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.LogError(ex);
                }
                finally
                {
                    g.Dispose();
                }

                // Change the combobox width for extra display
                frmbox.DropDownWidth = (int)maxWidth;
            }
        }
    }
}
