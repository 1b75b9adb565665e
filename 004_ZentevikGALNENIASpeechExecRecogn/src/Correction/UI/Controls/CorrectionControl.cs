/*
 * Hosts the dictation correction editor: a Tern rich-text control framed by styled panels, a
 * correction toolbar, one popup slider for playback volume, balance, speed and tone, and Finish
 * and Save-as-draft buttons. Toolbar clicks and Ctrl hotkeys go through HandleRTFToolClick to Tern
 * commands and set IsRTFModified. Tern's UpdateToolbar event drives RefreshToolbar to copy Tern's
 * state back into the toolbar, and _refreshing drops the toolbar events echoed during that copy.
 * Recorder items not handled here go to the container through ToolClicked. Document methods move
 * onto the UI thread through _tern.Invoke, and ReloadDocument builds the cached BookmarkRealOrder
 * list that BookmarkCount depends on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Zentevik.GALNENIA.SpeechExec.AudioCustomControls;
using Zentevik.GALNENIA.SpeechExec.Common.EventHandling;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Resources;
using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.RtfEditor;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.Managers;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Forms;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Helpers;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Styling;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel;
using Zentevik.GALNENIA.SpeechExec.Recognition.WordProcessing;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Correction.UI.Toolbar;
using SpExec.Controls.Wpf.Common.Controls;
using SpExec.Controls.Wpf.Common.ViewModels;
using SpeechExec.Core.UI.WinForms.Styling;
using SpeechExec.Recognition.Settings.UI.Enums;
using SpeechExec.Recognition.Settings.UI.Exceptions;
using SpeechExec.Recognition.Settings.UI.Toolbar;
using SpExec.Recorder.Types.Audio;
using Zentevik.GALNENIA.SpeechExec.AudioManager;
using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Enums;
using Zentevik.GALNENIA.SpeechExec.Common;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Controls
{
    public partial class CorrectionControl : UserControl, ICorrectionControl
    {
        //--------------------------------------------------------------------------------------------------------
        // Attributes
        //--------------------------------------------------------------------------------------------------------

        private string _fileName;                                          // RTF File name

        /// <summary>
        /// True only while UpdateToolbarHandler runs RefreshToolbar. correctionToolbar_RtfToolClick
        /// and correctionToolbar_FontChanged drop any toolbar event seen in that window, so copying
        /// Tern's state into the toolbar never sends commands back to Tern.
        /// </summary>
        private bool _refreshing;                                          // Flag to indicate we are refreshing
        /// <summary>
        /// Backing value for CorrectionPosition. It holds the last position given to the setter and
        /// is never read back from Tern, so it no longer matches the caret once the user moves it.
        /// </summary>
        private int _correctionPosition;                                   // Initial position for the correction caret
        /// <summary>
        /// Edit flag kept by this control, separate from Tern's own flag that IsModified and
        /// IsDocumentModified read. Handlers set it to true on typing, drag-drop, paste and
        /// executed commands. Within this class only the font-colour handler can set it to false,
        /// and only when the editor is read-only.
        /// </summary>
        private bool _isRTFModified;

        //--------------------------------------------------------------------------------------------------------
        // Custom audio controls
        //--------------------------------------------------------------------------------------------------------

        private SliderControl _sliderControl;

        // Volume control
        private const int MAX_VOLUME = 100;
        /// <summary>
        /// Lower volume bound. IncreaseDecreaseAudio clamps a step that would go below it, so 3 - 5
        /// = -2 is written as 0. ShowSliderCtrl also sets it as the slider's Minimum.
        /// </summary>
        private const int MIN_VOLUME = 0;

        // Speed control
        private const int MAX_SPEED = 100;
        /// <summary>
        /// Speed range, applied as the slider's Minimum and Maximum when ShowSliderCtrl switches
        /// the slider to speed, and used to clamp the speed up/down steps.
        /// </summary>
        private const int MIN_SPEED = 0;

        // Tone control
        private const int MAX_TONE = 100;
        /// <summary>
        /// Tone range, applied to the slider when ShowSliderCtrl switches it to tone, and used to
        /// clamp the tone up/down steps.
        /// </summary>
        private const int MIN_TONE = 0;

        /// <summary>
        /// Step for every up/down command. 95 + 5 = 100 is written as is, while 97 + 5 = 102 is
        /// clamped to 100, so 20 steps cross the whole 0..100 range.
        /// </summary>
        private const int VOLUME_INTERVAL = 5;
        private const int SPEED_INTERVAL = 5;
        private const int TONE_INTERVAL = 5;

        /// <summary>
        /// The non-modal Find dialog; there is at most one. HandleRTFToolClick creates it only
        /// while this field is null, and its FormClosed handler sets the field back to null, so the
        /// next Find opens a new dialog. Close closes it if it is still open.
        /// </summary>
        private FrmRecognizerControlFind _frmRecognizerControlFind;
        /// <summary>
        /// Helper from ObjectFactory. It runs Cut, Copy and Paste on Tern for HandleRTFToolClick
        /// and validates RTF files for Open. It is assigned as the last constructor step.
        /// </summary>
        private RtfEditorHelper _correctionControlHelper;
        /// <summary>
        /// Maps RecorderToolbarItems names (the enum's ToString) to the Finish and Save-as-draft
        /// buttons. SetEnabled and SetVisible take plain objects, and this lets them copy toolbar
        /// state onto the buttons by name. It stays null until InitializeCorrectionButtons runs,
        /// and the button helpers check for that.
        /// </summary>
        private Dictionary<string, UltraButton> _correctionButtons;
        /// <summary>
        /// Receives the recorder toolbar items this control does not handle itself, plus Finish and
        /// SaveAsDraft from the two buttons. Every call site checks it for null first, so with no
        /// subscriber these items are dropped.
        /// </summary>
        public ToolClicked ToolClicked;
        public RTFToolClicked RTFToolClicked;

        /// <summary>
        /// Pictures found in the document. It starts as an empty list in the constructor and is
        /// replaced whenever GetPicturesFromText runs; ReloadDocument calls it after rebuilding the
        /// bookmark list.
        /// </summary>
        public virtual IEnumerable<TernPicture> Pictures { get; set; }

        //--------------------------------------------------------------------------------------------------------
        // Init
        //--------------------------------------------------------------------------------------------------------
        public CorrectionControl()
        {
            // Builds the control in a fixed order: designer controls first, then the shared Tern
            // instance, editor options, toolbar and Tern event hooks, the volume meter, the slider
            // popup and the Finish/Save-as-draft buttons. The RTF helper is fetched last.
            Trace.LogEnter();

            SubSystems.TE.Tern.TerSetLicenseKey("YOUR-TERN-LICENSE-KEY");
            InitializeComponent();
            // Pictures gets an empty list, so readers see no pictures until GetPicturesFromText
            // first runs.
            Pictures = new List<TernPicture>();

            // Gives the dictation-properties host the same editor-window background colour that
            // customControlInitialize applies to the surrounding panels.
            dictationPropertiesElementHost.BackColor = RecognitionUIStyleConstants.CorrEdWindowBackgroundColor;

            // Applies app styling and border colours to the panels around the editor before the
            // Tern instance is set up.
            customControlInitialize();

            // Get TernControl from Object Factory
            if (ObjectFactory.ContainsInstance<SubSystems.TE.Tern>())
            {
                // When ObjectFactory holds a Tern instance, it replaces the designer-created one
                // in _tern. Every later call in this class then goes to the instance from the
                // factory.
                _tern = ObjectFactory.GetInstance<SubSystems.TE.Tern>();
            }

            // If the TernControl doesn't create its window then the toolbar
            // doesn't work properly to start with.  For example, it starts off disabled.
            _tern.CreateControl();

            // Runs the IsReadOnly setter. It relabels CancelClose, shows Switch, SaveAsDraft and
            // Finish, refreshes the toolbar from Tern and makes Tern editable. _correctionButtons
            // is still null here, so SetVisible changes only the toolbar items, and the setter's
            // own catch absorbs any failure.
            IsReadOnly = false;

            // Some common setup for our copy of the Tern control.
            _tern.UpdateToolbar += new SubSystems.TE.Tern.EventUpdateToolbar(UpdateToolbarHandler);
            // Disable Tern's own speed keys for these commands.
            _tern.TerEnableSpeedKey(730, false);
            // Several of these ids are ones HandleRTFToolClick issues itself: 638 for Undo, 747
            // for Redo, 648 for Bold, 650 for Italic and 649 for Underline. Tern_OnKeyDown maps
            // Ctrl hotkeys onto those items, so hotkey formatting runs through HandleRTFToolClick,
            // which also sets IsRTFModified. 633 is also cancelled in Tern_Preprocess, and 643 is
            // the id that gates printing.
            _tern.TerEnableSpeedKey(659, false);
            _tern.TerEnableSpeedKey(805, false);
            _tern.TerEnableSpeedKey(648, false);
            _tern.TerEnableSpeedKey(650, false);
            _tern.TerEnableSpeedKey(649, false);
            _tern.TerEnableSpeedKey(1024, false);
            _tern.TerEnableSpeedKey(1, false);
            _tern.TerEnableSpeedKey(2, false);
            _tern.TerEnableSpeedKey(2048, false);
            _tern.TerEnableSpeedKey(638, false);
            _tern.TerEnableSpeedKey(747, false);
            _tern.TerEnableSpeedKey(633, false);
            _tern.TerEnableSpeedKey(643, false);

            // The toolbar's recorder items go to correctionToolbar_RecordingToolClick and its
            // formatting items go to correctionToolbar_RtfToolClick. Font name, size and colour
            // changes are applied to Tern directly by their own handlers.
            correctionToolbar.RecordingToolClick += correctionToolbar_RecordingToolClick;
            correctionToolbar.RtfToolClick += correctionToolbar_RtfToolClick;
            correctionToolbar.FontChanged += correctionToolbar_FontChanged;
            correctionToolbar.FontColorChanged += correctionToolbar_FontColorChanged;
            // A font change made from the toolbar counts as an edit, even though
            // correctionToolbar_FontChanged does not set the flag itself.
            correctionToolbar.FontChangedFromToolbar += () => IsRTFModified = true;

            // VolumeMeterVM
            this.VolumeMeterVM = new CorrectionVolumeMeterVM();
            // Create VolumeMeter and embed into a panel.
            VolumeMeterHostDescriptor volumeMeterHostDescriptor = (new SRControlHelper()).CreateVolumeMeterHostControlForToolbar(RecognitionUIStyleConstants.CorrEdWindowBackgroundColor,
                this.VolumeMeterVM);
            // The meter's container panel is placed inside the toolbar and bound to the
            // VolumeMeterVM created just above, which stays reachable through the public property.
            correctionToolbar.AttachVolumeMeterControlToToolbar(volumeMeterHostDescriptor.ContainerPanel);

            // Hook-up to TernControl's keyboard events and toolbar events.
            _tern.KeyDown += new KeyEventHandler(Tern_OnKeyDown);
            // Tern_Action marks the document modified for certain actions. Tern_Preprocess
            // receives actions first and can cancel one with TerIgnoreCommand.
            _tern.Action += new SubSystems.TE.Tern.EventAction(Tern_Action);
            _tern.Preprocess += new SubSystems.TE.Tern.EventPreprocess(Tern_Preprocess);

            // Dropping content into the editor counts as an edit, whatever was dropped.
            _tern.DragDrop += new DragEventHandler(_tern_DragDrop);

            // Override default print preview messages.
            _tern.TerSetCustomMessage(215, ToolbarStrings.MSG_PP_EDIT);
            _tern.TerSetCustomMessage(219, ToolbarStrings.MSG_PP_CLOSE);
            _tern.TerSetCustomMessage(217, ToolbarStrings.MSG_PP_FITTED);
            _tern.TerSetCustomMessage(214, ToolbarStrings.MSG_PP_PRINT);
            _tern.TerSetCustomMessage(213, ToolbarStrings.MSG_PP_TWO_PAGES);
            _tern.TerSetCustomMessage(216, ToolbarStrings.MSG_PP_PG);
            _tern.TerSetCustomMessage(212, ToolbarStrings.MSG_PP_ONE_PAGE);

            // Override default statusbar messages.
            _tern.TerSetCustomMessage(211, ToolbarStrings.MSG_SB_COL);
            _tern.TerSetCustomMessage(210, ToolbarStrings.MSG_SB_ROW);
            _tern.TerSetCustomMessage(209, ToolbarStrings.MSG_SB_LINE);
            _tern.TerSetCustomMessage(206, ToolbarStrings.MSG_SB_INS);

            _tern.TerSetFlags5(true, 2097152);
            _tern.TerSetFlags(true, 128);

            // Builds the shared slider before any ShowSliderCtrl call. If the slider's
            // construction throws, the field stays null and ShowSliderCtrl does nothing.
            InitializeSliderControl();

            // Fills _correctionButtons. From here on, SetEnabled and SetVisible also reach the
            // Finish and Save-as-draft buttons.
            InitializeCorrectionButtons();

            // HandleRTFToolClick's Cut, Copy and Paste and Open's validation all go through this
            // helper, so those paths need the constructor to have finished.
            _correctionControlHelper = ObjectFactory.GetInstance<RtfEditorHelper>();
        }

        public void ApplyHotkeys(HotkeyItem[] hotkeys)
        {
            // Passes hotkey assignments to the toolbar only. Ctrl hotkeys typed in the editor are
            // resolved separately, through RtfHotkeyManager in GetToolbarItemByHotKey.
            Trace.LogEnter();

            correctionToolbar.ApplyHotkeys(hotkeys);
        }

        void _tern_DragDrop(object sender, DragEventArgs e)
        {
            Trace.LogEnter();

            IsRTFModified = true;
        }

        void Tern_Preprocess(object sender, int actionType, int actionId)
        {
            // Handles only actionType 1. Ids 637 and 633 are cancelled with TerIgnoreCommand, and
            // 637 opens this application's help instead. 630, the id HandleRTFToolClick uses for
            // Paste, is let through and only marks the document modified.
            Trace.LogEnter(actionType, actionId);

            if (actionType != 1)
                return;

            switch (actionId)
            {
                // Help
                case 637:
                    {
                        // Tern's own handling is cancelled before the host form's help is shown.
                        _tern.TerIgnoreCommand();
                        ShowHelp();
                    }
                    break;

                case 633:
                    {
                        // Cancelled with nothing in its place, so this action has no effect in the
                        // editor.
                        _tern.TerIgnoreCommand();
                    }
                    break;

                // Paste.
                case 630:
                    {
                        // The flag is set before Tern runs the paste, so it is set even if nothing
                        // ends up pasted.
                        IsRTFModified = true;
                    }
                    break;

                case 606:
                case 607:
                    {
                        // For 606 and 607 the action is allowed to run. First, the named tag just
                        // before the cursor is deleted as a bookmark; Tern_Action later marks the
                        // document modified for the same ids.
                        int pos;
                        int termDir = 1;
                        // termDir starts at 1 and goes by reference into GetTerCursorPos, which
                        // may rewrite it. The resulting pos and termDir together locate the cursor
                        // for TerGetTagEx.
                        _tern.GetTerCursorPos(out pos, ref termDir);
                        // Any failure in the tag lookup or deletion is swallowed, so the action
                        // still goes ahead.
                        try
                        {
                            string prevTagName, nextTagName;
                            int prevTagPos, nextTagPos;
                            _tern.TerGetTagEx(pos, termDir, 1, out prevTagName, out nextTagName, out prevTagPos,
                                out nextTagPos);
                            // Only the preceding tag is deleted, and only when its name is
                            // non-empty; with a null or empty name nothing is removed.
                            if (string.IsNullOrEmpty(prevTagName) == false)
                            {
                                _tern.TerDeleteBookmark(prevTagName);
                            }

                        }
                        catch (Exception) { }
                    }
                    break;
            }
        }

        //------------------------------------------------------------------------------
        // Print Preview Dialog
        //------------------------------------------------------------------------------
        private void ShowPrintPreviewDialog()
        {
            // Shows Tern's print preview non-modally and disables the parent FrmCorrection until
            // OnPrintPreviewDialogClosed enables it again. The toolbar's PrintPreview item must be
            // enabled and TerMenuEnable2(643) must be true; otherwise the no-printer warning is
            // shown.
            Trace.LogEnter();
            
            if (correctionToolbar.GetEnabled(RTFToolbarItems.preview) == true && _tern.TerMenuEnable2(643))
            {
                FrmCorrection frmCorrection = this.ParentForm as FrmCorrection;
                PrintPreviewDialog ppreview = null;
                try
                {
                    if (frmCorrection != null)
                    {
                        // DisableSMSupport is paired with EnableSMSupport, which runs in
                        // OnPrintPreviewDialogClosed, or in the catch below if showing fails.
                        frmCorrection.DisableSMSupport();
                    }
                    ppreview = _tern.TerPrintPreviewDlg();
                    // The dialog is hidden while its geometry is set, and Show runs only once it
                    // has been placed.
                    ppreview.Hide();

                    // Set the position and the size of the print preview
                    double scrHeight = Screen.PrimaryScreen.Bounds.Height * 0.90;
                    // The preview is 90% of the primary screen's height, 0.7 times as wide as it
                    // is tall, and centred. On a 1920x1080 screen: height 972, width 680.4, Left =
                    // (int)(1920 - 680.4) / 2 = 1239 / 2 = 619 by integer division, Top = 108 / 2
                    // = 54, Width 680 and Height 972.
                    double scrWidth = scrHeight * 0.7;
                    ppreview.Left = (int)(Screen.PrimaryScreen.Bounds.Width - scrWidth) / 2;
                    ppreview.Top = (int)(Screen.PrimaryScreen.Bounds.Height - scrHeight) / 2;
                    ppreview.Width = (int)scrWidth;
                    ppreview.Height = (int)scrHeight;

                    try
                    {
                        // The Name is set before loadFormAttributes reads stored attributes, and
                        // storeFormSettings saves the same form when it closes, so size and
                        // position can carry over between previews. Any failure while loading is
                        // ignored and the computed geometry stays.
                        ppreview.Name = "TernPrintPreviewDialog";
                        LocalPreferencesManager.I.loadFormAttributes(ppreview);
                    }
                    catch { }

                    if (frmCorrection != null)
                    {
                        ppreview.Icon = frmCorrection.Icon;
                    }
                    // The close handler is what enables the parent again and saves the dialog's
                    // settings, so it has to be attached before Show.
                    ppreview.FormClosed += OnPrintPreviewDialogClosed;

                    ppreview.TopMost = false;
                    ppreview.Show();

                    if (frmCorrection != null)
                    {
                        // The parent is disabled only after Show succeeds, so the catch below only
                        // has to restore SM support.
                        frmCorrection.Enabled = false;
                    }
                }
                catch (Exception)
                {
                    // On failure SM support is restored and the exception is rethrown to
                    // HandleRTFToolClick, which traces it and rethrows it again.
                    ppreview = null;
                    if (frmCorrection != null)
                    {
                        frmCorrection.EnableSMSupport();
                    }
                    throw;
                }
            }
            else
            {
                ShowNoPrinter();
            }
        }

        private void OnPrintPreviewDialogClosed(object sender, FormClosedEventArgs e)
        {
            // Undoes what ShowPrintPreviewDialog set up: it detaches itself from the dialog,
            // enables the parent FrmCorrection and its SM support again, then stores the dialog's
            // form settings. sender must be a Form, because the cast is direct.
            Form original = (Form)sender;
            try
            {
                original.FormClosed -= OnPrintPreviewDialogClosed;
            }
            catch
            { }
            FrmCorrection frmCorrection = this.ParentForm as FrmCorrection;
            if (frmCorrection != null)
            {
                frmCorrection.Enabled = true;
                frmCorrection.EnableSMSupport();
            }
            LocalPreferencesManager.I.storeFormSettings(original);
        }

        //------------------------------------------------------------------------------
        // Print
        //------------------------------------------------------------------------------
        private void ShowNoPrinter()
        {
            // Shown whenever the Print or PrintPreview item is disabled or TerMenuEnable2(643) is
            // false, so the same warning covers either cause.
            Trace.LogEnter();
            MessageBox.Show(this.FindForm(), SRUIStrings.WARNING_NO_PRINTERS_INSTALLED, Common.Resources.CommonStrings.WARNING, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void ShowPrintDialog()
        {
            // Runs Tern's print with its dialog while SM support is disabled. The finally block
            // restores SM support whether printing completes or throws, unlike the preview, which
            // restores it only when the dialog closes.
            Trace.LogEnter();
            if (correctionToolbar.GetEnabled(RTFToolbarItems.print) == true && _tern.TerMenuEnable2(643))
            {
                FrmCorrection frmCorrection = this.ParentForm as FrmCorrection;
                try
                {
                    if (frmCorrection != null)
                    {
                        frmCorrection.DisableSMSupport();
                    }
                    _tern.TerPrint(true);
                }
                finally
                {
                    if (frmCorrection != null)
                    {
                        frmCorrection.EnableSMSupport();
                    }
                }
            }
            else
            {
                ShowNoPrinter();
            }
        }

        //------------------------------------------------------------------------------
        // Help
        //------------------------------------------------------------------------------
        internal void ShowHelp()
        {
            // The hosting form must derive from FrmBase; otherwise the 'as' cast yields null and
            // the call throws NullReferenceException. Called from Tern_Preprocess and from the
            // Help toolbar item.
            Trace.LogEnter();
            (this.FindForm() as FrmBase).ShowHelp();
        }

        //------------------------------------------------------------------------------
        // Find
        //------------------------------------------------------------------------------

        /// <summary>
        /// Action on Tern
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="actionType"></param>
        /// <param name="actionId"></param>
        void Tern_Action(object sender, int actionType, int actionId)
        {
            // For actionType 1 with id 606, 607 or 763, sets IsRTFModified; all other actions are
            // ignored. Tern's own modified flag, which IsModified reads, is separate and not
            // touched here.
            Trace.LogEnter(actionType, actionId);

            if (actionType != 1)
                return;

            switch (actionId)
            {
                case 606:
                case 607:
                case 763:
                    IsRTFModified = true;
                    break;
            }
        }

        void _frmRecognizerControlFind_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Detaches itself and clears the field, so the next Find request builds a new dialog
            // instead of reusing a closed one.
            Trace.LogEnter();
            try
            {
                // Unsubscribe from controls
                _frmRecognizerControlFind.FormClosed -= _frmRecognizerControlFind_FormClosed;
            }
            catch { }
            _frmRecognizerControlFind = null;
        }

        internal void SetButtonText(RecorderToolbarItems item, string newValue)
        {
            // The IsReadOnly setter uses this to switch CancelClose between its Close and Cancel
            // captions.
            Trace.LogEnter(newValue);
            correctionToolbar.SetButtonText(item, newValue);
        }

        private void SetButtonIcon(RecorderToolbarItems item, Bitmap icon)
        {
            Trace.LogEnter();
            correctionToolbar.SetButtonIcon(item, icon);
        }

        private void UpdateToolbarHandler(object Sender)
        {
            // Called by Tern's UpdateToolbar event, and directly by the read-only setters and
            // TestRefreshToolbar. _refreshing brackets RefreshToolbar so that toolbar events
            // raised while state is copied are ignored, and focus then goes back to the editor.
            Trace.LogEnter();
            _refreshing = true;

            RefreshToolbar();
            _refreshing = false;

            _tern.Focus();
        }

        //==============================================================================
        // Custom audio controls
        //==============================================================================

        private void InitializeSliderControl()
        {
            // Builds the one popup slider that volume, speed and tone share. It starts set up for
            // volume with the balance control shown, so ShowSliderCtrl reconfigures it only when a
            // different type is requested.
            Trace.LogEnter();

            try
            {
                _sliderControl = new SliderControl();
                _sliderControl.Type = enAudioType.enVolume;
                // Reads the current wave volume into the slider. A failure is logged and the
                // slider keeps its default value.
                GetGlobalWaveVolumeSafe();
                _sliderControl.Minimum = MIN_VOLUME;
                _sliderControl.Maximum = MAX_VOLUME;
                _sliderControl.Picture = Resources.Images.slider_volume;
                // Strips the '&' mnemonic marker from the toolbar caption before using it as
                // slider text; speed and tone are treated the same way.
                _sliderControl.SliderText = ToolbarStrings.VOLUME.Replace("&", "");
                // The balance is a part of the volume control
                _sliderControl.ShowBalance = true;
                _sliderControl.BalanceText = ToolbarStrings.BALANCE;

                _sliderControl.ShowInTaskbar = false;
                // Created hidden and out of the taskbar, with UseAutoHideTimer on. ShowSliderCtrl
                // positions and shows it when it is needed.
                _sliderControl.Hide();

                _sliderControl.UseAutoHideTimer = true;
                // Every slider move, whatever the slider's current type, goes to
                // SliderValueChanged, which writes the value to the matching SmAudio setting.
                _sliderControl.SliderValueChanged += SliderValueChanged;
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown. If the SliderControl constructor itself failed,
                // _sliderControl stays null and ShowSliderCtrl returns early.
                Trace.LogError(ex.Message);
            }
        }

        //------------------------------------------------------------------------------
        // CustomControlInitialize
        //------------------------------------------------------------------------------
        private void customControlInitialize()
        {
            // Visual setup only: the style set for the toolbar container, opaque separator
            // borders, a rounded outer and solid inner border around the editor, and the
            // editor-window background on the outer border and client area.
            Trace.LogEnter();

            upanCommonMenuAndToolbarContainer.UseAppStyling = true;
            upanCommonMenuAndToolbarContainer.StyleLibraryName = StyleConstants.NEWSTYLESET;
            upanCommonMenuAndToolbarContainer.StyleSetName = RecognitionUIStyleConstants.CORRED_MENUBKGRPANEL;

            lblBottomSeparator.Appearance.BorderAlpha = lblTopSeparator.Appearance.BorderAlpha = Alpha.Opaque;
            lblBottomSeparator.Appearance.BorderColor = lblTopSeparator.Appearance.BorderColor = StyleConstants.DefaultForeColor;

            upanRTFOuterBorder.BorderStyle = UIElementBorderStyle.Rounded1;
            upanRTFOuterBorder.Appearance.BorderColor = StyleConstants.DefaultFrameBorderColor;
            upanRTFOuterBorder.Appearance.BorderAlpha = Alpha.Opaque;
            upanRTFOuterBorder.Appearance.BackColor = RecognitionUIStyleConstants.CorrEdWindowBackgroundColor;

            upanRTFInnerBorder.BorderStyle = UIElementBorderStyle.Solid;
            upanRTFInnerBorder.Appearance.BorderColor = StyleConstants.DefaultFrameBorderColor;
            upanRTFInnerBorder.Appearance.BorderAlpha = Alpha.Opaque;

            upanClientArea.Appearance.BackColor = RecognitionUIStyleConstants.CorrEdWindowBackgroundColor;
        }

        //------------------------------------------------------
        // Initialize Correction Buttons
        //------------------------------------------------------
        private void InitializeCorrectionButtons()
        {
            // Keys are enum names, for example "Finish", which match item.ToString() in
            // SetButtonEnabled and SetButtonVisible. A RecorderToolbarItems.finish passed as an
            // object therefore finds btnFinish.
            Trace.LogEnter();
            _correctionButtons = new Dictionary<string, UltraButton>();

            // The buttons show the short captions. The tooltips below use the long captions with
            // the '&' mnemonic marker removed.
            btnFinish.Text = ToolbarStrings.TOOL_CAPTION_FINISH_SHORT;
            btnSaveAsDraft.Text = ToolbarStrings.TOOL_CAPTION_SUSPEND_SHORT;
            _correctionButtons[RecorderToolbarItems.finish.ToString()] = btnFinish;
            _correctionButtons[RecorderToolbarItems.suspend.ToString()] = btnSaveAsDraft;
            // The tooltips texts of the Correction menu items are the same as the text of the associated RecorderToolbarItems enum items, but without amphersand.
            toolTipManager.SetUltraToolTip(btnFinish, new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo() { ToolTipTextFormatted = ToolbarStrings.TOOL_CAPTION_FINISH.Replace("&", String.Empty) });
            toolTipManager.SetUltraToolTip(btnSaveAsDraft, new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo() { ToolTipTextFormatted = ToolbarStrings.TOOL_CAPTION_SUSPEND.Replace("&", String.Empty) });
        }

        //------------------------------------------------------
        // GetGlobalWaveVolumeSafe
        //------------------------------------------------------
        private void GetGlobalWaveVolumeSafe()
        {
            // Only the volume read is wrapped. The speed and tone reads in ShowSliderCtrl are not
            // guarded, so their exceptions reach the caller.
            Trace.LogEnter();

            try
            {
                _sliderControl.Value = PlayManager.I.AudioManager.SmAudio.GlobalWaveVolume;
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }
        }

        //------------------------------------------------------
        // SliderValueChanged
        //------------------------------------------------------
        private void SliderValueChanged(int value, enAudioType type)
        {
            // Writes the slider's value to SmAudio according to the slider's type. Volume and
            // balance writes catch and log failures. Speed and tone writes are not wrapped, so
            // their exceptions leave this handler.
            Trace.LogEnter(value, type);

            switch (type)
            {
                // Volume
                case enAudioType.enVolume:
                    {
                        try
                        {
                            PlayManager.I.AudioManager.SmAudio.GlobalWaveVolume = value;
                        }
                        catch (Exception ex)
                        {
                            Trace.LogError("Error when setting volume in audio control.");
                            Trace.LogError(ex);
                        }
                    }
                    break;

                // Speed
                case enAudioType.enSpeed:
                    PlayManager.I.AudioManager.SmAudio.GlobalPlaybackSpeed = value;
                    break;

                // Tone
                case enAudioType.enTone:
                    PlayManager.I.AudioManager.SmAudio.GlobalTone = value;
                    break;

                // Balance has no toolbar command of its own; it comes only from the balance part
                // of the volume slider, which ShowSliderCtrl shows only for volume.
                case enAudioType.enBalance:
                    try
                    {
                        PlayManager.I.AudioManager.SmAudio.GlobalWaveBalance = value;
                    }
                    catch (Exception ex)
                    {
                        Trace.LogError("Setting GlobalWaveBalance in SmEXAudio has failed!");
                        Trace.LogError(ex);
                    }
                    break;
            }
        }

        //------------------------------------------------------
        // ShowSliderCtrl
        //------------------------------------------------------
        private void ShowSliderCtrl(enAudioType enType)
        {
            // Reuses the one slider for the requested setting. When the type changes, it resets
            // range, value, picture, caption and balance visibility. When the type is the same, it
            // only refreshes the value, which the up/down commands may have changed meanwhile. It
            // then pops up at the mouse pointer.
            Trace.LogEnter(enType);
            if (_sliderControl == null)
            {
                return;
            }

            // Hide it
            _sliderControl.Hide();
            // Type is updated before the switch. Balance is hidden for speed and tone and shown
            // again when the slider goes back to volume.
            if (enType != _sliderControl.Type)
            {
                _sliderControl.Type = enType;
                switch (enType)
                {
                    case enAudioType.enSpeed:
                        _sliderControl.Minimum = MIN_SPEED;
                        _sliderControl.Maximum = MAX_SPEED;
                        _sliderControl.Value = PlayManager.I.AudioManager.SmAudio.GlobalPlaybackSpeed;
                        _sliderControl.Picture = Resources.Images.slider_speed;
                        _sliderControl.SliderText = ToolbarStrings.SPEED.Replace("&", "");
                        _sliderControl.ShowBalance = false;
                        break;

                    case enAudioType.enTone:
                        _sliderControl.Minimum = MIN_TONE;
                        _sliderControl.Maximum = MAX_TONE;
                        _sliderControl.Value = PlayManager.I.AudioManager.SmAudio.GlobalTone;
                        _sliderControl.Picture = Resources.Images.slider_tone;
                        _sliderControl.SliderText = ToolbarStrings.TONE.Replace("&", "");
                        _sliderControl.ShowBalance = false;
                        break;

                    case enAudioType.enVolume:
                        _sliderControl.Minimum = MIN_VOLUME;
                        _sliderControl.Maximum = MAX_VOLUME;
                        // Volume's current value goes through the wrapped reader, unlike the
                        // direct speed and tone reads above.
                        GetGlobalWaveVolumeSafe();
                        _sliderControl.Picture = Resources.Images.slider_volume;
                        _sliderControl.SliderText = ToolbarStrings.VOLUME.Replace("&", "");

                        // The balance is a part of the volume control
                        _sliderControl.ShowBalance = true;
                        _sliderControl.BalanceText = ToolbarStrings.BALANCE;
                        break;
                }
            }
            else
            {
                switch (enType)
                {
                    case enAudioType.enSpeed:
                        _sliderControl.Value = PlayManager.I.AudioManager.SmAudio.GlobalPlaybackSpeed;
                        break;
                    case enAudioType.enTone:
                        _sliderControl.Value = PlayManager.I.AudioManager.SmAudio.GlobalTone;
                        break;
                    case enAudioType.enVolume:
                        GetGlobalWaveVolumeSafe();
                        break;
                }
            }

            try
            {
                // Places the slider so its bottom sits 2 pixels below the pointer, or, when that
                // would put its top above 0, so its top sits 2 pixels above the pointer. With a
                // 150-pixel slider, pointer Y 400 gives Top 400 - 150 + 2 = 252, and pointer Y 100
                // gives 100 - 150 < 0, so Top 98. Left is pointer X - 2.
                _sliderControl.Top = Cursor.Position.Y - _sliderControl.Height < 0 ? Cursor.Position.Y - 2 : Cursor.Position.Y - _sliderControl.Height + 2;
                _sliderControl.Left = Cursor.Position.X - 2;
                _sliderControl.TopMost = true;
                _sliderControl.Show();
            }
            catch (Exception ex)
            {
                // Positioning or showing failures are only logged; the slider was already hidden
                // at the start.
                Trace.LogError(ex.Message);
            }
        }

        //------------------------------------------------------
        // IncreaseDecreaseAudio
        //------------------------------------------------------
        internal void IncreaseDecreaseAudio(RecorderToolbarItems key)
        {
            // Steps volume, speed or tone by 5 and clamps to 0..100. Each case reads the current
            // value inside a try; if the read fails, currentValue stays 0, so an up step writes 5 and a
            // down step writes 0. The write is outside the try, so a failing setter throws to the
            // caller. Items other than these six change nothing.
            Trace.LogEnter();
            switch (key)
            {
                // Volume-Up
                case RecorderToolbarItems.volumeIncrease:
                    {
                        int currentValue = 0;
                        try
                        {
                            currentValue = PlayManager.I.AudioManager.SmAudio.GlobalWaveVolume;
                        }
                        catch
                        {
                            // Do nothing.
                        }
                        // Example: volume 97 up gives 102 > 100, so 100 is written; volume 40 up
                        // writes 45.
                        if ((currentValue + VOLUME_INTERVAL) > MAX_VOLUME)
                        {
                            PlayManager.I.AudioManager.SmAudio.GlobalWaveVolume = MAX_VOLUME;
                        }
                        else
                        {
                            PlayManager.I.AudioManager.SmAudio.GlobalWaveVolume = currentValue + VOLUME_INTERVAL;
                        }
                    }
                    break;

                // Volume-Down
                case RecorderToolbarItems.volumeDecrease:
                    {
                        int currentValue = 0;
                        try
                        {
                            currentValue = PlayManager.I.AudioManager.SmAudio.GlobalWaveVolume;
                        }
                        catch
                        {
                            // Do nothing.
                        }
                        // Example: volume 3 down gives -2 < 0, so 0 is written; volume 8 down
                        // writes 3.
                        if ((currentValue - VOLUME_INTERVAL) < MIN_VOLUME)
                        {
                            PlayManager.I.AudioManager.SmAudio.GlobalWaveVolume = MIN_VOLUME;
                        }
                        else
                        {
                            PlayManager.I.AudioManager.SmAudio.GlobalWaveVolume = currentValue - VOLUME_INTERVAL;
                        }
                    }
                    break;

                // Speed-Up
                case RecorderToolbarItems.speedIncrease:
                    {
                        int currentValue = 0;
                        try
                        {
                            currentValue = PlayManager.I.AudioManager.SmAudio.GlobalPlaybackSpeed;
                        }
                        catch
                        {
                            // Do nothing.
                        }
                        // The same clamp for speed: speed 98 up writes 100, and speed 50 up writes
                        // 55.
                        if ((currentValue + SPEED_INTERVAL) > MAX_SPEED)
                        {
                            PlayManager.I.AudioManager.SmAudio.GlobalPlaybackSpeed = MAX_SPEED;
                        }
                        else
                        {
                            PlayManager.I.AudioManager.SmAudio.GlobalPlaybackSpeed = currentValue + SPEED_INTERVAL;
                        }
                    }
                    break;

                // Speed-Down
                case RecorderToolbarItems.speedDecrease:
                    {
                        int currentValue = 0;
                        try
                        {
                            currentValue = PlayManager.I.AudioManager.SmAudio.GlobalPlaybackSpeed;
                        }
                        catch
                        {
                            // Do nothing.
                        }
                        // Speed 2 down gives -3 < 0, so 0 is written.
                        if ((currentValue - SPEED_INTERVAL) < MIN_SPEED)
                        {
                            PlayManager.I.AudioManager.SmAudio.GlobalPlaybackSpeed = MIN_SPEED;
                        }
                        else
                        {
                            PlayManager.I.AudioManager.SmAudio.GlobalPlaybackSpeed = currentValue - SPEED_INTERVAL;
                        }
                    }
                    break;

                // Tone-Up
                case RecorderToolbarItems.toneIncrease:
                    {
                        int currentValue = 0;
                        try
                        {
                            currentValue = PlayManager.I.AudioManager.SmAudio.GlobalTone;
                        }
                        catch
                        {
                            // Do nothing.
                        }
                        // Tone follows the same rule: tone 99 up writes 100.
                        if ((currentValue + TONE_INTERVAL) > MAX_TONE)
                        {
                            PlayManager.I.AudioManager.SmAudio.GlobalTone = MAX_TONE;
                        }
                        else
                        {
                            PlayManager.I.AudioManager.SmAudio.GlobalTone = currentValue + TONE_INTERVAL;
                        }
                    }
                    break;

                // Tone-Down
                case RecorderToolbarItems.toneDecrease:
                    {
                        int currentValue = 0;
                        try
                        {
                            currentValue = PlayManager.I.AudioManager.SmAudio.GlobalTone;
                        }
                        catch
                        {
                            // Do nothing.
                        }
                        // Tone 4 down gives -1 < 0, so 0 is written.
                        if ((currentValue - TONE_INTERVAL) < MIN_TONE)
                        {
                            PlayManager.I.AudioManager.SmAudio.GlobalTone = MIN_TONE;
                        }
                        else
                        {
                            PlayManager.I.AudioManager.SmAudio.GlobalTone = currentValue - TONE_INTERVAL;
                        }
                    }
                    break;
            }
        }

        public void Tern_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Decides whether a key press in the editor counts as an edit. Ctrl with neither Alt
            // nor Shift is treated as a possible formatting hotkey: mapped items run through
            // HandleRTFToolClick and unmapped ones do nothing here. Every other key sets
            // IsRTFModified unless its KeyData is listed in the switch below.
            Trace.LogEnter();

            //if control key is pressed
            if (e.Control && !e.Alt && !e.Shift)
            {
                RTFToolbarItems rtfToggledItem = GetToolbarItemByHotKey(e);
                if (rtfToggledItem == RTFToolbarItems.None)
                {
                    return;
                }

                // Passes false as value. HandleRTFToolClick only logs that argument, so a hotkey
                // acts the same as the matching toolbar click.
                HandleRTFToolClick(rtfToggledItem, false);
            }
            else
            {
                // KeyData includes modifier flags, so a listed key matches only with exactly the
                // modifiers shown. Shift+A is A | Shift, which is not listed, so it marks the
                // document modified.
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
                    // These combined values are a modifier key's own press reported together with
                    // its flag. LButton | ShiftKey equals ControlKey and RButton | ShiftKey equals
                    // Menu, the Alt key, so pressing Alt alone gives Menu | Alt.
                    case Keys.ShiftKey | Keys.Shift:
                    case Keys.Control:
                    case Keys.LButton | Keys.ShiftKey | Keys.Control:
                    case Keys.Alt:
                    case Keys.RButton | Keys.ShiftKey | Keys.Alt:
                    case Keys.ShiftKey | Keys.Shift | Keys.Alt:
                    case Keys.RButton | Keys.ShiftKey | Keys.Shift | Keys.Alt:
                    case Keys.RButton | Keys.ShiftKey | Keys.Control | Keys.Alt:
                    {
                        break;
                    }
                    // Every key not listed above, including Delete, Back, Enter, Tab and printable
                    // characters, counts as an edit.
                    default:
                    {
                        IsRTFModified = true;
                        break;
                    }
                }
            }
        }

        public RTFToolbarItems GetToolbarItemByHotKey(KeyEventArgs e)
        {
            // Only KeyCode is looked up, so modifiers play no part here; Tern_OnKeyDown has
            // already required Ctrl alone.
            Trace.LogEnter();
            return GetToolbarItemByHotKey(RtfHotkeyManager.GetHotkey(e.KeyCode));
        }

        public RTFToolbarItems GetToolbarItemByHotKey(RtfHotkeys hotkey)
        {
            // Eight hotkeys map to toolbar items. Every other value yields None, which
            // Tern_OnKeyDown treats as no action.
            Trace.LogEnter();
            switch (hotkey)
            {
                case RtfHotkeys.Bold:
                    return RTFToolbarItems.bold;
                case RtfHotkeys.Italic:
                    return RTFToolbarItems.italic;
                case RtfHotkeys.Underline:
                    return RTFToolbarItems.underline;
                case RtfHotkeys.AlignLeft:
                    return RTFToolbarItems.alignleft;
                case RtfHotkeys.AlignCenter:
                    return RTFToolbarItems.aligncenter;
                case RtfHotkeys.AlignRight:
                    return RTFToolbarItems.alignright;
                case RtfHotkeys.Undo:
                    return RTFToolbarItems.undo;
                case RtfHotkeys.Redo:
                    return RTFToolbarItems.redo;
                default:
                    return RTFToolbarItems.None;
            }
        }
        //------------------------------------------------------------------------------
        // FontChanged
        //------------------------------------------------------------------------------
        private void correctionToolbar_FontChanged(RTFToolbarItems item, string value)
        {
            // Ignored while _refreshing, because RefreshToolbar itself puts the font name and size
            // onto the toolbar. PointSize must be integer text: "12" becomes 12, while "10.5"
            // makes int.Parse throw FormatException. The edit flag is set by the
            // FontChangedFromToolbar handler, not here.
            Trace.LogEnter(value);
            if (_refreshing == false)
            {
                if (item == RTFToolbarItems.fontname)
                {
                    _tern.SetTerFont(value, true);
                }
                else if (item == RTFToolbarItems.fontsize)
                {
                    _tern.SetTerPointSize(int.Parse(value), true);
                }
            }
        }

        private void correctionToolbar_FontColorChanged(Color color)
        {
            // The flag changes only if SetTerColor succeeds. It then becomes the opposite of
            // read-only: true when editable, and false when read-only, which overwrites any
            // earlier true.
            Trace.LogEnter();
            if (_tern.SetTerColor(color, true))
            {
                IsRTFModified = IsRTFReadOnly == false;
            }
        }

        //------------------------------------------------------------------------------
        // SetFont
        //------------------------------------------------------------------------------
        public void SetFont(RTFToolbarItems item, string value)
        {
            // Unlike correctionToolbar_FontChanged, this only updates what the toolbar shows and
            // does not call Tern directly.
            Trace.LogEnter(value);
            correctionToolbar.SetFont(item, value);
        }

        //------------------------------------------------------------------------------
        // ToolClicked
        //------------------------------------------------------------------------------
        public void ClickOnTheToolbar(string key)
        {
            Trace.LogEnter(key);
            correctionToolbar.ClickOnAToolbarItem(key);
        }

        private void correctionToolbar_RecordingToolClick(RecorderToolbarItems item)
        {
            // Handles the playback-setting items and Help here, and inserts the bookmark markers
            // for InsertNewMessageBookmarkButton. Every other recorder item, including Finish,
            // SaveAsDraft and CancelClose, goes to the container through ToolClicked and is
            // dropped when nobody has subscribed.
            Trace.LogEnter();
            // Handling volume, speed and tone
            if (item == RecorderToolbarItems.volume)
            {
                ShowSliderCtrl(enAudioType.enVolume);
            }
            else if (item == RecorderToolbarItems.volumeIncrease || item == RecorderToolbarItems.volumeDecrease
                || item == RecorderToolbarItems.speedIncrease || item == RecorderToolbarItems.speedDecrease
                || item == RecorderToolbarItems.toneIncrease || item == RecorderToolbarItems.toneDecrease)
            {
                IncreaseDecreaseAudio(item);
            }
            else if (item == RecorderToolbarItems.speed)
            {
                ShowSliderCtrl(enAudioType.enSpeed);
            }
            else if (item == RecorderToolbarItems.tone)
            {
                ShowSliderCtrl(enAudioType.enTone);
            }
            else if (item == RecorderToolbarItems.help)
            {
                ShowHelp();
            }
            else if (item == RecorderToolbarItems.InsertNewMessageBookmarkButton)
            {
                InsertsDummyAtBookmarks();
            }
            else // anything else is passed on to the container
            {
                if (ToolClicked != null)
                {
                    ToolClicked(item);
                }
            }
        }

        private void correctionToolbar_RtfToolClick(RTFToolbarItems item, bool value)
        {
            // Formatting clicks are ignored while _refreshing, because RefreshToolbar sets checked
            // and enabled states on these same items.
            Trace.LogEnter(value);
            if (_refreshing == false)
            {
                HandleRTFToolClick(item, value);
            }
        }

        public void CorrectionVM_RTFToolClicked(RTFToolbarItems item, bool value)
        {
            // Unlike the toolbar path, this entry does not check _refreshing, so it runs the
            // command even during a refresh.
            Trace.LogEnter(value);
            HandleRTFToolClick(item, value);
        }

        private void HandleRTFToolClick(RTFToolbarItems item, bool value)
        {
            // Central dispatcher for formatting, clipboard, print and find. Each Tern command runs
            // only when TerMenuEnable2 reports it available, and IsRTFModified is set only when a
            // command actually ran; Copy, Print, PrintPreview and Find never set it. Exceptions
            // are traced and then rethrown.
            Trace.LogEnter(value);
            try // If there's an exception we want to trace it.
            {
                switch (item)
                {
                    case RTFToolbarItems.cut:
                        // Cut, Copy and Paste go through _correctionControlHelper, whose boolean
                        // result decides whether the edit flag is set. Copy's result is not
                        // checked, because copying never sets the flag.
                        if (_correctionControlHelper.ExecuteTernCommand(_tern, 628))
                        {
                            IsRTFModified = true;
                        }
                        break;
                    case RTFToolbarItems.copy:
                        _correctionControlHelper.ExecuteTernCommand(_tern, 629);
                        break;
                    case RTFToolbarItems.paste:
                        if (_correctionControlHelper.ExecuteTernCommand(_tern, 630))
                        {
                            IsRTFModified = true;
                        }
                        break;
                    case RTFToolbarItems.undo:
                        if (_tern.TerMenuEnable2(638))
                        {
                            _tern.TerCommand(638);
                            IsRTFModified = true;
                        }
                        break;
                    case RTFToolbarItems.redo:
                        if (_tern.TerMenuEnable2(747))
                        {
                            _tern.TerCommand(747);
                            IsRTFModified = true;
                        }
                        break;
                    case RTFToolbarItems.bold:
                        if (_tern.TerMenuEnable2(648))
                        {
                            _tern.TerCommand(648);
                            IsRTFModified = true;
                        }
                        break;
                    case RTFToolbarItems.underline:
                        if (_tern.TerMenuEnable2(649))
                        {
                            _tern.TerCommand(649);
                            IsRTFModified = true;
                        }
                        break;
                    case RTFToolbarItems.italic:
                        if (_tern.TerMenuEnable2(650))
                        {
                            _tern.TerCommand(650);
                            IsRTFModified = true;
                        }
                        break;
                    case RTFToolbarItems.DoubleUnderline:
                        if (_tern.TerMenuEnable2(651))
                        {
                            _tern.TerCommand(651);
                            IsRTFModified = true;
                        }
                        break;
                    case RTFToolbarItems.Supersrcipt:
                        if (_tern.TerMenuEnable2(748))
                        {
                            _tern.TerCommand(748);
                            IsRTFModified = true;
                        }
                        break;
                    case RTFToolbarItems.Subscript:
                        if (_tern.TerMenuEnable2(729))
                        {
                            _tern.TerCommand(729);
                            IsRTFModified = true;
                        }
                        break;
                    case RTFToolbarItems.alignleft:
                        // Alignment also skips the command when LineAligment already equals that
                        // alignment's value: 1024 for left, 1 for centre and 2 for right. With
                        // LineAligment 1, AlignCenter does nothing, while AlignLeft runs because 1
                        // != 1024.
                        if (_tern.TerMenuEnable2(772) &&
                            LineAligment != 1024)
                        {
                            _tern.TerCommand(772);
                            IsRTFModified = true;
                        }
                        break;
                    case RTFToolbarItems.aligncenter:
                        if (_tern.TerMenuEnable2(657) &&
                            LineAligment != 1)
                        {
                            _tern.TerCommand(657);
                            IsRTFModified = true;
                        }
                        break;
                    case RTFToolbarItems.alignright:
                        if (_tern.TerMenuEnable2(658) &&
                            LineAligment != 2)
                        {
                            _tern.TerCommand(658);
                            IsRTFModified = true;
                        }
                        break;
                    case RTFToolbarItems.print:
                        ShowPrintDialog();
                        break;
                    case RTFToolbarItems.preview:
                        ShowPrintPreviewDialog();
                        break;
                    case RTFToolbarItems.find:
                        // Find works only while the toolbar item is enabled. A second request
                        // while the dialog is open does nothing, because the dialog is created
                        // only when the field is null.
                        if (correctionToolbar.GetEnabled(RTFToolbarItems.find) == true)
                        {
                            // The non-modal Find + Replace version of the Find dialog.
                            if (_frmRecognizerControlFind == null)
                            {
                                _frmRecognizerControlFind = new FrmRecognizerControlFind(this);

                                // Find has been invoked by the toolbar so the correction control has focus.
                                string selectedText = GetSelectedText();
                                // The selected text fills in the search only if it is non-empty
                                // and contains no carriage return; otherwise the dialog keeps its
                                // own default text.
                                if (String.IsNullOrEmpty(selectedText) == false
                                    && selectedText.Contains("\r") == false)
                                {
                                    _frmRecognizerControlFind.TextToFind = selectedText;
                                }
                                _frmRecognizerControlFind.FormClosed += _frmRecognizerControlFind_FormClosed;
                                // Shown with the host form as owner, so it stays above that form
                                // while remaining non-modal.
                                _frmRecognizerControlFind.Show(this.FindForm());
                            }
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                Trace.LogError(e);
                throw;
            }
        }

        private void btnFinish_Click(object sender, EventArgs e)
        {
            // Both buttons raise ToolClicked with the same items the toolbar would forward, so the
            // container handles Finish and SaveAsDraft in one place whichever control was used.
            Trace.LogEnter();
            if (ToolClicked != null)
            {
                ToolClicked(RecorderToolbarItems.finish);
            }
        }

        private void btnSaveAsDraft_Click(object sender, EventArgs e)
        {
            Trace.LogEnter();
            if (ToolClicked != null)
            {
                ToolClicked(RecorderToolbarItems.suspend);
            }
        }

        //------------------------------------------------------
        //SetStatusbarText
        //------------------------------------------------------
        public void SetStatusbarText(string text)
        {
            // ParentForm must be a FrmCorrection or null; for any other form the direct cast
            // throws InvalidCastException. Without a parent form the text is dropped.
            Trace.LogEnter(text);
            FrmCorrection myParentForm = (FrmCorrection)this.ParentForm;
            if (myParentForm != null)
            {
                myParentForm.SetStatusbarText(text);
            }
        }

        //------------------------------------------------------
        //GetStatusbarText
        //------------------------------------------------------
        public string GetStatusbarText()
        {
            // Returns "" when there is no parent form. The same direct-cast rule as in
            // SetStatusbarText applies.
            Trace.LogEnter();
            if ((FrmCorrection)this.ParentForm != null)
            {
                return ((FrmCorrection)this.ParentForm).GetStatusbarText();
            }
            else
                return "";
        }

        internal void SetCursorToRTF()
        {
            // Can be called from any thread. When InvokeRequired is true, the method calls itself
            // again synchronously on Tern's UI thread and returns; most document methods below
            // follow the same pattern.
            Trace.LogEnter();
            if (_tern.InvokeRequired)
            {
                _tern.Invoke(new VoidDelegate(SetCursorToRTF));
                return;
            }
            _tern.Focus();
        }

        //--------------------------------------------------------------------------------------------------------
        // RefreshToolbarItems
        //--------------------------------------------------------------------------------------------------------
        internal void RefreshToolbarItems(bool readOnly, AudioState audioState)
        {
            // Recomputes enable states. Every RecorderToolbarItems value is checked with
            // ToolbarHelper using read-only mode and audio state. Print, PrintPreview and Find
            // then depend on the audio state alone. SetEnabled also updates the Finish and
            // Save-as-draft buttons.
            Trace.LogEnter(readOnly, audioState);

            // Enabling of the toolbar buttons depends on the audioState.
            foreach (RecorderToolbarItems recorderToolbarItem in Enum.GetValues(typeof(RecorderToolbarItems)))
            {
                this.SetEnabled(recorderToolbarItem, ToolbarHelper.IsCorrectionToolbarItemEnabled(readOnly, audioState, recorderToolbarItem));
            }

            bool isEnabled = false;

            isEnabled = ToolbarHelper.IsPrintPrintPreviewFindEnabled(audioState, RTFToolbarItems.print);
            SetEnabled(RTFToolbarItems.print, isEnabled);

            isEnabled = ToolbarHelper.IsPrintPrintPreviewFindEnabled(audioState, RTFToolbarItems.preview);
            SetEnabled(RTFToolbarItems.preview, isEnabled);

            isEnabled = ToolbarHelper.IsPrintPrintPreviewFindEnabled(audioState, RTFToolbarItems.find);
            SetEnabled(RTFToolbarItems.find, isEnabled);
        }

        //--------------------------------------------------------------------------------------------------------
        // RefreshToolbar
        //--------------------------------------------------------------------------------------------------------
        private void RefreshToolbar()
        {
            // Copies Tern's state into the toolbar: TerMenuEnable2 decides whether an item is
            // enabled and TerMenuSelect2 whether it is checked, using the same ids
            // HandleRTFToolClick sends. It is called only from UpdateToolbarHandler, so
            // _refreshing is true while it runs.
            Trace.LogEnter();

            // Cuts
            this.SetEnabled(RTFToolbarItems.cut, _tern.TerMenuEnable2(628));
            this.SetEnabled(RTFToolbarItems.copy, _tern.TerMenuEnable2(629));
            this.SetEnabled(RTFToolbarItems.paste, _tern.TerMenuEnable2(630));

            this.SetEnabled(RTFToolbarItems.undo, _tern.TerMenuEnable2(638));
            this.SetEnabled(RTFToolbarItems.redo, _tern.TerMenuEnable2(747));

            this.correctionToolbar.SetChecked(RTFToolbarItems.bold, _tern.TerMenuSelect2(648));
            this.correctionToolbar.SetChecked(RTFToolbarItems.italic, _tern.TerMenuSelect2(650));
            this.correctionToolbar.SetChecked(RTFToolbarItems.underline, _tern.TerMenuSelect2(649));
            this.correctionToolbar.SetChecked(RTFToolbarItems.DoubleUnderline, _tern.TerMenuSelect2(651));

            this.SetEnabled(RTFToolbarItems.bold, _tern.TerMenuEnable2(648));
            this.SetEnabled(RTFToolbarItems.italic, _tern.TerMenuEnable2(650));
            this.SetEnabled(RTFToolbarItems.underline, _tern.TerMenuEnable2(649));
            this.SetEnabled(RTFToolbarItems.DoubleUnderline, _tern.TerMenuEnable2(651));

            // Fonts
            string fontName = "";
            // GetFontInfo overwrites these starting values. The point size reaches the toolbar as
            // text, so 12 becomes "12", which correctionToolbar_FontChanged parses back when a
            // size is chosen.
            int point_size = -1;
            int color = -1;
            int font = _tern.TerGetEffectiveFont();
            _tern.GetFontInfo(font, out fontName, out point_size, out color);

            this.correctionToolbar.SetFont(RTFToolbarItems.fontname, fontName);
            this.correctionToolbar.SetFont(RTFToolbarItems.fontsize, Convert.ToString(point_size));

            // Font name, size and colour share one enable test, id 655, so they are always enabled
            // or disabled together.
            bool enabled = _tern.TerMenuEnable2(655);
            this.SetEnabled(RTFToolbarItems.fontname, enabled);
            this.SetEnabled(RTFToolbarItems.fontsize, enabled);
            this.SetEnabled(RTFToolbarItems.fontcolor, enabled);

            //Superscript and Subscript
            this.correctionToolbar.SetChecked(RTFToolbarItems.Supersrcipt, _tern.TerMenuSelect2 (748));
            this.correctionToolbar.SetChecked(RTFToolbarItems.Subscript, _tern.TerMenuSelect2 (729));

            this.SetEnabled(RTFToolbarItems.Supersrcipt, _tern.TerMenuEnable2(748));
            this.SetEnabled(RTFToolbarItems.Subscript, _tern.TerMenuEnable2(729));

            // Justification
            this.correctionToolbar.SetChecked(RTFToolbarItems.alignleft, _tern.TerMenuSelect2(772));
            this.correctionToolbar.SetChecked(RTFToolbarItems.alignright, _tern.TerMenuSelect2(658));
            this.correctionToolbar.SetChecked(RTFToolbarItems.aligncenter, _tern.TerMenuSelect2(657));

            this.SetEnabled(RTFToolbarItems.alignleft, _tern.TerMenuEnable2(772));
            this.SetEnabled(RTFToolbarItems.alignright, _tern.TerMenuEnable2(658));
            this.SetEnabled(RTFToolbarItems.aligncenter, _tern.TerMenuEnable2(657));
        }


        /// <summary>
        /// For Unit Test only.
        /// </summary>
        public void TestRefreshToolbar()
        {
            Trace.LogEnter();
            // Runs the same path as Tern's UpdateToolbar event, with a null sender.
            UpdateToolbarHandler(null);
        }

        public void InsertNewLineAtEndOfDocument()
        {
            // Moves the caret to the end without repainting, then inserts a newline at that point.
            Trace.LogEnter();
            if (_tern.InvokeRequired)
            {
                _tern.Invoke(new VoidDelegate(InsertNewLineAtEndOfDocument));
                return;
            }
            SetCursorPositionAtDocEnd(false);
            _tern.InsertTerText("\n", false);
        }
        //--------------------------------------------------------------------------------
        // InsertText
        //--------------------------------------------------------------------------------
        public void InsertText(string text)
        {
            // Inserts at wherever the caret currently is, without repainting.
            Trace.LogEnter(text);
            if (_tern.InvokeRequired)
            {
                _tern.Invoke(new TemplatedVoidDelegate<string>(InsertText), text);
                return;
            }
            _tern.InsertTerText(text, false);
        }

        //--------------------------------------------------------------------------------
        // InsertsDummyAtBookmarks
        //--------------------------------------------------------------------------------
        public void InsertsDummyAtBookmarks()
        {
            // Rewrites the whole RTF buffer so a literal '$' comes before every bookmark start
            // group: {\*\bkmkstart B1} becomes ${\*\bkmkstart B1}, and a dollar sign appears at
            // each bookmark. Every occurrence is replaced, so a second call adds another '$'
            // before each bookmark. Tern's modified flag is then set to true.
            Trace.LogEnter();
            if (_tern.InvokeRequired)
            {
                _tern.Invoke(new VoidDelegate(InsertsDummyAtBookmarks));
                return;
            }
            string buffer = _tern.GetTerBuffer();
            buffer = buffer.Replace("{\\*\\bkmkstart", "$" + "{\\*\\bkmkstart");
            _tern.SetTerBuffer(buffer, "");
            SetModificationFlag(true);
        }

        //--------------------------------------------------------------------------------
        // SetCursorToBookmark
        //--------------------------------------------------------------------------------
        public bool SetCursorToBookmark(string bookmark, bool rePaint)
        {
            // Moves the caret to a bookmark by name and returns Tern's result.
            Trace.LogEnter(bookmark, rePaint);
            if (_tern.InvokeRequired)
            {
                return (bool)_tern.Invoke(new TemplatedTwoParamsDelegate<bool, string, bool>(
                    this.SetCursorToBookmark), bookmark, rePaint);
            }
            return _tern.TerPosBookmark(bookmark, rePaint);
        }

        //--------------------------------------------------------------------------------
        // SetCursorToBookmarkEx
        //--------------------------------------------------------------------------------
        public bool SetCursorToBookmarkEx(string bookmark, int scope, bool rePaint)
        {
            // Passes index -1 together with the name, so the bookmark tag is looked up by name
            // within the given scope.
            Trace.LogEnter(bookmark, scope, rePaint);
            if (_tern.InvokeRequired)
            {
                return
                    (bool)
                        _tern.Invoke(
                            new TemplatedThreeParamsDelegate<bool, string, int, bool>(this.SetCursorToBookmarkEx),
                            bookmark, scope, rePaint);
            }
            return _tern.TerPosTagEx(SubSystems.TE.Tern.TAG_BOOKMARK, -1, bookmark, scope, rePaint);
        }

        //--------------------------------------------------------------------------------
        // SetCursorToBookmarkEx
        //--------------------------------------------------------------------------------
        public bool SetCursorToBookmarkEx(int index, bool rePaint)
        {
            // Looks up the bookmark by number: the name is empty and TTF_BNUMBER is passed as the
            // scope.
            Trace.LogEnter(index, rePaint);
            if (_tern.InvokeRequired)
            {
                return (bool)
                    _tern.Invoke(new TemplatedTwoParamsDelegate<bool, int, bool>(this.SetCursorToBookmarkEx),
                        index, rePaint);
            }
            return _tern.TerPosTagEx(SubSystems.TE.Tern.TAG_BOOKMARK, index, "", SubSystems.TE.Tern.TTF_BNUMBER,
                rePaint);
        }

        public void SetChecked(Object item, bool value)
        {
            // Accepts either toolbar enum boxed as an object. None and any other type are ignored.
            Trace.LogEnter(value);

            if (item is RecorderToolbarItems)
            {
                RecorderToolbarItems toolbarItem = RecorderToolbarItems.Nothing;
                toolbarItem = (RecorderToolbarItems) item;
                if (toolbarItem != RecorderToolbarItems.Nothing)
                {
                    this.correctionToolbar.SetChecked(toolbarItem, value);
                }
            }
            else if (item is RTFToolbarItems)
            {
                RTFToolbarItems toolbarItem = RTFToolbarItems.None;
                toolbarItem = (RTFToolbarItems) item;
                if (toolbarItem != RTFToolbarItems.None)
                {
                    this.correctionToolbar.SetChecked(toolbarItem, value);
                }
            }
        }

        public bool? GetChecked(Object item)
        {
            // Returns null for None or for any other type; otherwise returns the toolbar's checked
            // state.
            Trace.LogEnter();
            if (item is RecorderToolbarItems)
            {
                RecorderToolbarItems toolbarItem = RecorderToolbarItems.Nothing;
                toolbarItem = (RecorderToolbarItems) item;
                if (toolbarItem != RecorderToolbarItems.Nothing)
                {
                    return this.correctionToolbar.GetChecked(toolbarItem);
                }
            }
            else if (item is RTFToolbarItems)
            {
                RTFToolbarItems toolbarItem = RTFToolbarItems.None;
                toolbarItem = (RTFToolbarItems) item;
                if (toolbarItem != RTFToolbarItems.None)
                {
                    return this.correctionToolbar.GetChecked(toolbarItem);
                }
            }

            return null;
        }

        //--------------------------------------------------------------------------------------------------------
        // SetEnabled
        //--------------------------------------------------------------------------------------------------------
        private void SetEnabled(Object item, bool value)
        {
            // Every enable change goes to the toolbar and, when the item is Finish or SaveAsDraft,
            // to the matching button as well.
            Trace.LogEnter(value);
            correctionToolbar.SetEnable(item, value);
            SetButtonEnabled(item, value);
        }

        /// <summary>
        /// Set the enable state of the Correction menu if it contains a corresponding item.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="value"></param>
        private void SetButtonEnabled(Object item, bool value)
        {
            // item must not be null, because ToString is called on it. Items that have no button
            // are ignored.
            Trace.LogEnter(value);
            if (_correctionButtons != null)
            {
                // Set the button if it exists.
                if (_correctionButtons.ContainsKey(item.ToString()))
                {
                    _correctionButtons[item.ToString()].Enabled = value;

                }
            }
        }

        //--------------------------------------------------------------------------------------------------------
        // SetVisible
        //--------------------------------------------------------------------------------------------------------
        private void SetVisible(Object item, bool value)
        {
            // The IsReadOnly setter uses this to hide Switch, SaveAsDraft and Finish in read-only
            // mode; the buttons follow the toolbar.
            Trace.LogEnter(value);
            correctionToolbar.SetVisible(item, value);
            SetButtonVisible(item, value);
        }

        private void SetButtonVisible(Object item, bool value)
        {
            Trace.LogEnter(value);
            if (_correctionButtons != null)
            {
                if (_correctionButtons.ContainsKey(item.ToString()))
                {
                    _correctionButtons[item.ToString()].Visible = value;
                }
            }
        }

        //--------------------------------------------------------------------------------
        // GetBookmarkName
        //--------------------------------------------------------------------------------
        public string GetBookmarkName(int index)
        {
            // Returns the tag's name only when Tern reports its type as 1, the same type
            // ReloadDocument keeps; otherwise returns null.
            Trace.LogEnter(index);
            if (_tern.InvokeRequired)
            {
                return
                    (string)
                        _tern.Invoke(
                            new TemplatedDelegate<string, int>(GetBookmarkName), new object[] {index});
            }
            int Type;
            string TagName = "";
            _tern.TerGetTagName(index, out TagName, out Type);
            if (Type == 1)
            {
                return TagName;
            }
            return null;
        }

        //--------------------------------------------------------------------------------
        // Open
        //--------------------------------------------------------------------------------
        public bool Open(string rtfFilePath)
        {
            // Loads an RTF file into Tern and reports whether it also passed validation. _fileName
            // is set first, so Save and Close use this path even if loading fails. Read or load
            // errors become RtfDocumentNotValidException. A validation failure only returns false,
            // with the text already loaded. The finally block sets Tern's modified flag to true in
            // every case.
            Trace.LogEnter(rtfFilePath);
            if (_tern.InvokeRequired)
            {
                return (bool) _tern.Invoke(new TemplatedDelegate<bool, string>(Open), new object[] {rtfFilePath});
            }
            bool isRtfValid = false;
            _fileName = rtfFilePath;
            try
            {
                //Read file RTF
                string text = ObjectFactory.GetInstance<IOOperation>().ReadAllText(rtfFilePath);
                _tern.SetTerBuffer(text, "");
                try
                {
                    _correctionControlHelper.ValidateRTFFile(rtfFilePath);
                    isRtfValid = true;
                }
                catch
                {
                }
                return isRtfValid;
            }
            catch (Exception)
            {
                throw new RtfDocumentNotValidException(rtfFilePath);
            }
            finally
            {
                SetModificationFlag(true);
            }
        }

        //--------------------------------------------------------------------------------
        // SetCursorPositionAtDocEnd
        //--------------------------------------------------------------------------------
        public bool SetCursorPositionAtDocEnd(bool repaint)
        {
            // Passes line -1 and column 0 to SetTerCursorPos. InsertNewLineAtEndOfDocument and
            // Close rely on this to put the caret at the end.
            Trace.LogEnter(repaint);
            if (_tern.InvokeRequired)
            {
                return (bool) _tern.Invoke(new TemplatedDelegate<bool, bool>(SetCursorPositionAtDocEnd), repaint);
            }
            return _tern.SetTerCursorPos(-1, 0, repaint);
        }

        //--------------------------------------------------------------------------------
        // GetAbsoluteCursorPosition
        //--------------------------------------------------------------------------------
        public int GetAbsoluteCursorPosition()
        {
            // Returns -1 when GetTerCursorPos fails. Close passes the result straight to
            // SelectText as the end of a selection that starts at 0.
            Trace.LogEnter();
            if (_tern.InvokeRequired)
            {
                return (int) _tern.Invoke(new TemplatedEmptyDelegate<int>(GetAbsoluteCursorPosition));
            }
            int TermDir = -1;
            int pos;
            if (_tern.GetTerCursorPos(out pos, ref TermDir))
            {
                return pos;
            }
            return -1;
        }

        //--------------------------------------------------------------------------------
        // GetCaretPosition
        //--------------------------------------------------------------------------------
        public int GetCaretPosition()
        {
            // Returns Tern's caret position; ScrollDocuemntToCursorPlace feeds the same kind of
            // value to SetAbsoluteCursorPosition.
            Trace.LogEnter();
            if (_tern.InvokeRequired)
            {
                return (int) _tern.Invoke(new Func<int>(GetCaretPosition));
            }
            return _tern.TerGetCaretPos();
        }

        //--------------------------------------------------------------------------------
        // SetCursorToSelecrionStart
        //--------------------------------------------------------------------------------
        public bool SetCursorToSelectionStart()
        {
            Trace.LogEnter();
            if (_tern.InvokeRequired)
            {
                return (bool) _tern.Invoke(new TemplatedEmptyDelegate<bool>(SetCursorToSelectionStart));
            }
            int endcol, endline, col, line;
            if (_tern.TerGetSelection(out line, out col, out endline, out endcol))
            {
                if (line < endline || (line == endline && col < endcol))
                {
                    return SetCursor(line, col, true);
                }
                return SetCursor(endline, endcol, true);
            }
            return false;
        }

        //--------------------------------------------------------------------------------
        // SetCursorToSelectionEnd
        //--------------------------------------------------------------------------------
        public bool SetCursorToSelectionEnd()
        {
            // Mirror of SetCursorToSelectionStart: it picks the later endpoint and moves the caret
            // without repainting.
            Trace.LogEnter();
            if (_tern.InvokeRequired)
            {
                return (bool) _tern.Invoke(new TemplatedEmptyDelegate<bool>(SetCursorToSelectionEnd));
            }
            int endcol, endline, col, line;
            if (_tern.TerGetSelection(out line, out col, out endline, out endcol))
            {
                if (line < endline || (line == endline && col < endcol))
                {
                    return SetCursor(endline, endcol, false);
                }
                return SetCursor(line, col, false);
            }
            return false;
        }

        //--------------------------------------------------------------------------------
        // GetCursorPosition
        //--------------------------------------------------------------------------------
        public bool GetCursorPosition(out int CurLine, ref int CurCol)
        {
            // Off the UI thread, the arguments are boxed into an array. Invoke writes the out and
            // ref results back into that array, and they are copied out from indexes 0 and 1.
            Trace.LogEnter(CurCol);
            if (_tern.InvokeRequired)
            {
                CurLine = 0;
                object[] parameters = new object[] {CurLine, CurCol};
                bool result =
                    (bool)
                        _tern.Invoke(
                            new TemplatedOutRefParamsDelegate<bool, int, int>(GetCursorPosition), parameters);
                CurLine = (int) parameters[0];
                CurCol = (int) parameters[1];
                return result;
            }
            return _tern.GetTerCursorPos(out CurLine, ref CurCol);
        }

        //--------------------------------------------------------------------------------
        // SelectText
        //--------------------------------------------------------------------------------
        public bool SelectText(int line, int pos_beg, int pos_end, bool rePaint)
        {
            // Selects columns pos_beg to pos_end on a single line.
            Trace.LogEnter(line, pos_beg, pos_end, rePaint);
            if (_tern.InvokeRequired)
            {
                return (bool)
                    _tern.Invoke(new TemplatedFourParamsDelegate<bool, int, int, int, bool>(this.SelectText),
                        new object[] {line, pos_beg, pos_end, rePaint});
            }
            return _tern.SelectTerText(line, pos_beg, line, pos_end, rePaint);
        }

        //--------------------------------------------------------------------------------
        // SelectAll
        //--------------------------------------------------------------------------------
        public bool SelectAll(bool repaint)
        {
            Trace.LogEnter(repaint);
            if (_tern.InvokeRequired)
            {
                return (bool) _tern.Invoke(new TemplatedDelegate<bool, bool>(SelectAll), repaint);
            }
            return _tern.SelectTerText(0, -1, int.MaxValue, -1, false);
        }

        //--------------------------------------------------------------------------------
        // SelectText
        //--------------------------------------------------------------------------------
        public bool SelectText(int startPosition, int endPosition, bool rePaint)
        {
            // Selects between two absolute positions by passing -1 for both columns; Close uses it
            // to select from 0 to the end.
            Trace.LogEnter(startPosition, endPosition, rePaint);
            if (_tern.InvokeRequired)
            {
                return (bool)
                    _tern.Invoke(new TemplatedThreeParamsDelegate<bool, int, int, bool>(this.SelectText),
                        startPosition, endPosition, rePaint);
            }
            return _tern.SelectTerText(startPosition, -1, endPosition, -1, rePaint);
        }

        //--------------------------------------------------------------------------------
        // SelectText
        //--------------------------------------------------------------------------------
        public bool SelectText(int firstLine, int firstCol, int lastLine, int lastCol, bool repaint)
        {
            // Full line/column form; the other SelectText overloads differ only in the arguments
            // they pass to SelectTerText.
            Trace.LogEnter(firstLine, firstCol, lastLine, lastCol, repaint);
            if (_tern.InvokeRequired)
            {
                return (bool)
                    _tern.Invoke(
                        new TemplatedFiveParamsDelegate<bool, int, int, int, int, bool>(this.SelectText),
                        firstLine, firstCol, lastLine, lastCol, repaint);
            }
            return _tern.SelectTerText(firstLine, firstCol, lastLine, lastCol, repaint);
        }

        //--------------------------------------------------------------------------------
        // FindText - Find the first Instance of text within correction's content according to flags from startPos
        //--------------------------------------------------------------------------------
        public int FindText(string text, int flags, int startPos)
        {
            // Searches with an empty replacement string. flags and startPos go to
            // TerSearchReplace2 unchanged, and Tern's integer result is returned as is.
            Trace.LogEnter(text, flags, startPos);
            if (_tern.InvokeRequired)
            {
                return (int)
                    _tern.Invoke(
                        new TemplatedThreeParamsDelegate<int, string, int, int>(this.FindText),
                        text, flags, startPos);
            }
            string terText;

            // We no longer expose the option to replace text via the UI so this is a two parameter find (original text and blank replacement text)
            terText = String.Empty;
            return _tern.TerSearchReplace2(text, terText, flags, startPos, -1);
        }

        //--------------------------------------------------------------------------------
        // TestSimulateKeyDown
        //--------------------------------------------------------------------------------
        internal void TestSimulateKeyDown(Keys keys)
        {
            // Sends a key straight into Tern_OnKeyDown with a null sender, so only the edit-flag
            // and hotkey logic runs, not Tern's own key handling.
            Trace.LogEnter();
            Tern_OnKeyDown(null, new KeyEventArgs(keys));
        }

        //--------------------------------------------------------------------------------
        // Close
        //--------------------------------------------------------------------------------
        internal void Close()
        {
            // Tears the document down in independent steps, each with its own catch, so one
            // failure does not stop the rest. The steps are: close the Find dialog, select all
            // text, delete the .BU backup next to the file, forget the file name, then delete the
            // selection.
            Trace.LogEnter();
            if (_frmRecognizerControlFind != null)
            {
                _frmRecognizerControlFind.Close();
            }

            try
            {
                // Moves the caret to the end and selects from 0 to that absolute position, so
                // TerDeleteBlock below removes the whole text.
                SetCursorPositionAtDocEnd(true);
                int CorPosAfter = GetAbsoluteCursorPosition();
                SelectText(0, CorPosAfter, true);
            }
            catch (Exception ex)
            {
                Trace.LogDebug(ex);
            }

            // Remove the backup RTF file
            try
            {
                // Path.ChangeExtension replaces the extension and adds the dot, so doc.rtf becomes
                // doc.BU; Save builds the same name from ".BU".
                string path = Path.ChangeExtension(_fileName, "BU");
                IOOperation ioOperation = ObjectFactory.GetInstance<IOOperation>();
                if (ioOperation.FileExists(path))
                {
                    ioOperation.DeleteFile(path);
                }
            }
            catch (Exception ex)
            {
                Trace.LogDebug(ex);
            }

            // Cleared after the backup path is built, so DocumentFilePath returns empty until the
            // next Open.
            _fileName = string.Empty;
            try
            {
                _tern.TerDeleteBlock(true);
            }
            catch (Exception ex)
            {
                Trace.LogDebug(ex);
            }
        }

        //--------------------------------------------------------------------------------
        // GetBookmarksNumber
        //--------------------------------------------------------------------------------
        private int GetBookmarksNumber()
        {
            // Builds BookmarkRealOrder on first use by calling ReloadDocument. Later calls return
            // the cached count until ReloadDocument runs again or the list is replaced.
            Trace.LogEnter();
            if (_tern.InvokeRequired || _tern.InvokeRequired)
            {
                return (int)_tern.Invoke(new TemplatedEmptyDelegate<int>(GetBookmarksNumber));
            }

            // Reload the document if BookmarkRealOrder is null
            if (BookmarkRealOrder == null)
            {
                ReloadDocument();
            }
            return BookmarkRealOrder.Count;
        }

        //--------------------------------------------------------------------------------
        // ReloadDocument
        //--------------------------------------------------------------------------------
        public void ReloadDocument()
        {
            // Rebuilds BookmarkRealOrder from Tern's tags. It scrolls to the caret, repaginates,
            // reads the tag count, collects each type-1 tag with its position, sorts the list with
            // TernBookmarkComparer and finally refreshes Pictures.
            Trace.LogEnter();
            if (_tern.InvokeRequired)
            {
                _tern.Invoke(new VoidDelegate(ReloadDocument));
                return;
            }

            // The doc may have been reloaded after new RTF has been added.
            // We need to update the window area so that TernPicture can work properly
            ScrollDocuemntToCursorPlace();

            _tern.TerRepaginate(true);
            int Type;
            string BookmarkName = "";

            // With index -1, TerGetTagName's return value is used as the tag count, both for the
            // list's capacity and as the loop bound.
            int TagNos = _tern.TerGetTagName(-1, out BookmarkName, out Type);
            //this assumes that we have only bookmark in our document so no need to check TAG type
            BookmarkRealOrder = new List<TernBookmark>(TagNos);

            // Reads indexes 1 through TagNos - 1. Tags whose type is not 1 are skipped, so the
            // list can be shorter than TagNos.
            for (int i = 1; i < TagNos; i++)
            {
                _tern.TerGetTagName(i, out BookmarkName, out Type);
                if (Type == 1)
                {
                    int LeftPos;
                    int TopPos = 0;
                    _tern.TerGetTagPos2(i, "", 1, out LeftPos, out TopPos);

                    BookmarkRealOrder.Add(new TernBookmark(BookmarkName, LeftPos, TopPos, i));
                }
            }
            // Sorting puts the bookmarks in TernBookmarkComparer's order, which need not match
            // Tern's tag order; each entry keeps its index i for later lookups.
            BookmarkRealOrder.Sort(new TernBookmarkComparer());

            // Do this only after we have the updated bookmarks!
            GetPicturesFromText();
        }

        /// <summary>
        /// Update the Tern Pictures list for the current document.
        /// </summary>
        public void GetPicturesFromText()
        {
            // Replaces Pictures with what Tern extracts from its buffer. Unlike most members, it
            // does not move the call onto the UI thread.
            Trace.LogEnter();

            // Here we do not need bookmarks+position.
            //We just need to extract info from buffer.
            this.Pictures = _tern.GetPicturesFromText();
        }

        //--------------------------------------------------------------------------------
        // GetSelectedText
        //--------------------------------------------------------------------------------
        public string GetSelectedText()
        {
            // Plain text of the current selection; HandleRTFToolClick uses it to fill in the Find
            // dialog.
            Trace.LogEnter();
            if (_tern.InvokeRequired)
            {
                return (string) _tern.Invoke(new TemplatedEmptyDelegate<string>(GetSelectedText));
            }
            return _tern.TerGetTextSel();
        }

        //--------------------------------------------------------------------------------
        // DeselectText
        //--------------------------------------------------------------------------------
        public void DeselectText(bool rePaint)
        {
            Trace.LogEnter(rePaint);
            if (_tern.InvokeRequired)
            {
                _tern.Invoke(new TemplatedVoidDelegate<bool>(DeselectText), rePaint);
                return;
            }
            _tern.DeselectTerText(rePaint);
        }

        //--------------------------------------------------------------------------------
        // GetSelectionStart
        //--------------------------------------------------------------------------------
        public int GetSelectionStart()
        {
            // Converts the first endpoint Tern reports into an absolute position. Unlike
            // SetCursorToSelectionStart, it does not put the endpoints in order.
            Trace.LogEnter();
            if (_tern.InvokeRequired)
            {
                return (int) _tern.Invoke(new TemplatedEmptyDelegate<int>(GetSelectionStart));
            }
            int line, pos, endline, endpos;
            _tern.TerGetSelection(out line, out pos, out endline, out endpos);
            return ConvertRowColToAbs(line, pos);
        }

        //--------------------------------------------------------------------------------
        // GetSelectionEnd
        //--------------------------------------------------------------------------------
        public int GetSelectionEnd()
        {
            // Converts the second reported endpoint, again without ordering, so after a backwards
            // selection this can be smaller than GetSelectionStart.
            Trace.LogEnter();
            if (_tern.InvokeRequired)
            {
                return (int) _tern.Invoke(new TemplatedEmptyDelegate<int>(GetSelectionEnd));
            }
            int line, pos, endline, endpos;
            _tern.TerGetSelection(out line, out pos, out endline, out endpos);
            return ConvertRowColToAbs(endline, endpos);
        }

        //--------------------------------------------------------------------------------
        // DeselectTextEx
        //--------------------------------------------------------------------------------
        public void DeselectTextEx(bool rewind)
        {
            Trace.LogEnter(rewind);
            if (_tern.InvokeRequired)
            {
                _tern.Invoke(new TemplatedVoidDelegate<bool>(DeselectTextEx), rewind);
                return;
            }
            int line, pos, endline, endpos;
            _tern.TerGetSelection(out line, out pos, out endline, out endpos);

            _tern.DeselectTerText(true);
            // An empty selection is only deselected, and the caret stays where it is.
            if (pos == endpos && line == endline)
            {
                return;
            }
            if (rewind)
            {
                SetCursor(line, (endline == line) ? Math.Min(pos, endpos) : pos, true);
            }
            else
            {
                SetCursor(endline, (endline == line) ? Math.Max(pos, endpos) : endpos, true);
            }
        }

        //--------------------------------------------------------------------------------
        // SetAbsoluteCursorPosition
        //--------------------------------------------------------------------------------
        public bool SetAbsoluteCursorPosition(int absolutePos, bool repaint)
        {
            // Passes -1 as the column, as CorrectionPosition does, so the first argument is an
            // absolute position.
            Trace.LogEnter(absolutePos, repaint);
            if (_tern.InvokeRequired)
            {
                return (bool) _tern.Invoke(new TemplatedTwoParamsDelegate<bool, int, bool>(
                    this.SetAbsoluteCursorPosition), absolutePos, repaint);
            }
            return _tern.SetTerCursorPos(absolutePos, -1, repaint);
        }

        //--------------------------------------------------------------------------------
        // Save
        //--------------------------------------------------------------------------------
        public bool Save()
        {
            // Writes Tern's content to the file given to Open and returns SaveTerFile's result.
            // Deleting the .BU backup is tried whether or not the save succeeded, and any error
            // there is ignored. Neither Tern's modified flag nor IsRTFModified is reset here.
            Trace.LogEnter();
            if (_tern.InvokeRequired)
            {
                return (bool) _tern.Invoke(new TemplatedEmptyDelegate<bool>(Save), null);
            }
            bool result = _tern.SaveTerFile(_fileName);

            // Remove the BU file
            try
            {
                ObjectFactory.GetInstance<IOOperation>().DeleteFile((Path.ChangeExtension(_fileName, ".BU")));
            }
            catch
            {
            }

            return result;
        }

        //--------------------------------------------------------------------------------
        // SetCursor
        //--------------------------------------------------------------------------------
        public bool SetCursor(int line, int col, bool rePaint)
        {
            // Line/column form of the caret setter, used by the selection helpers.
            Trace.LogEnter(line, col, rePaint);
            if (_tern.InvokeRequired)
            {
                return
                    (bool)
                        _tern.Invoke(
                            new TemplatedThreeParamsDelegate<bool, int, int, bool>(this.SetCursor),
                            line, col, rePaint);
            }
            return _tern.SetTerCursorPos(line, col, rePaint);
        }

        //--------------------------------------------------------------------------------
        // GetCurrentLine
        //--------------------------------------------------------------------------------
        public string GetCurrentLine()
        {
            // Takes the first value GetCursorPosition returns as the line number for TerGetLine
            // and returns that line's text; the positions array is discarded.
            Trace.LogEnter();
            if (_tern.InvokeRequired)
            {
                return (string) _tern.Invoke(new TemplatedEmptyDelegate<string>(GetCurrentLine), null);
            }
            int[] positions;
            string result;
            int TermDir = 0;
            int line;
            GetCursorPosition(out line, ref TermDir);
            _tern.TerGetLine(line, out result, out positions);
            return result;
        }

        //--------------------------------------------------------------------------------
        // IsDocumentModified
        //--------------------------------------------------------------------------------
        public bool IsDocumentModified()
        {
            // Reads Tern's own modified flag, which Open and InsertsDummyAtBookmarks force to true
            // through SetModificationFlag. It is independent of IsRTFModified.
            Trace.LogEnter();
            if (_tern.InvokeRequired)
            {
                return (bool) _tern.Invoke(new TemplatedEmptyDelegate<bool>(IsDocumentModified));
            }
            return _tern.TerIsModified();
        }

        internal void SetFocus()
        {
            Trace.LogEnter();
            // Focuses the properties host first and Tern last, so focus ends in the editor.
            dictationPropertiesElementHost.Focus();
            _tern.Focus();
        }

        internal void DeleteBookmark(string bookmarkName)
        {
            Trace.LogEnter(bookmarkName);
            if (_tern.InvokeRequired)
            {
                _tern.Invoke(new TemplatedVoidDelegate<string>(DeleteBookmark), bookmarkName);
                return;
            }

            // Removes a bookmark by name. Tern_Preprocess deletes bookmarks too, before actions
            // 606 and 607.
            _tern.TerDeleteBookmark(bookmarkName);
        }

        public string GetButtonText(RecorderToolbarItems recorderToolbarItems)
        {
            Trace.LogEnter();
            return correctionToolbar.GetButtonText(recorderToolbarItems);
        }

        public bool GetEnabled(Object recorderToolbarItems)
        {
            Trace.LogEnter();
            return correctionToolbar.GetEnabled(recorderToolbarItems);
        }

        public bool GetVisible(RecorderToolbarItems recorderToolbarItems)
        {
            Trace.LogEnter();
            // The toolbar is queried with the item's name string rather than the enum value.
            return correctionToolbar.GetVisible(recorderToolbarItems.ToString());
        }

        public bool GetBookmarkPosition(int index, out int CurLine, ref int CurCol)
        {
            // index is a tag index, the same kind of number ReloadDocument stores in each
            // TernBookmark. Off the UI thread, the out and ref results come back through slots 1
            // and 2 of the argument array.
            Trace.LogEnter(index, CurCol);
            if (_tern.InvokeRequired)
            {
                CurLine = 0;
                object[] parameters = new object[] { index, CurLine, CurCol };
                bool result =
                    (bool)
                        _tern.Invoke(
                            new BookmarkPositionDelegate(GetBookmarkPosition), parameters);
                CurLine = (int)parameters[1];
                CurCol = (int)parameters[2];
                return result;
            }
            return _tern.TerGetTagPos2(index, "", 1, out CurLine, out CurCol);
        }

        public void ConvertAbsToCol(int position, out int line, out int col)
        {
            // C# does not allow out parameters inside a lambda, so the cross-thread branch writes
            // into local copies and assigns them afterwards. line and col start at 0.
            Trace.LogEnter(position);
            line = 0;
            col = 0;
            if (_tern.InvokeRequired)
            {
                int invokedLine = 0, invokedCol = 0;
                _tern.Invoke(new Action(() => ConvertAbsToCol(position, out invokedLine, out invokedCol)));
                line = invokedLine;
                col = invokedCol;
                return;
            }
            _tern.TerAbsToRowCol(position, out line, out col);
        }

        public int ConvertRowColToAbs(int row, int col)
        {
            // GetSelectionStart and GetSelectionEnd use this to turn Tern's line/column pairs into
            // absolute positions.
            Trace.LogEnter(row, col);
            if (_tern.InvokeRequired)
            {
                return
                    (int)
                        _tern.Invoke(new TemplatedTwoParamsDelegate<int, int, int>(this.ConvertRowColToAbs), row, col);
            }
            return _tern.TerRowColToAbs(row, col);
        }

        private void ScrollDocuemntToCursorPlace()
        {
            // Sets the caret to its own current position with repaint on, which makes Tern redraw
            // around the caret. ReloadDocument calls this first, for the window-area update its
            // comment describes.
            Trace.LogEnter();
            if (_tern.InvokeRequired)
            {
                _tern.Invoke(new VoidDelegate(ScrollDocuemntToCursorPlace));
                return;
            }
            int pos = _tern.TerGetCaretPos();
            SetAbsoluteCursorPosition(pos, true);
        }

        public void SetDictationPropertiesPanelVM(DictationPropertiesVM dictationPropertiesVM)
        {
            Trace.LogEnter();
            // The WPF panel binds to whatever view model is set as its DataContext, so assigning a
            // new one rebinds the whole panel.
            SRControlHelper.SetDictationPropertiesPanelDataContext(dictationPropertiesElementHost, dictationPropertiesVM);
        }

        internal void UncheckDictPropToolbarButton()
        {
            Trace.LogEnter();
            correctionToolbar.UncheckDictPropToolbarButton();
        }

        internal void RefreshTernControl()
        {
            Trace.LogEnter();

            // Reads the caret and writes it straight back with repaint on, forcing a redraw at the
            // same place. It runs on the calling thread, with no InvokeRequired check.
            int pos;
            int termDir = 0;
            _tern.GetTerCursorPos(out pos, ref termDir);
            _tern.SetTerCursorPos(pos, termDir, true);// true == rePaint.
        }

        //---------------------------------------------
        // Properties
        //---------------------------------------------
        public List<TernBookmark> BookmarkRealOrder { get; set; }

        /// <summary>
        /// The path last given to Open, or empty after Close.
        /// </summary>
        internal string DocumentFilePath
        {
            get { return _fileName; }
        }

        public CorrectionToolbar CorrectionToolbar
        {
            get { return correctionToolbar; }
        }

        internal bool UseRibbon
        {
            set { this.correctionToolbar.UseRibbon = value; }
        }

        /// <summary>
        /// Keeps only the paragraph attribute bits 1024, 1, 2 and 2048 at the caret's paragraph and
        /// adds them up. attr 1027 (1024 + 2 + 1) gives 1027, which matches none of the values
        /// HandleRTFToolClick compares with, so every alignment command may run; attr 2 gives 2,
        /// which blocks only AlignRight.
        /// </summary>
        public int LineAligment
        {
            get
            {
                int line;
                int termDir = 0;
                // GetTerCursorPos's first output is used as the line argument for TerGetParaInfo.
                _tern.GetTerCursorPos(out line, ref termDir);
                int para, scriptLine, header, footer, indentl, indentr, ospace, aspace, pbefore, pafter, cell;
                int attr;
                _tern.TerGetParaInfo(line, out para, out scriptLine, out header, out footer, out indentl, out indentr, out ospace, out aspace, out pbefore, out pafter, out cell, out attr);
                return (attr & 1024) + (attr & 1)
                       + (attr & 2) + (attr & 2048);
            }
        }

        /// <summary>
        /// Setting stores the value and moves Tern's caret there as an absolute position, without
        /// repainting. Getting returns the stored value, not the current caret, so the two differ
        /// once the caret moves.
        /// </summary>
        public int CorrectionPosition
        {
            get { return _correctionPosition; }
            set
            {
                _correctionPosition = value;
                _tern.SetTerCursorPos(value, -1, false);
            }
        }

        /// <summary>
        /// Reading this can rebuild the bookmark list through GetBookmarksNumber and
        /// ReloadDocument, which repaginates and redraws at the caret.
        /// </summary>
        public int BookmarkCount
        {
            get { return GetBookmarksNumber(); }
        }

        //--------------------------------------------------------------------------------
        // RTFText
        //--------------------------------------------------------------------------------
        public string RTFText
        {
            // Raw RTF of the document. Reading returns Tern's buffer; writing replaces it but is
            // silently ignored while Tern is read-only.
            get
            {
                return GetRtfText();
            }
            set
            {
                SetRtfText(value);
            }
        }

        private string GetRtfText()
        {
            Trace.LogEnter();
            if (_tern.InvokeRequired)
            {
                return (string)_tern.Invoke(new TemplatedEmptyDelegate<string>(GetRtfText));
            }
            return _tern.GetTerBuffer();
        }

        public void SetModificationFlag(bool modified)
        {
            Trace.LogEnter(modified);
            if (_tern.InvokeRequired)
            {
                _tern.Invoke(new TemplatedVoidDelegate<bool>(SetModificationFlag), modified);
                return;
            }
            // Sets Tern's own modified flag, which IsModified and IsDocumentModified read back;
            // IsRTFModified is not touched.
            _tern.TerSetModify(modified);
        }

        private void SetRtfText(string text)
        {
            Trace.LogEnter(text);
            if (_tern.InvokeRequired)
            {
                _tern.Invoke(new TemplatedVoidDelegate<string>(SetRtfText), text);
                return;
            }
            // In read-only mode the assignment is dropped without any error.
            if (_tern.ReadOnlyMode)
            {
                return;
            }
            _tern.SetTerBuffer(text, "");
        }

        //--------------------------------------------------------------------------------
        // Text - Plain text
        //--------------------------------------------------------------------------------
        public string Text
        {
            // Plain-text view. Reading selects everything to copy out the text, restores the
            // previous selection, then restores the caret with repaint, and returns "" instead of
            // null. It calls Tern directly, with no InvokeRequired check.
            get
            {
                // Remember current state
                int CurPos = GetAbsoluteCursorPosition();
                int EndCol, Start, EndCursor, col;

                // Record the currently selected text.
                _tern.TerGetSelection(out Start, out col, out EndCursor, out EndCol);

                // Select all and extract the entire plain text.
                _tern.SelectTerText(0, -1, int.MaxValue, -1, false);
                string rslt = _tern.TerGetTextSel();

                // Restore the original selection.
                _tern.SelectTerText(Start, col, EndCursor, EndCol, false);

                // Resture the original cursor
                SetAbsoluteCursorPosition(CurPos, true);
                if (string.IsNullOrEmpty(rslt))
                {
                    return "";
                }
                return rslt;
            }
            set
            {
                // Writing replaces the whole content: select all, delete, then insert the new text
                // at -1, -1. The write is ignored in read-only mode.
                if (_tern.ReadOnlyMode)
                {
                    return;
                }
                _tern.SelectTerText(0, -1, int.MaxValue, -1, false);
                _tern.TerDeleteBlock(false);
                _tern.TerInsertText(value, -1, -1, false);
            }
        }

        //--------------------------------------------------------------------------------
        //IsReadOnly
        //--------------------------------------------------------------------------------
        public bool IsReadOnly
        {
            get
            {
                // Reads Tern's read-only mode, the same value IsRTFReadOnly returns; any exception
                // yields false.
                try
                {
                    return _tern.ReadOnlyMode;
                }
                catch
                {
                    return false;
                }
            }
            set
            {
                // Switches the control between editing and viewing. CancelClose is labelled Close
                // when read-only and Cancel otherwise, Switch, SaveAsDraft and Finish are hidden
                // when read-only, the toolbar is refreshed, and IsRTFReadOnly then sets Tern's
                // mode and refreshes again. A failure at any step is swallowed and the later steps
                // are skipped.
                try
                {
                    SetButtonText(RecorderToolbarItems.close,
                        (value ? ToolbarStrings.TOOL_CAPTION_CLOSE : ToolbarStrings.TOOL_CAPTION_CANCEL));
                    SetVisible(RecorderToolbarItems.Switch, !value);

                    SetVisible(RecorderToolbarItems.suspend, !value);
                    SetVisible(RecorderToolbarItems.finish, !value);

                    UpdateToolbarHandler(null);
                    IsRTFReadOnly = value;
                }
                catch
                {
                }
            }
        }
        //--------------------------------------------------------------------------------
        // IsRTFReadOnly
        //--------------------------------------------------------------------------------
        public bool IsRTFReadOnly
        {
            get
            {
                try
                {
                    return _tern.ReadOnlyMode;
                }
                catch
                {
                    return false;
                }
            }
            set
            {
                try
                {
                    // Setting the mode also refreshes the toolbar, so enable states follow at
                    // once. Captions and visibility are changed only by the IsReadOnly setter.
                    // Exceptions are swallowed.
                    _tern.ReadOnlyMode = value;
                    UpdateToolbarHandler(null);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Plain property over _isRTFModified with no side effects. Nothing in this control clears
        /// it on Save or Open.
        /// </summary>
        public bool IsRTFModified
        {
            get { return _isRTFModified; }
            set { _isRTFModified = value; }
        }

        public CorrectionVolumeMeterVM VolumeMeterVM{ get; private set;	}

        //--------------------------------------------------------------------------------
        // IsModified
        //--------------------------------------------------------------------------------
        public bool IsModified()
        {
            // Same value as IsDocumentModified: Tern's own modified flag, not IsRTFModified.
            Trace.LogEnter();
            if (_tern.InvokeRequired)
            {
                return (bool)_tern.Invoke(new TemplatedEmptyDelegate<bool>(IsModified));
            }
            return _tern.TerIsModified();
        }

        /// <summary>
        /// Keeps the dictation-properties panel and the toolbar's properties button in step. The
        /// getter reads only the host's visibility.
        /// </summary>
        public bool IsDictationPropertiesPanelVisible
        {
            get
            {
                return dictationPropertiesElementHost.Visible;
            }
            set
            {
                dictationPropertiesElementHost.Visible = value;
                correctionToolbar.IsDictationPropertiesButtonChecked = value;
            }
        }
    }
}
