#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Infragistics.Win.UltraWinToolTip;
using Zentevik.GALNENIA.SpeechExec.AudioCustomControls;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Core.Extensions;
using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.Helpers;
using Zentevik.GALNENIA.SpeechExec.Recognition.Models;
using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Resources;
using SpeechExec.Recognition.Settings.UI.Enums;
using SpeechExec.Recognition.Settings.UI.Toolbar;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Forms;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Helpers;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Helpers.CopyPasteRecognizedTextToExternalApp;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using SpExec.Core.UI;
using SpExec.Controls.Wpf.Common.Controls;
using SpExec.Controls.Wpf.Common.ViewModels;
using SpeechExec.Core.UI.WinForms.Forms;
using Application = System.Windows.Forms.Application;
#endregion

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Controls
{
    /// <summary>
    /// Main control for recognition
    /// </summary>
    public partial class RecognitionControl : UserControl
    {
        #region Private variables


        private string _documentFilePath = string.Empty;

        private bool _refreshing;
        private SliderControl m_sliderControl = null;
        private const int MAX_VOLUME = 100;
        private const int MIN_VOLUME = 0;
        private const int MAX_SPEED = 100;
        private const int MIN_SPEED = 0;
        private const int MAX_TONE = 100;
        private const int MIN_TONE = 0;

        private const int MAX_RECVOL = 100;
        private const int MIN_RECVOL = 0;
        private const int CONTROLS_INTERVAL = 10;
        private bool _isSimple;
        private Regex _nextWord = new Regex(@"[\w']*[^\w']+([\w']+)");
        private Regex _nextWordBegOT = new Regex(@"[^\w']*([\w']+)");
        private Regex _prevWord = new Regex(@"([\w']+)[^\w']+[\w']*", RegexOptions.RightToLeft);
        private string _storedText = "";
        private string _storedRTFText = "";
        private bool _isDebugCopyIdxFile;
        private bool _useLastPhrase = true;
        private int _LastStart = 0;
        private int _LastNumChars = 0;
        private string _LastText = "";
        private int _LastSelStart = 0;
        private int _LastSelNumChars = 0;
        private bool _isDocumentModified;
        private Dictionary<string, Infragistics.Win.Misc.UltraButton> _recordingButtons;
        private RecognitionControlHelper _recControlHelper;


        #endregion Private variables

        #region Events


        /// <summary>
        /// Raised when [priority changed].
        /// </summary>
        public event Action<int> PriorityChanged;
        /// <summary>
        /// Raised when [double click on word].
        /// </summary>
        public event Action DoubleClickOnWord;

        public ToolClicked ToolClicked;

        public RTFToolClicked RTFToolClicked;

        public Func<bool, bool> AutoSaveNeeded;

        #endregion

        #region Constructor and Initialization Methods

        /// <summary>
        /// "RecognitionControl"/ constructor. 
        /// </summary>
        public RecognitionControl()
        {
            Trace.LogEnter("RecognitionControl", "RecognitionControl");
            InitializeComponent();
            dictationPropertiesElementHost.BackColor = global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.DefaultWindowBackgroundColor;

            customControlInitialize();
            _recControlHelper = ObjectFactory.GetInstance<RecognitionControlHelper>();

            //////////////////// RECORDING TOOLS //////////////////
            recognitionToolbar.RecordingToolClick += recognitionToolbar1_RecordingToolClick;
            recognitionToolbar.RtfToolClick += recognitionToolbar1_RtfToolClick;

            _rtf.SelChange += rtf_SelChange;
            _rtf.CustomKeyDown += _rtf_CustomKeyDown;

            //////////////////// RTF TOOLS //////////////////
            recognitionToolbar.FontChanged += recognitionToolbar1_FontChanged;
            recognitionToolbar.FontColorChanged += recognitionToolbar1_FontColorChanged;

            ////////////////// PRIORITY ///////////////////
            recognitionToolbar.PriorityChanged += recognitionToolbar_PriorityChanged;

            ////////////////// VOLUME METER /////////////////
            VolumeMeterVM = new RecognitionVolumeMeterVM();
            VolumeMeterHostDescriptor volumeMeterHostDescriptor = new SRControlHelper().CreateVolumeMeterHostControlForToolbar(
                global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.DefaultWindowBackgroundColor, VolumeMeterVM);
            recognitionToolbar.AttachVolumeMeterControlToToolbar(volumeMeterHostDescriptor.ContainerPanel);

            InitializeSliderControl();

            InitializeRecordingButtons();

            SetStatusbarText(RecognitionState.Stopped);

            ////////////////////////////////////
            _firstAutoSave = true;
            _timerAutoSave = new Timer();
            _timerAutoSave.Tick += _timerAutoSaveAtStart_Tick;


            panCommandsContainer.BackColor = global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.DefaultFrameBorderColor;
            panQuickCommands.BackColor = Color.FromArgb(219, 237, 251);

            utrQuickCommands.StyleLibraryName = "NEWSTYLESET";
            utrQuickCommands.StyleSetName = "ULTRATREE_SRQUICKCOMMANDS";
            utrQuickCommands.NodeLevelOverrides[0].NodeAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
        }

        /// <summary>
        /// Customs the control initialize.
        /// </summary>
        private void customControlInitialize()
        {
            Trace.LogEnter("RecognitionControl", "customControlInitialize");

            this.upanCommonMenuAndToolbarContainer.UseAppStyling = true;
            this.upanCommonMenuAndToolbarContainer.StyleLibraryName = global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.NEWSTYLESET;
            this.upanCommonMenuAndToolbarContainer.StyleSetName = "ONLREC_MENUBKGRPANEL";

            upanRTFOuterContainer.BackColor = global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.DefaultWindowBackgroundColor;
            RTFBorderColor = global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.DefaultFrameBorderColor;

            lblBottomSeparator.Appearance.BorderAlpha = lblTopSeparator.Appearance.BorderAlpha = Infragistics.Win.Alpha.Opaque;
            lblBottomSeparator.Appearance.BorderColor = lblTopSeparator.Appearance.BorderColor = global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.DefaultForeColor;

            splQuickCommands.Width = 8;
            splQuickCommands.UseAppStyling = false;
            splQuickCommands.ButtonStyle = Infragistics.Win.UIElementButtonStyle.FlatBorderless;

            splQuickCommands.ButtonAppearance.BackColor = global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.DefaultForeColor;
            splQuickCommands.ButtonAppearance.BackColor2 = global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.DefaultForeColor;
            splQuickCommands.ButtonAppearance.BorderColor = global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.DefaultForeColor;
            splQuickCommands.ButtonAppearance.BorderColor2 = global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.DefaultForeColor;
            splQuickCommands.ButtonAppearance.BorderColor3DBase = global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.DefaultForeColor;

            splQuickCommands.HotTrackingButtonAppearance.BackColor = global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.OrangeButtonBackgroundColor;
            splQuickCommands.HotTrackingButtonAppearance.BackColor2 = global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.OrangeButtonBackgroundColor;
            splQuickCommands.HotTrackingButtonAppearance.BorderColor = global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.OrangeButtonBorderColor;
            splQuickCommands.HotTrackingButtonAppearance.BorderColor2 = global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.OrangeButtonBorderColor;
            splQuickCommands.HotTrackingButtonAppearance.BorderColor3DBase = global::SpeechExec.Core.UI.WinForms.Styling.StyleConstants.OrangeButtonBorderColor;

        }

        /// <summary>
        /// Initializes the recording buttons.
        /// </summary>
        private void InitializeRecordingButtons()
        {
            Trace.LogEnter("RecognitionControl", "InitializeRecordingButtons");

            btnFinishAndArchive.Text = ToolbarStrings.TOOL_CAPTION_FINISH;
            toolTipManager.SetUltraToolTip(btnFinishAndArchive, new UltraToolTipInfo() { ToolTipTextFormatted = ToolbarStrings.BUTTON_TOOLTIP_FINISH });

            btnSendForCorrection.Text = ToolbarStrings.TOOL_CAPTION_SENDTOCORRECTION;
            toolTipManager.SetUltraToolTip(btnSendForCorrection, new UltraToolTipInfo() { ToolTipTextFormatted = ToolbarStrings.TOOL_CAPTION_SENDTOCORRECTION.Replace("&", string.Empty) });

            _recordingButtons = new Dictionary<string, Infragistics.Win.Misc.UltraButton>();
            _recordingButtons[RecorderToolbarItems.Finish.ToString()] = btnFinishAndArchive;
            _recordingButtons[RecorderToolbarItems.Send.ToString()] = btnSendForCorrection;

        }

        /// <summary>
        /// Sets the environment for RTF display (simple (for Reco) or complex (for corr))
        /// </summary>
        /// <param name="simple">if set to <c>true</c> [simple].</param>
        public void InitUI(bool simple)
        {
            Trace.LogEnter("RecognitionControl", "InitUI", "{0}", simple);

            _isSimple = simple;

            if (_rtf != null)
            {
                _rtf.Deinitialize();
                pnlRtfContainer.Controls.Remove(_rtf);

                try { _rtf.SelChange -= rtf_SelChange; }
                catch { }

                try { _rtf.CustomKeyDown -= _rtf_CustomKeyDown; }
                catch { }

                try { _rtf.DblClick -= _rtf_DblClick; }
                catch { }

                try { OnlineRecognizerModel.I.BeforeShowCorrectionDialog -= OnBeforeShowCorrectionDialog; }
                catch { }

                try { OnlineRecognizerModel.I.AfterShowCorrectionDialog -= OnAfterShowCorrectionDialog; }
                catch { }

                _rtf.Dispose();
            }
            _rtf = new Zentevik.GALNENIA.SpeechExec.Recognition.UI.Controls.RichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this._rtf)).BeginInit();
            this.SuspendLayout();

            this._rtf.Initialize();
            pnlRtfContainer.Controls.Add(_rtf);
            this._rtf.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rtf.Location = new System.Drawing.Point(0, 104);
            this._rtf.Name = "_rtf";
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecognitionControl));
            this._rtf.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("_rtf.OcxState")));
            this._rtf.Size = new System.Drawing.Size(472, 209);
            this._rtf.TabIndex = 3;
            ((System.ComponentModel.ISupportInitialize)(this._rtf)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

            if (!simple)
            {
                _rtf.SelChange += rtf_SelChange;
                _rtf.CustomKeyDown += _rtf_CustomKeyDown;
                _rtf.DblClick += _rtf_DblClick;

                OnlineRecognizerModel.I.BeforeShowCorrectionDialog += OnBeforeShowCorrectionDialog;
                OnlineRecognizerModel.I.AfterShowCorrectionDialog += OnAfterShowCorrectionDialog;
            }
            // toolbar part
            try
            {
                recognitionToolbar.BeginUpdate();
                SetButtonText(RecorderToolbarItems.Close, simple ? ToolbarStrings.TOOL_CAPTION_CLOSE : ToolbarStrings.TOOL_CAPTION_CANCEL);
                SetButtonIcon(RecorderToolbarItems.Close, simple ? ToolbarImages.Cancel_l : ToolbarImages.Cancel_l);
                RefreshToolbarItems(RecognitionState.Stopped);
                SetVisible(RecorderToolbarItems.Config, !simple);
                SetVisible(RecorderToolbarItems.DictationProperties, !simple);
                SetVisible(RecorderToolbarItems.Finish, !simple);
                SetVisible(RecorderToolbarItems.Quit, !simple);
                SetVisible(RecorderToolbarItems.Send, !simple);
                SetVisible(RecorderToolbarItems.Suspend, !simple);
                SetVisible(RTFToolbarItems.Redo, RichTextBox.UseCustomMultiLevelUndoRedo);
            }
            finally
            {
                recognitionToolbar.EndUpdate();
            }
            FillQuickCommandsTree();
        }

        /// <summary>
        /// Refreshes the toolbar items.
        /// <param name="actualState">State of the actual.</param>
        /// </summary>
        internal void RefreshToolbarItems(RecognitionState actualState)
        {
            Trace.LogEnter("RecognitionControl", "RefreshToolbarItems");

            foreach (RecorderToolbarItems item in Enum.GetValues(typeof(RecorderToolbarItems)))
            {
                SetEnabled(item, ToolbarHelper.IsItemEnabled(_isSimple, actualState, item, false));
            }
            foreach (RTFToolbarItems item in Enum.GetValues(typeof(RTFToolbarItems)))
            {
                SetEnabled(item, ToolbarHelper.IsOnlineToolbarItemEnabled(_isSimple, actualState, item));
            }
            RefreshToolbar(actualState);
        }

        /// <summary>
        /// Sets the text of the button.
        /// </summary>
        /// <param name="item">The Recorder toolbar item.</param>
        /// <param name="newValue">The new value.</param>
        internal void SetButtonText(RecorderToolbarItems item, string newValue)
        {
            Trace.LogEnter("RecognitionControl", "SetButtonText", "{0}", newValue);
            recognitionToolbar.SetButtonText(item, newValue);
        }

        /// <summary>
        /// Sets the icon of the button.
        /// </summary>
        /// <param name="item">The Recorder toolbar item.</param>
        /// <param name="icon">The icon.</param>
        internal void SetButtonIcon(RecorderToolbarItems item, Bitmap icon)
        {
            Trace.LogEnter("RecognitionControl", "SetButtonIcon");
            recognitionToolbar.SetButtonIcon(item, icon);
        }

        /// <summary>
        /// Gets the text of the button.
        /// </summary>
        /// <param name="item">The Recorder toolbar item.</param>
        /// <returns>Button text</returns>
        public string GetButtonText(RecorderToolbarItems item)
        {
            Trace.LogEnter("RecognitionControl", "GetButtonText");
            return recognitionToolbar.GetButtonText(item);
        }

        /// <summary>
        /// Disposes this control.
        /// </summary>
        public void Disp()
        {
            Trace.LogEnter("RecognitionControl", "Disp");
            _rtf.Dispose();
            GC.Collect();
        }

        /// <summary>
        /// Simulates the key down.
        /// </summary>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        public void SimulateKeyDown(KeyEventArgs e)
        {
            Trace.LogEnter("RecognitionControl", "SimulateKeyDown");
            _rtf.Text += e.KeyCode.ToString();
            this.StoreText();
            _rtf_CustomKeyDown(this, e, false);
        }

        /// <summary>
        /// Handles the CustomKeyDown event of the _rtf control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        /// <param name="isFormattingShortCut">if set to <c>true</c> [is formatting short cut].</param>
        private void _rtf_CustomKeyDown(object sender, KeyEventArgs e, bool isFormattingShortCut)
        {
            Trace.LogEnter("RecognitionControl", "_rtf_CustomKeyDown", "{0}", isFormattingShortCut);

            if (!e.Control)
            {
                switch (e.KeyData)
                {
                    case Keys.ShiftKey:
                    case Keys.ControlKey:
                    case Keys.Menu:
                    case Keys.Pause:
                    case Keys.Capital:
                    case Keys.Escape:
                    case Keys.Prior:
                    case Keys.Next:
                    case Keys.End:
                    case Keys.Home:
                    case Keys.Left:
                    case Keys.Up:
                    case Keys.Right:
                    case Keys.Down:
                    case Keys.Insert:
                    case Keys.F1:
                    case Keys.F2:
                    case Keys.F3:
                    case Keys.F4:
                    case Keys.F5:
                    case Keys.F6:
                    case Keys.F7:
                    case Keys.F8:
                    case Keys.F9:
                    case Keys.F10:
                    case Keys.F11:
                    case Keys.F12:
                    case Keys.NumLock:
                    case Keys.Scroll:
                    case Keys.Shift:
                    case Keys.ShiftKey | Keys.Shift:
                    case Keys.Alt:
                    case Keys.Control:
                    case Keys.LButton | Keys.ShiftKey | Keys.Control:
                    case Keys.RButton | Keys.ShiftKey | Keys.Alt:
                    case Keys.ShiftKey | Keys.Shift | Keys.Alt:
                    case Keys.RButton | Keys.ShiftKey | Keys.Shift | Keys.Alt:
                    case Keys.Control | Keys.ShiftKey | Keys.RButton | Keys.Alt:
                        break;
                    default:
                        IsDocumentModified = true;
                        StoreTextIfAutoSaveNeededAtKeyDown = true;
                        OnAutoSaveNeeded(false);
                        break;
                }
            }
            else
            {
                // CTRL+...
                try
                {
                    RtfHotkeys hotKey = RtfHotkeyManager.GetHotkey((Keys)Enum.Parse(typeof(Keys), e.KeyCode.ToString()));
                    if (hotKey != RtfHotkeys.NoHotkey)
                    {
                        RefreshToolbar();
                    }
                    if (hotKey != RtfHotkeys.Copy && hotKey != RtfHotkeys.NoHotkey)
                    {
                        IsDocumentModified = true;
                        StoreTextIfAutoSaveNeededAtKeyDown = true;
                        OnAutoSaveNeeded(false);
                    }
                }
                catch
                {
                }

            }
            _useLastPhrase = isFormattingShortCut;
        }

        /// <summary>
        /// Calls the auto save function in host, if it is needed
        /// </summary>
        /// <returns>True, is host save the text</returns>
        private bool OnAutoSaveNeeded(bool autoSaveAtStartup)
        {
            Trace.LogEnter("RecognitionControl", "OnAutoSaveNeeded", "{0}", autoSaveAtStartup);
            return (AutoSaveNeeded != null ? AutoSaveNeeded(autoSaveAtStartup) : false);
        }

        /// <summary>
        /// Handles the FontChanged event of the recognitionToolbar1 control.
        /// </summary>
        /// <param name="item">The <see cref="RTFToolbarItems"/> instance containing the event data.</param>
        /// <param name="value">The value.</param>
        private void recognitionToolbar1_FontChanged(RTFToolbarItems item, string value)
        {
            Trace.LogEnter("RecognitionControl", "recognitionToolbar1_FontChanged", "{0}", value);
            SingletonManager.DragonWrapper.HideDragonCorrectionWindow();
            if (item == RTFToolbarItems.FontName)
            {
                _rtf.ChangeSelectionFontName(value);
            }
            else if (item == RTFToolbarItems.FontSize)
            {
                _rtf.ChangeSelectionFontSize(value);
            }
        }

        /// <summary>
        /// Handles the FontColorChanged event of the recognitionToolbar1 control.
        /// </summary>
        /// <param name="color">The <see cref="System.Drawing.Color"/> instance containing the event data.</param>
        private void recognitionToolbar1_FontColorChanged(Color color)
        {
            Trace.LogEnter("RecognitionControl", "recognitionToolbar1_FontColorChanged");
            _rtf.SelColor = color;
        }

        /// <summary>
        /// Handles the DblClick event of the _rtf control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _rtf_DblClick(object sender, System.EventArgs e)
        {
            Trace.LogEnter("RecognitionControl", "_rtf_DblClick");
            if (SingletonManager.DragonWrapper.UseDoubleClickForCorrection)
            {
                BeginInvoke(new Action(() =>
                {
                    if(!string.IsNullOrEmpty(_rtf.Text.Substring(_rtf.SelStart, _rtf.SelLength)) && DoubleClickOnWord != null)
                    {
                        DoubleClickOnWord.Invoke();
                    }
                }));
            }
        }

        /// <summary>
        /// Handles the SelChange event of the rtf control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void rtf_SelChange(object sender, EventArgs e)
        {
            Trace.LogEnter("RecognitionControl", "rtf_SelChange");
            SingletonManager.DragonWrapper.HideDragonCorrectionWindow();
            _refreshing = true;
            RefreshToolbar(false);
            _refreshing = false;
        }

        /// <summary>
        /// Handles the RecordingToolClick event of the recognitionToolbar1 control.
        /// </summary>
        /// <param name="item">The item.</param>
        private void recognitionToolbar1_RecordingToolClick(RecorderToolbarItems item)
        {
            Trace.LogEnter("RecognitionControl", "recognitionToolbar1_RecordingToolClick");
            SingletonManager.DragonWrapper.HideDragonCorrectionWindow();
            if (item == RecorderToolbarItems.Volume) ShowSliderCtrl(enAudioType.TYPEVOLUME);
            else if (item == RecorderToolbarItems.DecreaseVolume) SetGlobalWaveVolumeSafe(false);
            else if (item == RecorderToolbarItems.IncreaseVolume) SetGlobalWaveVolumeSafe(true);
            else if (item == RecorderToolbarItems.DebugCopyIdxFile)
            {
                IsDebugCopyIdxFile = GetChecked(RecorderToolbarItems.DebugCopyIdxFile);
            }
            else
            {
                if (ToolClicked != null)
                    ToolClicked(item);
            }
        }

        /// <summary>
        /// Handles the RtfToolClick event of the recognitionToolbar1 control.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        private void recognitionToolbar1_RtfToolClick(RTFToolbarItems item, bool value)
        {
            Trace.LogEnter("RecognitionControl", "recognitionToolbar1_RtfToolClick", "{0}", value);
            SingletonManager.DragonWrapper.HideDragonCorrectionWindow();

            if (!_refreshing)
            {
                RTFToolClicked?.Invoke(item, value);
            }
        }

        /// <summary>
        /// Handles the Click event of the btnFinishAndArchive control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnFinishAndArchive_Click(object sender, EventArgs e)
        {
            Trace.LogEnter("RecognitionControl", "btnFinishAndArchive_Click");
            if (ToolClicked != null)
                ToolClicked(RecorderToolbarItems.Finish);
        }

        /// <summary>
        /// Handles the Click event of the btnSendForCorrection control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnSendForCorrection_Click(object sender, EventArgs e)
        {
            Trace.LogEnter("RecognitionControl", "btnSendForCorrection_Click");
            if (ToolClicked != null)
                ToolClicked(RecorderToolbarItems.Send);
        }

        private void recognitionToolbar_PriorityChanged(int newValue)
        {
            Trace.LogEnter("RecognitionControl", "recognitionToolbar_PriorityChanged");
            if (PriorityChanged != null)
            {
                PriorityChanged.Invoke(newValue);
            }
        }

        private void OnBeforeShowCorrectionDialog()
        {
            Trace.LogEnter("RecognitionControl", "OnBeforeShowCorrectionDialog");
            try { _rtf.SelChange -= rtf_SelChange; }
            catch { }
        }

        private void OnAfterShowCorrectionDialog()
        {
            Trace.LogEnter("RecognitionControl", "OnAfterShowCorrectionDialog");
            Application.DoEvents();
            _rtf.SelChange += rtf_SelChange;
        }

        #endregion Constructor and Initialization Methods

        #region Editor Methods

        /// <summary>
        /// Opens RTF file.
        /// Called from recognizer controller object after the construction of this object.
        /// </summary>
        /// <param name="documentFilePath">The document file path.</param>
        public bool OpenRtf(string documentFilePath)
        {
            Trace.LogEnter("RecognitionControl", "OpenRtf", "{0}", documentFilePath);
            bool loaded = false;
            string rtfText = "";
            _documentFilePath = documentFilePath;
            if (_recControlHelper.FileExists(documentFilePath))
            {
                rtfText = _recControlHelper.ReadAllRtfText(documentFilePath);
            }
            if (!string.IsNullOrEmpty(rtfText))
            {
                _rtf.Reset(rtfText);
                loaded = true;
            }
            _rtf.Locked = _isSimple;
            RefreshToolbar();
            return loaded;
        }

        /// <summary>
        /// Positions the cursor at the recognition start marker and removes the marker.
        /// Called from recognizer controller object after document loading and translating dates and Look Back text.
        /// </summary>
        public bool TrySetStartPosition()
        {
            Trace.LogEnter("RecognitionControl", "TrySetStartPosition");
            int firstPos = Replace("[RECOGNITION_STARTS_HERE]", string.Empty);
            if (firstPos != -1)
            {
                _rtf.SelStart = firstPos;
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Replaces given substring in body text by a target
        /// </summary>
        /// <param name="replaceItems">The replace items.</param>
        public void MassReplace(IDictionary<string, string> replaceItems)
        {
            Trace.LogEnter("RecognitionControl", "MassReplace");
            foreach (KeyValuePair<string, string> replaceItem in replaceItems)
                Replace(replaceItem.Key, replaceItem.Value);
        }

        /// <summary>
        /// Replaces the specified string by another string in body text
        /// </summary>
        /// <param name="what">What.</param>
        /// <param name="with">The with.</param>
        /// <returns></returns>
        private int Replace(string what, string with)
        {
            Trace.LogEnter("RecognitionControl", "Replace", "{0}, {1}", what, with);
            int firstPosition = -1;
            int index = -1;
            while ((index = _rtf.Text.IndexOf(what)) != -1)
            {
                _rtf.SelStart = index;
                _rtf.SelLength = what.Length;
                _rtf.SelText = with;
                if (firstPosition == -1)
                    firstPosition = index;
            }
            return firstPosition;
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            Trace.LogEnter("RecognitionControl", "Clear");
            _rtf.Text = string.Empty;
        }

        /// <summary>
        /// Sets the cursor to selection end.
        /// </summary>
        /// <returns></returns>
        public bool SetCursorToSelectionEnd()
        {
            Trace.LogEnter("RecognitionControl", "SetCursorToSelectionEnd");
            try
            {
                SelStart += SelLen;
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion Editor Methods

        #region Quick Commands Tree Methods

        /// <summary>
        /// Fills the quick commands tree.
        /// </summary>
        private void FillQuickCommandsTree()
        {
            Trace.LogEnter("RecognitionControl", "FillQuickCommandsTree");

            utrQuickCommands.Nodes.Clear();
            splQuickCommands.Enabled = true;

            string xmlQuickCommands = "";
            try
            {
                System.Globalization.CultureInfo current = SingletonManager.DragonWrapper.GetCurrentSpeakerCulture();
                if (StringHelper.compare(current.TwoLetterISOLanguageName, "pt", true) || StringHelper.compare(current.TwoLetterISOLanguageName, "ja", true))
                {
                    splQuickCommands.Collapsed = true;
                    splQuickCommands.Enabled = false;
                    return;
                }
                xmlQuickCommands = Zentevik.GALNENIA.SpeechExec.Recognition.UI.Properties.Resources.ResourceManager.GetString("QuickCommands" + current.Name.Replace("-", "").ToUpper());
                if (xmlQuickCommands == null)
                {
                    xmlQuickCommands = Zentevik.GALNENIA.SpeechExec.Recognition.UI.Properties.Resources.ResourceManager.GetString("QuickCommandsEN");
                }
            }
            catch (Exception e)
            {
                Trace.LogError(e);
                xmlQuickCommands = Zentevik.GALNENIA.SpeechExec.Recognition.UI.Properties.Resources.ResourceManager.GetString("QuickCommandsEN");
            }
            try
            {
                QuickCommandsXml.Parse(xmlQuickCommands, utrQuickCommands.Nodes);
                utrQuickCommands.ExpandAll();
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }
        }

        #endregion Quick Commands Tree Methods

        #region Message, Status Bar Methods

        #region  Status Bar Methods

        /// <summary>
        /// Sets the statusbar text.
        /// </summary>
        /// <param name="recognitionState">State of the recognition.</param>
        internal void SetStatusbarText(RecognitionState recognitionState)
        {
            Trace.LogEnter("RecognitionControl", "SetStatusbarText");
            string s = "";
            switch (recognitionState)
            {
                case RecognitionState.None:
                case RecognitionState.Stopped:
                    s = ToolbarStrings.AUDIO_STATE_STOP;
                    break;
                case RecognitionState.Recording:
                    s = ToolbarStrings.AUDIO_STATE_RECORDING;
                    break;
                case RecognitionState.Playing:
                    s = ToolbarStrings.AUDIO_STATE_PLAYBACK;
                    break;
                case RecognitionState.FastForwarding:
                    s = ToolbarStrings.AUDIO_STATE_FASTFORWARD;
                    break;
                case RecognitionState.Rewinding:
                    s = ToolbarStrings.AUDIO_STATE_FASTREWIND;
                    break;
                case RecognitionState.WaitingForReco:
                    s = ToolbarStrings.AUDIO_STATE_WAITINGFORRECOGNITION;
                    break;
                case RecognitionState.RecordStandby:
                    s = ToolbarStrings.AUDIO_STATE_RECORDSTANDBY;
                    break;
            }
            s = s.Replace("&", "");
            SetStatusbarText(s);
        }

        /// <summary>
        /// Sets the statusbar text.
        /// </summary>
        /// <param name="text">The text.</param>
        public void SetStatusbarText(string text)
        {
            Trace.LogEnter("RecognitionControl", "SetStatusbarText", "{0}", text);
            FrmRecognition hostForm = HostForm;
            if (hostForm != null)
                hostForm.SetStatusbarText(text);
        }

        /// <summary>
        /// Gets the host form for this control.
        /// </summary>
        internal FrmRecognition HostForm
        {
            get
            {
                return FindForm() as FrmRecognition;
            }
        }

        /// <summary>
        /// Gets the statusbar text.
        /// </summary>
        /// <returns>statusbar text</returns>
        public string GetStatusbarText()
        {
            Trace.LogEnter("RecognitionControl", "GetStatusbarText");
            FrmRecognition f = HostForm;
            if (f != null)
                return f.GetStatusbarText();
            return "";
        }

        #endregion  Status Bar Methods

        #region Message Button Methods

        /// <summary>
        /// Simulates the button click on the recording toolbar.
        /// </summary>
        /// <param name="key">The key.</param>
        public void ClickOnTheToolbar(string key)
        {
            Trace.LogEnter("RecognitionControl", "ClickOnTheToolbar", "{0}", key);
            recognitionToolbar.ClickOnAToolbarItem(key);
        }

        /// <summary>
        /// Sets the state of the check (item can be RTFToolbarItems or RecorderToolbarItems) 
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public void SetChecked(object item, bool value)
        {
            Trace.LogEnter("RecognitionControl", "SetChecked", "{0}", value);
            if (item is RecorderToolbarItems)
            {
                RecorderToolbarItems i = default(RecorderToolbarItems);
                i = (RecorderToolbarItems)item;
                if (i != RecorderToolbarItems.Nothing)
                {
                    recognitionToolbar.SetChecked(i, value);
                }
            }
            else if (item is RTFToolbarItems)
            {
                RTFToolbarItems i = default(RTFToolbarItems);
                i = (RTFToolbarItems)item;
                if (i != RTFToolbarItems.NoToolbarItem)
                {
                    recognitionToolbar.SetChecked(i, value);
                }
            }
        }
        /// <summary>
        /// Gets the state of a toolbar item (item can be RTFToolbarItems or RecorderToolbarItems) 
        /// check.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public bool GetChecked(object item)
        {
            Trace.LogEnter("RecognitionControl", "GetChecked");
            return recognitionToolbar.GetChecked(item);
        }

        /// <summary>
        /// Gets the visible.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public bool GetVisible(object item)
        {
            Trace.LogEnter("RecognitionControl", "GetVisible");
            return recognitionToolbar.GetVisible(item.ToString());
        }
        /// <summary>
        /// Sets the enable or disable for a toolbar item (item can be RTFToolbarItems or RecorderToolbarItems) 
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public virtual void SetEnabled(object item, bool value)
        {
            Trace.LogEnter("RecognitionControl", "SetEnabled", "{0}", value);
            recognitionToolbar.SetEnable(item, value);
            SetButtonEnabled(item, value);
        }

        private void SetButtonEnabled(object item, bool value)
        {
            Trace.LogEnter("RecognitionControl", "SetButtonEnabled", "{0}", value);
            if (_recordingButtons.ContainsKey(item.ToString()))
            {
                _recordingButtons[item.ToString()].Enabled = value;
            }
        }

        /// <summary>
        /// Gets the enabled.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public bool GetEnabled(object item)
        {
            Trace.LogEnter("RecognitionControl", "GetEnabled");
            return recognitionToolbar.GetEnabled(item);
        }

        /// <summary>
        /// Sets the visible.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public void SetVisible(object item, bool value)
        {
            Trace.LogEnter("RecognitionControl", "SetVisible", "{0}", value);
            recognitionToolbar.SetVisible(item, value);
            SetButtonVisible(item, value);
        }

        /// <summary>
        /// Sets the active.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public void SetActive(object item, bool value)
        {
            Trace.LogEnter("RecognitionControl", "SetActive", "{0}", value);
            recognitionToolbar.SetActive(item, value);
        }

        private void SetButtonVisible(object item, bool value)
        {
            Trace.LogEnter("RecognitionControl", "SetButtonVisible", "{0}", value);
            if (_recordingButtons.ContainsKey(item.ToString()))
            {
                _recordingButtons[item.ToString()].Visible = value;
            }
        }

        #endregion Message Button Methods

        #endregion Message, Status Bar Methods

        #region "Body Text" Methods

        /// <summary>
        /// Stores the text.
        /// </summary>
        public void StoreText()
        {
            Trace.LogEnter("RecognitionControl", "StoreText");
            StoreText(false);
        }

        /// <summary>
        /// Stores the text.
        /// Called from recognizer controller object after close the recognition window and want to save the edited text
        /// </summary>
        /// <param name="autoSaveNeeded">if set to <c>true</c> [auto saved].</param>
        public void StoreText(bool autoSaveNeeded)
        {
            Trace.LogEnter("RecognitionControl", "StoreText", "{0}", autoSaveNeeded);
            if (_rtf != null)
            {
                try
                {
                    _storedRTFText = _rtf.TextRTF;
                    _storedText = _rtf.Text;
                }
                catch (Exception ex)
                {
                    string err = ex.ToString();
                }
            }
            if (autoSaveNeeded)
                OnAutoSaveNeeded(false);
        }

        /// <summary>
        /// Gets the changes. 
        /// called from recognizer controller object when a dragon correction is called. 
        /// In that case the host wants to know the state of edited body text before and after correction.
        /// </summary>
        /// <param name="getChangesInfo">The get changes information.</param>
        public void GetChanges(GetChangesInformation getChangesInfo)
        {
            Trace.LogEnter("RecognitionControl", "GetChanges");
            //Start, NumChars: which part of the text was changed (if _HaveChanges = False, it doesn’t matter what these variables have)
            //Text: the full text which was changed
            //SelStart, SelNumChars: selection after the change
            //VisibleStart, VisibleNumChars: (optional) the visible text in the text box. This are the text in the small viewing window, not the whole text. This will be sent to the dictation engine so that the engine will know which text is visible on the screen. With this, the engine will be more accurate (for example it will know that it will have to capitalize some words).

            getChangesInfo.HaveChanges = true;

            getChangesInfo.Start = 0;
            getChangesInfo.NumChars = -1;
            getChangesInfo.Text = _rtf.Text == "" ? _storedText : _rtf.Text;

            getChangesInfo.SelStart = _rtf.SelStart;
            getChangesInfo.SelNumChars = _rtf.SelLength;

            getChangesInfo.VisibleStart = 0;
            getChangesInfo.VisibleNumChars = _rtf.Text.Length;
        }

        /// <summary>
        /// Makes the changes.
        /// </summary>
        /// <param name="Start">The start.</param>
        /// <param name="NumChars">The num chars.</param>
        /// <param name="Text">The text.</param>
        /// <param name="SelStart">The sel start.</param>
        /// <param name="SelNumChars">The sel num chars.</param>
        public void MakeChanges(ref int Start, ref int NumChars, ref string Text, ref int SelStart, ref int SelNumChars)
        {
            Trace.LogEnter("RecognitionControl", "MakeChanges", "{0}, {1}, {2}, {3}, {4}", Start, NumChars, Text, SelStart, SelNumChars);

            // Start, NumChars, Text, SelStart, SelNumChars: specify how to change _Text and where to put the caret. If NumChars = -1, Start, NumChars and Text are not to be used, instead _Text (the global variable) should be changed. Otherwise, Start and NumChars describe the part of _Text (the global variable) to be changed, Text specifies the new value of the selected part of the variable.
            // Note: MakeChanges should Not reselect Text!!! Only set the caret position to SelStart, SelNumChars.

            _rtf.AddToUndoStack();
            _rtf.SelStart = Start;
            _rtf.SelLength = NumChars;
            _rtf.SelText = Text;
            _rtf.SelStart = SelStart;
            _rtf.SelLength = SelNumChars;
            if (!string.IsNullOrEmpty(Text))
            {
                // store values only if there was changes
                _LastStart = Start;
                _LastNumChars = NumChars;
                _LastText = Text;
                _LastSelStart = SelStart;
                _LastSelNumChars = SelNumChars;
            }
            _useLastPhrase = true;
        }

        /// <summary>
        /// Capitalize words
        /// </summary>
        public void Cap()
        {
            Trace.LogEnter("RecognitionControl", "Cap");

            if (InvokeRequired)
            {
                Invoke(new VoidDelegate(Cap));
                return;
            }

            if (string.IsNullOrEmpty(_rtf.Text))
                return;
            _rtf.AddToUndoStack();
            string selText = _rtf.SelText;
            int selStart = _rtf.SelStart;
            if (_rtf.SelLength > 0)
            {
                string whatIsLeft = selText.Substring(0, 1);
                whatIsLeft = whatIsLeft.ToUpperInvariant();
                _rtf.SelLength = 1;
                _rtf.SelText = whatIsLeft;
            }
            else if (_rtf.SelStart > 0 && !char.IsLetterOrDigit(_rtf.Text[_rtf.SelStart - 1]))
            {
                // if char to the left is punct, then cap this letter
                _rtf.SelLength = 1;
                _rtf.SelText = _rtf.SelText.ToUpperInvariant();
            }
            else
            {
                // if the char to the left is not punct, search backwards until punct is found, and cap 1st letter behind it
                for (int i = _rtf.SelStart; i > -1; i--)
                {
                    if (_rtf.Text.Length == i)
                        i--;
                    // this implements the "there-are-no-punct-chars-behind-and-we're-in-the-middle" case
                    if (!char.IsLetterOrDigit(_rtf.Text[i]) || i == 0)
                    {
                        // all chars to the left are letters or if this 1st char in RTB
                        if (selStart != i || i <= 0)
                        {
                            _rtf.SelStart = (i == 0 ? 0 : i + 1);
                            _rtf.SelLength = 1;
                            _rtf.SelText = _rtf.SelText.ToUpperInvariant();
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges the words.
        /// </summary>
        public void Merge()
        {
            Trace.LogEnter("RecognitionControl", "Merge");

            if (InvokeRequired)
            {
                Invoke(new VoidDelegate(Merge));
                return;
            }

            _rtf.AddToUndoStack();
            int selStart = _rtf.SelStart;
            string selText = _rtf.SelText;
            if (string.IsNullOrEmpty(selText))
                return;
            int i = selText.IndexOfAny(new char[] { ' ', '\t' });
            while (i != -1)
            {
                _rtf.SelStart = selStart + i;
                _rtf.SelLength = 1;
                _rtf.SelText = "";
                selText = selText.Substring(0, i) + selText.Substring(i + 1);
                i = selText.IndexOfAny(new char[] { ' ', '\t' });
            }
        }

        /// <summary>
        /// Sets the cursor to "Body Text".
        /// </summary>
        internal void SetCursorToRTF()
        {
            Trace.LogEnter("RecognitionControl", "SetCursorToRTF");
            if (InvokeRequired)
            {
                Invoke(new VoidDelegate(SetCursorToRTF));
                return;
            }
            _rtf.Focus();
        }

        /// <summary>
        /// Moves the cursor to the beginning of the text.
        /// </summary>
        public void Home()
        {
            Trace.LogEnter("RecognitionControl", "Home");
            _rtf.SelStart = 0;
        }

        /// <summary>
        /// Moves the cursor to the end of the text.
        /// </summary>
        public void End()
        {
            Trace.LogEnter("RecognitionControl", "End");
            _rtf.SelStart = _rtf.Text.Length;
        }

        /// <summary>
        /// Marks the next word if it exists. Otherwise moves the cursor to the end of the text.
        /// </summary>
        public void MarkNextWord()
        {
            Trace.LogEnter("RecognitionControl", "MarkNextWord");

            if (InvokeRequired)
            {
                Invoke(new VoidDelegate(MarkNextWord));
                return;
            }
            int start = _rtf.SelStart + _rtf.SelLength;
            bool firstPos = (start == 0);
            if (start != 0)
                start--;
            string txt = (start >= _rtf.Text.Length ? "" : _rtf.Text.Substring(start));
            Match match = (firstPos ? _nextWordBegOT.Match(txt) : _nextWord.Match(txt));
            if (match.Success)
            {
                Group gr = match.Groups[1];
				_rtf.SelStart = gr.Index + start;
                _rtf.SelLength = gr.Value.Length;
            }
            else
            {
                _rtf.SelStart = _rtf.Text.Length;
                _rtf.SelLength = 0;
            }
            _rtf.Focus();
        }

        /// <summary>
        /// Marks the previous word if it exists. Otherwise moves the cursor to the beginning of the text.
        /// </summary>
        public void MarkPreviousWord()
        {
            Trace.LogEnter("RecognitionControl", "MarkPreviousWord");

            if (InvokeRequired)
            {
                Invoke(new VoidDelegate(MarkPreviousWord));
                return;
            }

            int start = _rtf.SelStart + 1;
            string txt = (_rtf.Text.Length < start ? _rtf.Text + " " : _rtf.Text.Substring(0, start));
            Match match = _prevWord.Match(txt);
            if (match.Success)
            {
                Group gr = match.Groups[1];
                _rtf.SelStart = gr.Index;
                _rtf.SelLength = gr.Value.Length;
            }
            else
            {
                _rtf.SelStart = 0;
                _rtf.SelLength = 0;
            }
            _rtf.Focus();
        }

        /// <summary>
        /// Used to mark the last word that the recognizer heard, 
        /// </summary>
        /// <param name="start">where the word begins</param>
        /// <param name="numChars"> and how long it is.</param>
        public void SelectWord(int start, int numChars)
        {
            Trace.LogEnter("RecognitionControl", "SelectWord", "{0}, {1}", start, numChars);

            if (InvokeRequired)
            {
                Invoke(new TemplatedVoidTwoParamsDelegate<int, int>(SelectWord), start, numChars);
                return;
            }

            if (_rtf.SelStart == start && _rtf.SelLength == numChars)
                return;
            _rtf.SelStart = start;
            _rtf.SelLength = numChars;
        }

        /// <summary>
        /// Saves the RTF.
        /// </summary>
        internal void SaveRtf()
        {
            Trace.LogEnter("RecognitionControl", "SaveRtf");
            try
            {
                string tempFilePath = _documentFilePath + ".fresh";
                try
                {
                    File.WriteAllText(tempFilePath, _storedRTFText);
                }
                catch (Exception ex)
                {
                    Trace.LogError(ex);
                    File.Delete(tempFilePath);
                    throw ex;
                }
                File.Delete(_documentFilePath);
                File.Move(tempFilePath, _documentFilePath);
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                throw;
            }
        }

        /// <summary>
        /// Opens the "Save as" dialog and saves the RTF content to selected file.
        /// </summary>
        internal void SaveDocumentAs()
        {
            Trace.LogEnter("RecognitionControl", "SaveDocumentAs");
            string saveFileName = "";
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = "*.txt|*.txt|*.doc|*.doc|*.rtf|*.rtf";
                sfd.FilterIndex = 2;
                string fn = Path.GetFileName(_documentFilePath);
                fn = fn.Remove(fn.IndexOf('.'));
                sfd.FileName = fn + ".doc";
                if (sfd.ShowDialog(this.FindForm()) != DialogResult.OK)
                    return;
                saveFileName = sfd.FileName;
            }
            try
            {
                StoreText();
                string textToStore = (saveFileName.EndsWith(".txt") ? _storedText : _storedRTFText);
                File.WriteAllText(saveFileName, textToStore);
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                throw;
            }
        }

        #endregion "Body Text" Methods

        #region Other UI Methods

        /// <summary>
        /// Sets focus for this control.
        /// </summary>
        internal void SetFocus()
        {
            Trace.LogEnter("RecognitionControl", "SetFocus");
            dictationPropertiesElementHost.Focus();
            _rtf.Focus();
        }

        /// <summary>
        /// Opens the help for recognition window.
        /// </summary>
        internal void ShowHelp()
        {
            Trace.LogEnter("RecognitionControl", "ShowHelp");
            (this.FindForm() as FrmBase).ShowHelp();
        }

        /// <summary>
        /// show trackbar control
        /// </summary>
        /// <param name="enType"></param>
        private void ShowSliderCtrl(enAudioType enType)
        {
            Trace.LogEnter("RecognitionControl", "ShowSliderCtrl", "{0}", enType);
            if (null == m_sliderControl) return;

            if (enType != m_sliderControl.Type)
            {
                m_sliderControl.Type = enType;
                switch (enType)
                {
                    case enAudioType.TYPESPEED:
                        {
                            m_sliderControl.Minimum = MIN_SPEED;
                            m_sliderControl.Maximum = MAX_SPEED;

                            m_sliderControl.Picture = global::Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources.Images.slider_speed;
                            m_sliderControl.SliderText = ToolbarStrings.SPEED.Replace("&", "");
                            m_sliderControl.ShowBalance = false;
                        }
                        break;
                    case enAudioType.TYPETONE:
                        {
                            m_sliderControl.Minimum = MIN_TONE;
                            m_sliderControl.Maximum = MAX_TONE;
                            m_sliderControl.Picture = global::Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources.Images.slider_tone;
                            m_sliderControl.SliderText = ToolbarStrings.TONE.Replace("&", "");
                            m_sliderControl.ShowBalance = false;
                        }
                        break;
                    case enAudioType.TYPEVOLUME:
                        {
                            m_sliderControl.Minimum = MIN_VOLUME;
                            m_sliderControl.Maximum = MAX_VOLUME;
                            getGlobalWaveVolumeSafe();
                            m_sliderControl.Picture = global::Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources.Images.slider_volume;
                            m_sliderControl.SliderText = ToolbarStrings.VOLUME.Replace("&", "");
                            m_sliderControl.ShowBalance = true;
                            m_sliderControl.BalanceText = ToolbarStrings.BALANCE;
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (enType)
                {
                    case enAudioType.TYPEVOLUME:
                        getGlobalWaveVolumeSafe();
                        break;
                    default:
                        break;
                }
            }

            try
            {
                m_sliderControl.Top = ((Cursor.Position.Y - m_sliderControl.Height) < 0) ? (Cursor.Position.Y) : (Cursor.Position.Y - m_sliderControl.Height);
                m_sliderControl.Left = Cursor.Position.X;
                m_sliderControl.TopMost = this.FindForm().TopMost;
                m_sliderControl.Show();
            }
            catch (Exception ex)
            {
                Trace.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Initialize the slider control
        /// </summary>
        private void InitializeSliderControl()
        {
            Trace.LogEnter("RecognitionControl", "InitializeSliderControl");
            try
            {
                m_sliderControl = new SliderControl();
                m_sliderControl.Type = enAudioType.TYPEVOLUME;
                getGlobalWaveVolumeSafe();
                m_sliderControl.Minimum = MIN_VOLUME;
                m_sliderControl.Maximum = MAX_VOLUME;
                m_sliderControl.Picture = global::Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources.Images.slider_volume;
                m_sliderControl.SliderText = ToolbarStrings.VOLUME.Replace("&", "");
                m_sliderControl.ShowBalance = false;
                m_sliderControl.BalanceText = ToolbarStrings.BALANCE;
                m_sliderControl.ShowInTaskbar = false;
                m_sliderControl.Hide();
                m_sliderControl.SliderValueChanged += new SliderValueChangedEventHandler(SliderValueChanged);
            }
            catch (Exception ex)
            {
                Trace.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Gets the global wave volume.
        /// </summary>
        private void getGlobalWaveVolumeSafe()
        {
            Trace.LogEnter("RecognitionControl", "getGlobalWaveVolumeSafe");
            try
            {
                m_sliderControl.Value = SingletonManager.DragonWrapper.SmAudio.DefaultPlaybackDeviceVolume;
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }
        }

        /// <summary>
        /// Sets the global wave volume.
        /// </summary>
        /// <param name="increase">if set to <c>true</c> [increase].</param>
        internal void SetGlobalWaveVolumeSafe(bool increase)
        {
            Trace.LogEnter("RecognitionControl", "SetGlobalWaveVolumeSafe", "{0}", increase);
            try
            {
                int currentValue = SingletonManager.DragonWrapper.SmAudio.DefaultPlaybackDeviceVolume;
                int newValue = increase ? Math.Min(currentValue + CONTROLS_INTERVAL, MAX_VOLUME) : Math.Max(currentValue - CONTROLS_INTERVAL, MIN_VOLUME);
                SingletonManager.DragonWrapper.SmAudio.DefaultPlaybackDeviceVolume = newValue;
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }
        }

        /// <summary>
        /// Values the changed.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="type">The type.</param>
        private void SliderValueChanged(int value, enAudioType type)
        {
            Trace.LogEnter("RecognitionControl", "SliderValueChanged", "{0}, {1}", value, type);
            SingletonManager.DragonWrapper.SmAudio.DefaultPlaybackDeviceVolume = value;
        }

        #endregion Other UI Methods

        #region UI Methods


        /// <summary>
        /// Refreshes the tools of toolbar (Cut/Copy/Paste/Merge)
        /// </summary>
        /// <param name="actualState">State of the actual.</param>
        private void RefreshCutCopyPasteMerge(RecognitionState actualState)
        {
            Trace.LogEnter("RecognitionControl", "RefreshCutCopyPasteMerge");
            recognitionToolbar.SetEnable(RTFToolbarItems.Cut, ToolbarHelper.IsCutCopyPasteMergeEnabled(_isSimple || _rtf.IsReadOnly, actualState, RTFToolbarItems.Cut, _rtf.SelLength > 0,
                (Clipboard.ContainsImage() || Clipboard.ContainsText(TextDataFormat.Rtf) || Clipboard.ContainsText())));
            recognitionToolbar.SetEnable(RTFToolbarItems.Copy, ToolbarHelper.IsCutCopyPasteMergeEnabled(_isSimple || _rtf.IsReadOnly, actualState, RTFToolbarItems.Copy, _rtf.SelLength > 0,
                (Clipboard.ContainsImage() || Clipboard.ContainsText(TextDataFormat.Rtf) || Clipboard.ContainsText())));
            recognitionToolbar.SetEnable(RTFToolbarItems.Paste, ToolbarHelper.IsCutCopyPasteMergeEnabled(_isSimple || _rtf.IsReadOnly, actualState, RTFToolbarItems.Paste, _rtf.SelLength > 0,
                (Clipboard.ContainsImage() || Clipboard.ContainsText(TextDataFormat.Rtf) || Clipboard.ContainsText())));
            recognitionToolbar.SetEnable(RTFToolbarItems.Merge, ToolbarHelper.IsCutCopyPasteMergeEnabled(_isSimple || _rtf.IsReadOnly, actualState, RTFToolbarItems.Merge, _rtf.SelLength > 0,
                (Clipboard.ContainsImage() || Clipboard.ContainsText(TextDataFormat.Rtf) || Clipboard.ContainsText())));
        }

        /// <summary>
        /// Refreshes the tools of toolbar (CopyAll)
        /// </summary>
        /// <param name="actualState">State of the actual.</param>
        private void RefreshCopyAll(RecognitionState actualState)
        {
            Trace.LogEnter("RecognitionControl", "RefreshCopyAll");
            bool enabled = ToolbarHelper.IsCopyAllEnabled(_isSimple || _rtf.IsReadOnly, actualState);
            recognitionToolbar.SetEnable(RTFToolbarItems.CopyAll, enabled);
        }

        /// <summary>
        /// Refreshes the tools of toolbar (Undo/Redo)
        /// </summary>
        /// <param name="actualState">State of the actual.</param>
        private void RefreshUndoRedo(RecognitionState actualState)
        {
            Trace.LogEnter("RecognitionControl", "RefreshUndoRedo");
            recognitionToolbar.SetEnable(RTFToolbarItems.Undo, ToolbarHelper.IsUndoRedoEnabled(_isSimple || _rtf.IsReadOnly, actualState, RTFToolbarItems.Undo, _rtf.CanUndo, _rtf.CanRedo));
            recognitionToolbar.SetEnable(RTFToolbarItems.Redo, ToolbarHelper.IsUndoRedoEnabled(_isSimple || _rtf.IsReadOnly, actualState,
                RTFToolbarItems.Redo, _rtf.CanUndo, _rtf.CanRedo));
        }

        /// <summary>
        /// Refreshes the toolbar.,
        /// </summary>
        /// <param name="actualState">State of the actual.</param>
        private void RefreshToolbar(RecognitionState actualState)
        {
            Trace.LogEnter("RecognitionControl", "RefreshToolbar");

            RefreshCutCopyPasteMerge(actualState);
            RefreshCopyAll(actualState);
            RefreshUndoRedo(actualState);
        }

        /// <summary>
        /// Refreshes the toolbar.,
        /// </summary>
        private void RefreshToolbar()
        {
            Trace.LogEnter("RecognitionControl", "RefreshToolbar");
            RefreshToolbar(true);
        }

        /// <summary>
        /// Refreshes the toolbar.,
        /// </summary>
        /// <param name="storeText">if set to <c>true</c> [store text].</param>
        private void RefreshToolbar(bool storeText)
        {
            Trace.LogEnter("RecognitionControl", "RefreshToolbar", "{0}", storeText);

            try
            {
                ///////////////////////RTF Tools///////
                recognitionToolbar.BeginUpdate();
                recognitionToolbar.SetFont(RTFToolbarItems.FontName, _rtf.SelFontName.ToString());
                recognitionToolbar.SetFont(RTFToolbarItems.FontSize, _rtf.SelFontSize.ToString());
                this.SetEnabled(RTFToolbarItems.FontColor, !_isSimple);

                new[]
                {
                    new { Key = RTFToolbarItems.Bold, Value = (object)_rtf.SelBold },
                    new { Key = RTFToolbarItems.Italic, Value = (object)_rtf.SelItalic },
                    new { Key = RTFToolbarItems.Underline, Value = (object)_rtf.SelUnderline },
                    new { Key = RTFToolbarItems.Strikeout, Value = (object)_rtf.SelStrikeThru },
                    new { Key = RTFToolbarItems.Bullet, Value = (object)_rtf.SelBullet }
                }.ForEach(_kvp =>
                {
                    try
                    {
                        if (_kvp.Value.IsNotNullAndNotDbNull())
                        {
                            recognitionToolbar.SetChecked(_kvp.Key, (bool)_kvp.Value);
                        }
                    }
                    catch (Exception) { }
                });

                try { recognitionToolbar.SetChecked(RTFToolbarItems.AlignLeft, _rtf.SelAlignment.ToString() == "0"); }
                catch { }
                try { recognitionToolbar.SetChecked(RTFToolbarItems.AlignRight, _rtf.SelAlignment.ToString() == "1"); }
                catch { }
                try { recognitionToolbar.SetChecked(RTFToolbarItems.AlignCenter, _rtf.SelAlignment.ToString() == "2"); }
                catch { }

                try { recognitionToolbar.SetChecked(RecorderToolbarItems.DebugCopyIdxFile, IsDebugCopyIdxFile); }
                catch { }
                RefreshToolbar(OnlineRecognizerModel.I.RecognitionState);
            }
            finally
            {
                recognitionToolbar.EndUpdate();
            }

            if (storeText)
            {
                // Save RTF
                StoreText(true);
            }
        }

        #endregion UI Methods

        #region RTF Toolbar button click handling methods

        internal void HandleRTFToolClick(RTFToolbarItems item, bool value)
        {
            Trace.LogEnter("RecognitionControl", "HandleRTFToolClick", "{0}", value);
            _useLastPhrase = false;
            switch (item)
            {
                case RTFToolbarItems.Cap:
                    Cap();
                    break;
                case RTFToolbarItems.Merge:
                    Merge();
                    break;
                case RTFToolbarItems.Cut:
                    _rtf.Cut();
                    IsDocumentModified = true;
                    break;
                case RTFToolbarItems.Copy:
                    _rtf.Copy();
                    break;
                case RTFToolbarItems.Paste:
                    _rtf.Paste();
                    IsDocumentModified = true;
                    break;
                case RTFToolbarItems.CopyAll:
                    CopyPasteAllToExternalApp cpae = new CopyPasteAllToExternalApp(this);
                    cpae.Execute();
                    break;
                case RTFToolbarItems.Undo:
                    _rtf.Undo();
                    IsDocumentModified = true;
                    break;
                case RTFToolbarItems.Redo:
                    _rtf.Redo();
                    IsDocumentModified = true;
                    break;
                case RTFToolbarItems.Bold:
                    _rtf.ChangeSelectionBold();
                    IsDocumentModified = true;
                    break;
                case RTFToolbarItems.Italic:
                    _rtf.ChangeSelectionItalic();
                    IsDocumentModified = true;
                    break;
                case RTFToolbarItems.Underline:
                    _rtf.ChangeSelectionUnderline();
                    IsDocumentModified = true;
                    break;
                case RTFToolbarItems.Strikeout:
                    _rtf.ChangeSelectionStrikeout();
                    IsDocumentModified = true;
                    break;
                case RTFToolbarItems.AlignLeft:
                    _rtf.ChangeSelectionAlignment(RichTextLib.SelAlignmentConstants.rtfLeft);
                    recognitionToolbar.SetChecked(RTFToolbarItems.AlignCenter, false);
                    recognitionToolbar.SetChecked(RTFToolbarItems.AlignRight, false);
                    IsDocumentModified = true;
                    break;
                case RTFToolbarItems.AlignCenter:
                    _rtf.ChangeSelectionAlignment(RichTextLib.SelAlignmentConstants.rtfCenter);
                    recognitionToolbar.SetChecked(RTFToolbarItems.AlignLeft, false);
                    recognitionToolbar.SetChecked(RTFToolbarItems.AlignRight, false);
                    IsDocumentModified = true;
                    break;
                case RTFToolbarItems.AlignRight:
                    _rtf.ChangeSelectionAlignment(RichTextLib.SelAlignmentConstants.rtfRight);
                    recognitionToolbar.SetChecked(RTFToolbarItems.AlignLeft, false);
                    recognitionToolbar.SetChecked(RTFToolbarItems.AlignCenter, false);
                    IsDocumentModified = true;
                    break;
                case RTFToolbarItems.Bullet:
                    _rtf.ChangeSelectionBullet();
                    IsDocumentModified = true;
                    break;
                default:
                    break;
            }
            RefreshToolbar(true);
        }

        #endregion RTF Toolbar button click handling methods


        /// <summary>
        /// Applies the hotkeys. 
        /// </summary>
        /// <param name="hotkeys">The hotkeys.</param>
        public void ApplyHotkeys(HotkeyItem[] hotkeys)
        {
            Trace.LogEnter("RecognitionControl", "ApplyHotkeys");
            recognitionToolbar.ApplyHotkeys(hotkeys);
        }

        /// <summary>
        /// Handles the voice command button click.
        /// Called from recognizer controller object when user uses voice command.
        /// </summary>
        /// <param name="commandID">Voice command id</param>
        internal void HandleVoiceCommand(VoiceCommand commandID)
        {
            Trace.LogEnter("RecognitionControl", "HandleVoiceCommand");
            bool localReselect = (_useLastPhrase && SelLen == 0);
            if (localReselect)
            {
                SelStart = _LastStart;
                SelLen = _LastText.Length;
            }
            switch (commandID)
            {
                case VoiceCommand.Bold:
                    _rtf.MakeSelectionBolded(true);
                    IsDocumentModified = true;
                    break;
                case VoiceCommand.UnBold:
                    _rtf.MakeSelectionBolded(false);
                    IsDocumentModified = true;
                    break;
                case VoiceCommand.Italic:
                    _rtf.MakeSelectionItalicized(true);
                    IsDocumentModified = true;
                    break;
                case VoiceCommand.Unitalic:
                    _rtf.MakeSelectionItalicized(false);
                    IsDocumentModified = true;
                    break;
                case VoiceCommand.Underline:
                    _rtf.MakeSelectionUnderlined(true);
                    IsDocumentModified = true;
                    break;
                case VoiceCommand.Ununderline:
                    _rtf.MakeSelectionUnderlined(false);
                    IsDocumentModified = true;
                    break;
                default:
                    break;
            }
            if (localReselect)
            {
                SelStart = _LastSelStart;
                SelLen = _LastSelNumChars;
                _useLastPhrase = true;
            }
            RefreshToolbar(true);
        }

        #region Properties

        /// <summary>
        /// Sets the dictation properties panel VM.
        /// </summary>
        /// <param name="dictationPropertiesVM">The dictation properties VM.</param>
        public void SetDictationPropertiesPanelVM(DictationPropertiesVM dictationPropertiesVM)
        {
            Trace.LogEnter("RecognitionControl", "SetDictationPropertiesPanelVM");
            SRControlHelper.SetDictationPropertiesPanelDataContext(dictationPropertiesElementHost, dictationPropertiesVM);
        }

        /// <summary>
        /// Unchecks the dict prop toolbar button.
        /// </summary>
        internal void UncheckDictPropToolbarButton()
        {
            Trace.LogEnter("RecognitionControl", "UncheckDictPropToolbarButton");
            recognitionToolbar.UncheckDictPropToolbarButton();
        }

        private Timer _timerAutoSave;
        private bool _firstAutoSave;
        private int _autoSaveInterval;

        /// <summary>
        /// Starts the auto save after open timer.
        /// </summary>
        /// <param name="intervalSecondsAtStart">The interval seconds at start.</param>
        /// <param name="intervalSecondsPeriod">The interval seconds period.</param>
        internal void StartAutoSaveAfterOpenTimer(int intervalSecondsAtStart, int intervalSecondsPeriod)
        {
            Trace.LogEnter("RecognitionControl", "StartAutoSaveAfterOpenTimer", "{0}, {1}", intervalSecondsAtStart, intervalSecondsPeriod);
            _autoSaveInterval = intervalSecondsPeriod;
            _timerAutoSave.Interval = intervalSecondsAtStart * 1000;
            _timerAutoSave.Start();
        }

        internal void _timerAutoSaveAtStart_Tick(object sender, EventArgs e)
        {
            Trace.LogEnter("RecognitionControl", "_timerAutoSaveAtStart_Tick");
            StopAutoSaveTimer();
            if(!this.IsDisposed && !this.Disposing)
            {
                if (OnAutoSaveNeeded(_firstAutoSave))
                {
                    _firstAutoSave = false;
                    _timerAutoSave.Interval = _autoSaveInterval * 1000;
                }
                _timerAutoSave.Start();
            }
        }

        internal void StopAutoSaveTimer()
        {
            _timerAutoSave.Stop();
        }

        public bool Focus()
        {
            Trace.LogEnter("RecognitionControl", "Focus");
            // The main menu button has focus when we show the dict prop panel
            recognitionToolbar.RemoveFocusFromMenuBar();
            return base.Focus();
        }

        /// <summary>
        /// Gets the parent window.
        /// </summary>
        public IWindow ParentWindow
        {
            get { return ParentForm as IWindow; }
        }

        /// <summary>
        /// Gets or sets the RTF border color.
        /// </summary>
        public Color RTFBorderColor
        {
            get { return pnlRtfContainer.BackColor; }
            set
            {
                try { if (pnlRtfContainer.BackColor != value) { pnlRtfContainer.BackColor = value; pnlRtfContainer.Invalidate(); } }
                catch { }
            }
        }

        /// <summary>
        /// Gets or sets the color of the RTF background.
        /// </summary>
        /// <value>The color of the RTF background.</value>
        public Color RTFBackgroundColor
        {
            get { return _rtf.BackColor; }
            set
            {
                try { _rtf.BackColor = value; }
                catch { }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether document has unsaved body text modifications.
        /// </summary>
        internal bool IsDocumentModified
        {
            get { return _isDocumentModified; }
            set
            {
                _isDocumentModified = value;
            }
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>Document body text.</value>
        /// Called from recognizer controller object when a dragon correction is called. In that case the host wants to know the state of edited body text before and after correction.
        public string Text
        {
            get { return _rtf.Text; }
        }

        /// <summary>
        /// Gets or sets the RTF text.
        /// </summary>
        /// <value>The RTF text.</value>
        public string RTFText
        {
            get { return _storedRTFText; }
            set
            {
                _rtf.TextRTF = value;
                _storedRTFText = value;
            }
        }

        /// <summary>
        /// Gets the plain text.
        /// </summary>
        /// <value>The plain text.</value>
        public string PlainText
        {
            get { return _storedText; }
        }

        /// <summary>
        /// Gets or sets the selection start.
        /// </summary>
        /// <value>The selection start.</value>
        public int SelStart
        {
            get
            {
                return _rtf.SelStart;
            }
            set
            {
                _rtf.SelStart = value;
            }
        }

        /// <summary>
        /// Gets or sets the length of the selection.
        /// </summary>
        /// <value>The length of the selection.</value>
        public int SelLen
        {
            get
            {
                return _rtf.SelLength;
            }
            set
            {
                _rtf.SelLength = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected text.
        /// </summary>
        /// <value>The selected text.</value>
        public string SelText
        {
            get { return _rtf.SelText; }
            set { _rtf.SelText = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is at end.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is at end; otherwise, <c>false</c>.
        /// </value>
        public bool IsPositionAtTheEnd
        {
            get { return _rtf.SelStart == _rtf.Text.Length; }
        }

        /// <summary>
        /// Gets or sets the cursor position.
        /// </summary>
        /// <value>The cursor position.</value>
        public int CursorPosition
        {
            get { return _rtf.SelStart; }
            set { _rtf.SelStart = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnly
        {
            get { return _rtf.IsReadOnly; }
            set { _rtf.IsReadOnly = value; }
        }

        /// <summary>
        /// Gets a value indicating whether a rich text box should potentially undo the last editing operation.
        /// </summary>
        public bool CanUndo
        {
            get { return _rtf.CanUndo; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether debugger copying of playback audio file is on.
        /// </summary>
        public bool IsDebugCopyIdxFile
        {
            get { return _isDebugCopyIdxFile; }
            set { _isDebugCopyIdxFile = value; }
        }

        /// <summary>
        /// Gets the document file path.
        /// </summary>
        public string DocumentFilePath
        {
            get { return _documentFilePath; }
        }

        /// <summary>
        /// Gets the RTF control for the test tool and copy&paste to external app
        /// </summary>
        public RichTextBox RtfControl
        {
            get { return _rtf; }
        }


        /// <summary>
        /// Gets or sets a value indicating whether [store text if auto save needed at key down].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [store text if auto save needed at key down]; otherwise, <c>false</c>.
        /// </value>
        public bool StoreTextIfAutoSaveNeededAtKeyDown { get; set; }

        /// <summary>
        /// Gets the volume meter VM.
        /// </summary>
        /// <value>
        /// The volume meter VM.
        /// </value>
        public virtual RecognitionVolumeMeterVM VolumeMeterVM { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is dictation properties panel visible.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if is dictation properties panel visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsDictationPropertiesPanelVisible
        {
            get { return dictationPropertiesElementHost.Visible; }
            set
            {
                dictationPropertiesElementHost.Visible = value;
                recognitionToolbar.IsDictationPropertiesButtonChecked = value;
            }
        }

        #region Priority


        public int Priority
        {
            set
            {
                try { recognitionToolbar.PriorityChanged -= new Action<int>(recognitionToolbar_PriorityChanged); }
                catch { }
                recognitionToolbar.IsPriorityButtonChecked = (value > 7);
                recognitionToolbar.PriorityChanged += new Action<int>(recognitionToolbar_PriorityChanged);
            }
        }

        #endregion Priority

        #region Quick Commands Panel VAR's

        /// <summary>
        /// Gets or sets the quick commands panel info.
        /// </summary>
        public SplitterUIItem QuickCommandsPanelInfo
        {
            get
            {
                return new SplitterUIItem(!splQuickCommands.Collapsed, splQuickCommands.RestoreExtent);
            }
            set
            {
                splQuickCommands.Collapsed = !value.Visible;
                splQuickCommands.RestoreExtent = value.Width;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is quick commands panel enabled.
        /// </summary>
        public bool IsQuickCommandsPanelEnabled
        {
            get { return splQuickCommands.Enabled; }
        }

        #endregion Quick Commands Panel VAR's

        #endregion Properties

        #region Protected Methods

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                StopAutoSaveTimer();
            }
            catch { }
            OnlineRecognizerModel.I.BeforeShowCorrectionDialog -= OnBeforeShowCorrectionDialog;
            OnlineRecognizerModel.I.AfterShowCorrectionDialog -= OnAfterShowCorrectionDialog;
            base.Dispose(disposing);
        }

        #endregion Protected Methods
    }
}
