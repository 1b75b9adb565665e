/*
 * Shows a multi-page setup wizard for a new user, built on SettingsPanelBase, with one
 * UltraTabControl page per step: user name, an account page, folders, device wizards,
 * notifications and a final page with a rotating advert image. The constructor builds the
 * controls, removes the pages the current role does not use, loads the current user settings and
 * maps each remaining page to a help ID. The host moves through the pages with ShowNextPage and
 * ShowPreviousPage, which keep m_iCurrTabIndex in step with the selected tab, and calls
 * ApplyChanges to write the choices back through UserSettController. The folder list keeps an
 * ArrayList as its DataSource, and every folder operation casts it back, edits it and rebinds it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolTip;
using Zentevik.GALNENIA.SpeechExec.AudioManager.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.Property;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DeviceConfigurationWizard;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Internal;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls.FolderList;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms.Classes;
using Zentevik.GALNENIA.SpeechExec.UICommon.Properties;
using Zentevik.GALNENIA.SpeechExec.UICommon.Resources;
using Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement; 
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Licensing;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.Advert;
using SpExec.WebDrive.Client.Activation;
using SpExec.WebDrive.Client.Activation.ClientState;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.NewUserWizard
{
  public class NewUserWizard : SettingsPanelBase
  {
    /// <summary>
    /// Index into tcWizardPages.Tabs of the page on screen, counted after SetTabs has removed
    /// pages. Only ShowNextPage, ShowPreviousPage and ShowSpeechLiveConnectionConfirmationMessage
    /// move it, and each of them also sets SelectedTab to match.
    /// </summary>
    private int m_iCurrTabIndex = 0;
    /// <summary>
    /// Maps a page name, which is also its tab Key, to that page's help ID. addTabToHelpIDRelations
    /// rebuilds it, and HelpID reads it. The 7 is only an initial capacity.
    /// </summary>
    private Dictionary<String, int> m_hshTabToHelpIDRelation = new Dictionary<String, int>(7);
    /// <summary>
    /// Never filled with rows; it supplies column names that serve as property IDs, so
    /// GetFolderItemPropColl and SaveChangesToFolderItem agree on which property is which.
    /// </summary>
    private DSSYSSETT.FOLDERSDataTable m_dtFolders = new DSSYSSETT.FOLDERSDataTable();
    /// <summary>
    /// Receives the check-state watches in SetControlsVisibility and is disposed in Dispose, so it
    /// must exist before SetControlsVisibility runs.
    /// </summary>
    private ControlAccessHelper _controlAccessHelper;
    /// <summary>
    /// The advert now shown, or null when the embedded default image is shown; pictAdvert_Click
    /// passes it to the advertiser.
    /// </summary>
    private AdImage currentAdvertImage;

    private bool _isDragonAvailable;
    private string _dragonUsersFolder;
    /// <summary>
    /// When true, cmbDragonUserName_EnabledChanged keeps the combo disabled, and the
    /// SelectedDragonUserChanged argument becomes true whenever radUseDragonUserName is checked.
    /// </summary>
    private bool _noDragonUsersFound = false;

    private ExecUltraGroupBox grpFrame;
    private UltraTabControl tcWizardPages;
    private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
    private UltraTabPageControl tpWelcome;
    private UltraTabPageControl tpUserName;
    private UltraTabPageControl tpNetworkFolderSettings;
    private UltraTabPageControl tpSelectWorktype;
    private UltraTabPageControl tpDPMWizardSetting;
    private UltraTabPageControl tpAdditionalInfos;
    private ExecUltraLabelCommonStyle lblWelcome;
    private ExecUltraLabelCommonStyle lblUserNameDescription;
    private ExecUltraLabelCommonStyle lblFolderSettings;
    private ExecUltraLabelCommonStyle lblSelectWorktype;
    private ExecUltraLabelCommonStyle lblDPMWizardSetting;
    private UltraTabPageControl tpNotification;
    private ExecUltraLabelCommonStyle lblNotification;
    private ExecUltraLabelCommonStyle lblAdditionalInfos;
    private ExecUltraLabelCommonStyle lblUserName;
    private ExecCheckBoxCommonStyle chkNotification;
    private UltraButton btnStartDPMWizard;
    private ExecUltraLabelCommonStyle lblWorktype;
    private ExecUltraTextEditorCommonStyle txtSetWorktype;
    private ExecComboBoxCommonStyle cmbSelectWorktype;
    private ExecRadioButtonCommonStyle radUseCustomUserName;
    private ExecRadioButtonCommonStyle radUseWindowsUserName;
    private ExecUltraTextEditorCommonStyle txtUserName;
    private ExecListBox lstFolders;
    private ExecUltraGroupBoxCommonStyle grpFolders;
    private UltraButton btnFolderModify;
    private ExecUltraGroupBoxCommonStyle grpRemindControls;
    private ExecUltraLabelCommonStyle lblNotifMinReminderInterval;
    private ExecUltraLabelCommonStyle lblNotifReminderInterval;
    private ExecCheckBoxCommonStyle chkReminder;
    private ExecUltraNumEditorCommonStyle numReminderInterval;
    private UltraButton btnFolderRemove;
    private ExecCheckBoxCommonStyle chkStartNewUserWizard;
    private UltraButton btnFolderAdd;
    private UltraTabPageControl tpFootControlWizardSetting;
    private UltraButton btnStartFootControlWizard;
    private ExecUltraLabelCommonStyle lblFootControlWizardSetting;
    private ExecUltraLabelCommonStyle lblFootControlButtonHint;
    private UltraPanel panPedalStyle;
    private System.ComponentModel.IContainer components;
    private ExecUltraPanelAsFrame panFolderListBox;
    private System.Windows.Forms.PictureBox picAdvert;
    private System.Windows.Forms.Timer timerAdvert;
    private ExecToolTipManager toolTipManager;
    private System.Windows.Forms.Label lblCustomPedalSetting;
    private UltraButton btnStartSpeechAirWizard;
    private UltraPanel panSpeechAirSettings;
    private ExecUltraLabelCommonStyle lblSpeechAirWizardSetting;
    private UltraButton btnNewDragonProfile;
    private ExecUltraLabelCommonStyle lblProfileName;
    private ExecRadioButtonCommonStyle radUseDragonUserName;
    private ExecComboBoxCommonStyle cmbDragonUserName;
    private UltraTabPageControl tpSpeechLiveAccountSettings;
    private ExecUltraLabelCommonStyle lblSpeechLiveAccountSettings;
    private UltraButton btnSpeechLiveAccountSettings;

    /// <summary>
    /// Raised with the text box as sender each time txtUserName's text changes.
    /// </summary>
    public event EventHandler OnUserNameTextChanged;
    public event EventHandler OnUseWindowsUserNameRadioButtonCheckedChanged;
    /// <summary>
    /// The argument is radUseDragonUserName.Checked &amp;&amp; _noDragonUsersFound, computed in
    /// ThrowSelectedDragonUserChangedEvent.
    /// </summary>
    public event Action<bool> SelectedDragonUserChanged;

    /// <summary>
    /// Construction order matters. Controls must exist before any setup step. The access helper
    /// must exist before SetControlsVisibility registers watches. Pages are removed before help IDs
    /// are mapped. Any exception in the setup steps is logged and swallowed, so the panel still
    /// constructs, possibly half initialised.
    /// </summary>
    public NewUserWizard()
    {
      Trace.LogEnter(GetType().Name, nameof(NewUserWizard));
      components = null;
      InitializeComponent();
      // The list is owner-drawn with a fixed item height, so the height is scaled for DPI by hand;
      // for example, 16 pixels at a factor of 1.5 becomes 24.
      lstFolders.ItemHeight = (int)(lstFolders.ItemHeight * DpiHelper.GetScaleFactor(true));

      _controlAccessHelper = new ControlAccessHelper();

      try
      {
        InitControlStrings();
        SetControlsVisibility();
        // Removing tabs shifts the indices of the tabs after them, so this must happen before any
        // index-based navigation; it also nulls the fields of the removed pages.
        SetTabs();
        GetSettings();
        addTabToHelpIDRelations();

        // For a non-author on the Standard application level, the reminder is switched off without
        // firing the change event.
        if (!RoleInfo.IsAuthor && SpExec.Common.Environment.ApplicationInfo.I.Level == SpExec.Common.Environment.ApplicationLevel.Standard)
            UserSettController.I.setBoolItemValue(SettingIDs.Notif_ReminderEnabled, false, fireEvent: false);
      }
      catch (System.Exception ex)
      {
        Trace.LogError(ex);
       }
    }

    /// <summary>
    /// True at index 0; the &lt;= also covers a negative index.
    /// </summary>
    public bool IsFirstPage
    {
      get { return m_iCurrTabIndex <= 0; }
    }

    /// <summary>
    /// Counts the tabs left after SetTabs. Authors keep 6 tabs (last index 5); other roles keep 7
    /// (last index 6). In both layouts tpAdditionalInfos is the last page.
    /// </summary>
    public bool IsLastPage
    {
      get { return m_iCurrTabIndex >= tcWizardPages.Tabs.Count - 1; }
    }

    public bool IsFootControlWizardPage
    {
      // True only for non-authors on the folder page; in their layout the foot-control page comes
      // straight after it.
      get { return !RoleInfo.IsAuthor && tcWizardPages.Tabs[m_iCurrTabIndex].Key == tpNetworkFolderSettings.Name; }
    }

    public bool IsUserNamePage
    {
      // Compares the tab Key with the page Name; the two match because InitializeComponent gives
      // each tab its page's name as Key.
      get { return tcWizardPages.Tabs[m_iCurrTabIndex].Key == tpUserName.Name; }
    }

	protected override UltraTabControl TabCtrl
    {
      get { return tcWizardPages; }
    }

    /// <summary>
    /// Looks up the active tab's Key in m_hshTabToHelpIDRelation and falls back to the base help ID
    /// when there is no active tab or the key is not mapped.
    /// </summary>
    public override int HelpID
    {
      get
      {
        if (TabCtrl.ActiveTab != null)
        {
          String strKey = TabCtrl.ActiveTab.Key;
          if (m_hshTabToHelpIDRelation.ContainsKey(strKey))
          {
            return m_hshTabToHelpIDRelation[strKey];
          }
        }
        return base.HelpID;
      }
    }
    /// <summary>
    /// Builds a new array from the list items in display order; an empty list gives an empty array.
    /// ApplyChanges writes these items back.
    /// </summary>
    public Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems.FolderItem[] Folders
    {
      get
      {
        ArrayList alItems = new ArrayList();

        foreach (ExecListBoxItem objItem in lstFolders.Items)
        {
          alItems.Add(((FolderListItem)(objItem.Value)).FolderItem);
        }

        return (FolderItem[])alItems.ToArray(typeof(FolderItem));
      }
    }

    /// <summary>
    /// Unwraps the selected list entry to its FolderItem; returns null when nothing is selected.
    /// </summary>
    protected Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems.FolderItem SelectedFolderItem
    {
      get
      {
        if (lstFolders.SelectedItem == null) return null;
        return ((FolderListItem)(((ExecListBoxItem)lstFolders.SelectedItem).Value)).FolderItem;
      }
    }

    protected ExecListBoxItem SelectedListBoxItem
    {
      get
      {
        if (lstFolders.SelectedItem == null) return null;
        return (ExecListBoxItem)lstFolders.SelectedItem;
      }
    }

    public string UserNameText
    {
      get
      {
        return txtUserName.Text;
      }
      set
      {
        txtUserName.Text = value;
      }
    }
    public bool UseCustomUserNameRadioButtonChecked
    {
      get
      {
        return radUseCustomUserName.Checked;
      }
    }
    /// <summary>
    /// A new settings object also rebuilds the page-to-help-ID map.
    /// </summary>
    public override Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingsBase SettingsObject
    {
      get
      {
        return base.SettingsObject;
      }
      set
      {
        base.SettingsObject = value;
        addTabToHelpIDRelations();
      }
    }
    /// <summary>
    /// Advances one page and returns the title of the page now shown; on the last page nothing
    /// moves and the current title is returned. After landing on the account page, a second step
    /// skips it when IsSpeechLiveConfigured is true; for example, from index 1 the wizard lands on
    /// 2 and then moves on to 3, the folder page.
    /// </summary>
    public string ShowNextPage()
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      if (IsLastPage) return TabCtrl.ActiveTab.Text;
      TabCtrl.SelectedTab = TabCtrl.Tabs[++m_iCurrTabIndex];

      if (tcWizardPages.Tabs[m_iCurrTabIndex].Key == tpAdditionalInfos.Name)
      {
        // Tabpage AdditionalInfos -> Advert-Image
        UpdateCurrentAdvertImage();
        // The first advert is loaded at once, and timerAdvert_Tick then replaces it every 5000 ms
        // while this page stays open.
        timerAdvert.Interval = 5000; // ms
        timerAdvert.Start();
      }

      if (tcWizardPages.Tabs[m_iCurrTabIndex].Key == tpSpeechLiveAccountSettings.Name && this.IsSpeechLiveConfigured())
      {
            // The SpeechLive account settings page will be skipped if the application is already configured to work for a SpeechLive account.
            TabCtrl.SelectedTab = TabCtrl.Tabs[++m_iCurrTabIndex];
      }

      return TabCtrl.SelectedTab.Text;
    }
    /// <summary>
    /// Mirror of ShowNextPage: steps back one page and skips the account page the same way. For
    /// example, from the folder page at index 3 it goes to 2 and then to 1 when configured.
    /// </summary>
    public string ShowPreviousPage()
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      if (IsFirstPage) return TabCtrl.ActiveTab.Text;

      // Tested before the decrement, so it checks the page being left; in both layouts that is the
      // advert page, whose timer must stop.
      if (IsLastPage)
      {
        // Tabpage AdditionalInfos -> Advert-Image
        timerAdvert.Stop();
      }

      TabCtrl.SelectedTab = TabCtrl.Tabs[--m_iCurrTabIndex];

      if (tcWizardPages.Tabs[m_iCurrTabIndex].Key == tpSpeechLiveAccountSettings.Name && this.IsSpeechLiveConfigured())
      {
            // The SpeechLive account settings page will be skipped if the application is already configured to work for a SpeechLive account.
            TabCtrl.SelectedTab = TabCtrl.Tabs[--m_iCurrTabIndex];
      }

      return TabCtrl.SelectedTab.Text;
    }
    /// <summary>
    /// Shows the configured pedal style as the resource image named after the enum value. A Custom
    /// style has no image of its own, so it gets a blank image with an overlay label. If the pedal
    /// settings are unavailable, the exception's localized message replaces the page text, and the
    /// image, hint and button are hidden.
    /// </summary>
    public void SetFootControlPedalStyle()
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      // Hidden first so the overlay appears only when the Custom branch below turns it on again.
      lblCustomPedalSetting.Visible = false;
      try
      {
        // Try to identify current selected pedal operation style
        enFootControlPedalStyle vntSelecetdPedalStyle = SpeechMike2ConfigHelper.I.FootControlPedalStyle;

        // And select image, representation of current pedal style
        panPedalStyle.BackgroundImage = DeviceConfigurationWizard.Resources.DevConfWizResources.ResourceManager.GetObject(vntSelecetdPedalStyle.ToString()) as System.Drawing.Image;

        // Because we have no specific pedal style image for pedal "custom", we show blank image and "custom" overlay label
        if (vntSelecetdPedalStyle == enFootControlPedalStyle.Custom)
        {
          panPedalStyle.BackgroundImage = (System.Drawing.Image)DeviceConfigurationWizard.Resources.DevConfWizResources.Blank;
          lblCustomPedalSetting.Visible = true;
        }

        lblFootControlWizardSetting.Text = WLStrings.TEXT_FOOT_CONTROL_PEDAL_SETTINGS;
        panPedalStyle.Visible = true;
        lblFootControlButtonHint.Visible = true;
        btnStartFootControlWizard.Visible = true;
      }
      catch (System.Exception objEx)
      {
        if (objEx is PedalSettingsNotAvailableException)
        {
          lblFootControlWizardSetting.Text = ((PedalSettingsNotAvailableException)objEx).LocalizedMessage;
          // Moves the message up to the same Top as lblNotification, since the image and hint
          // below it are about to be hidden.
          lblFootControlWizardSetting.Top = lblNotification.Top;
          panPedalStyle.Visible = false;
          lblFootControlButtonHint.Visible = false;
          btnStartFootControlWizard.Visible = false;
        }

        // Runs for every exception type, not only the unavailable-settings case, so a failure
        // always leaves the NotSelected image.
        panPedalStyle.BackgroundImage = DeviceConfigurationWizard.Resources.DevConfWizResources.ResourceManager.GetObject(enFootControlPedalStyle.NotSelected.ToString()) as System.Drawing.Image;
      }
    }

    /// <summary>
    /// Clear comes first because Dictionary.Add throws on a duplicate key, and this method runs
    /// from both the constructor and the SettingsObject setter. Author pages and non-author pages
    /// get different entries, and the worktype and notification entries depend on the Standard app
    /// type.
    /// </summary>
    protected virtual void addTabToHelpIDRelations()
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      m_hshTabToHelpIDRelation.Clear();
      m_hshTabToHelpIDRelation.Add(tpWelcome.Name, 89);
      m_hshTabToHelpIDRelation.Add(tpUserName.Name, 90);
      m_hshTabToHelpIDRelation.Add(tpSpeechLiveAccountSettings.Name, 184);

      m_hshTabToHelpIDRelation.Add(tpNetworkFolderSettings.Name, 91);
      if (RoleInfo.IsAuthor)
      {
        m_hshTabToHelpIDRelation.Add(tpDPMWizardSetting.Name, 93);
        // The null test short-circuits: SetTabs has already nulled tpSelectWorktype for every
        // role, so after construction this entry is skipped rather than throwing.
        if (Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.AppType.I.WorklistAppType == WorklistAppType.Standard && tpSelectWorktype != null)
          m_hshTabToHelpIDRelation.Add(tpSelectWorktype.Name, 92);
      }
      else
      {
        m_hshTabToHelpIDRelation.Add(tpFootControlWizardSetting.Name, 106);
        if (Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.AppType.I.WorklistAppType == WorklistAppType.Standard)
          m_hshTabToHelpIDRelation.Add(tpNotification.Name, 94);
      }
      m_hshTabToHelpIDRelation.Add(tpAdditionalInfos.Name, 95);
    }
    /// <summary>
    /// Pairs each setting ID with its control through the base class; nothing is paired while
    /// m_settObj is null. ApplyChanges later calls transferSettingsFromControls.
    /// </summary>
    protected override void setSettIDsToControls()
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      if (m_settObj == null) return;
      setSettIDToCtl(SettingIDs.User_DisplayedName, txtUserName);
      setSettIDToCtl(SettingIDs.Notif_ForAllDictations, chkNotification);
      setSettIDToCtl(SettingIDs.Notif_ReminderEnabled, chkReminder);
      setSettIDToCtl(SettingIDs.Notif_ReminderIntervalMinutes, numReminderInterval);
      setSettIDToCtl(SettingIDs.WL_StartupNewUserWizard, chkStartNewUserWizard);
    }

    /// <summary>
    /// Registers the controls that the base class treats as defaultable by an administrator. Some
    /// overloads pass a caption label and related controls along with the control itself; what is
    /// done with them lies in the base class.
    /// </summary>
    protected override void setAdminDefaultableControls()
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      // Radio "Use custom user name"
      storeAdminDefaultableControl(radUseCustomUserName);

      // Radio "Use logged in user name"
      storeAdminDefaultableControl(radUseWindowsUserName,
        new Control[] { radUseCustomUserName },
        radUseWindowsUserName,
        new Control[] { radUseWindowsUserName, radUseCustomUserName });

      // Textbox "Custom user name"
      storeAdminDefaultableControl(txtUserName, lblUserName, new Control[] { lblUserName });

      // Notifications

      storeAdminDefaultableControl(chkNotification);
      storeAdminDefaultableControl(chkReminder);
      storeAdminDefaultableControl(numReminderInterval, lblNotifReminderInterval, new Control[] { lblNotifMinReminderInterval });

      // New user wizard
      storeAdminDefaultableControl(chkStartNewUserWizard);
    }
    /// <summary>
    /// Stops the advert timer and detaches its handler before the container disposes everything.
    /// deinitTimerAdvert nulls the field, so a second Dispose call skips it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        deinitTimerAdvert();
        if (_controlAccessHelper != null) _controlAccessHelper.Dispose();
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Any error while stopping or disposing is only logged, so Dispose always goes on to the
    /// remaining cleanup.
    /// </summary>
    private void deinitTimerAdvert()
    {
      try
      {
        if (timerAdvert != null)
        {
          timerAdvert.Stop();
          timerAdvert.Tick -= new EventHandler(timerAdvert_Tick);
          timerAdvert.Dispose();
          timerAdvert = null;
        }
       }
      catch (Exception ex)
      {
        Trace.LogError(ex);
       }
    }

    /// <summary>
    /// Returns an image index for the list entry: -1 (no icon) when the folder is not locked for
    /// the current user, 1 when an administrator locked it for new or existing users, and 0 for
    /// other locks. An index of -1 is also what makes the modify and remove buttons available.
    /// </summary>
    private int GetLockIconForFolder(FolderItem folderItem)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      if (folderItem.LockedForCurrentUser)
      {
        if (folderItem.LockedByAdminForNewUser || folderItem.LockedByAdminForExistingUser)
          return 1;
        return 0;
      }
      return -1;
    }
    /// <summary>
    /// Loads the name-source radios and the folders from user settings, then fills the worktype
    /// choices for authors. Authors get just their single finished folder. Other roles get every
    /// non-null pending folder, each tagged with its lock icon.
    /// </summary>
    private void GetSettings()
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      // Radio buttons "windows/SpeechExec"user name
      radUseWindowsUserName.Checked = UserSettController.I.getBoolItem(SettingIDs.Dict_UseWindowsUserName).BoolValue;
      radUseCustomUserName.Checked = UserSettController.I.getBoolItem(SettingIDs.Dict_UseCustomUserName).BoolValue;

      // Folders
      ArrayList alFolders = new ArrayList();

      // Appended in this order, so the indices from GetLockIconForFolder (0 and 1) assume the
      // image list was empty before this call.
      lstFolders.ImageList.Images.Add(Zentevik.GALNENIA.SpeechExec.UICommon.Properties.Resources.AdminLocked);
      lstFolders.ImageList.Images.Add(Zentevik.GALNENIA.SpeechExec.UICommon.Properties.Resources.UserLocked);

      if (RoleInfo.IsAuthor)
      {
        // finished folder
        FolderItem objFolderItem = UserSettController.I.getFolderItem(FolderType.AUTH_FINISH_FOLDER);
        int folderLockIcon = GetLockIconForFolder(objFolderItem);
        ExecListBoxItem objExecListFolderItem = new ExecListBoxItem(new FolderListItem(objFolderItem), folderLockIcon);
        alFolders.Add(objExecListFolderItem);
      }
      else // Transcription
      {
        // pending folders
        int folderLockIcon = -1;
        FolderItem[] folderItems = UserSettController.I.getFolderItems(FolderType.TRAN_PENDING_FOLDER);
        if (folderItems != null)
        {
          foreach (FolderItem objFolderItem in folderItems)
          {
            if (objFolderItem != null)
            {
              folderLockIcon = GetLockIconForFolder(objFolderItem);
              ExecListBoxItem objExecListFolderItem = new ExecListBoxItem(new FolderListItem(objFolderItem), folderLockIcon);
              alFolders.Add(objExecListFolderItem);
            }
          }
        }
      }
      // Must stay an ArrayList: AddNewFolderItem, RemoveFolderItem, SaveChangesToFolderItem and
      // lstFolders_SelectedIndexChanged all cast DataSource back to one.
      lstFolders.DataSource = alFolders;

      if (RoleInfo.IsAuthor)
      {
        // Only when the Worktype property defines enumeration values does the combo take the text
        // box's place; it then lists the enum identifiers first and the user's custom strings
        // after them.
        IDictationPropertyInformation objDictPropInfo = DictContWrapper.getDictationPropertyInfoObject("Worktype");
        if (objDictPropInfo != null && objDictPropInfo.EnumValues != null)
        {
          // Worktype as ComboBox
          txtSetWorktype.Visible = false;
          cmbSelectWorktype.Location = txtSetWorktype.Location;
          StringCollection alSpeechExecWorktypes = new StringCollection();
          int intMaxEnumValue = 0;
          foreach (IEnumDescription objEnumDesc in objDictPropInfo.EnumValues)
          {
            alSpeechExecWorktypes.Add(objEnumDesc.Identifier);
            intMaxEnumValue = (objEnumDesc.Value > intMaxEnumValue) ? objEnumDesc.Value : intMaxEnumValue;
          }
          // add defined worktypes
          string[] saCustomStrings = UserCustomStringsController.I.GetCustomStringsByPropertyID(objDictPropInfo.PropertyIdentifier);
          if (saCustomStrings.Length > 0) alSpeechExecWorktypes.AddRange(saCustomStrings);

          cmbSelectWorktype.DataSource = alSpeechExecWorktypes;
        }
        else
        {
          // No Worktype enumeration available - > no selection possible
          cmbSelectWorktype.Visible = false;
        }
      }
    }
    /// <summary>
    /// Pulls the bound control values first, then writes the user name and the folders. The name is
    /// the environment user name when the Windows radio is checked or the box is empty; for
    /// example, the custom radio with an empty box still stores the environment name. When the
    /// Dragon radio is checked, both name-source flags are left as they were.
    /// </summary>
    internal void ApplyChanges()
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      transferSettingsFromControls();
      // username
      string strUserName = "";
      if (radUseWindowsUserName.Checked || txtUserName.Text == "")
      {
        strUserName = SpeechExecEnvironment.I.UserName;
      }
      else
      {
        strUserName = txtUserName.Text;
      }

      if (!radUseDragonUserName.Checked)
      {
        // Configure the app to use Windows or custom user name.
        UserSettController.I.setBoolItemValue(SettingIDs.Dict_UseWindowsUserName, radUseWindowsUserName.Checked, false);
        UserSettController.I.setBoolItemValue(SettingIDs.Dict_UseCustomUserName, radUseCustomUserName.Checked, false);
      }
      UserSettController.I.setStringItemValue(SettingIDs.User_DisplayedName, strUserName, false);

      // Folders
      if (RoleInfo.IsAuthor)
      {
        // Authors always have exactly one folder entry: GetSettings adds one, and
        // SetControlsVisibility hides the add and remove buttons.
        UserSettController.I.setFolderItem(Folders[0]);
      }
      else
      {
        // For other roles, the whole set of pending folders is replaced by the list contents.
        UserSettController.I.setAllFolderItems(Folders, true, FolderType.TRAN_PENDING_FOLDER.ID);
      }
    }

    /// <summary>
    /// Removes the pages the role does not use and nulls their fields, reading each Name before the
    /// field is cleared. Both roles lose the worktype page. Authors also lose the notification and
    /// foot-control pages; other roles lose the DPM page.
    /// </summary>
    private void SetTabs()
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      if (RoleInfo.IsAuthor)
      {
        tcWizardPages.Tabs.Remove(getUltraTabByName(tpNotification.Name));
        tcWizardPages.Tabs.Remove(getUltraTabByName(tpFootControlWizardSetting.Name));
        tpNotification = null;
        tpFootControlWizardSetting = null;
        tcWizardPages.Tabs.Remove(getUltraTabByName(tpSelectWorktype.Name));
        tpSelectWorktype = null;
      }
      else
      {
        tcWizardPages.Tabs.Remove(getUltraTabByName(tpSelectWorktype.Name));
        tcWizardPages.Tabs.Remove(getUltraTabByName(tpDPMWizardSetting.Name));

        tpSelectWorktype = null;
        tpDPMWizardSetting = null;
      }
    }
    /// <summary>
    /// Swaps in transcription wording for non-authors. The Windows-name radio shows the environment
    /// user name unless the login type is SpeexecUsers.
    /// </summary>
    private void InitControlStrings()
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      if (!RoleInfo.IsAuthor)
      {
        lblUserNameDescription.Text = WLStrings.LABEL_NEW_USER_WIZARD_USER_NAME_DESCRIPTION_TRANSCRIBE;
        lblFolderSettings.Text = WLStrings.LABEL_NEW_USER_WIZARD_FOLDER_SETTINGS;
        grpFolders.Text = WLStrings.LABEL_NEW_USER_WIZARD_PENDING_FOLDERS;
      }

      if (GroupSettingsManager.I.LoginSettings.LoginType != LoginTypeEnum.SpeexecUsers)
      {
        radUseWindowsUserName.Text = String.Format(UICommonStrings.LABEL_USE_LOGGED_IN_USERNAME, SpeechExecEnvironment.I.UserName);
      }
    }

    /// <summary>
    /// Authors cannot add or remove their one folder, only modify it. The Dragon-name controls are
    /// hidden, and the custom-name radio, label and box move up into their positions so the page
    /// has no gap.
    /// </summary>
    private void SetControlsVisibility()
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      if (RoleInfo.IsAuthor)
      {
        btnFolderAdd.Visible = false;
        btnFolderRemove.Visible = false;
      }

      panSpeechAirSettings.Visible = false;

      // Links each check control to the control it watches (custom-name radio to name box,
      // reminder check to interval); the helper defines the effect.
      _controlAccessHelper.AddCheckWatch(radUseCustomUserName, txtUserName);
      _controlAccessHelper.AddCheckWatch(chkReminder, numReminderInterval);

      radUseDragonUserName.Visible = false;
      lblProfileName.Visible = false;
      cmbDragonUserName.Visible = false;
      btnNewDragonProfile.Visible = false;

      radUseCustomUserName.Top = radUseDragonUserName.Top;
      lblUserName.Top = lblProfileName.Top;
      txtUserName.Top = cmbDragonUserName.Top;
    }

    /// <summary>
    /// Appends the new folder and rebinds with a clone, so the list box gets a new reference and
    /// redraws; the clone becomes the DataSource that later casts read. Remove stays enabled only
    /// while more than one entry is left, so at least one folder always remains.
    /// </summary>
    private void AddNewFolderItem(FolderItem newFolderItem)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      if (newFolderItem != null)
      {
        ArrayList alItems = (ArrayList)lstFolders.DataSource;

        alItems.Add(new ExecListBoxItem(new FolderListItem(newFolderItem)));
        lstFolders.DataSource = alItems.Clone();
        btnFolderModify.Enabled = (SelectedFolderItem != null) && (((ExecListBoxItem)SelectedListBoxItem).ImageIndex == -1);
        btnFolderRemove.Enabled = (alItems.Count > 1) && (((ExecListBoxItem)SelectedListBoxItem).ImageIndex == -1);
      }
    }

    /// <summary>
    /// Removes by list position and rebinds with a clone, then recomputes the button states with
    /// the same rules as AddNewFolderItem.
    /// </summary>
    private void RemoveFolderItem(int folderIndex)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name, "{0}", folderIndex);
      ArrayList alItems = (ArrayList)lstFolders.DataSource;

      alItems.RemoveAt(folderIndex);
      lstFolders.DataSource = alItems.Clone();
      btnFolderModify.Enabled = (SelectedFolderItem != null) && (((ExecListBoxItem)SelectedListBoxItem).ImageIndex == -1);
      btnFolderRemove.Enabled = (alItems.Count > 1) && (((ExecListBoxItem)SelectedListBoxItem).ImageIndex == -1);
    }

    /// <summary>
    /// Copies edited properties back into the folder by matching each property ID to a column name;
    /// the type property is not written back. A path counts as changed only if the two resolved,
    /// trimmed paths differ ignoring case: "c:\dict " against "C:\Dict" changes nothing. A changed
    /// path is stored unresolved, and a missing directory is created if possible, with failures
    /// ignored.
    /// </summary>
    private void SaveChangesToFolderItem(PropertyColl properties, FolderItem folderItem)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      if (folderItem != null)
      {
        foreach (Zentevik.GALNENIA.SpeechExec.Common.Property.Property property in properties)
        {
          if (property.UniqueID == m_dtFolders.DISPLAY_NAMEColumn.ColumnName)
          {
            folderItem.DisplayName = property.Value;
          }
          else if (property.UniqueID == m_dtFolders.PATHColumn.ColumnName)
          {
            string newPath = DirectoryHelper.resolvePath(property.Value).Trim();
            string oldPath = DirectoryHelper.resolvePath(folderItem.Path).Trim();
            if (newPath.ToLower() != oldPath.ToLower())
            {
              folderItem.Path = property.Value;
              if ((newPath != "") && (!DirectoryHelper.directoryExists(newPath)))
              {
                try
                {
                  DirectoryHelper.createDirectory(newPath);
                }
                catch (Exception)
                {
                }
              }
            }
          }
        }

        // Rebinding with a clone makes the list redraw the changed display name.
        ArrayList alItems = (ArrayList)lstFolders.DataSource;
        lstFolders.DataSource = alItems.Clone();
      }
    }

    /// <summary>
    /// Builds the three properties the folder dialog shows: type, display name and path. Name and
    /// path are editable only when the folder-override setting is unlocked and the folder is not
    /// locked for this user, and both are required. A null folder gives null, which
    /// btnFolderModify_Click treats as nothing to edit.
    /// </summary>
    private PropertyColl GetFolderItemPropColl(Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems.FolderItem folderItem)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      if (folderItem == null) return null;
      PropertyColl objPropertyColl = new PropertyColl();

      bool overrideAllowed = !UserSettController.I.getBoolItem(SettingIDs.Folder_OverrideSettingsItem).Locked;

      Zentevik.GALNENIA.SpeechExec.Common.Property.Property objProp = new FolderNodeProperty(m_dtFolders.TYPEColumn.ColumnName);
      objProp.Value = folderItem.Type.Text;
      objPropertyColl.Add(objProp);
      objProp = new FolderNodeProperty(m_dtFolders.DISPLAY_NAMEColumn.ColumnName);
      objProp.Value = folderItem.DisplayName;
      objProp.Editable = overrideAllowed && !folderItem.LockedForCurrentUser;
      objProp.Required = true;
      objPropertyColl.Add(objProp);
      objProp = new FolderNodeProperty(m_dtFolders.PATHColumn.ColumnName);
      objProp.Type = Zentevik.GALNENIA.SpeechExec.Shared.enBasicTypes.STRING;
      objProp.Value = folderItem.Path;
      objProp.Editable = overrideAllowed && !folderItem.LockedForCurrentUser;
      objProp.Required = true;
      objPropertyColl.Add(objProp);

      return objPropertyColl;
    }

    /// <summary>
    /// Shows the advertiser's current image from its local cache file and puts its URL in the
    /// tooltip. When there is no advert, or loading throws, it shows the embedded default image
    /// with the default URL and sets currentAdvertImage to null.
    /// </summary>
    private void UpdateCurrentAdvertImage()
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      currentAdvertImage = Advertiser.I.GetCurrentAdImage(SEADPlacementType.NewUserWizard);
      if (currentAdvertImage != null)
      {
        try
        {
          picAdvert.Image = Image.FromFile(currentAdvertImage.LocalCacheFilePath);
          UpdateAdvertImageTooltip(currentAdvertImage.Url);
        }
        catch
        {
          picAdvert.Image = GetDefaultAdImage();
          UpdateAdvertImageTooltip(Advertiser.I.GetDefaultAdUrl(SEADPlacementType.NewUserWizard));

          currentAdvertImage = null;
        }
      }
      else
      {
        picAdvert.Image = GetDefaultAdImage();
        UpdateAdvertImageTooltip(Advertiser.I.GetDefaultAdUrl(SEADPlacementType.NewUserWizard));
      }
    }

    /// <summary>
    /// Tries the resource for the current culture name, for example "de-DE"; a missing resource
    /// makes that call throw, and the "en" image is used instead.
    /// </summary>
    private Image GetDefaultAdImage()
    {
        try
        {
            return GetDefaultAdImage(CultureInfoManager.CurrentSpeechExecCultureInfo.Name);
        }
        catch
        {
            return GetDefaultAdImage("en");
        }
    }

    /// <summary>
    /// Builds the manifest resource name from the language code and decodes the image from the
    /// WebDrive client assembly.
    /// </summary>
    private Image GetDefaultAdImage(string languageCode)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);

      var currentAssemly = Assembly.GetAssembly(typeof(SpExec.WebDrive.Client.Properties.Resources));

      var defaultAdImageResourceName = string.Format("SpExec.WebDrive.Client.Resources.DefaultAds.NewUserWizard_{0}.png", languageCode);
      using (var stream = currentAssemly.GetManifestResourceStream(defaultAdImageResourceName))
      {
        return Image.FromStream(stream);
      }
    }

    /// <summary>
    /// The tooltip text comes from a resource format string filled with the URL.
    /// </summary>
    private void UpdateAdvertImageTooltip(string url)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name, "{0}", url);
      toolTipManager.SetUltraToolTip(picAdvert, new UltraToolTipInfo
      {
        ToolTipText = System.String.Format(SpExec.WebDrive.Client.Properties.Resources.AdvertImageTooltipText, url)
      });
    }

    /// <summary>
    /// Does nothing when no handler is attached.
    /// </summary>
    private void ThrowSelectedDragonUserChangedEvent()
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      SelectedDragonUserChanged?.Invoke(radUseDragonUserName.Checked && _noDragonUsersFound);
    } 

    /// <summary>
    /// Resolves the client-state controller through ObjectFactory; any state other than
    /// UnConfigured or Undefined counts as configured.
    /// </summary>
    private bool IsSpeechLiveConfigured()
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      AggregatedClientState clientState = ObjectFactory.GetInstance<ClientStateController>().ClientState;
      return clientState != AggregatedClientState.UnConfigured && clientState != AggregatedClientState.Undefined;
    }

    /// <summary>
    /// Fills two placeholders, matched without regard to case, with the account name and email,
    /// shows the message, then advances one page directly. Because it bypasses ShowNextPage, none
    /// of that method's advert or skip checks run for this step.
    /// </summary>
    private void ShowSpeechLiveConnectionConfirmationMessage()
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);

      var connectionConfirmationMessage = WLStrings.TEXT_SPEECHLIVE_CONNECTION_COMPLETED_SUCCESSFULLY;

      connectionConfirmationMessage = Regex.Replace(connectionConfirmationMessage, @"{{SpeechLiveAccountName}}", LicenseChecker.I.LoggedInSpeechLiveAccountName, RegexOptions.IgnoreCase);
      connectionConfirmationMessage = Regex.Replace(connectionConfirmationMessage, @"{{SpeechLiveUserEmail}}", LicenseChecker.I.LoggedInUserEmail, RegexOptions.IgnoreCase);

      FormManager.MsgBox(connectionConfirmationMessage, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC);

      TabCtrl.SelectedTab = TabCtrl.Tabs[++m_iCurrTabIndex];
    }

    /// <summary>
    /// Checks required attributes first, then directory and file attributes, expanding folder
    /// variables. It reports only the first failure and sets e.Cancel.
    /// </summary>
    private void onShowFolderPropertiesOKButtonClick(PropertyListCancelEventArgs e)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      if (!Zentevik.GALNENIA.SpeechExec.PropertyControls.Classes.PropertyControlHelperFunctions.validateAllRequiredAttributes(e.Properties))
      {
        e.Cancel = true;
        PropertyHelper.showMissingRequiredPropertiesDialog(FormManager.I.TopMostForm);
        return;
      }
      else if (!Zentevik.GALNENIA.SpeechExec.PropertyControls.Classes.PropertyControlHelperFunctions.validateDirectoryAndFileAttributes(e.Properties, false, DirectoryHelper.FolderVariables))
      {
        e.Cancel = true;
        PropertyHelper.showProblematicDirectoryAndFilePropertiesDialog(FormManager.I.TopMostForm);
        return;
      }
    }

    /// <summary>
    /// Opens the DPM settings only when exactly one device is connected; the two messages are
    /// passed for the no-device and too-many-devices cases.
    /// </summary>
    private void btnStartDPMWizard_Click(object sender, System.EventArgs e)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      if (DPMController.I.isOnlyOneDPMConnected(WLStrings.MESSAGE_ERROR_DPM_NO_CONNECTED_DEVICE, WLStrings.MESSAGE_ERROR_TOO_MUCH_DEVICES))
      {
        DPMController.I.showSettingsDialog(true); //call modal
      }
    }

    private void btnStartSpeechAirWizard_Click(object sender, EventArgs e)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
    }

    /// <summary>
    /// Edits the selected folder in a modal property dialog whose OK is validated by
    /// onShowFolderPropertiesOKButtonClick. Unless cancelled, the values go straight into the
    /// FolderItem held by the list entry.
    /// </summary>
    private void btnFolderModify_Click(object sender, System.EventArgs e)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      PropertyColl objProperties = GetFolderItemPropColl(SelectedFolderItem);
      if (objProperties == null) return;

      using (FrmPropertyList objFolderModifyForm = new FrmPropertyList())
      {
        objFolderModifyForm.Text = WLStrings.FORM_TITLE_EDIT_FOLDER_PROPERTIES;
        objFolderModifyForm.HelpID = 52;
        objFolderModifyForm.ViewStyle = Zentevik.GALNENIA.SpeechExec.PropertyControls.AdvPropCtlViewStyleEnum.ColumnSeperator;
        objFolderModifyForm.OKButtonClick += new PropertyListCancelEventHandler(onShowFolderPropertiesOKButtonClick);
        objFolderModifyForm.Properties = objProperties;

        var result = objFolderModifyForm.ShowDialog(WorklistMainClass.I.MainForm);
        if (DialogResult.Cancel != result)
        {
          SaveChangesToFolderItem(objFolderModifyForm.Properties, SelectedFolderItem);
        }
      }
    }

    /// <summary>
    /// Starts a visible pending folder with the default name and subfolders shown in the tree. It
    /// is added to the list only after the dialog returns something other than Cancel and its
    /// values are saved; on Cancel it is discarded.
    /// </summary>
    private void btnFolderAdd_Click(object sender, System.EventArgs e)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      FolderItem objFolderItem = new FolderItem(FolderType.TRAN_PENDING_FOLDER, UICommonStrings.NEW_FOLDER_DISPLAY_NAME);
      objFolderItem.Visible = true;
      objFolderItem.ShowSubfoldersInTree = true;

      PropertyColl objProperties = GetFolderItemPropColl(objFolderItem);

      using (FrmPropertyList objCreateFolderForm = new FrmPropertyList())
      {
		objCreateFolderForm.Text = WLStrings.FORM_TITLE_CREATE_NEW_FOLDER;
        objCreateFolderForm.HelpID = 52;
        objCreateFolderForm.ViewStyle = Zentevik.GALNENIA.SpeechExec.PropertyControls.AdvPropCtlViewStyleEnum.ColumnSeperator;
        objCreateFolderForm.OKButtonClick += new PropertyListCancelEventHandler(onShowFolderPropertiesOKButtonClick);
        objCreateFolderForm.Properties = objProperties;

        var result = objCreateFolderForm.ShowDialog(WorklistMainClass.I.MainForm);
        if (DialogResult.Cancel != result)
        {
          SaveChangesToFolderItem(objCreateFolderForm.Properties, objFolderItem);
          this.AddNewFolderItem(objFolderItem);
        }
      }
    }
    
    private void btnFolderRemove_Click(object sender, System.EventArgs e)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      RemoveFolderItem(lstFolders.SelectedIndex);
    }

    /// <summary>
    /// The same rules as AddNewFolderItem, except that remove also needs a selection and a non-null
    /// DataSource.
    /// </summary>
    private void lstFolders_SelectedIndexChanged(object sender, EventArgs e)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      ArrayList alItems = (ArrayList)lstFolders.DataSource;
      btnFolderModify.Enabled = (SelectedFolderItem != null) && (((ExecListBoxItem)SelectedListBoxItem).ImageIndex == -1);
      btnFolderRemove.Enabled = (SelectedFolderItem != null) && (alItems != null && alItems.Count > 1) && (((ExecListBoxItem)SelectedListBoxItem).ImageIndex == -1);
    }

    private void txtUserName_TextChanged(object sender, EventArgs e)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      if (OnUserNameTextChanged != null) OnUserNameTextChanged(sender, e);
    }

    private void radUseWindowsUserName_CheckedChanged(object sender, EventArgs e)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      if (OnUseWindowsUserNameRadioButtonCheckedChanged != null) OnUseWindowsUserNameRadioButtonCheckedChanged(sender, e);
    }

    private void NewUserWizard_Load(object sender, EventArgs e)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
    }

    /// <summary>
    /// Runs the foot-control wizard modally, then redraws the pedal picture to show any new style.
    /// </summary>
    private void btnStartFootControlWizard_Click(object sender, EventArgs e)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      SpeechMike2ConfigHelper.I.showFootControlDeviceConfigWizard(true); 			//call modal
      SetFootControlPedalStyle(); 													// refresh specific picture after changes have been performed
    }

    /// <summary>
    /// Stops the timer while the image loads so ticks cannot pile up. The finally block restarts it
    /// even after an error, so the rotation continues until ShowPreviousPage or deinitTimerAdvert
    /// stops it.
    /// </summary>
    private void timerAdvert_Tick(object sender, System.EventArgs e)
    {
      try
      {
        timerAdvert.Stop();

        UpdateCurrentAdvertImage();
      }
      catch (System.Exception ex)
      {
        Trace.LogError(ex);
       }
      finally
      {
        timerAdvert.Start();
      }
    }

    /// <summary>
    /// currentAdvertImage is null while the default image is shown, and it is passed on as is.
    /// </summary>
    private void pictAdvert_Click(object sender, EventArgs e)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      Advertiser.I.OpenAdUrl(currentAdvertImage, SEADPlacementType.NewUserWizard);
    }

    private void btnNewDragonProfile_Click(object sender, EventArgs e)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);

    }

    /// <summary>
    /// Every attempt to enable the combo while _noDragonUsersFound is set is turned back off; the
    /// resulting second EnabledChanged finds it already disabled and changes nothing.
    /// </summary>
    private void cmbDragonUserName_EnabledChanged(object sender, EventArgs e)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      if (_noDragonUsersFound)
          cmbDragonUserName.Enabled = false;
    }

    /// <summary>
    /// This handler, the combo's selection change and its drop-down close all raise the same event,
    /// so the host can recompute from the current state.
    /// </summary>
    private void radUseDragonUserName_CheckedChanged(object sender, EventArgs e)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      ThrowSelectedDragonUserChangedEvent();
    }

    private void cmbDragonUserName_SelectedIndexChanged(object sender, EventArgs e)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      ThrowSelectedDragonUserChangedEvent();
    }

    private void cmbDragonUserName_DropDownClosed(object sender, EventArgs e)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);
      ThrowSelectedDragonUserChangedEvent();
    }

    /// <summary>
    /// After the account wizard returns, the wizard moves past the account page only if the
    /// application is now configured; otherwise the page stays.
    /// </summary>
    private void btnSpeechLiveAccountSettings_Click(object sender, EventArgs e)
    {
      Trace.LogEnter(GetType().Name, MethodInfo.GetCurrentMethod().Name);

      // The SpeechLive wizard will show itself accordingly when called on the new user wizard.
      FunctionalityHandlers.ShowSpeechLiveWizard(true);

      if (IsSpeechLiveConfigured())
            // If user cancels the wizard the move of to the next page will cancel as well.
            ShowSpeechLiveConnectionConfirmationMessage();
    }

    /// <summary>
    /// Designer-style layout. Tabs.AddRange fixes the page order as welcome, user name, account,
    /// folders, worktype, DPM, foot control, notification, additional info. Each tab Key equals its
    /// page Name, which the page checks rely on. The reminder interval is limited to 1–120, and the
    /// Windows-name radio starts checked.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewUserWizard));
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      UltraTab ultraTab1 = new UltraTab();
      UltraTab ultraTab2 = new UltraTab();
      UltraTab ultraTab9 = new UltraTab();
      UltraTab ultraTab3 = new UltraTab();
      UltraTab ultraTab4 = new UltraTab();
      UltraTab ultraTab5 = new UltraTab();
      UltraTab ultraTab6 = new UltraTab();
      UltraTab ultraTab7 = new UltraTab();
      UltraTab ultraTab8 = new UltraTab();
      tpWelcome = new UltraTabPageControl();
      lblWelcome = new ExecUltraLabelCommonStyle();
      tpUserName = new UltraTabPageControl();
      radUseCustomUserName = new ExecRadioButtonCommonStyle();
      lblUserName = new ExecUltraLabelCommonStyle();
      radUseDragonUserName = new ExecRadioButtonCommonStyle();
      txtUserName = new ExecUltraTextEditorCommonStyle();
      cmbDragonUserName = new ExecComboBoxCommonStyle();
      lblProfileName = new ExecUltraLabelCommonStyle();
      btnNewDragonProfile = new UltraButton();
      radUseWindowsUserName = new ExecRadioButtonCommonStyle();
      lblUserNameDescription = new ExecUltraLabelCommonStyle();
      tpSpeechLiveAccountSettings = new UltraTabPageControl();
      btnSpeechLiveAccountSettings = new UltraButton();
      lblSpeechLiveAccountSettings = new ExecUltraLabelCommonStyle();
      tpNetworkFolderSettings = new UltraTabPageControl();
      grpFolders = new ExecUltraGroupBoxCommonStyle();
      btnFolderRemove = new UltraButton();
      btnFolderAdd = new UltraButton();
      btnFolderModify = new UltraButton();
      panFolderListBox = new ExecUltraPanelAsFrame();
      lstFolders = new ExecListBox();
      lblFolderSettings = new ExecUltraLabelCommonStyle();
      tpSelectWorktype = new UltraTabPageControl();
      cmbSelectWorktype = new ExecComboBoxCommonStyle();
      txtSetWorktype = new ExecUltraTextEditorCommonStyle();
      lblWorktype = new ExecUltraLabelCommonStyle();
      lblSelectWorktype = new ExecUltraLabelCommonStyle();
      tpDPMWizardSetting = new UltraTabPageControl();
      panSpeechAirSettings = new UltraPanel();
      lblSpeechAirWizardSetting = new ExecUltraLabelCommonStyle();
      btnStartSpeechAirWizard = new UltraButton();
      btnStartDPMWizard = new UltraButton();
      lblDPMWizardSetting = new ExecUltraLabelCommonStyle();
      tpFootControlWizardSetting = new UltraTabPageControl();
      panPedalStyle = new UltraPanel();
      lblCustomPedalSetting = new System.Windows.Forms.Label();
      lblFootControlButtonHint = new ExecUltraLabelCommonStyle();
      btnStartFootControlWizard = new UltraButton();
      lblFootControlWizardSetting = new ExecUltraLabelCommonStyle();
      tpNotification = new UltraTabPageControl();
      grpRemindControls = new ExecUltraGroupBoxCommonStyle();
      numReminderInterval = new ExecUltraNumEditorCommonStyle();
      lblNotifMinReminderInterval = new ExecUltraLabelCommonStyle();
      lblNotifReminderInterval = new ExecUltraLabelCommonStyle();
      chkReminder = new ExecCheckBoxCommonStyle();
      chkNotification = new ExecCheckBoxCommonStyle();
      lblNotification = new ExecUltraLabelCommonStyle();
      tpAdditionalInfos = new UltraTabPageControl();
      picAdvert = new System.Windows.Forms.PictureBox();
      chkStartNewUserWizard = new ExecCheckBoxCommonStyle();
      lblAdditionalInfos = new ExecUltraLabelCommonStyle();
      grpFrame = new ExecUltraGroupBox();
      tcWizardPages = new UltraTabControl();
      ultraTabSharedControlsPage1 = new UltraTabSharedControlsPage();
      timerAdvert = new System.Windows.Forms.Timer(components);
      toolTipManager = new ExecToolTipManager(components);
      panAll.SuspendLayout();
      tpWelcome.SuspendLayout();
      tpUserName.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)txtUserName).BeginInit();
      tpSpeechLiveAccountSettings.SuspendLayout();
      tpNetworkFolderSettings.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)grpFolders).BeginInit();
      grpFolders.SuspendLayout();
      panFolderListBox.ClientArea.SuspendLayout();
      panFolderListBox.SuspendLayout();
      tpSelectWorktype.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)txtSetWorktype).BeginInit();
      tpDPMWizardSetting.SuspendLayout();
      panSpeechAirSettings.ClientArea.SuspendLayout();
      panSpeechAirSettings.SuspendLayout();
      tpFootControlWizardSetting.SuspendLayout();
      panPedalStyle.ClientArea.SuspendLayout();
      panPedalStyle.SuspendLayout();
      tpNotification.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)grpRemindControls).BeginInit();
      grpRemindControls.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)numReminderInterval).BeginInit();
      tpAdditionalInfos.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)picAdvert).BeginInit();
      ((System.ComponentModel.ISupportInitialize)grpFrame).BeginInit();
      grpFrame.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)tcWizardPages).BeginInit();
      tcWizardPages.SuspendLayout();
      SuspendLayout();
      // 
      // panAll
      // 
      resources.ApplyResources(panAll, "panAll");
      // 
      // tpWelcome
      // 
      tpWelcome.Controls.Add(lblWelcome);
      resources.ApplyResources(tpWelcome, "tpWelcome");
      tpWelcome.Name = "tpWelcome";
      // 
      // lblWelcome
      // 
      resources.ApplyResources(lblWelcome, "lblWelcome");
      lblWelcome.Name = "lblWelcome";
      lblWelcome.StyleLibraryName = "NEWSTYLESET";
      lblWelcome.StyleSetName = "ULTRALABEL";
      // 
      // tpUserName
      // 
      tpUserName.Controls.Add(radUseCustomUserName);
      tpUserName.Controls.Add(lblUserName);
      tpUserName.Controls.Add(radUseDragonUserName);
      tpUserName.Controls.Add(txtUserName);
      tpUserName.Controls.Add(cmbDragonUserName);
      tpUserName.Controls.Add(lblProfileName);
      tpUserName.Controls.Add(btnNewDragonProfile);
      tpUserName.Controls.Add(radUseWindowsUserName);
      tpUserName.Controls.Add(lblUserNameDescription);
      resources.ApplyResources(tpUserName, "tpUserName");
      tpUserName.Name = "tpUserName";
      // 
      // radUseCustomUserName
      // 
      resources.ApplyResources(radUseCustomUserName, "radUseCustomUserName");
      radUseCustomUserName.BackColor = Color.Transparent;
      radUseCustomUserName.ForeColor = Color.FromArgb(42, 90, 125);
      radUseCustomUserName.Name = "radUseCustomUserName";
      radUseCustomUserName.UseVisualStyleBackColor = false;
      // 
      // lblUserName
      // 
      resources.ApplyResources(lblUserName, "lblUserName");
      lblUserName.Name = "lblUserName";
      lblUserName.StyleLibraryName = "NEWSTYLESET";
      lblUserName.StyleSetName = "ULTRALABEL";
      // 
      // radUseDragonUserName
      // 
      resources.ApplyResources(radUseDragonUserName, "radUseDragonUserName");
      radUseDragonUserName.BackColor = Color.Transparent;
      radUseDragonUserName.ForeColor = Color.FromArgb(42, 90, 125);
      radUseDragonUserName.Name = "radUseDragonUserName";
      radUseDragonUserName.UseVisualStyleBackColor = false;
      radUseDragonUserName.CheckedChanged += new EventHandler(radUseDragonUserName_CheckedChanged);
      // 
      // txtUserName
      // 
      resources.ApplyResources(txtUserName, "txtUserName");
      txtUserName.Name = "txtUserName";
      txtUserName.StyleLibraryName = "NEWSTYLESET";
      txtUserName.StyleSetName = "ULTRATEXTEDITOR";
      txtUserName.TextChanged += new EventHandler(txtUserName_TextChanged);
      // 
      // cmbDragonUserName
      // 
      resources.ApplyResources(cmbDragonUserName, "cmbDragonUserName");
      cmbDragonUserName.BackColor = Color.White;
      cmbDragonUserName.DropDownStyle = ComboBoxStyle.DropDownList;
      cmbDragonUserName.ForeColor = Color.FromArgb(42, 90, 125);
      cmbDragonUserName.FormattingEnabled = true;
      cmbDragonUserName.Name = "cmbDragonUserName";
      cmbDragonUserName.SelectedIndexChanged += new EventHandler(cmbDragonUserName_SelectedIndexChanged);
      cmbDragonUserName.DropDownClosed += new EventHandler(cmbDragonUserName_DropDownClosed);
      cmbDragonUserName.EnabledChanged += new EventHandler(cmbDragonUserName_EnabledChanged);
      // 
      // lblProfileName
      // 
      resources.ApplyResources(lblProfileName, "lblProfileName");
      lblProfileName.Name = "lblProfileName";
      lblProfileName.StyleLibraryName = "NEWSTYLESET";
      lblProfileName.StyleSetName = "ULTRALABEL";
      // 
      // btnNewDragonProfile
      // 
      resources.ApplyResources(btnNewDragonProfile, "btnNewDragonProfile");
      btnNewDragonProfile.Name = "btnNewDragonProfile";
      btnNewDragonProfile.Click += new EventHandler(btnNewDragonProfile_Click);
      // 
      // radUseWindowsUserName
      // 
      resources.ApplyResources(radUseWindowsUserName, "radUseWindowsUserName");
      radUseWindowsUserName.BackColor = Color.Transparent;
      radUseWindowsUserName.Checked = true;
      radUseWindowsUserName.ForeColor = Color.FromArgb(42, 90, 125);
      radUseWindowsUserName.Name = "radUseWindowsUserName";
      radUseWindowsUserName.TabStop = true;
      radUseWindowsUserName.UseVisualStyleBackColor = false;
      radUseWindowsUserName.CheckedChanged += new EventHandler(radUseWindowsUserName_CheckedChanged);
      // 
      // lblUserNameDescription
      // 
      resources.ApplyResources(lblUserNameDescription, "lblUserNameDescription");
      lblUserNameDescription.Name = "lblUserNameDescription";
      lblUserNameDescription.StyleLibraryName = "NEWSTYLESET";
      lblUserNameDescription.StyleSetName = "ULTRALABEL";
      // 
      // tpSpeechLiveAccountSettings
      // 
      tpSpeechLiveAccountSettings.Controls.Add(btnSpeechLiveAccountSettings);
      tpSpeechLiveAccountSettings.Controls.Add(lblSpeechLiveAccountSettings);
      resources.ApplyResources(tpSpeechLiveAccountSettings, "tpSpeechLiveAccountSettings");
      tpSpeechLiveAccountSettings.Name = "tpSpeechLiveAccountSettings";
      // 
      // btnSpeechLiveAccountSettings
      // 
      resources.ApplyResources(btnSpeechLiveAccountSettings, "btnSpeechLiveAccountSettings");
      btnSpeechLiveAccountSettings.Name = "btnSpeechLiveAccountSettings";
      btnSpeechLiveAccountSettings.Click += new EventHandler(btnSpeechLiveAccountSettings_Click);
      // 
      // lblSpeechLiveAccountSettings
      // 
      resources.ApplyResources(lblSpeechLiveAccountSettings, "lblSpeechLiveAccountSettings");
      lblSpeechLiveAccountSettings.Name = "lblSpeechLiveAccountSettings";
      lblSpeechLiveAccountSettings.StyleLibraryName = "NEWSTYLESET";
      lblSpeechLiveAccountSettings.StyleSetName = "ULTRALABEL";
      // 
      // tpNetworkFolderSettings
      // 
      tpNetworkFolderSettings.Controls.Add(grpFolders);
      tpNetworkFolderSettings.Controls.Add(lblFolderSettings);
      resources.ApplyResources(tpNetworkFolderSettings, "tpNetworkFolderSettings");
      tpNetworkFolderSettings.Name = "tpNetworkFolderSettings";
      // 
      // grpFolders
      // 
      resources.ApplyResources(grpFolders, "grpFolders");
      grpFolders.Controls.Add(btnFolderRemove);
      grpFolders.Controls.Add(btnFolderAdd);
      grpFolders.Controls.Add(btnFolderModify);
      grpFolders.Controls.Add(panFolderListBox);
      grpFolders.Name = "grpFolders";
      grpFolders.StyleLibraryName = "NEWSTYLESET";
      grpFolders.StyleSetName = "ULTRAGRPBOX";
      // 
      // btnFolderRemove
      // 
      resources.ApplyResources(btnFolderRemove, "btnFolderRemove");
      btnFolderRemove.Name = "btnFolderRemove";
      btnFolderRemove.Click += new EventHandler(btnFolderRemove_Click);
      // 
      // btnFolderAdd
      // 
      resources.ApplyResources(btnFolderAdd, "btnFolderAdd");
      btnFolderAdd.Name = "btnFolderAdd";
      btnFolderAdd.Click += new EventHandler(btnFolderAdd_Click);
      // 
      // btnFolderModify
      // 
      resources.ApplyResources(btnFolderModify, "btnFolderModify");
      btnFolderModify.Name = "btnFolderModify";
      btnFolderModify.Click += new EventHandler(btnFolderModify_Click);
      // 
      // panFolderListBox
      // 
      resources.ApplyResources(panFolderListBox, "panFolderListBox");
      panFolderListBox.BorderStyle = UIElementBorderStyle.Solid;
      panFolderListBox.ClientArea.Controls.Add(lstFolders);
      panFolderListBox.Name = "panFolderListBox";
      panFolderListBox.StyleLibraryName = "NEWSTYLESET";
      panFolderListBox.StyleSetName = "ULTRAPANEL_FRAME";
      // 
      // lstFolders
      // 
      lstFolders.BackColor = Color.White;
      lstFolders.BorderStyle = System.Windows.Forms.BorderStyle.None;
      resources.ApplyResources(lstFolders, "lstFolders");
      lstFolders.DrawMode = DrawMode.OwnerDrawFixed;
      lstFolders.Name = "lstFolders";
      lstFolders.SelectedIndexChanged += new EventHandler(lstFolders_SelectedIndexChanged);
      // 
      // lblFolderSettings
      // 
      resources.ApplyResources(lblFolderSettings, "lblFolderSettings");
      lblFolderSettings.Name = "lblFolderSettings";
      lblFolderSettings.StyleLibraryName = "NEWSTYLESET";
      lblFolderSettings.StyleSetName = "ULTRALABEL";
      // 
      // tpSelectWorktype
      // 
      tpSelectWorktype.Controls.Add(cmbSelectWorktype);
      tpSelectWorktype.Controls.Add(txtSetWorktype);
      tpSelectWorktype.Controls.Add(lblWorktype);
      tpSelectWorktype.Controls.Add(lblSelectWorktype);
      resources.ApplyResources(tpSelectWorktype, "tpSelectWorktype");
      tpSelectWorktype.Name = "tpSelectWorktype";
      // 
      // cmbSelectWorktype
      // 
      cmbSelectWorktype.BackColor = Color.White;
      cmbSelectWorktype.ForeColor = Color.FromArgb(42, 90, 125);
      resources.ApplyResources(cmbSelectWorktype, "cmbSelectWorktype");
      cmbSelectWorktype.Name = "cmbSelectWorktype";
      // 
      // txtSetWorktype
      // 
      resources.ApplyResources(txtSetWorktype, "txtSetWorktype");
      txtSetWorktype.Name = "txtSetWorktype";
      txtSetWorktype.StyleLibraryName = "NEWSTYLESET";
      txtSetWorktype.StyleSetName = "ULTRATEXTEDITOR";
      // 
      // lblWorktype
      // 
      resources.ApplyResources(lblWorktype, "lblWorktype");
      lblWorktype.Name = "lblWorktype";
      lblWorktype.StyleLibraryName = "NEWSTYLESET";
      lblWorktype.StyleSetName = "ULTRALABEL";
      // 
      // lblSelectWorktype
      // 
      resources.ApplyResources(lblSelectWorktype, "lblSelectWorktype");
      lblSelectWorktype.Name = "lblSelectWorktype";
      lblSelectWorktype.StyleLibraryName = "NEWSTYLESET";
      lblSelectWorktype.StyleSetName = "ULTRALABEL";
      // 
      // tpDPMWizardSetting
      // 
      tpDPMWizardSetting.Controls.Add(panSpeechAirSettings);
      tpDPMWizardSetting.Controls.Add(btnStartDPMWizard);
      tpDPMWizardSetting.Controls.Add(lblDPMWizardSetting);
      resources.ApplyResources(tpDPMWizardSetting, "tpDPMWizardSetting");
      tpDPMWizardSetting.Name = "tpDPMWizardSetting";
      // 
      // panSpeechAirSettings
      // 
      resources.ApplyResources(panSpeechAirSettings, "panSpeechAirSettings");
      panSpeechAirSettings.ClientArea.Controls.Add(lblSpeechAirWizardSetting);
      panSpeechAirSettings.ClientArea.Controls.Add(btnStartSpeechAirWizard);
      panSpeechAirSettings.Name = "panSpeechAirSettings";
      // 
      // lblSpeechAirWizardSetting
      // 
      resources.ApplyResources(lblSpeechAirWizardSetting, "lblSpeechAirWizardSetting");
      lblSpeechAirWizardSetting.Name = "lblSpeechAirWizardSetting";
      lblSpeechAirWizardSetting.StyleLibraryName = "NEWSTYLESET";
      lblSpeechAirWizardSetting.StyleSetName = "ULTRALABEL";
      // 
      // btnStartSpeechAirWizard
      // 
      resources.ApplyResources(btnStartSpeechAirWizard, "btnStartSpeechAirWizard");
      btnStartSpeechAirWizard.Name = "btnStartSpeechAirWizard";
      btnStartSpeechAirWizard.Click += new EventHandler(btnStartSpeechAirWizard_Click);
      // 
      // btnStartDPMWizard
      // 
      resources.ApplyResources(btnStartDPMWizard, "btnStartDPMWizard");
      btnStartDPMWizard.Name = "btnStartDPMWizard";
      btnStartDPMWizard.Click += new EventHandler(btnStartDPMWizard_Click);
      // 
      // lblDPMWizardSetting
      // 
      resources.ApplyResources(lblDPMWizardSetting, "lblDPMWizardSetting");
      lblDPMWizardSetting.Name = "lblDPMWizardSetting";
      lblDPMWizardSetting.StyleLibraryName = "NEWSTYLESET";
      lblDPMWizardSetting.StyleSetName = "ULTRALABEL";
      // 
      // tpFootControlWizardSetting
      // 
      tpFootControlWizardSetting.Controls.Add(panPedalStyle);
      tpFootControlWizardSetting.Controls.Add(lblFootControlButtonHint);
      tpFootControlWizardSetting.Controls.Add(btnStartFootControlWizard);
      tpFootControlWizardSetting.Controls.Add(lblFootControlWizardSetting);
      resources.ApplyResources(tpFootControlWizardSetting, "tpFootControlWizardSetting");
      tpFootControlWizardSetting.Name = "tpFootControlWizardSetting";
      // 
      // panPedalStyle
      // 
      resources.ApplyResources(panPedalStyle, "panPedalStyle");
      panPedalStyle.BorderStyle = UIElementBorderStyle.None;
      panPedalStyle.ClientArea.Controls.Add(lblCustomPedalSetting);
      panPedalStyle.Name = "panPedalStyle";
      // 
      // lblCustomPedalSetting
      // 
      lblCustomPedalSetting.BackColor = Color.Transparent;
      resources.ApplyResources(lblCustomPedalSetting, "lblCustomPedalSetting");
      lblCustomPedalSetting.ForeColor = Color.White;
      lblCustomPedalSetting.Name = "lblCustomPedalSetting";
      // 
      // lblFootControlButtonHint
      // 
      resources.ApplyResources(lblFootControlButtonHint, "lblFootControlButtonHint");
      lblFootControlButtonHint.Name = "lblFootControlButtonHint";
      lblFootControlButtonHint.StyleLibraryName = "NEWSTYLESET";
      lblFootControlButtonHint.StyleSetName = "ULTRALABEL";
      // 
      // btnStartFootControlWizard
      // 
      resources.ApplyResources(btnStartFootControlWizard, "btnStartFootControlWizard");
      btnStartFootControlWizard.Name = "btnStartFootControlWizard";
      btnStartFootControlWizard.Click += new EventHandler(btnStartFootControlWizard_Click);
      // 
      // lblFootControlWizardSetting
      // 
      resources.ApplyResources(lblFootControlWizardSetting, "lblFootControlWizardSetting");
      lblFootControlWizardSetting.Name = "lblFootControlWizardSetting";
      lblFootControlWizardSetting.StyleLibraryName = "NEWSTYLESET";
      lblFootControlWizardSetting.StyleSetName = "ULTRALABEL";
      // 
      // tpNotification
      // 
      tpNotification.Controls.Add(grpRemindControls);
      tpNotification.Controls.Add(chkNotification);
      tpNotification.Controls.Add(lblNotification);
      resources.ApplyResources(tpNotification, "tpNotification");
      tpNotification.Name = "tpNotification";
      // 
      // grpRemindControls
      // 
      resources.ApplyResources(grpRemindControls, "grpRemindControls");
      grpRemindControls.Controls.Add(numReminderInterval);
      grpRemindControls.Controls.Add(lblNotifMinReminderInterval);
      grpRemindControls.Controls.Add(lblNotifReminderInterval);
      grpRemindControls.Controls.Add(chkReminder);
      grpRemindControls.Name = "grpRemindControls";
      grpRemindControls.StyleLibraryName = "NEWSTYLESET";
      grpRemindControls.StyleSetName = "ULTRAGRPBOX";
      // 
      // numReminderInterval
      // 
      appearance1.BackColor = Color.White;
      numReminderInterval.Appearance = appearance1;
      numReminderInterval.BackColor = Color.White;
      resources.ApplyResources(numReminderInterval, "numReminderInterval");
      numReminderInterval.MaxValue = 120;
      numReminderInterval.MinValue = 1;
      numReminderInterval.Name = "numReminderInterval";
      numReminderInterval.PromptChar = ' ';
      numReminderInterval.SpinButtonDisplayStyle = ButtonDisplayStyle.Always;
      numReminderInterval.StyleLibraryName = "NEWSTYLESET";
      numReminderInterval.StyleSetName = "ULTRANUMEDITOR";
      numReminderInterval.TabNavigation = Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation.NextControl;
      numReminderInterval.Value = 1;
      // 
      // lblNotifMinReminderInterval
      // 
      resources.ApplyResources(lblNotifMinReminderInterval, "lblNotifMinReminderInterval");
      lblNotifMinReminderInterval.Name = "lblNotifMinReminderInterval";
      lblNotifMinReminderInterval.StyleLibraryName = "NEWSTYLESET";
      lblNotifMinReminderInterval.StyleSetName = "ULTRALABEL";
      // 
      // lblNotifReminderInterval
      // 
      resources.ApplyResources(lblNotifReminderInterval, "lblNotifReminderInterval");
      lblNotifReminderInterval.Name = "lblNotifReminderInterval";
      lblNotifReminderInterval.StyleLibraryName = "NEWSTYLESET";
      lblNotifReminderInterval.StyleSetName = "ULTRALABEL";
      // 
      // chkReminder
      // 
      resources.ApplyResources(chkReminder, "chkReminder");
      chkReminder.ForeColor = Color.FromArgb(42, 90, 125);
      chkReminder.Name = "chkReminder";
      // 
      // chkNotification
      // 
      resources.ApplyResources(chkNotification, "chkNotification");
      chkNotification.ForeColor = Color.FromArgb(42, 90, 125);
      chkNotification.Name = "chkNotification";
      // 
      // lblNotification
      // 
      resources.ApplyResources(lblNotification, "lblNotification");
      lblNotification.Name = "lblNotification";
      lblNotification.StyleLibraryName = "NEWSTYLESET";
      lblNotification.StyleSetName = "ULTRALABEL";
      // 
      // tpAdditionalInfos
      // 
      tpAdditionalInfos.Controls.Add(picAdvert);
      tpAdditionalInfos.Controls.Add(chkStartNewUserWizard);
      tpAdditionalInfos.Controls.Add(lblAdditionalInfos);
      resources.ApplyResources(tpAdditionalInfos, "tpAdditionalInfos");
      tpAdditionalInfos.Name = "tpAdditionalInfos";
      // 
      // picAdvert
      // 
      resources.ApplyResources(picAdvert, "picAdvert");
      picAdvert.Cursor = Cursors.Hand;
      picAdvert.Name = "picAdvert";
      picAdvert.TabStop = false;
      picAdvert.Click += new EventHandler(pictAdvert_Click);
      // 
      // chkStartNewUserWizard
      // 
      resources.ApplyResources(chkStartNewUserWizard, "chkStartNewUserWizard");
      chkStartNewUserWizard.ForeColor = Color.FromArgb(42, 90, 125);
      chkStartNewUserWizard.Name = "chkStartNewUserWizard";
      // 
      // lblAdditionalInfos
      // 
      resources.ApplyResources(lblAdditionalInfos, "lblAdditionalInfos");
      lblAdditionalInfos.Name = "lblAdditionalInfos";
      lblAdditionalInfos.StyleLibraryName = "NEWSTYLESET";
      lblAdditionalInfos.StyleSetName = "ULTRALABEL";
      // 
      // grpFrame
      // 
      grpFrame.Controls.Add(tcWizardPages);
      resources.ApplyResources(grpFrame, "grpFrame");
      grpFrame.Name = "grpFrame";
      grpFrame.StyleLibraryName = "NEWSTYLESET";
      grpFrame.StyleSetName = "ULTRAGRPBOX_SQUARE";
      // 
      // tcWizardPages
      // 
      tcWizardPages.Controls.Add(ultraTabSharedControlsPage1);
      tcWizardPages.Controls.Add(tpWelcome);
      tcWizardPages.Controls.Add(tpUserName);
      tcWizardPages.Controls.Add(tpNetworkFolderSettings);
      tcWizardPages.Controls.Add(tpSelectWorktype);
      tcWizardPages.Controls.Add(tpDPMWizardSetting);
      tcWizardPages.Controls.Add(tpFootControlWizardSetting);
      tcWizardPages.Controls.Add(tpNotification);
      tcWizardPages.Controls.Add(tpAdditionalInfos);
      tcWizardPages.Controls.Add(tpSpeechLiveAccountSettings);
      resources.ApplyResources(tcWizardPages, "tcWizardPages");
      tcWizardPages.Name = "tcWizardPages";
      tcWizardPages.SharedControlsPage = ultraTabSharedControlsPage1;
      tcWizardPages.Style = UltraTabControlStyle.Wizard;
      ultraTab1.Key = "tpWelcome";
      ultraTab1.TabPage = tpWelcome;
      resources.ApplyResources(ultraTab1, "ultraTab1");
      ultraTab1.ForceApplyResources = "";
      ultraTab2.Key = "tpUserName";
      ultraTab2.TabPage = tpUserName;
      resources.ApplyResources(ultraTab2, "ultraTab2");
      ultraTab2.ForceApplyResources = "";
      ultraTab9.Key = "tpSpeechLiveAccountSettings";
      ultraTab9.TabPage = tpSpeechLiveAccountSettings;
      resources.ApplyResources(ultraTab9, "ultraTab9");
      ultraTab9.ForceApplyResources = "";
      ultraTab3.Key = "tpNetworkFolderSettings";
      ultraTab3.TabPage = tpNetworkFolderSettings;
      resources.ApplyResources(ultraTab3, "ultraTab3");
      ultraTab3.ForceApplyResources = "";
      ultraTab4.Key = "tpSelectWorktype";
      ultraTab4.TabPage = tpSelectWorktype;
      resources.ApplyResources(ultraTab4, "ultraTab4");
      ultraTab4.ForceApplyResources = "";
      ultraTab5.Key = "tpDPMWizardSetting";
      ultraTab5.TabPage = tpDPMWizardSetting;
      resources.ApplyResources(ultraTab5, "ultraTab5");
      ultraTab5.ForceApplyResources = "";
      ultraTab6.Key = "tpFootControlWizardSetting";
      ultraTab6.TabPage = tpFootControlWizardSetting;
      resources.ApplyResources(ultraTab6, "ultraTab6");
      ultraTab6.ForceApplyResources = "";
      ultraTab7.Key = "tpNotification";
      ultraTab7.TabPage = tpNotification;
      resources.ApplyResources(ultraTab7, "ultraTab7");
      ultraTab7.ForceApplyResources = "";
      ultraTab8.Key = "tpAdditionalInfos";
      ultraTab8.TabPage = tpAdditionalInfos;
      resources.ApplyResources(ultraTab8, "ultraTab8");
      ultraTab8.ForceApplyResources = "";
      tcWizardPages.Tabs.AddRange(new UltraTab[] { ultraTab1, ultraTab2, ultraTab9, ultraTab3, ultraTab4, ultraTab5, ultraTab6, ultraTab7, ultraTab8 });
      // 
      // ultraTabSharedControlsPage1
      // 
      resources.ApplyResources(ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
      ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
      // 
      // timerAdvert
      // 
      timerAdvert.Tick += new EventHandler(timerAdvert_Tick);
      // 
      // toolTipManager
      // 
      toolTipManager.AutoPopDelay = 15000;
      toolTipManager.ContainingControl = this;
      toolTipManager.DisplayStyle = ToolTipDisplayStyle.Office2007;
      toolTipManager.MaxLength = 100;
      // 
      // NewUserWizard
      // 
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(grpFrame);
      Name = "NewUserWizard";
      Load += new EventHandler(NewUserWizard_Load);
      Controls.SetChildIndex(panAll, 0);
      Controls.SetChildIndex(grpFrame, 0);
      panAll.ResumeLayout(false);
      tpWelcome.ResumeLayout(false);
      tpUserName.ResumeLayout(false);
      tpUserName.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)txtUserName).EndInit();
      tpSpeechLiveAccountSettings.ResumeLayout(false);
      tpSpeechLiveAccountSettings.PerformLayout();
      tpNetworkFolderSettings.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)grpFolders).EndInit();
      grpFolders.ResumeLayout(false);
      panFolderListBox.ClientArea.ResumeLayout(false);
      panFolderListBox.ResumeLayout(false);
      tpSelectWorktype.ResumeLayout(false);
      tpSelectWorktype.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)txtSetWorktype).EndInit();
      tpDPMWizardSetting.ResumeLayout(false);
      tpDPMWizardSetting.PerformLayout();
      panSpeechAirSettings.ClientArea.ResumeLayout(false);
      panSpeechAirSettings.ClientArea.PerformLayout();
      panSpeechAirSettings.ResumeLayout(false);
      tpFootControlWizardSetting.ResumeLayout(false);
      tpFootControlWizardSetting.PerformLayout();
      panPedalStyle.ClientArea.ResumeLayout(false);
      panPedalStyle.ResumeLayout(false);
      tpNotification.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)grpRemindControls).EndInit();
      grpRemindControls.ResumeLayout(false);
      grpRemindControls.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)numReminderInterval).EndInit();
      tpAdditionalInfos.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)picAdvert).EndInit();
      ((System.ComponentModel.ISupportInitialize)grpFrame).EndInit();
      grpFrame.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)tcWizardPages).EndInit();
      tcWizardPages.ResumeLayout(false);
      ResumeLayout(false);
    }
  }
}
