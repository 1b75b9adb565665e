/*
 * Runs a modal choice dialog and returns the chosen option as an integer. Callers set the message,
 * icon, optional error line, help link and speaker or language picker, then configure buttons by
 * index through SetButtonOptions, which grows _buttons and adds each button to the flow panel. A
 * left click, or Enter or Space on a focused button, goes through ExecuteButtonFunctionality. That
 * method runs a callback, runs a Func<int>, or stores a fixed result, and _dialogResult then
 * becomes the return value of the ShowDialog overloads. Escape sets CancelID only when
 * IsCancelable is true. The speaker-count and language pickers share the one combo box, so only
 * one of them can be used per dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Diagnostics;
using System.Runtime.InteropServices;
using SpeechExec.Core.UI.WinForms.Controls;
using SpeechExec.Core.UI.WinForms.Styling;
using SpeechExec.Core.UI.WinForms.Properties;
using SpExec.Core.UI.Resources;

using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Common.Property;

using Trace = Zentevik.GALNENIA.SpeechExec.Trace;

namespace SpeechExec.Core.UI.WinForms.Forms
{
    public partial class FrmTaskDialog : FrmCoreBase
    {
        #region Fields

        /// <summary>
        /// Backing value for the DoNotShowAgain binding made in InitializeUI; CancelForm resets it
        /// to false.
        /// </summary>
        private bool _DoNotShowAgain;

        /// <summary>
        /// Buttons in index order; the index is what SetButtonOptions and the click handlers use.
        /// The list only grows, through AddButtonIfNotExist.
        /// </summary>
        private List<RoundedPanelButton> _buttons = new List<RoundedPanelButton>();

        /// <summary>
        /// Result stored by CancelForm, and preset by ShowDialog(owner) for cancelable dialogs so a
        /// close without a button press still returns it.
        /// </summary>
        public const int CancelID = 999;

        /// <summary>
        /// Width applied to every button created in AddButtonIfNotExist, so all buttons share one
        /// width.
        /// </summary>
        public readonly int ButtonWidth;

        /// <summary>
        /// Returned by every ShowDialog overload and by DialogResult; stays 0 unless a button,
        /// CancelForm or ShowDialog(owner) sets it.
        /// </summary>
        private int _dialogResult;

        #endregion

        #region CTOR

        public FrmTaskDialog()
        {
            Trace.LogEnter(nameof(FrmTaskDialog), nameof(FrmTaskDialog));
            InitializeComponent();

            // Read before any button exists, so later buttons cannot widen the panel and change
            // the width they are given.
            ButtonWidth = flowLayoutPanel.Width;

            InitializeUI();
        }

        #endregion

        #region Private Methods

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        private void InitializeUI()
        {
            Trace.LogEnter(nameof(FrmTaskDialog), nameof(InitializeUI));

            BackColor = Color.White;
            // _buttons is still empty here; the same reset runs again from the MouseEnter handler
            // once buttons exist.
            resetButtonBackColors();

            // Escape and CancelForm do nothing until a caller sets this to true.
            IsCancelable = false;

            lblMessage.ForeColor = StyleConstants.DefaultForeColor;
            chkDoNotShowAgain.ForeColor = StyleConstants.DefaultForeColor;

            /// Number of speakers
            lblNumberOfSpeakers.ForeColor = StyleConstants.DefaultForeColor;
            cmbNumberOfSpeakers.ForeColor = StyleConstants.DefaultForeColor;
            cmbNumberOfSpeakers.BackColor = Color.White;

            Shown += (sender, e) => { ActiveControl = ActiveControl; }; // To remove default highlight
            // OnPropertyChanged writes the checkbox state into DoNotShowAgain as soon as Checked
            // changes, without waiting for validation.
            chkDoNotShowAgain.DataBindings.Add("Checked", this, "DoNotShowAgain").DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
            using (Bitmap shieldBitmap = Resources.vista_shield_A_16x16)
            {
                IntPtr shieldHicon = shieldBitmap.GetHicon();
                using (System.Drawing.Icon shieldIcon = System.Drawing.Icon.FromHandle(shieldHicon))
                {
                    uacProvider.Icon = (System.Drawing.Icon)shieldIcon.Clone();
                }
                if (Environment.OSVersion.Platform == PlatformID.Win32NT) DestroyIcon(shieldHicon);
            }

            // Both stay hidden until DoNotShowCheckBoxText, SetNumberOfSpeakers or
            // SetVoiceRecognitionLanguages makes them visible.
            chkDoNotShowAgain.Visible = false;
            panNumberOfSpeakers.Visible = false;
            StartPosition = FormStartPosition.CenterScreen;
            // Lets FrmAdvancedMessageBox_KeyDown see Enter, Space and Escape even while a button
            // has focus.
            KeyPreview = true;
        }

        #region Error provider

        // Admin privileges
        public bool NeedAdminPrivileges
        {
            set
            {
                // Only the first button is marked, and only if it already exists, so set this
                // after configuring index 0. Assigning false leaves an existing mark in place.
                if (value == true && _buttons.Count > 0)
                {
                    uacProvider.SetError(_buttons[0].UACProvider, Strings.WARNING_YOU_NEED_ADMIN_PRIVS);
                    uacProvider.SetIconAlignment(_buttons[0].UACProvider, ErrorIconAlignment.TopLeft);
                }
            }
        }

        #endregion

        #endregion

        #region Public Properties

        public bool DoNotShowAgain
        {
            get { return _DoNotShowAgain; }
            set { _DoNotShowAgain = value; }
        }

        public System.Drawing.Icon Icon
        {
            set
            {
                // The picture box takes the bitmap's size, whereas IconAsImage keeps the box at
                // its current size.
                pbIcon.Image = value.ToBitmap();
                pbIcon.Size = pbIcon.Image.Size;
            }
        }

        public System.Drawing.Image IconAsImage
        {
            set
            {
                pbIcon.Image = value;
            }
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public string Message
        {
            get { return lblMessage.Text; }
            set
            {
                // An empty value hides the label and leaves its previous text unchanged.
                if (string.IsNullOrEmpty(value))
                {
                    lblMessage.Visible = false;
                }
                else
                {
                    lblMessage.Text = value;
                }
            }
        }

        public string DoNotShowCheckBoxText
        {
            get { return chkDoNotShowAgain.Text; }
            set
            {
                // Any assignment shows the checkbox, even one with an empty text.
                chkDoNotShowAgain.Visible = true;
                chkDoNotShowAgain.Text = value;
            }
        }

        /// <summary>
        /// Read by CancelForm and ShowDialog(owner).
        /// </summary>
        public bool IsCancelable { get; set; }

        // Error message
        public string ErrorMessage
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    lblErrorMessage.Text = value;
                    bool helpLinkPresent = false;
                    // lnkHelpLink is not in the designer's flow panel; it is there only if a
                    // HelpLinkUrl was set earlier.
                    if (this.flowLayoutPanel.Controls.Contains(lnkHelpLink))
                    {
                        helpLinkPresent = true;
                    }
                    // Clear also removes any buttons that AddButtonIfNotExist already put in the
                    // panel. They stay in _buttons but are not added back, so set this before any
                    // SetButtonOptions call.
                    flowLayoutPanel.Controls.Clear();
                    flowLayoutPanel.Controls.Add(lblErrorMessage);
                    flowLayoutPanel.Controls.Add(lblMessage);
                    if (helpLinkPresent)
                    {
                        flowLayoutPanel.Controls.Add(lnkHelpLink);
                    }
                    flowLayoutPanel.Controls.Add(panNumberOfSpeakers);
                    flowLayoutPanel.Controls.Add(chkDoNotShowAgain);
                    if (helpLinkPresent)
                    {
                        this.Height += lnkHelpLink.Height;
                    }
                    // The form height grows by the error line's height on every non-empty
                    // assignment, plus the link's height when the link is present.
                    this.Height += lblErrorMessage.Height;
                }
            }
        }

        // HelpLinkUrl
        public string HelpLinkUrl
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // The tooltip shows the raw URL when the pointer hovers over the link text.
                    ToolTip helpLinkTip = new ToolTip();
                    helpLinkTip.SetToolTip(this.lnkHelpLink, value);
                    // The URL travels as LinkData and is read back in lnkHelpLink_LinkClicked.
                    lnkHelpLink.Links.Add(new LinkLabel.Link() { LinkData = value });
                    bool errorMessagePresent = false;
                    if (this.flowLayoutPanel.Controls.Contains(lblErrorMessage))
                    {
                        errorMessagePresent = true;
                    }
                    // Rebuilds the panel order as error line (if present), message, help link,
                    // picker panel, checkbox. As with ErrorMessage, buttons already added are
                    // dropped from the panel.
                    flowLayoutPanel.Controls.Clear();
                    if (errorMessagePresent)
                    {
                        flowLayoutPanel.Controls.Add(lblErrorMessage);
                    }
                    flowLayoutPanel.Controls.Add(lblMessage);
                    flowLayoutPanel.Controls.Add(lnkHelpLink);
                    flowLayoutPanel.Controls.Add(panNumberOfSpeakers);
                    flowLayoutPanel.Controls.Add(chkDoNotShowAgain);
                    if (errorMessagePresent)
                    {
                        this.Height += lblErrorMessage.Height;
                    }
                    this.Height += lnkHelpLink.Height;
                }
            }
        }

        public string HelpLinkDisplayedText
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    lnkHelpLink.Text = value;
                }
            }
        }

        // Number of speakers
        public int SelectedNumberOfSpeakersOption
        {
            get
            {
                try
                {
                    // Any failure, such as no selection or an item that is not an EnumValue,
                    // yields 0.
                    return ((EnumValue)cmbNumberOfSpeakers.SelectedItem).Value.Id;
                }
                catch (Exception)
                {
                    // Default selection
                    return 0;
                }
            }
            set
            {
                try
                {
                    // Single throws when no item or several items have this Id; either case, or a
                    // data source of another type, selects the first item instead. That fallback
                    // needs the list to hold at least one item.
                    cmbNumberOfSpeakers.SelectedItem = ((EnumValueCollection)cmbNumberOfSpeakers.DataSource).ToArray().Single(x => x.Value.Id == value);
                }
                catch (Exception)
                {
                    // Default selection
                    cmbNumberOfSpeakers.SelectedIndex = 0;
                }
            }
        }

        public string NumberOfSpeakersText
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    lblNumberOfSpeakers.Text = value;
                }
            }
        }

        /// <summary>
        /// Passed to HelpWrapperObject.Help when the multi-speaker link is clicked.
        /// </summary>
        public int MultiSpeakerHelpID { get; set; }

        public string MultiSpeakerHelpLinkDisplayedText
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    lnkMultiSpeakerHelpLink.Text = value;
                }
            }
        }

        // Voice Recognition Languages
        public string SelectedVoiceRecLanguageOption
        {
            get
            {
                try
                {
                    // Reads the same combo box as the speaker count, so it is meaningful only
                    // after SetVoiceRecognitionLanguages. A failed cast or an empty selection
                    // returns the fixed key shown below.
                    return ((ISeparatorComboBoxItem)cmbNumberOfSpeakers.SelectedItem).Key;
                }
                catch (Exception)
                {
                    // Default selection
                    return "alw-ASK";
                }
            }
            set
            {
                try
                {
                    // The cast succeeds only when DataSource is the List given to
                    // SetVoiceRecognitionLanguages.
                    cmbNumberOfSpeakers.SelectedItem = ((List<ISeparatorComboBoxItem>)(cmbNumberOfSpeakers.DataSource)).Single(x => x.Key == value);
                }
                catch (Exception)
                {
                    // Default selection
                    cmbNumberOfSpeakers.SelectedIndex = 0;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Picks one action per button in priority order: Callback, then Functionality, then the
        /// fixed DialogResult. A Callback receives the form and does not close it here.
        /// </summary>
        public void ExecuteButtonFunctionality(int buttonIndex)
        {
            Trace.LogEnter(nameof(FrmTaskDialog), nameof(ExecuteButtonFunctionality), "{0}", buttonIndex);

            Cursor = Cursors.Default;

            if (_buttons[buttonIndex].Callback != null)
            {
                _buttons[buttonIndex].Callback(this);
            }
            else if (_buttons[buttonIndex].Functionality != null)
            {
                int funcRes = _buttons[buttonIndex].Functionality();
                // For example, a Functionality returning 0 leaves the dialog open, while one
                // returning 5 stores 5 and closes.
                if (funcRes != 0) // In experimental keep on form != 0
                {
                    _dialogResult = funcRes;
                    base.Close();
                }
            }
            else
            {
                _dialogResult = _buttons[buttonIndex].DialogResult;
                base.Close();
            }
        }

        private void FrmAdvancedMessageBox_MouseEnter(object sender, EventArgs e)
        {
            Trace.LogEnter(nameof(FrmTaskDialog), nameof(FrmAdvancedMessageBox_MouseEnter));

            resetButtonBackColors();
        }

        private void resetButtonBackColors()
        {
            Trace.LogEnter(nameof(FrmTaskDialog), nameof(resetButtonBackColors));

            // Clears any hover colour by painting every button white again.
            _buttons.ForEach(button => { 
                button.BackColor = Color.White;
            });
        }

        public void SelectButton(int index)
        {
            Trace.LogEnter(nameof(FrmTaskDialog), nameof(SelectButton), "{0}", index);

            // An index past the last button is ignored.
            if (_buttons.Count > index)
            {
                ActiveControl = _buttons[index];
            }
        }

        #region Extensions

        /// <summary>
        /// Hides Form's DialogResult; code holding this dialog through a Form reference reads the
        /// base enum property, not this integer.
        /// </summary>
        public int DialogResult
        {
            get { return _dialogResult; }
        }

        public void SetButtonOptions(int buttonIndex, string title, string description, Action<Form> callback)
        {
            Trace.LogEnter(nameof(FrmTaskDialog), nameof(SetButtonOptions), "{0}, {1}, {2}", buttonIndex, title, description);

            SetButtonOptions(buttonIndex, title, description, String.Empty, callback);
        }

        public void SetButtonOptions(int buttonIndex, string title, string description, string descriptionHighlighted, Action<Form> callback)
        {
            Trace.LogEnter(nameof(FrmTaskDialog), nameof(SetButtonOptions), "{0}, {1}, {2}, {3}", buttonIndex, title, description, descriptionHighlighted);

            // Missing lower indexes are created too. Configuring index 2 first creates buttons 0,
            // 1 and 2, with the first two left blank.
            AddButtonIfNotExist(buttonIndex);
            _buttons[buttonIndex].Title = title;
            _buttons[buttonIndex].Description = description;
            _buttons[buttonIndex].DescriptionHighlighted = descriptionHighlighted;
            // A Callback or Functionality set on the same index by an earlier call stays assigned;
            // ExecuteButtonFunctionality uses the Callback first.
            _buttons[buttonIndex].Callback = callback;
            _buttons[buttonIndex].Text = "";
        }

        public void SetButtonOptions(int buttonIndex, string title, string description, string descriptionHighlighted, Func<int> functionality, bool isEnabled = true)
        {
            Trace.LogEnter(nameof(FrmTaskDialog), nameof(SetButtonOptions), "{0}, {1}, {2}", buttonIndex, title, description);

            AddButtonIfNotExist(buttonIndex);
            _buttons[buttonIndex].Title = title;
            _buttons[buttonIndex].Description = description;
            _buttons[buttonIndex].DescriptionHighlighted = descriptionHighlighted;
            // This Functionality takes effect only when the button has no Callback.
            _buttons[buttonIndex].Functionality = functionality;
            _buttons[buttonIndex].Text = "";
            _buttons[buttonIndex].IsEnabled = isEnabled;
        }

        public void SetButtonOptions(int buttonIndex, string title, string description, int dialogResult, System.Drawing.Image image = null)
        {
            Trace.LogEnter(nameof(FrmTaskDialog), nameof(SetButtonOptions), "{0}, {1}, {2}, {3}", buttonIndex, title, description, dialogResult);

            SetButtonOptions(buttonIndex, title, description, String.Empty, dialogResult, image);
        }

        public void SetButtonOptions(int buttonIndex, string title, string description, string descriptionHighlighted, int dialogResult, System.Drawing.Image image = null, bool isEnabled = true)
        {
            Trace.LogEnter(nameof(FrmTaskDialog), nameof(SetButtonOptions), "{0}, {1}, {2}, {3}, {4}", buttonIndex, title, description, descriptionHighlighted, dialogResult);

            AddButtonIfNotExist(buttonIndex);
            _buttons[buttonIndex].Title = title;
            _buttons[buttonIndex].Description = description;
            _buttons[buttonIndex].DescriptionHighlighted = descriptionHighlighted;
            // This result is used only when the button has neither a Callback nor a Functionality.
            _buttons[buttonIndex].DialogResult = dialogResult;
            _buttons[buttonIndex].Text = "";
            _buttons[buttonIndex].Image = image;
            _buttons[buttonIndex].IsEnabled = isEnabled;
        }

        public void CancelForm()
        {
            Trace.LogEnter(nameof(FrmTaskDialog), nameof(CancelForm));

            // On a non-cancelable dialog this does nothing, so only a button can close it.
            if (IsCancelable)
            {
                _DoNotShowAgain = false;
                _dialogResult = CancelID;
                Cursor = Cursors.Default;
                Close();
            }
        }

        public void SetNumberOfSpeakers(EnumValueCollection items)
        {
            // Switches from the designer's OwnerDrawVariable mode, so the speaker list is drawn by
            // the standard combo box.
            cmbNumberOfSpeakers.DrawMode = DrawMode.Normal;
            cmbNumberOfSpeakers.DataSource = items;
            panNumberOfSpeakers.Visible = true;
        }

        public void SetVoiceRecognitionLanguages(List<ISeparatorComboBoxItem> items, int separatorPosition)
        {
            cmbNumberOfSpeakers.SeparatorColor = StyleConstants.DefaultForeColor;
            cmbNumberOfSpeakers.SeparatorMargin = 3;
            // The separator is configured before DataSource is assigned.
            cmbNumberOfSpeakers.SetSeparator(separatorPosition);
            cmbNumberOfSpeakers.DataSource = items;
            panNumberOfSpeakers.Visible = true;
        }

        private void AddButtonIfNotExist(int buttonIndex)
        {
            Trace.LogEnter(nameof(FrmTaskDialog), nameof(AddButtonIfNotExist), "{0}", buttonIndex);

            while (_buttons.Count <= buttonIndex)
            {
                // The closure below captures this per-iteration copy, so each handler runs its own
                // button's index rather than the final count.
                int index = _buttons.Count;

                RoundedPanelButton newButton = new RoundedPanelButton();
                flowLayoutPanel.Controls.Add(newButton);

                newButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                newButton.AutoSize = true;
                newButton.BackColor = System.Drawing.Color.White;
                newButton.BorderColor = StyleConstants.DefaultFrameBorderColor;
                newButton.Cursor = System.Windows.Forms.Cursors.Hand;
                newButton.HotColor = StyleConstants.DefaultGradientStartColor;
                // Only the first button gets a 10-pixel top margin above it; later buttons get 3.
                newButton.Margin = new Padding(0, index == 0 ? 10 : 3, 3, 3);
                // Buttons take tab indexes 2, 3, 4 and so on, named btn1, btn2 and so on below.
                newButton.TabIndex = 2 + index;
                newButton.Title = "";
                newButton.Width = ButtonWidth;
                newButton.Name = "btn" + (index + 1).ToString();

                newButton.MyClicked += (sender, args) =>
                {
                    if (args.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                        ExecuteButtonFunctionality(index);
                    }
                };

                _buttons.Add(newButton);
            }

            // After n buttons the combo box gets n+2 and the checkbox n+3; for example, 3 buttons
            // give 5 and 6.
            cmbNumberOfSpeakers.TabIndex = (_buttons.Count + 2);
            // SendToBack moves a control to the end of the panel's collection, and the flow layout
            // places it last. The checkbox is moved after the picker panel, so the order is
            // buttons, picker panel, checkbox.
            panNumberOfSpeakers.SendToBack();

            chkDoNotShowAgain.TabIndex = (_buttons.Count + 3);
            chkDoNotShowAgain.SendToBack();

            // Configuring index 0 also gives the first button focus.
            if (buttonIndex == 0)
            {
                SelectButton(0);
            }
        }

        #endregion

        private void FrmAdvancedMessageBox_KeyDown(object sender, KeyEventArgs e)
        {
            Trace.LogEnter(nameof(FrmTaskDialog), nameof(FrmAdvancedMessageBox_KeyDown));

            // KeyData includes modifier keys, so Shift+Enter or Ctrl+Space match no case.
            switch (e.KeyData)
            {
                case Keys.Enter:
                case Keys.Space:
                    for (int i = 0; i < _buttons.Count; i++)
                    {
                        // Only the focused button fires; if focus is elsewhere, Enter and Space do
                        // nothing.
                        if (_buttons[i].Focused)
                        {
                            ExecuteButtonFunctionality(i);
                        }
                    }
                    break;
                case Keys.Escape:
                    CancelForm();
                    break;
            }
        }

        private void lnkHelpLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the URL stored by HelpLinkUrl through Process.Start, which on .NET Framework
            // uses the shell and opens it with the default handler.
            System.Diagnostics.Process.Start(e.Link.LinkData as string);
        }

        private void lnkMultiSpeakerHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The click is ignored when HelpWrapperObject is null.
            if (HelpWrapperObject != null) HelpWrapperObject.Help(MultiSpeakerHelpID);
        }

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            Trace.LogEnter(nameof(FrmTaskDialog), nameof(OnHelpRequested));

            // Marking the event handled stops F1 help from bubbling on to parent controls.
            hevent.Handled = true;
            base.OnHelpRequested(hevent);
        }

        // Note: Overloading done through extension methods would not be visible here

        #region ShowDialog

        public new int ShowDialog()
        {
            Trace.LogEnter(nameof(FrmTaskDialog), nameof(ShowDialog));

            // Blocks until the form closes, so _dialogResult already holds the outcome when it is
            // returned.
            base.ShowDialog();
            return _dialogResult;
        }

        public new int ShowDialog(bool topMost)
        {
            Trace.LogEnter(nameof(FrmTaskDialog), nameof(ShowDialog), "{0}", topMost);

            base.ShowDialog(topMost);
            return _dialogResult;
        }

        public new int ShowDialog(IWin32Window owner)
        {
            Trace.LogEnter(nameof(FrmTaskDialog), nameof(ShowDialog));

            if (IsCancelable)
            {
                // Only this overload presets CancelID, so closing a cancelable dialog without a
                // button press returns CancelID here but 0 from the other overloads.
                _dialogResult = CancelID;
            }

            base.ShowDialog(owner);
            return _dialogResult;
        }

        #endregion

        #endregion
    }
}
