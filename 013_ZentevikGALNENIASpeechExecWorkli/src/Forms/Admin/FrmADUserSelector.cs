/*
 * Lets an administrator pick members of a directory group and hands back a login-to-display-name
 * map plus an optional template settings path. The constructor restores the group names remembered
 * in a static list shared by every instance. It then resolves the requested group by a directory
 * search and selects it in cmbADGroups. Each selection change clears the ADU table and refills it
 * through getADUsersForSpecificGroup. Selecting grid rows enables btnCreateSett, whose handler
 * validates the template file built by TemplateFilePath from UserConfigFilesDir and the
 * cmbGroupMembers choice, fills SelectedUsers and closes with OK.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.DirectoryServices;
using System.Collections.Generic;

using Infragistics.Win.UltraWinGrid;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Common.Utility.Exceptions.ActiveDirectory;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms.TemplateForms;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;


namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.Admin
{
	public class FrmADUserSelector : FrmBase
	{
		private FrmADGroupsTree		m_frmGroups;
		/// <summary>
		/// Static, so groups added in one dialog appear in the next for the life of the process. It
		/// is kept index-for-index in step with cmbADGroups: every add or remove below touches
		/// both. It stays null until the first bindGroupsToComboBox call.
		/// </summary>
		private static StringCollection		m_collADGroups	= null;
		/// <summary>
		/// Created only in btnCreateSett_Click, so it stays null when the dialog is cancelled.
		/// </summary>
		private Dictionary<string, string> m_collUserNames;
		/// <summary>
		/// Directory prefix that TemplateFilePath joins with the chosen member name.
		/// </summary>
		private string				m_userConfigFilesDir	= "";

		#region Windows ContainerControl generated code
		private System.Windows.Forms.GroupBox grpSelectActiveDirectoryGroup;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion
		private System.Windows.Forms.Button btnCreateSett;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox grpSettings;
		private System.Windows.Forms.Label lblSelectADGroup;
		private System.Windows.Forms.Label lblFoundADUsers;
		private System.Windows.Forms.ComboBox cmbADGroups;
		private System.Windows.Forms.Label lblSeparator;
        /// <summary>
        /// Its ADU table backs the grid; rows are appended by getADUsersForSpecificGroup and
        /// cleared on each group change.
        /// </summary>
        private DSADUSERLIST m_dsADUsers = null;
		private System.Windows.Forms.CheckBox chkOverwriteSpExecSettings;
		private System.Windows.Forms.Label lblUsageHint;
		private System.Windows.Forms.Label lblSettings;
		private System.Windows.Forms.Button btnBrowseForTemplateXML;
		private System.Windows.Forms.TextBox txtSettingsFilePath;
		private System.Windows.Forms.LinkLabel llMoreGroups;
		private System.Windows.Forms.Label lblADGroup;
		private ExecUltraGrid griFoundADUsers;
		private System.Windows.Forms.ComboBox cmbGroupMembers;
    
		public FrmADUserSelector(bool bIsInTranscribe, string sSelectedGroup)
		{
			#region Trace
			Trace.LogEnter("FrmADUserSelector", "FrmADUserSelector", "{0}, {1}", bIsInTranscribe, sSelectedGroup);
			#endregion
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            TemplateFormWrapper.I.CopyGridTemplateWithDenyingRowDelete(griFoundADUsers);
			// Stays disabled until AfterSelectChange or manageGridSelections sees at least one
			// selected row.
			btnCreateSett.Enabled = false;
			m_frmGroups = null;	// init
			// Groups are bound before any index is set, so no SelectedIndexChanged load runs until
			// a group is chosen below.
			bindGroupsToComboBox();
			bindDataSetToGrid();
			// Yields the group's account name, the passed name if reading that fails, or null if
			// no group matches; directory errors propagate out of the constructor.
			string sGroup = findSpecificADGroup(sSelectedGroup);	// AD user groups should not be filtered by "SpExec" !!!
			if ((null != sGroup) && (!cmbADGroups.Items.Contains(sGroup))) {
				cmbADGroups.Items.Add(sGroup);
				m_collADGroups.Add(sGroup);
				// Add has just run, so Count is at least 1 and this selects the new last item,
				// which fires SelectedIndexChanged and loads its members.
				cmbADGroups.SelectedIndex = (cmbADGroups.Items.Count > 0) ? cmbADGroups.Items.Count - 1 : 0;
			} // if
			else {
				// Looks up the original sSelectedGroup, not the resolved sGroup; a result of -1
				// leaves nothing selected and the grid empty.
				cmbADGroups.SelectedIndex = cmbADGroups.Items.IndexOf(sSelectedGroup);
			} // else
			// rewrite standard Text in respect to this special purpose of this form instance
			btnCreateSett.Text					= WLStrings.TEXT_CREATE_USERS;
			lblSettings.Text					= WLStrings.TEXT_USE_EXISTING_USER_AS_TEMPLATE;
			this.Text							= WLStrings.TEXT_CREATE_NEW_USERS_FROM_AD_GROUPS;
			// not necessary for group member selection
			chkOverwriteSpExecSettings.Visible	= false;
			btnBrowseForTemplateXML.Visible		= false;
			txtSettingsFilePath.Visible			= false;

			cmbGroupMembers.Visible				= true;
		}

		/// <summary>
		/// cmbADGroups_SelectedIndexChanged detaches the grid before clearing and refilling ADU and
		/// rebinds in its finally block.
		/// </summary>
		private void unbindDataSetFromGrid()
		{
			#region Trace
			Trace.LogEnter("FrmADUserSelector", "unbindDataSetFromGrid");
			#endregion
			griFoundADUsers.DataSource = null;
		}

		private void bindDataSetToGrid()
		{
			#region Trace
			Trace.LogEnter("FrmADUserSelector", "bindDataSetToGrid");
			#endregion
			griFoundADUsers.DataSource = this.m_dsADUsers.ADU;
			// The sort is set on the table's DefaultView and reapplied on every rebind, so rows
			// show ascending by login name.
			m_dsADUsers.ADU.DefaultView.Sort = m_dsADUsers.ADU.ADU_LOGINNAMEColumn.ToString() + " ASC";
			GridHelper.setGridDBColumnCaptions(griFoundADUsers, WLStrings.ResourceManager);
		}

		private void bindGroupsToComboBox()
		{
			#region Trace
			Trace.LogEnter("FrmADUserSelector", "bindGroupsToComboBox");
			#endregion
			// On the first dialog in the process the list is null and is created empty; later
			// dialogs copy the remembered names into the combo.
			if (m_collADGroups != null) {
				String[] asNames = new String[m_collADGroups.Count];
				m_collADGroups.CopyTo(asNames, 0);
				
				cmbADGroups.Items.AddRange(asNames);
			} // if
			else {
				m_collADGroups = new StringCollection();
			} // else
		}

		/// <summary>
		/// Replaces the five characters that are special inside an LDAP filter value with a
		/// backslash and two hex digits. For example, "Sales (EU)" becomes "Sales \28EU\29", so a
		/// group name cannot change the filter's structure. Null or empty input is returned
		/// unchanged.
		/// </summary>
		private static string escapeLdapFilterValue(string sValue)
		{
			if (string.IsNullOrEmpty(sValue))
				return sValue;
			StringBuilder sbEscaped = new StringBuilder(sValue.Length);
			foreach (char cCurrent in sValue) {
				switch (cCurrent) {
					case '\\':	sbEscaped.Append("\\5c");	break;
					case '*':	sbEscaped.Append("\\2a");	break;
					case '(':	sbEscaped.Append("\\28");	break;
					case ')':	sbEscaped.Append("\\29");	break;
					case '\0':	sbEscaped.Append("\\00");	break;
					default:	sbEscaped.Append(cCurrent);	break;
				} // switch
			} // foreach
			return sbEscaped.ToString();
		}

		/// <summary>
		/// Finds groups by cn, reads their member values and binds to each member entry to read the
		/// account and display names. Each member with an account name becomes one ADU row. It
		/// returns true if any row was added.
		/// </summary>
		private bool getADUsersForSpecificGroup()
		{
			#region Trace
			Trace.LogEnter("FrmADUserSelector", "getADUsersForSpecificGroup");
			#endregion
			bool			bFoundUsers		= false;
			// Assumes cmbADGroups has a selected item; only cmbADGroups_SelectedIndexChanged calls
			// this.
			string			sGroup			= cmbADGroups.SelectedItem.ToString();

			DirectorySearcher  deSearch		= new DirectorySearcher();
            
			deSearch.Filter					= "(&(" + StringConstants.AD_OBJECTCATEGORY + "=" + StringConstants.AD_GROUP + ")(" + StringConstants.AD_CN + "=" + escapeLdapFilterValue(sGroup) + "))";
			deSearch.PropertiesToLoad.AddRange(new string[] {StringConstants.AD_MEMBER});
			// FindAll failures are not caught here; the caller catches COMException.
			SearchResultCollection  Results = deSearch.FindAll();
            
			if (null != Results) {
				DirectoryEntry	deEntry			= null;
				// Every group sharing the cn contributes members, so the same login can be added
				// more than once.
				foreach (SearchResult srResult in Results) {
					ResultPropertyValueCollection r = srResult.Properties[StringConstants.AD_MEMBER];
					if ((null != r) && (0 != r.Count)) {
						string						sMember		= null;
						foreach (object srMember in r) {
							sMember		= srMember as string;
							deEntry		= null;
							// A member whose entry cannot be created or read is skipped silently
							// rather than aborting the whole list.
							try {
								deEntry		= new DirectoryEntry(StringConstants.AD_ROOT_PATH + sMember);
							} // try
							catch (Exception e) {
								e.ToString();	// use variable
							} // Catch
							if (null != deEntry) {
								//Get SAMAccountName
								string sAccountName = null;
								try {
									sAccountName = deEntry.Properties[StringConstants.AD_SAMACCOUNTNAME].Value as string;
								} // try
								catch {}

								// Entries without an account name are skipped; a missing display
								// name is kept as null in the row.
								if (null != sAccountName) {
									//Get DisplayName
									string	sDisplayName = null;
									try {
										sDisplayName = deEntry.Properties[StringConstants.AD_DISPLAYNAME].Value as string;
									} // try
									catch {}
									
									m_dsADUsers.ADU.AddADURow(sAccountName, sDisplayName);
									bFoundUsers = true;

									// get rid of this COM object	
									deEntry.Dispose();
								} // if
								else {
									deEntry.Dispose();
								} // else
							} // if
						} // foreach
					} // if
				} // foreach
				Results.Dispose();
			} // if ... == null

			// something special for "Domain user"
			if ((!bFoundUsers) && (sGroup == StringConstants.AD_DOMAIN_USERS_GROUP)) {
				deSearch.Filter				= "(" + StringConstants.AD_OBJECTCATEGORY + "=" + StringConstants.AD_PERSON + ")";
				// Clears the member property from the first search so only the three needed
				// properties are loaded.
				deSearch.PropertiesToLoad.Clear();
				deSearch.PropertiesToLoad.AddRange(new string[] {StringConstants.AD_PRIMARYGROUPID, StringConstants.AD_SAMACCOUNTNAME, StringConstants.AD_DISPLAYNAME});
				Results						= deSearch.FindAll();
				if (null != Results) {
					foreach (SearchResult srResult in Results) {
						ResultPropertyValueCollection	rpvcResult = null;
						rpvcResult				= srResult.Properties[StringConstants.AD_PRIMARYGROUPID];
						if ((null != rpvcResult) && (1 == rpvcResult.Count) && ((int) rpvcResult[0] == 513)) {
							rpvcResult			= srResult.Properties[StringConstants.AD_SAMACCOUNTNAME];
							if ((null != rpvcResult) && (1 == rpvcResult.Count)) {
								string sAccountName	= rpvcResult[0] as string;
								rpvcResult			= srResult.Properties[StringConstants.AD_DISPLAYNAME];
								// Unlike the member path above, persons without exactly one
								// display name are skipped here.
								if ((null != rpvcResult) && (1 == rpvcResult.Count)) {
									string sDisplayName	= rpvcResult[0] as string;
									m_dsADUsers.ADU.AddADURow(sAccountName, sDisplayName);
									bFoundUsers			= true;
								} // if
							} // if
						} // if
					} // foreach
					Results.Dispose();
				} // if ... == null
			} // if
			// ** end special handling
			deSearch.Dispose();
			return bFoundUsers;
		}

		/// <summary>
		/// Returns the account name of the first group whose cn matches. If reading that property
		/// throws, it returns sGroupName instead, and it returns null when nothing matches.
		/// </summary>
		private string findSpecificADGroup(string sGroupName)
		{
			#region Trace
			Trace.LogEnter("FrmADUserSelector", "findSpecificADGroup", "{0}", sGroupName);
			#endregion

			DirectorySearcher  deSearch		= new DirectorySearcher();
			
			deSearch.Filter					= "(&(" + StringConstants.AD_OBJECTCATEGORY + "=" + StringConstants.AD_GROUP + ")(" + StringConstants.AD_CN + "=" + escapeLdapFilterValue(sGroupName) + "))";
			SearchResultCollection results	= null;
			
			try
			{
				results = deSearch.FindAll();
			}
			catch(Exception exc)
			{
				deSearch.Dispose();
				// COM failures go to ActiveDirectoryException.ThrowSelf; if that returns, the
				// original exception is rethrown.
				if (exc is System.Runtime.InteropServices.COMException) {
					ActiveDirectoryException.ThrowSelf(exc as System.Runtime.InteropServices.COMException, true);
				} // if
				throw exc;
			} // CATCH
			try {
				if ((null != results) && (0 < results.Count)) {
					//Get SAMAccountName
					try { 
						using (DirectoryEntry deGroup = results[0].GetDirectoryEntry()) {
							return deGroup.Properties[StringConstants.AD_SAMACCOUNTNAME].Value as string;
						} // using
					} // try
					catch {}
					return sGroupName;
				} // if
			} // try
			finally {
				if (null != results)
					results.Dispose();
				deSearch.Dispose();
			} // finally

			return null;
		}

		/// <summary>
		/// True only when the grid reports at least one selected row; drives btnCreateSett.Enabled.
		/// </summary>
		private bool isCreateSettingsPossible()
		{
			#region Trace
			Trace.LogEnter("FrmADUserSelector", "isCreateSettingsPossible");
			#endregion

			if (null == griFoundADUsers.SelectedRows)
				return false;
			if (0 >= griFoundADUsers.SelectedRows.Count)
				return false;
			return true;
		}

		/// <summary>
		/// Detaches AfterSelectChange while setting every row, so the handler does not run once per
		/// row. It then reattaches it and updates the button once. Removal runs first, so the
		/// handler ends up subscribed exactly once.
		/// </summary>
		private void manageGridSelections(bool bSelectAll)
		{
			#region Trace
			Trace.LogEnter("FrmADUserSelector", "manageGridSelections", "{0}", bSelectAll);
			#endregion
			try {
				griFoundADUsers.AfterSelectChange -= new AfterSelectChangeEventHandler(griFoundADUsers_AfterSelectChange);
			} // try
			catch {}
			foreach (UltraGridRow ugrCurent in griFoundADUsers.Rows) {
				if (null != ugrCurent) {
					ugrCurent.Selected		= bSelectAll;
				} // if
			} // foreach

			griFoundADUsers.AfterSelectChange += new AfterSelectChangeEventHandler(griFoundADUsers_AfterSelectChange);
			btnCreateSett.Enabled				= this.isCreateSettingsPossible();
		}

		internal static void addNewAuthorProfileAndSetActive(UserSettings usr, SpExec.Common.Profiles.AuthorProfile prof, string authorName, enWorklistUserRoleEnum role)
		{
			#region Trace
			Trace.LogEnter("FrmADUserSelector", "addNewAuthorProfileAndSetActive", "{0}", authorName);
			#endregion
			// Static pass-through to UserSettings.AddAuthorProfile with its last argument fixed to
			// true.
			usr.AddAuthorProfile(prof, authorName, role, true);
		}

		private void cmbADGroups_SelectedIndexChanged(object sender, EventArgs e)
		{
			#region Trace
			Trace.LogEnter("FrmADUserSelector", "cmbADGroups_SelectedIndexChanged");
			#endregion
			// The grid is unbound and the table cleared before loading, so a failed load leaves an
			// empty grid rather than the previous group's users.
			UseWaitCursor = true;
			unbindDataSetFromGrid();
			m_dsADUsers.ADU.Clear();
			try {
				// On an empty result, the selected combo entry and the matching remembered group
				// are removed together, keeping both lists aligned.
				if (!getADUsersForSpecificGroup()) {
					FormManager.MsgBoxError(WLStrings.MESSAGE_ERROR_AD_GROUP_IS_EMPTY);
					int iSelected = cmbADGroups.SelectedIndex;
					if (0 <= iSelected) {
						cmbADGroups.Items.RemoveAt(iSelected);
						m_collADGroups.RemoveAt(iSelected);
					} // if
				} // if
			} // try
			catch (System.Runtime.InteropServices.COMException exc) {
				Trace.LogError(exc);
				FormManager.MsgBoxError(exc.Message);
			} // catch
			finally {
				bindDataSetToGrid();
				UseWaitCursor = false;
			} // finally
		}

		private void llMoreGroups_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			#region Trace
			Trace.LogEnter("FrmADUserSelector", "llMoreGroups_LinkClicked");
			#endregion
			try {
				// The group tree dialog is built and filled once and then reused. The catch below
				// resets it to null so the next click rebuilds it.
				if (null == m_frmGroups) {
					m_frmGroups = new FrmADGroupsTree();
					m_frmGroups.getADDomainGroups();
				} // if

				// Any result other than Cancel is taken as a choice. The add-or-select logic
				// matches the constructor, including firing SelectedIndexChanged.
				if (DialogResult.Cancel != m_frmGroups.ShowDialog(this)) {
					if (!cmbADGroups.Items.Contains(m_frmGroups.SelectedGroup)) {
						cmbADGroups.Items.Add(m_frmGroups.SelectedGroup);
						m_collADGroups.Add(m_frmGroups.SelectedGroup);
						cmbADGroups.SelectedIndex	= (cmbADGroups.Items.Count > 0) ? cmbADGroups.Items.Count - 1 : 0;
					} // if
					else {
						cmbADGroups.SelectedIndex	= cmbADGroups.Items.IndexOf(m_frmGroups.SelectedGroup);
					} // else
				} // if
			} // try
			catch (Exception exc) {
				Trace.LogError(exc);
				FormManager.MsgBoxError(exc.Message);
				m_frmGroups = null;
			} // CATCH
		}

		private void btnBrowseForTemplateXML_Click(object sender, EventArgs e)
		{
			#region Trace
			Trace.LogEnter("FrmADUserSelector", "btnBrowseForTemplateXML_Click");
			#endregion
			// Writes the chosen file into txtSettingsFilePath.
			using (OpenFileDialog ofdUserProfile = new OpenFileDialog()) {
				ofdUserProfile.Filter		= Zentevik.GALNENIA.SpeechExec.Common.Resources.CommonStrings.FILE_FILTER_XML_FILES;
				if (DialogResult.Cancel == ofdUserProfile.ShowDialog(this)) 
					return;
				string sSelectedFile		= ofdUserProfile.FileName.Trim();
				txtSettingsFilePath.Text	= sSelectedFile;
			} // using (OpenFileDialog)
		}

		private void griFoundADUsers_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
		{
			#region Trace
			Trace.LogEnter("FrmADUserSelector", "griFoundADUsers_AfterSelectChange");
			#endregion
			// Re-evaluated after every selection change.
			btnCreateSett.Enabled = this.isCreateSettingsPossible() ? true : false;
		}

		private void btnCreateSett_Click(object sender, EventArgs e)
		{
			#region Trace
			Trace.LogEnter("FrmADUserSelector", "btnCreateSett_Click");
			#endregion
			// check user config file anyway if really specified.
			string sSettingsFilePath	= this.TemplateFilePath;
			// An empty path means no template was chosen and validation is skipped. Otherwise the
			// file must exist, pass SettingsValidator, load, and be of type UserSettings. Any
			// failure shows a warning and keeps the dialog open.
			if (sSettingsFilePath != "") {
				try	{
					if (!DirectoryHelper.CommonFastFileExists(sSettingsFilePath))
						throw new FileNotFoundException(sSettingsFilePath);
					if (!SettingsValidator.validateFile(sSettingsFilePath)) {
						throw new Exception();
					}
					UserSettings userSettings = new UserSettings(false, 0, false, false);
					userSettings.initFromFile(sSettingsFilePath);
					if (userSettings.SettingsType != Zentevik.GALNENIA.SpeechExec.Common.Enums.SettingsType.UserSettings) {
						throw new Exception();
					}
				} // try
				catch {
					FormManager.MsgBox(WLStrings.MESSAGE_WARNING_AD_TEMPLATE_NOT_ACCESSIBLE,
                        WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				} // catch
			} // if
			// Keyed by login name; a login carried by two selected rows is stored once.
			m_collUserNames = new Dictionary<string, string>();
			foreach(UltraGridRow ugrCurrent in griFoundADUsers.SelectedRows) {
				if (null != ugrCurrent) {
					m_collUserNames[ugrCurrent.Cells["ADU_LOGINNAME"].Value as string] = ugrCurrent.Cells["ADU_DISPLAYED_NAME"].Value as string;
				} // if
			} // foreach
			// Setting DialogResult closes the modal dialog, after which the caller reads
			// SelectedUsers and TemplateFilePath.
			this.DialogResult = DialogResult.OK;
		}

		private void FrmADUserSelector_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			#region Trace
			Trace.LogEnter("FrmADUserSelector", "FrmADUserSelector_KeyDown");
			#endregion
			// Modifiers must equal Control exactly, so Ctrl+Shift+A does not match. Ctrl+A selects
			// every row and Ctrl+D clears the selection.
			if (Keys.A == e.KeyCode && Keys.Control == e.Modifiers) {
				manageGridSelections(true);
				return;
			} // if
			if (Keys.D == e.KeyCode && Keys.Control == e.Modifiers) {
				manageGridSelections(false);
			} // if
		}


		#region Public methods

		/// <summary>
		/// Login-to-display-name map of the rows selected at OK, or null if the dialog was never
		/// confirmed.
		/// </summary>
		public Dictionary<string, string> SelectedUsers
		{
			get { return m_collUserNames; }
		}

		public bool OverwriteSpExecUserSettings
		{
			get { return chkOverwriteSpExecSettings.Checked; }
		}

		public string[] GroupMembers
		{
			// Appends the names and then inserts the placeholder at index 0 and selects it, so the
			// default is to use no template. Null just yields the placeholder alone.
			set {
				if (null != value) {
					cmbGroupMembers.Items.AddRange(value);
				} // if
				cmbGroupMembers.Items.Insert(0, DoNotUseTemplateUserText);
				cmbGroupMembers.SelectedIndex	= 0;
			} // set
		}

		public string UserConfigFilesDir
		{
			set { m_userConfigFilesDir = value;	}
		}

        private string DoNotUseTemplateUserText
        {
            get { return "<" + WLStrings.TEXT_DO_NOT_USE_TEMPLATE_USER + ">"; }
        }

		/// <summary>
		/// Builds the directory (after addMissingBackslash) plus the member name plus ".xml". For
		/// example, member "jdoe" gives "&lt;dir&gt;jdoe.xml". No selection or the placeholder
		/// gives "", which btnCreateSett_Click treats as no template.
		/// </summary>
		public string TemplateFilePath 
		{
			get {
				string sFilePath = "";
				// The placeholder is recognised by its text, so a member whose name equals that
				// text counts as no template.
				if (cmbGroupMembers.SelectedItem is String && (cmbGroupMembers.SelectedItem as String) != DoNotUseTemplateUserText) {
					sFilePath = DirectoryHelper.addMissingBackslash(m_userConfigFilesDir) + (cmbGroupMembers.SelectedItem as String) + ".xml";
				} // if ...not "Do not use template user"
				return sFilePath;
			} // get
		}


		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases designer components only on explicit disposal, then defers to the base
			// form.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				if (m_frmGroups != null)
				{
					m_frmGroups.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmADUserSelector));
			Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
			this.grpSelectActiveDirectoryGroup = new System.Windows.Forms.GroupBox();
			this.griFoundADUsers = new Zentevik.GALNENIA.SpeechExec.UICommon.Controls.ExecUltraGrid();
			this.lblADGroup = new System.Windows.Forms.Label();
			this.llMoreGroups = new System.Windows.Forms.LinkLabel();
			this.lblUsageHint = new System.Windows.Forms.Label();
			this.lblFoundADUsers = new System.Windows.Forms.Label();
			this.lblSeparator = new System.Windows.Forms.Label();
			this.cmbADGroups = new System.Windows.Forms.ComboBox();
			this.lblSelectADGroup = new System.Windows.Forms.Label();
			this.m_dsADUsers = new Zentevik.GALNENIA.SpeechExec.Worklist.Forms.Admin.DSADUSERLIST();
			this.btnCreateSett = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpSettings = new System.Windows.Forms.GroupBox();
			this.cmbGroupMembers = new System.Windows.Forms.ComboBox();
			this.btnBrowseForTemplateXML = new System.Windows.Forms.Button();
			this.txtSettingsFilePath = new System.Windows.Forms.TextBox();
			this.lblSettings = new System.Windows.Forms.Label();
			this.chkOverwriteSpExecSettings = new System.Windows.Forms.CheckBox();
			this.grpSelectActiveDirectoryGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.griFoundADUsers)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_dsADUsers)).BeginInit();
			this.grpSettings.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpSelectActiveDirectoryGroup
			// 
			resources.ApplyResources(this.grpSelectActiveDirectoryGroup, "grpSelectActiveDirectoryGroup");
			this.grpSelectActiveDirectoryGroup.Controls.Add(this.griFoundADUsers);
			this.grpSelectActiveDirectoryGroup.Controls.Add(this.lblADGroup);
			this.grpSelectActiveDirectoryGroup.Controls.Add(this.llMoreGroups);
			this.grpSelectActiveDirectoryGroup.Controls.Add(this.lblUsageHint);
			this.grpSelectActiveDirectoryGroup.Controls.Add(this.lblFoundADUsers);
			this.grpSelectActiveDirectoryGroup.Controls.Add(this.lblSeparator);
			this.grpSelectActiveDirectoryGroup.Controls.Add(this.cmbADGroups);
			this.grpSelectActiveDirectoryGroup.Controls.Add(this.lblSelectADGroup);
			this.grpSelectActiveDirectoryGroup.Name = "grpSelectActiveDirectoryGroup";
			this.grpSelectActiveDirectoryGroup.TabStop = false;
			// 
			// griFoundADUsers
			// 
			resources.ApplyResources(this.griFoundADUsers, "griFoundADUsers");
			this.griFoundADUsers.AutoApplySorting = true;
			appearance29.BorderColor = System.Drawing.SystemColors.Control;
			this.griFoundADUsers.DisplayLayout.Override.RowAppearance = appearance29;
			this.griFoundADUsers.GridLinesVisible = true;
			this.griFoundADUsers.Name = "griFoundADUsers";
			this.griFoundADUsers.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.griFoundADUsers_AfterSelectChange);
			// 
			// lblADGroup
			// 
			resources.ApplyResources(this.lblADGroup, "lblADGroup");
			this.lblADGroup.Name = "lblADGroup";
			// 
			// llMoreGroups
			// 
			resources.ApplyResources(this.llMoreGroups, "llMoreGroups");
			this.llMoreGroups.Name = "llMoreGroups";
			this.llMoreGroups.TabStop = true;
			this.llMoreGroups.UseCompatibleTextRendering = true;
			this.llMoreGroups.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llMoreGroups_LinkClicked);
			// 
			// lblUsageHint
			// 
			resources.ApplyResources(this.lblUsageHint, "lblUsageHint");
			this.lblUsageHint.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblUsageHint.Name = "lblUsageHint";
			// 
			// lblFoundADUsers
			// 
			resources.ApplyResources(this.lblFoundADUsers, "lblFoundADUsers");
			this.lblFoundADUsers.Name = "lblFoundADUsers";
			// 
			// lblSeparator
			// 
			resources.ApplyResources(this.lblSeparator, "lblSeparator");
			this.lblSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblSeparator.Name = "lblSeparator";
			// 
			// cmbADGroups
			// 
			resources.ApplyResources(this.cmbADGroups, "cmbADGroups");
			this.cmbADGroups.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbADGroups.FormattingEnabled = true;
			this.cmbADGroups.Name = "cmbADGroups";
			this.cmbADGroups.SelectedIndexChanged += new System.EventHandler(this.cmbADGroups_SelectedIndexChanged);
			// 
			// lblSelectADGroup
			// 
			resources.ApplyResources(this.lblSelectADGroup, "lblSelectADGroup");
			this.lblSelectADGroup.Name = "lblSelectADGroup";
			// 
			// m_dsADUsers
			// 
			this.m_dsADUsers.DataSetName = "DSADUSERLIST";
			this.m_dsADUsers.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
			// 
			// btnCreateSett
			// 
			resources.ApplyResources(this.btnCreateSett, "btnCreateSett");
			this.btnCreateSett.Name = "btnCreateSett";
			this.btnCreateSett.UseVisualStyleBackColor = true;
			this.btnCreateSett.Click += new System.EventHandler(this.btnCreateSett_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// grpSettings
			// 
			resources.ApplyResources(this.grpSettings, "grpSettings");
			this.grpSettings.Controls.Add(this.cmbGroupMembers);
			this.grpSettings.Controls.Add(this.btnBrowseForTemplateXML);
			this.grpSettings.Controls.Add(this.txtSettingsFilePath);
			this.grpSettings.Controls.Add(this.lblSettings);
			this.grpSettings.Controls.Add(this.chkOverwriteSpExecSettings);
			this.grpSettings.Name = "grpSettings";
			this.grpSettings.TabStop = false;
			// 
			// cmbGroupMembers
			// 
			this.cmbGroupMembers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbGroupMembers.FormattingEnabled = true;
			resources.ApplyResources(this.cmbGroupMembers, "cmbGroupMembers");
			this.cmbGroupMembers.Name = "cmbGroupMembers";
			// 
			// btnBrowseForTemplateXML
			// 
			resources.ApplyResources(this.btnBrowseForTemplateXML, "btnBrowseForTemplateXML");
			this.btnBrowseForTemplateXML.Name = "btnBrowseForTemplateXML";
			this.btnBrowseForTemplateXML.UseVisualStyleBackColor = true;
			this.btnBrowseForTemplateXML.Click += new System.EventHandler(this.btnBrowseForTemplateXML_Click);
			// 
			// txtSettingsFilePath
			// 
			resources.ApplyResources(this.txtSettingsFilePath, "txtSettingsFilePath");
			this.txtSettingsFilePath.Name = "txtSettingsFilePath";
			// 
			// lblSettings
			// 
			resources.ApplyResources(this.lblSettings, "lblSettings");
			this.lblSettings.Name = "lblSettings";
			// 
			// chkOverwriteSpExecSettings
			// 
			resources.ApplyResources(this.chkOverwriteSpExecSettings, "chkOverwriteSpExecSettings");
			this.chkOverwriteSpExecSettings.Name = "chkOverwriteSpExecSettings";
			this.chkOverwriteSpExecSettings.UseVisualStyleBackColor = true;
			// 
			// FrmADUserSelector
			// 
			this.AcceptButton = this.btnCreateSett;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.grpSettings);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnCreateSett);
			this.Controls.Add(this.grpSelectActiveDirectoryGroup);
			this.Name = "FrmADUserSelector";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmADUserSelector_KeyDown);
			this.grpSelectActiveDirectoryGroup.ResumeLayout(false);
			this.grpSelectActiveDirectoryGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.griFoundADUsers)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_dsADUsers)).EndInit();
			this.grpSettings.ResumeLayout(false);
			this.grpSettings.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
