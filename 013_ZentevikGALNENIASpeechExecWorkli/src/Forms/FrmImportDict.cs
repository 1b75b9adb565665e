/*
 * Implements a modal dialog for importing dictation files. The user picks files in the embedded
 * import panel, picks a destination folder through a listener on RequestDestinationFolder,
 * optionally asks for the source files to be deleted, and picks a state for the imported
 * dictations. Clicking Import closes the dialog with OK. The caller then reads SelectedFiles,
 * DestinationPath, DeleteSourceFiles and NewDictState. The Import button is enabled or disabled
 * again whenever the file count changes or a new folder is chosen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Infragistics.Win.UltraWinEditors;

using Zentevik.GALNENIA.SpeechExec.Common;
using SystemSettings = Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.SettingsClasses;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Import;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

using SpExec.WebDrive.Client;

using SpeechLiveUI = Zentevik.GALNENIA.SpeechExec.UICommon.Resources.UICommonStrings;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
  public class FrmImportDict : FrmBase
  {
    private System.Windows.Forms.ToolTip m_tt;
    private System.Windows.Forms.Button btnCancel;
    private Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Import.ImportPanel impPan;
    private System.Windows.Forms.Button btnImport;
    private System.Windows.Forms.CheckBox chkDeleteFiles;
    private System.Windows.Forms.GroupBox grpOptions;
    private Infragistics.Win.Misc.UltraButton btnChangeDestinationFolder;
    private System.Windows.Forms.Label lblDestinationFolder;
    private System.Windows.Forms.Button btnHelp;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ComboBox cbChangeStateTo;
    private System.Windows.Forms.Label lblChangeStateTo;
    private System.Windows.Forms.Label lblDraStateRemain;
    private Infragistics.Win.UltraWinEditors.UltraTextEditor txtDestinationFolder;

    /// <summary>
    /// Stays empty until a folder is chosen. While it is empty, setImportButtonEnabled keeps Import
    /// disabled.
    /// </summary>
    private string _destinationFolderPath = string.Empty;

    /// <summary>
    /// None means the state of the imported dictations is left unchanged. It is only overwritten
    /// when Import is clicked.
    /// </summary>
    private enDictationState m_eNewDictState = enDictationState.None;

    /// <summary>
    /// Raised whenever the user has clicked on the change destination folder button.
    /// The listener must pop up the UI required for the user to select a new destination folder,
    /// and must write the selected path to the DestinationFolderPath property.
    /// </summary>
    internal event BrowseForFolderEventHandler RequestDestinationFolder = null;

    public FrmImportDict()
    {
      Trace.LogEnter(nameof(DictStateComboItem), nameof(FrmImportDict));
      components = null;
      InitializeComponent();

      btnChangeDestinationFolder.Cursor = System.Windows.Forms.Cursors.Hand;
      btnChangeDestinationFolder.Appearance.Image = WLResources.BrowseForFolderNormal;
      btnChangeDestinationFolder.HotTrackAppearance.Image = WLResources.BrowseForFolderHotTrack;
      // The tooltip is created here rather than through components, so Dispose releases it
      // separately.
      m_tt = new System.Windows.Forms.ToolTip();

      HelpID = 53;
      // Selecting or removing files re-checks whether Import can be enabled.
      impPan.FileListCountChanged += new EventHandler(impPan_FileListCountChanged);

      cbChangeStateTo.Items.Clear();

      // The "keep unchanged" entry is always first and carries None. The role-specific states
      // follow it.
      cbChangeStateTo.Items.Add(new DictStateComboItem
      {
        Name = SpeechLiveUI.LIST_ITEM_KEEP_STATE_UNCHANGED,
        State = enDictationState.None
      });

      // Authors are offered DictationSuspended and TranscriptionPending. Everyone else gets
      // TranscriptionPending and TranscriptionSuspended. In both cases TranscriptionPending is
      // preselected.
      if (SystemSettings.AppType.I.IsAuthor)
      {
        // Ampersands are stripped so mnemonic markers from the shared resource strings don't show
        // as literal characters in the list.
        string sSuspendedLabel = SpeechLiveUI.DICT_STATE_DICTATION_SUSPENDED.Replace("&", string.Empty);
        string sPendingLabel = SpeechLiveUI.DICT_STATE_TRANSCRIPTION_PENDING.Replace("&", string.Empty);

        cbChangeStateTo.Items.Add(new DictStateComboItem
        {
          Name = sSuspendedLabel,
          State = enDictationState.DictationSuspended
        });

        // Items.Add returns the index of the new entry, so this both adds TranscriptionPending and
        // selects it.
        cbChangeStateTo.SelectedIndex = cbChangeStateTo.Items.Add(new DictStateComboItem
        {
          Name = sPendingLabel,
          State = enDictationState.TranscriptionPending
        });
      }
      else
      {
        string sPendingLabel = SpeechLiveUI.DICT_STATE_TRANSCRIPTION_PENDING.Replace("&", string.Empty);
        string sTranSuspendedLabel = SpeechLiveUI.DICT_STATE_TRANSCRIPTION_SUSPENDED.Replace("&", string.Empty);

        cbChangeStateTo.SelectedIndex = cbChangeStateTo.Items.Add(new DictStateComboItem
        {
          Name = sPendingLabel,
          State = enDictationState.TranscriptionPending
        });

        cbChangeStateTo.Items.Add(new DictStateComboItem
        {
          Name = sTranSuspendedLabel,
          State = enDictationState.TranscriptionSuspended
        });
      }
    }

    /// <summary>
    /// Combo entry pairing a display label with a dictation state. ToString supplies the text the
    /// ComboBox shows.
    /// </summary>
    protected class DictStateComboItem
    {
      public string Name { get; set; }

      public enDictationState State { get; set; }

      public override string ToString()
      {
        return Name;
      }
    }

    #region Internal Properties

    internal string[] SelectedFiles
    {
      get { return impPan.SelectedFiles; }
    }

    internal bool DeleteSourceFiles
    {
      get { return chkDeleteFiles.Checked; }
    }

    internal string DestinationPath
    {
      get { return _destinationFolderPath; }
    }

    internal enDictationState NewDictState
    {
      get { return m_eNewDictState; }
      private set { m_eNewDictState = value; }
    }

    #endregion


    #region Event Handling

    private void btnChangeDestinationFolder_Click(object sender, EventArgs e)
    {
      Trace.LogEnter(nameof(DictStateComboItem), nameof(btnChangeDestinationFolder_Click));
      OnRequestDestinationFolder();
    }

    private void impPan_FileListCountChanged(object sender, EventArgs e)
    {
      Trace.LogEnter(nameof(DictStateComboItem), nameof(impPan_FileListCountChanged));
      setImportButtonEnabled();
    }

    private void btnImport_Click(object sender, EventArgs e)
    {
      Trace.LogEnter(nameof(DictStateComboItem), nameof(btnImport_Click));
      var item = cbChangeStateTo.SelectedItem as DictStateComboItem;
      // If nothing is selected, NewDictState keeps its previous value, which is None on a fresh
      // form.
      if (item != null)
        NewDictState = item.State;
    }

    protected virtual void OnRequestDestinationFolder()
    {
      Trace.LogEnter(nameof(DictStateComboItem), nameof(OnRequestDestinationFolder));
      // Without a subscriber, clicking the browse button does nothing.
      if (RequestDestinationFolder != null)
      {
        // Passes the current path and a fixed list of three folder types to the listener.
        BrowseForFolderEventArgs e = new BrowseForFolderEventArgs(_destinationFolderPath,
                                                                  new List<FolderType>
                                                                    {
                                                                      FolderType.AUTH_ARCHIVE_FOLDER,
                                                                      FolderType.TRAN_ARCHIVE_FOLDER,
                                                                      FolderType.BACKUP_FOLDER
                                                                    });
        RequestDestinationFolder(e);
        // Unless the listener sets Cancel, the form adopts e.FolderPath and refreshes the display.
        if (!e.Cancel)
        {
          // Drops the dark-gray look assigned in InitializeComponent, so the chosen folder no
          // longer looks like a placeholder.
          txtDestinationFolder.Appearance.Reset();
          _destinationFolderPath = e.FolderPath;
          // When the folder lies below its root, the text is the root display name plus the rest
          // of the path, with trailing backslashes trimmed. For example, root "C:\Root\" (length
          // 8) and path "C:\Root\Sub\" give Substring(7) = "\Sub\", which trims to "\Sub".
          // Otherwise the folder's own display name is shown.
          txtDestinationFolder.Text = e.RootFolderPath.Length < _destinationFolderPath.Length ? e.RootFolderDisplayName + _destinationFolderPath.Substring(e.RootFolderPath.Length - 1).TrimEnd(new[] { '\\' }) : e.FolderDisplayName;
          txtDestinationFolder.Appearance.Image = e.RootFolderImage;

          m_tt.InitialDelay = m_tt.ReshowDelay = 100;
          // For non-web-drive paths, a local/network suffix is added and the full path is shown as
          // a tooltip on both controls. Web-drive paths get the account-specific suffix and their
          // tooltips are cleared.
          if (!ObjectFactory.GetInstance<WebDriveUtility>().IsWebDrivePath(_destinationFolderPath))
          {
            txtDestinationFolder.Text += " (" + WLStrings.LOCAL_NETWORK_TOPNODE_TEXT + ")";
            m_tt.SetToolTip(txtDestinationFolder, _destinationFolderPath);
            m_tt.SetToolTip(btnChangeDestinationFolder, _destinationFolderPath);
          }
          else
          {
            txtDestinationFolder.Text += " (" + FolderTreeController.SpeechLiveTopNodeWithAccountName + ")";
            m_tt.SetToolTip(txtDestinationFolder, string.Empty);
            m_tt.SetToolTip(btnChangeDestinationFolder, string.Empty);
          }

          // A valid folder may be the last missing condition for enabling Import.
          setImportButtonEnabled();
        }
      }
    }

    private void setImportButtonEnabled()
    {
      Trace.LogEnter(nameof(DictStateComboItem), nameof(setImportButtonEnabled));
      // Import is allowed only with at least one selected file and a non-empty destination path.
      // For example, three files but no folder gives false.
      bool bCanImport = !(impPan.SelectedFiles.Length == 0 || string.IsNullOrEmpty(_destinationFolderPath));
      // Enabled is only assigned when the value actually changes.
      if (btnImport.Enabled != bCanImport)
      {
        btnImport.Enabled = bCanImport;
      }
    }

    #endregion

    private void FrmImportDict_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Stops any file playback before the form closes.
      Trace.LogEnter(nameof(DictStateComboItem), nameof(FrmImportDict_FormClosing));
      // Stop the file that is being played
      PlayStopToggleHelper.stop();
    }

    protected override void Dispose(bool disposing)
    {
      Trace.LogEnter(nameof(FrmImportDict), nameof(Dispose), "{0}", new object[] { disposing });

      if (disposing)
      {
        // IMPORTANT: need to clear ALL child bindings on forms
        clearChildBindings(this);

        if (components != null)
        {
          components.Dispose();
        }

        if (m_tt != null)
        {
          m_tt.Dispose();
        }
      }


      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmImportDict));
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkDeleteFiles = new System.Windows.Forms.CheckBox();
            this.grpOptions = new System.Windows.Forms.GroupBox();
            this.lblDraStateRemain = new System.Windows.Forms.Label();
            this.cbChangeStateTo = new System.Windows.Forms.ComboBox();
            this.lblChangeStateTo = new System.Windows.Forms.Label();
            this.txtDestinationFolder = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.btnChangeDestinationFolder = new Infragistics.Win.Misc.UltraButton();
            this.lblDestinationFolder = new System.Windows.Forms.Label();
            this.btnHelp = new System.Windows.Forms.Button();
            this.impPan = new Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Import.ImportPanel();
            this.grpOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtDestinationFolder)).BeginInit();
            this.SuspendLayout();
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnImport.Name = "btnImport";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // chkDeleteFiles
            // 
            resources.ApplyResources(this.chkDeleteFiles, "chkDeleteFiles");
            this.chkDeleteFiles.Name = "chkDeleteFiles";
            // 
            // grpOptions
            // 
            resources.ApplyResources(this.grpOptions, "grpOptions");
            this.grpOptions.Controls.Add(this.lblDraStateRemain);
            this.grpOptions.Controls.Add(this.cbChangeStateTo);
            this.grpOptions.Controls.Add(this.lblChangeStateTo);
            this.grpOptions.Controls.Add(this.txtDestinationFolder);
            this.grpOptions.Controls.Add(this.btnChangeDestinationFolder);
            this.grpOptions.Controls.Add(this.lblDestinationFolder);
            this.grpOptions.Controls.Add(this.chkDeleteFiles);
            this.grpOptions.Name = "grpOptions";
            this.grpOptions.TabStop = false;
            // 
            // lblDraStateRemain
            // 
            resources.ApplyResources(this.lblDraStateRemain, "lblDraStateRemain");
            this.lblDraStateRemain.Name = "lblDraStateRemain";
            // 
            // cbChangeStateTo
            // 
            resources.ApplyResources(this.cbChangeStateTo, "cbChangeStateTo");
            this.cbChangeStateTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbChangeStateTo.FormattingEnabled = true;
            this.cbChangeStateTo.Name = "cbChangeStateTo";
            // 
            // lblChangeStateTo
            // 
            resources.ApplyResources(this.lblChangeStateTo, "lblChangeStateTo");
            this.lblChangeStateTo.Name = "lblChangeStateTo";
            // 
            // txtDestinationFolder
            // 
            resources.ApplyResources(this.txtDestinationFolder, "txtDestinationFolder");
            appearance6.ForeColor = System.Drawing.Color.DarkGray;
            this.txtDestinationFolder.Appearance = appearance6;
            this.txtDestinationFolder.Name = "txtDestinationFolder";
            this.txtDestinationFolder.ReadOnly = true;
            this.txtDestinationFolder.TabStop = false;
            // 
            // btnChangeDestinationFolder
            // 
            resources.ApplyResources(this.btnChangeDestinationFolder, "btnChangeDestinationFolder");
            this.btnChangeDestinationFolder.ButtonStyle = (Infragistics.Win.UIElementButtonStyle)9;
            this.btnChangeDestinationFolder.ImageSize = new System.Drawing.Size(20, 20);
            this.btnChangeDestinationFolder.Name = "btnChangeDestinationFolder";
            this.btnChangeDestinationFolder.ShowFocusRect = false;
            this.btnChangeDestinationFolder.ShowOutline = false;
            this.btnChangeDestinationFolder.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.btnChangeDestinationFolder.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.btnChangeDestinationFolder.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnChangeDestinationFolder.Click += new System.EventHandler(this.btnChangeDestinationFolder_Click);
            // 
            // lblDestinationFolder
            // 
            resources.ApplyResources(this.lblDestinationFolder, "lblDestinationFolder");
            this.lblDestinationFolder.Name = "lblDestinationFolder";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            // 
            // impPan
            // 
            resources.ApplyResources(this.impPan, "impPan");
            this.impPan.Name = "impPan";
            // 
            // FrmImportDict
            // 
            this.AcceptButton = this.btnImport;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.grpOptions);
            this.Controls.Add(this.impPan);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnHelp);
            this.Name = "FrmImportDict";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmImportDict_FormClosing);
            this.grpOptions.ResumeLayout(false);
            this.grpOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtDestinationFolder)).EndInit();
            this.ResumeLayout(false);
        }
    #endregion

  }
}
