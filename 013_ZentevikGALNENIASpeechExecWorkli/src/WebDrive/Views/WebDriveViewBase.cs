/*
 * Connects the WebDrive client's error events and progress reports to the worklist user interface.
 * The constructor subscribes private handlers to an EventManager's error events and loads the
 * subscription ID, account name and encrypted blob password from WebDrive settings. A handler that
 * may run off the UI thread first calls itself again on a form through Invoke, then shows a task
 * dialog. Each dialog stores the affected dictation path in _dictationFileSpec before it opens, so
 * that button callbacks such as SaveAsNewDictation and ExportDictationLocallyInner act on that
 * file. HandleWebDriveExceptions turns service faults and client exceptions into messages, and in
 * some cases also marks the connection offline or resets settings.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Security.Permissions;
using System.ServiceModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.ErrorHandling;
using SpExec.WebDrive.Client.Exceptions;
using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.Client.Properties;
using SpExec.WebDrive.Client.WebDriveServer;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue;
using SpExec.WebDrive.Client.Broker;
using SpExec.WebDrive.Client;
using ErrorHelper = Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.ErrorHelper;
using SubscriptionCanceledFault = SpExec.WebDrive.Client.WebDriveServer.SubscriptionCanceledFault;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.Views
{
	using Resources = SpExec.WebDrive.Client.Properties.Resources;

	/// <summary>
	/// Implements IWebDriveViewBase and exposes virtual hooks that derived views can override:
	/// progress output, error display, exception mapping and event wiring. The handlers it
	/// registers and the dialogs they open all share the _dictationFileSpec field, and each dialog
	/// overwrites that field before it opens.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
	[SuppressMessage("Microsoft.Design", "CA1001")]
	public class WebDriveViewBase : IWebDriveViewBase
	{
		#region data members

		/// <summary>
		/// Optional progress sink. It may be null, and then the progress update methods do nothing.
		/// </summary>
		protected IProgressCallback _progressForm;

		/// <summary>
		/// Path of the dictation that the current dialog or rename works on. It starts empty and is
		/// replaced by each conflict dialog, by RenameDictation, by SetDictationFileSpec and by a
		/// successful SaveAsNewDictation.
		/// </summary>
		private string _dictationFileSpec;

		/// <summary>
		/// Holds the error events that AttachEvents subscribes to, and is exposed through the
		/// EventManager property.
		/// </summary>
		protected EventManager _eventManager;

		/// <summary>
		/// When false, percentage updates are dropped even if a progress form exists. Label updates
		/// still go through.
		/// </summary>
		private bool _updateProgressPercent;

		/// <summary>
		/// Kept exactly as read from settings, still encrypted. BlobPassword decrypts it on each
		/// read.
		/// </summary>
		private string _encryptedBlobPassword;

		#endregion

		#region properties

        public string DictationFileSpec { get { return _dictationFileSpec; } }

        public EventManager EventManager
        {
            get { return _eventManager; }
        }

        /// <summary>
        /// Zero when settings are unavailable or have no WebDrive_SubscriptionId entry, because of
        /// the default passed in the constructor.
        /// </summary>
        public int SubscriptionId { get; private set; }

        /// <summary>
        /// Null when settings are unavailable or the WebDrive_AccountName entry is missing.
        /// </summary>
        public string UserName { get; private set; }

		/// <summary>
		/// Returns the decrypted password, or an empty string when none was stored. Decryption runs
		/// on every access, so only the encrypted form is held in a field.
		/// </summary>
		public string BlobPassword
		{
			get
			{
				if (!string.IsNullOrEmpty(_encryptedBlobPassword))
					return Encryption.I.DecryptString(_encryptedBlobPassword);
				return string.Empty;
			}
		}

        /// <summary>
        /// Reads the abort flag from the progress callback, so it needs a non-null progress form
        /// passed to the constructor.
        /// </summary>
        public bool IsProgressAborted { get { return _progressForm.IsAborting; } }
		
		/// <summary>
		/// Delegates to the virtual InternalExcludeBackgroundProcessedItems, which returns true in
		/// this class.
		/// </summary>
		public bool ExcludeBackgroundProcessedItems { get { return InternalExcludeBackgroundProcessedItems(); } }

        /// <summary>
        /// Reports false in this class.
        /// </summary>
        public bool IsSRQueueRunning { get { return false; } }
		
		#endregion

        #region construction / destruction

        /// <summary>
        /// Creates a view without a progress form, so progress calls do nothing.
        /// </summary>
        public WebDriveViewBase()
            : this(null)
		{
		}

        /// <summary>
        /// Percentage updates are enabled by default on this path.
        /// </summary>
        public WebDriveViewBase(IProgressCallback progressForm)
            : this(progressForm, true)
		{
		}

        public WebDriveViewBase(IProgressCallback progressForm, bool updateProgressPercent)
        {
            Trace.LogEnter("WebDriveViewBase", "WebDriveViewBase");
            _progressForm = progressForm;
            _updateProgressPercent = updateProgressPercent;
            _dictationFileSpec = string.Empty; 
            // The event manager must exist before AttachEvents runs, because AttachEvents
            // subscribes to its events.
            _eventManager = new EventManager();
            // AttachEvents is virtual, so an override runs here before the body of a derived
            // constructor has run.
            AttachEvents();
            var settings = ObjectFactory.GetInstance<WebDriveSettingsController>().Settings;
            // Without settings, SubscriptionId, UserName and the encrypted password keep their
            // defaults: 0, null and null.
            if (settings != null)
			{
                SubscriptionId = settings.APPSETTINGS.GetSettingValue("WebDrive_SubscriptionId", 0);
                UserName = settings.APPSETTINGS.GetSettingValue("WebDrive_AccountName", null);
				_encryptedBlobPassword = settings.APPSETTINGS.GetSettingValue("WebDrive_BlobPassword", null);
			}
            
        }

		#endregion
        
    	#region events

		#region public methods
		
		#region IWebDriveViewBase interface

		public void UpdateProgressText(string message)
		{
            Trace.LogEnter("WebDriveViewBase", "UpdateProgressText");
			InternalUpdateProgressText(message);
		}

		public void UpdateProgressPercent(int percent)
		{
            Trace.LogEnter("WebDriveViewBase", "UpdateProgressPercent");
			InternalUpdateProgressPercent(percent);
		}

		public IDictationProperty CreateWebDriveDictationFromXml(string xmlFilePath)
		{
            Trace.LogEnter("WebDriveViewBase", "CreateWebDriveDictationFromXml", "{0}", xmlFilePath);
			return WebDriveDictationProperty.CreateFromXml(xmlFilePath);
		}

        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = false)]
        public IDictationProperty GetDictationPropertyObject(string filePath)
   		{
            Trace.LogEnter("WebDriveViewBase", "GetDictationPropertyObject", "{0}", filePath);

			// Looks up the path as given first. If nothing is found and the path does not already
			// end in .xml, it retries with .xml appended; for example a.dss is tried, then
			// a.dss.xml. This method passes true where GetDictationPropertyObjectWithoutCaching
			// passes false.
			IDictationProperty dictProp = DictContWrapper.getDictationPropertyObject(filePath, true);
			if (dictProp == null && !filePath.EndsWith(".xml"))
				dictProp = DictContWrapper.getDictationPropertyObject(filePath + ".xml", true);
			return dictProp;
		}

        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = false)]
        public IDictationProperty GetDictationPropertyObjectWithoutCaching(string filePath)
        {
            Trace.LogEnter("WebDriveViewBase", "GetDictationPropertyObject", "{0}", filePath);

            // Same two-step lookup as GetDictationPropertyObject, with false as the second
            // argument in both calls.
            IDictationProperty dictProp = DictContWrapper.getDictationPropertyObject(filePath, false);
            if (dictProp == null && !filePath.EndsWith(".xml"))
                dictProp = DictContWrapper.getDictationPropertyObject(filePath + ".xml", false);
            return dictProp;
        }

		/// <summary>
		/// Sets the path that later dialog callbacks such as SaveAsNewDictation and
		/// ExportDictationLocallyInner act on.
		/// </summary>
		public void SetDictationFileSpec(string newDictationFileSpec)
		{
            Trace.LogEnter("WebDriveViewBase", "SetDictationFileSpec", "{0}", newDictationFileSpec);
			this._dictationFileSpec = newDictationFileSpec;
		}

		public void HandleExceptions(Exception ex)
		{
            Trace.LogEnter("WebDriveViewBase", "HandleExceptions");
			HandleWebDriveExceptions(ex);
		}

		public void ShowErrorDialog(string message)
		{
            Trace.LogEnter("WebDriveViewBase", "ShowErrorDialog");
			ShowWebDriveErrorSafe(message);
        }

		#endregion IWebDriveViewBase interface

		#endregion public methods

		#region private methods

        protected virtual void ShowWebDriveErrorSafe(string message)
        {
            // Uses the main worklist window as the owner, unless the top-most form is a splash
            // screen; in that case the splash screen owns the message box.
            var targetWindow = (!(FormManager.I.TopMostForm is UICommon.Forms.FrmSplashScreenBase)) ? 
                                    (SpExec.Core.UI.IWindow)FormManager.I.WLMain : 
                                    FormManager.I.TopMostForm;
			
			// When called from another thread, it calls itself again on the owner's thread and
			// returns. That second call needs no marshaling and shows the box. A null owner skips
			// marshaling, and the box is shown without an owner.
			if (targetWindow != null && targetWindow.IsInvokeRequired)
			{
                targetWindow.Invoke(new Action<string>(ShowWebDriveErrorSafe), message);
				return;
			}

            System.Windows.Forms.MessageBox.Show(targetWindow, message, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Same owner choice and thread marshaling as ShowWebDriveErrorSafe, but with a
        /// caller-supplied title, buttons and icon.
        /// </summary>
        private void ShowWebDriveMessageSafe(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            var targetWindow = (!(FormManager.I.TopMostForm is UICommon.Forms.FrmSplashScreenBase)) ? 
                                    (SpExec.Core.UI.IWindow)FormManager.I.WLMain : 
                                    FormManager.I.TopMostForm;
			
			if (targetWindow != null && targetWindow.IsInvokeRequired)
			{
                targetWindow.Invoke(new Action<string, string, MessageBoxButtons, MessageBoxIcon>(ShowWebDriveMessageSafe), message, title, buttons, icon);
				return;
			}

            System.Windows.Forms.MessageBox.Show(targetWindow, message, title, buttons, icon);
        }

		/// <summary>
		/// Marshals to the top-most form's thread, then renames through DictRenameHelper and
		/// records the new path as the current dictation.
		/// </summary>
		public void RenameDictation(string dictationFilePath, string newDictationFilePath)
		{
            Trace.LogEnter("WebDriveViewBase", "RenameDictation", "{0}", dictationFilePath);
			if (FormManager.I.TopMostForm.IsInvokeRequired)
			{
				FormManager.I.TopMostForm.Invoke(new Action<string, string>(RenameDictation), dictationFilePath, newDictationFilePath);
				return;
			}

            DictRenameHelper.renameDictation(dictationFilePath, newDictationFilePath);
            // Set only after the rename call returns, so an exception from the rename leaves the
            // old path in place.
            _dictationFileSpec = newDictationFilePath;
		}

        /// <summary>
        /// Handler for DictationChangedErrorOccured. The result comes back through Invoke, which is
        /// synchronous, so the code that raised the event waits until the user closes the dialog on
        /// the UI thread.
        /// </summary>
        private DictationConflictResolveType _connectionManager_DictationChangedErrorOccured(string dictationFilePath, bool canExportLocally)
		{
            Trace.LogEnter("WebDriveViewBase", "_connectionManager_DictationChangedErrorOccured", "dictationFilePath: {0}, canExportLocally: {1}", dictationFilePath, canExportLocally);
			if (FormManager.I.TopMostForm.IsInvokeRequired)
			{
				return (DictationConflictResolveType)FormManager.I.TopMostForm.Invoke(new Func<string, bool, DictationConflictResolveType>(_connectionManager_DictationChangedErrorOccured), dictationFilePath, canExportLocally);
			}

			return ShowDictationModifiedError(dictationFilePath, canExportLocally);
		}

        private DictationConflictResolveType ShowDictationModifiedError(string dictationFilePath, bool canExportLocally)
        {
            Trace.LogEnter("WebDriveViewBase", "ShowDictationModifiedError", "dictationFilePath: {0}, canExportLocally: {1}", dictationFilePath, canExportLocally);

            // Stored before the dialog opens because the save-as-new and export buttons call
            // methods that read this field.
            _dictationFileSpec = dictationFilePath;
			using (var dialog = new global::SpeechExec.Core.UI.WinForms.Forms.FrmTaskDialog())
			{

				dialog.Title = Resources.ErrorConflictOccuredTitle;
				dialog.Message = string.Format(Resources.ErrorConflictOccuredMessage, Path.GetFileName(dictationFilePath));
				dialog.Icon = SystemIcons.Question;

				// Button 0 is bound to the SaveAsNewDictation callback instead of a fixed result
				// value.
				dialog.SetButtonOptions(0, Resources.ErrorConflictResolverOptionSaveAsNew, Resources.ErrorConflictResolverOptionSaveAsNewDescription, string.Empty, SaveAsNewDictation);
				// When local export is allowed the dialog has three buttons: save as new, export,
				// and take server version. Otherwise the export button is left out and take server
				// version moves to index 1.
				if (canExportLocally)
				{
					dialog.SetButtonOptions(1, Resources.ErrorConflictResolverOptionExportLocally, Resources.ErrorConflictResolverOptionExportLocallyDescription, string.Empty, ExportDictationLocallyInner);
					dialog.SetButtonOptions(2, Resources.ErrorConflictResolverOptionTakeServer, Resources.ErrorConflictResolverOptionTakeServerDescription, (int)DictationConflictResolveType.TakeServerVersion, null);
				}
				else
				{
					dialog.SetButtonOptions(1, Resources.ErrorConflictResolverOptionTakeServer, Resources.ErrorConflictResolverOptionTakeServerDescription, (int)DictationConflictResolveType.TakeServerVersion, null);
				}

				// The dialog's integer result is cast directly to DictationConflictResolveType and
				// returned to the code that raised the event.
				return (DictationConflictResolveType)dialog.ShowDialog(FormManager.I.TopMostForm);
			}
        }

        /// <summary>
        /// Handler for PreviewDictationAlreadyExistsErrorOccured. When marshaling is needed, Invoke
        /// is tried up to 10 times, 500 ms apart, if the top-most form has been disposed. The
        /// top-most form is read again on each try, so the wait totals at most 4.5 s, and the tenth
        /// failure rethrows.
        /// </summary>
        private bool _eventManager_DictationAlreadyExistsErrorOccured(string dictationFilePath, bool canAbort)
        {
            Trace.LogEnter("WebDriveViewBase", "_eventManager_DictationAlreadyExistsErrorOccured", "dictationFilePath: {0}", dictationFilePath);

            if (FormManager.I.TopMostForm.IsInvokeRequired)
            {
                for(var trial = 0; trial < 10; trial ++)
                {
                    try
                    {
                        return (bool)FormManager.I.TopMostForm.Invoke(new Func<string, bool, bool>(_eventManager_DictationAlreadyExistsErrorOccured), dictationFilePath, canAbort);
                    }
                    catch (ObjectDisposedException)
                    {
                        if (trial >= 9)
                            throw;
                        Thread.Sleep(500);
                    }
                }
            }

            // Reached only on the UI thread, because the loop above either returns or rethrows.
            return ShowDictationAlreadyExistsError(dictationFilePath, canAbort);
        }

        private bool ShowDictationAlreadyExistsError(string dictationFilePath, bool canAbort)
        {
            Trace.LogEnter("WebDriveViewBase", "ShowDictationAlreadyExistsError", "dictationFilePath: {0}", dictationFilePath);

            // Stored before the dialog opens so that the SaveAsNewDictation callback renames this
            // file.
            _dictationFileSpec = dictationFilePath;
            using (var dialog = new global::SpeechExec.Core.UI.WinForms.Forms.FrmTaskDialog())
            {
                dialog.Title = Resources.ErrorConflictOccuredTitle;
                dialog.Message = string.Format(Resources.ErrorDictationAlreadyExistsMessage, Path.GetFileName(dictationFilePath));
                dialog.Icon = SystemIcons.Question;

                dialog.SetButtonOptions(0, Resources.ErrorConflictResolverOptionSaveAsNew, Resources.ErrorConflictResolverOptionSaveAsNewDescription, string.Empty, SaveAsNewDictation);
                // The not-now button is offered only when the caller can abort, and it carries the
                // result 4.
                if (canAbort)
                    dialog.SetButtonOptions(1, Resources.ErrorConflictResolverOptionNotNow, Resources.ErrorConflictResolverOptionNotNowDescription,
                        string.Empty, 4, null);

                var result = dialog.ShowDialog(FormManager.I.TopMostForm);
                // Returns false only when aborting was allowed and not now (4) was chosen. Any
                // other choice, including save as new, returns true.
                return canAbort ? result != 4 : true;
            }
        }

        /// <summary>
        /// Handler for SubscriptionCanceledErrorOccured. It marshals to the UI thread and returns
        /// nothing, so the user's choice does not reach the caller.
        /// </summary>
        private void _eventManager_SubscriptionCanceledErrorOccured(string dictationFilePath, int accountId)
        {
            Trace.LogEnter("WebDriveViewBase", "_eventManager_SubscriptionCanceledErrorOccured", "dictationFilePath: {0}, accountId: {1}", dictationFilePath, accountId);
            if (FormManager.I.TopMostForm.IsInvokeRequired)
            {
                FormManager.I.TopMostForm.Invoke(new Action<string, int>(_eventManager_SubscriptionCanceledErrorOccured), dictationFilePath, accountId);
                return;
            }

            ShowSubscriptionCanceledError(dictationFilePath, accountId);
        }

        private void ShowSubscriptionCanceledError(string dictationFilePath, int accountId)
        {
            Trace.LogEnter("WebDriveViewBase", "ShowSubscriptionCanceledError", "dictationFilePath: {0}, accountId: {1}", dictationFilePath, accountId);

            _dictationFileSpec = dictationFilePath;
            using (var dialog = new global::SpeechExec.Core.UI.WinForms.Forms.FrmTaskDialog())
            {

                dialog.Title = Resources.ErrorConflictOccuredTitle;
                // Joins the cancellation notice and the options text with a newline. Only the
                // options text is formatted with the file name.
                dialog.Message = string.Format("{0}\n{1}", Resources.ErrorAccountCanceled, string.Format(Resources.ErrorAccountCanceledMessageOptions, Path.GetFileName(dictationFilePath)));
                dialog.Icon = SystemIcons.Question;
                dialog.SetButtonOptions(0, Resources.ErrorConflictResolverOptionExportLocally, Resources.ErrorConflictResolverOptionExportLocallyDescription, string.Empty, ExportDictationLocallyInner);
                dialog.SetButtonOptions(1, Resources.ErrorConflictResolverOptionDoNotExportLocally, Resources.ErrorConflictResolverOptionDoNotExportLocallyDescription, 
                    Resources.ErrorConflictResolverOptionDoNotExportLocallyHighlightedDescription, 2, null);
                // The dialog result is discarded; exporting happens inside the export button's
                // callback itself.
                dialog.ShowDialog(FormManager.I.TopMostForm);
            }
        }

        /// <summary>
        /// Handler for SubscriptionSuspendedErrorOccured. The bool result reaches the code that
        /// raised the event through Invoke.
        /// </summary>
        private bool _eventManager_SubscriptionSuspendedErrorOccured(string dictationFilePath)
		{
            Trace.LogEnter("WebDriveViewBase", "_eventManager_SubscriptionSuspendedErrorOccured", "{0}", dictationFilePath);
			if (FormManager.I.TopMostForm.IsInvokeRequired)
			{
				return (bool)FormManager.I.TopMostForm.Invoke(new Func<string, bool>(_eventManager_SubscriptionSuspendedErrorOccured), dictationFilePath);
			}

			return ShowSubscriptionSuspendedError(dictationFilePath);
		}

        private bool ShowSubscriptionSuspendedError(string dictationFilePath)
        {
            Trace.LogEnter("WebDriveViewBase", "ShowSubscriptionSuspendedError", "{0}", dictationFilePath);

            _dictationFileSpec = dictationFilePath;
            using (var dialog = new global::SpeechExec.Core.UI.WinForms.Forms.FrmTaskDialog())
            {
                dialog.Title = Resources.ErrorConflictOccuredTitle;
                dialog.Message = string.Format("{0}\n{1}", string.Format(Resources.ErrorAccountSuspendedMessage, Path.GetFileName(dictationFilePath)), Resources.ErrorAccountSuspendedMessageOptions);
                dialog.Icon = SystemIcons.Question;
                dialog.SetButtonOptions(0, Resources.ErrorConflictResolverOptionExportLocally, Resources.ErrorConflictResolverOptionExportLocallyDescription, string.Empty, ExportDictationLocallyInner);
                dialog.SetButtonOptions(1, Resources.ErrorConflictResolverOptionDoNotExportLocally,
                    Resources.ErrorConflictResolverOptionDoNotExportLocallyDescription, Resources.ErrorConflictResolverOptionDoNotExportLocallyHighlightedDescription,
                    2, null);
                dialog.SetButtonOptions(2, Resources.ErrorAccountSuspendedOptionSwitchOffWebDrive, Resources.ErrorAccountSuspendedOptionSwitchOffWebDriveDescription, (int)DictationConflictResolveType.SwitchOffWebDrive, null);
                // True only when the dialog result equals SwitchOffWebDrive, the value carried by
                // button 2.
                return dialog.ShowDialog(FormManager.I.TopMostForm) == (int)DictationConflictResolveType.SwitchOffWebDrive;
            }
        }

        /// <summary>
        /// Button callback that asks for a new name for _dictationFileSpec, renames the dictation
        /// and makes the new name current. Returns 1 after a rename, and 0 when the name prompt
        /// yields null or empty.
        /// </summary>
        private int SaveAsNewDictation()
        {
            Trace.LogEnter("WebDriveViewBase", "SaveAsNewDictation");

            string newName = DictRenameHelper.askForNewName(_dictationFileSpec, true, true);
            if (!string.IsNullOrEmpty(newName))
            {
                DictRenameHelper.renameDictation(_dictationFileSpec, newName);
                _dictationFileSpec = newName;
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Lets the user pick a folder and copies the current dictation's files into it. An
        /// inaccessible folder reopens the browser, and cancelling the browser returns 0. The first
        /// failed copy shows an error and returns 0, leaving files already copied in place. Success
        /// returns ExportDictationLocally.
        /// </summary>
        private int ExportDictationLocallyInner()
        {
            Trace.LogEnter("WebDriveViewBase", "ExportDictationLocallyInner");

            while (true)
            {
                using (var browser = new FolderBrowserDialog())
                {
                    browser.Description = Resources.ErrorConflictResolverOptionExportLocallyDescription;
                    browser.RootFolder = Environment.SpecialFolder.Desktop;
                    if (browser.ShowDialog() == DialogResult.OK)
                    {
                        if (DirectoryHelper.isPathAccessible(browser.SelectedPath))
                        {
                            var fileOperation = ObjectFactory.GetInstance<IOOperation>();
                            // Each FileNode of the dictation is copied into the chosen folder
                            // under its own FileName.
                            var dictationItems = DictationFactory.CreateDictation(_dictationFileSpec).GetFilenames();
                            for (int i = 0; i < dictationItems.Length; i++)
                            {
                                FileNode item = dictationItems[i];
                                try
                                {
                                    fileOperation.CopyFile(item.FullPath, Path.Combine(browser.SelectedPath, item.FileName));
                                }
                                catch (Exception ex)
                                {
                                    Trace.LogError(ex);
                                    ShowWebDriveErrorSafe(string.Format(Resources.ErrorSpecificMessage, ErrorHelper.ErrorString(ex)));
                                    return 0;
                                }
                            }
                            return (int)DictationConflictResolveType.ExportDictationLocally;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Public entry point that marshals to the UI thread and discards the result of the export.
        /// </summary>
        public void ExportDictationLocally()
        {
            Trace.LogEnter("WebDriveViewBase", "ExportDictationLocally");
            if (FormManager.I.TopMostForm.IsInvokeRequired)
            {
                FormManager.I.TopMostForm.Invoke(new Action(ExportDictationLocally));
                return;
            }

            ExportDictationLocallyInner();
        }

        /// <summary>
        /// Sets WebDrive_UseWebDrive to false and passes the changed settings to LoadSettings. Does
        /// nothing when no settings are loaded.
        /// </summary>
        public void SwitchOffWebDrive()
        {
            Trace.LogEnter("WebDriveViewBase", "SwitchOffWebDrive");

            var settingsController = ObjectFactory.GetInstance<WebDriveSettingsController>();
            var settings = settingsController.Settings;
            if (settings != null)
            {
                settings.APPSETTINGS.SetSettingValue("WebDrive_UseWebDrive", false);
                settingsController.LoadSettings(settings);
            }
        }

        /// <summary>
        /// Deletes the non-proxy settings first, and only then lets the upload queue handle the
        /// canceled subscription. HandleWebDriveExceptions calls this for a canceled subscription
        /// whose fault does not report account ID 0.
        /// </summary>
        public void DeleteNonProxySettingsAndRestartUploadQueue()
        {
            Trace.LogEnter("WebDriveViewBase", "DeleteNonProxySettingsAndRestartUploadQueue");

            var settingsController = ObjectFactory.GetInstance<WebDriveSettingsController>();
            settingsController.DeleteNonProxySettings();

            WebDriveQueueUploader.I.HandleCanceledSubscription();
        }

        public void DeleteDictationEntryFromFolder(string dictationFileSpec)
        {
            Trace.LogEnter("WebDriveViewBase", "DeleteDictationEntryFromFolder", "{0}", dictationFileSpec);

            FolderDSManager.I.deleteDictationEntry(dictationFileSpec);
        }

        /// <summary>
        /// Clears the main document name and saves the properties. It relies on a property object
        /// existing for the given path.
        /// </summary>
        public void ClearAttachedDocument(string dictationFileSpec)
        {
            Trace.LogEnter("WebDriveViewBase", "DetachDocument");

            var dprop = DictContWrapper.getDictationPropertyObject(dictationFileSpec);
            dprop.MainDocumentFileName = string.Empty;
            dprop.SaveDictationProperties();
        }

	    /// <summary>
	    /// Subscribes the five private handlers. Because the constructor calls this method, an
	    /// override that skips the base call leaves these events without these handlers.
	    /// </summary>
	    protected virtual void AttachEvents()
	    {
            _eventManager.DictationChangedErrorOccured += new Func<string, bool, DictationConflictResolveType>(_connectionManager_DictationChangedErrorOccured);
            _eventManager.PreviewDictationAlreadyExistsErrorOccured += new Func<string, bool, bool>(_eventManager_DictationAlreadyExistsErrorOccured);
            _eventManager.SubscriptionSuspendedErrorOccured += new Func<string, bool>(_eventManager_SubscriptionSuspendedErrorOccured);
            _eventManager.SubscriptionCanceledErrorOccured += new Action<string, int>(_eventManager_SubscriptionCanceledErrorOccured);
            _eventManager.GenericErrorOccured += new Func<GenericFaultDetail, DictationConflictResolveType>(_eventManager_GenericErrorOccured);
	    }
        
        protected virtual void InternalUpdateProgressText(string message)
		{
			if (_progressForm != null)
				_progressForm.SetProgressLabel(message);
		}

        /// <summary>
        /// Ignored when there is no progress form, or when percentage updates were turned off in
        /// the constructor.
        /// </summary>
        protected virtual void InternalUpdateProgressPercent(int percent)
		{
			if (_progressForm != null && _updateProgressPercent)
				_progressForm.StepTo(percent);
		}
        
        protected virtual void DisplayWebDriveExceptionError(string errorMessage)
        {
            ShowWebDriveErrorSafe(errorMessage);
        }

        /// <summary>
        /// Used for FileNotFoundException. In this class buttonText is not used and only the
        /// message box is shown.
        /// </summary>
        protected virtual void DisplayWebDriveExceptionErrorForUploadQueue(string errorMessage, string buttonText)
        {
            ShowWebDriveErrorSafe(errorMessage);
        }

        protected virtual void DisplayWebDriveMessage(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            ShowWebDriveMessageSafe(message, title, buttons, icon);
        }

		/// <summary>
		/// Tests the exception against an ordered list of cases, and the first match wins.
		/// Connection failures come first, so an EndpointNotFoundException or TimeoutException
		/// wrapped in SELiveServiceClientInitializationFailedException also switches to offline
		/// mode.
		/// </summary>
		protected virtual void HandleWebDriveExceptions(Exception ex)
		{
            if (ex is EndpointNotFoundException || ex is TimeoutException || (ex is SELiveServiceClientInitializationFailedException &&
                ex.InnerException != null && (ex.InnerException is EndpointNotFoundException || ex.InnerException is TimeoutException)))
			{
				// Marks the connection manager offline before informing the user.
				ObjectFactory.GetInstance<ConnectionManager>().IsOffline = true;
                Trace.LogError(ex);
                DisplayWebDriveExceptionError(Resources.ErrorCouldNotConnectToSELiveServerSpecificError);
			}
            else if (ex is FaultException<SubscriptionNotFoundFault>)
            {
                DisplayWebDriveExceptionError(Resources.LoginErrorAccountNotFound);
            }
            else if (ex is FaultException<UserDoesNotExistOrPasswordIsInvalidFault>)
            {
                DisplayWebDriveExceptionError(Resources.LoginErrorUserDoesNotExistOrPasswordIsInvalid);
            }
            else if (ex is FaultException<UserIsNotActivatedFault>)
            {
                DisplayWebDriveExceptionError(Resources.LoginErrorUserIsNotActivated);
            }
            else if (ex is FaultException<UserNotFoundFault>)
            {
                DisplayWebDriveExceptionError(Resources.ErrorUserNotFoundOnServer);
            }
            else if (ex is FaultException<DictationFileNotFoundFault>)
            {
                DisplayWebDriveExceptionError(Resources.ErrorDictationFileNotFoundOnServer);
            }
            else if (ex is FaultException<DictationFileAlreadyExistsFault>)
            {
                DisplayWebDriveExceptionError(Resources.ErrorDictationFileAlreadyExistsOnServer);
            }
            else if (ex is FaultException<FolderNotFoundFault>)
            {
                DisplayWebDriveExceptionError(Resources.ErrorFolderNotFoundOnServer);
            }
            else if (ex is FaultException<AuthenticationHeaderCorruptFault>)
            {
                DisplayWebDriveExceptionError(Resources.ErrorAuthenticationHeaderCorrupt);
            }
            else if (ex is FaultException<SubscriptionCanceledFault>)
            {
                // A fault whose detail has AccountID 0 switches to offline mode and shows the
                // email lockout text. Any other such fault, including one without detail, deletes
                // non-proxy settings, restarts the upload queue and shows the cancellation text.
                var mf = (ex as FaultException<SubscriptionCanceledFault>).CreateMessageFault();
                var emailLockedOutMessage = mf.HasDetail && mf.GetDetail<SubscriptionCanceledFault>().AccountID == 0;
                if (emailLockedOutMessage)
                {
                    ObjectFactory.GetInstance<ConnectionManager>().IsOffline = true;
                }
                else
                {
                    DeleteNonProxySettingsAndRestartUploadQueue();
                }
                DisplayWebDriveExceptionError(emailLockedOutMessage ?  Resources.ErrorEmailLockedOutMessageBoxText : Resources.ErrorAccountCanceled);
            }
            else if (ex is FaultException<ServerOverloadedFault>)
            {
                DisplayWebDriveExceptionError(Resources.ErrorServerOverloaded);
            }
            else if (ex is FaultException<MainDocumentNotFoundFault>)
            {
                DisplayWebDriveExceptionError(Resources.ErrorMainDocumentNotFound);
            }
            else if (ex is FaultException<NoSuitableServiceFoundFault>)
            {
                DisplayWebDriveExceptionError(Resources.ErrorNoSuitableRegionalServiceFound);
            }
            else if (ex is SynchronizeFromClientException && ex.InnerException != null)
            {
                // Silent synchronization exceptions produce no message. A
                // SynchronizeFromClientException without an inner exception does not enter this
                // branch and falls through to the later checks.
                if (!((SynchronizeFromClientException)ex).IsSilent)
                {
                    if (ex.InnerException is FaultException<DictationChangedOnServerFault>)
                        ShowWebDriveMessageSafe(Resources.WarningDictationWasTakenFromServer, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    else if (ex.InnerException is FaultException<DictationDeletedOnServerFault>)
                        ShowWebDriveMessageSafe(Resources.ErrorDictationDeleted, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else if (ex.InnerException is FaultException<SubscriptionSuspendedFault>)
                        ShowWebDriveMessageSafe(Resources.WarningSuspendedAccount, WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    else if (ex.InnerException is FaultException<AccountSuspendedTooManyDevicesFault>)
                    {
                        // Shows whole days when at least one day remains, otherwise whole hours.
                        // For example, 2 days 5 hours shows 2 with the days text, 0 days 5 hours
                        // shows 5 with the hours text, and minutes are dropped.
                        var expirationInterval = (ex.InnerException as FaultException<AccountSuspendedTooManyDevicesFault>).Detail.ExpirationInterval;
                        var durationString = expirationInterval.Days > 0 ?
                            string.Format("{0} {1}", expirationInterval.Days, Resources.AccountExpirationDays) :
                            string.Format("{0} {1}", expirationInterval.Hours, Resources.AccountExpirationHours);
                        ShowWebDriveMessageSafe(String.Format(Resources.ErrorAccountSuspendedTooManyConnections, durationString), WLResourcesHelper.FORM_TITLE_APP_ROLE_SPECIFIC, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                        HandleWebDriveExceptions(ex.InnerException);
                }

			}
            else if (ex is OfflineModeException)
            {
                DisplayWebDriveExceptionError(Resources.NotSupportedOperation);
            }
            else if (ex is SpExec.WebDrive.LocalCache.Exceptions.CacheItemNotFoundException)
            {
                ShowCacheItemNotFoundError(((SpExec.WebDrive.LocalCache.Exceptions.CacheItemNotFoundException)ex).NotFoundCacheItem);
            }
            else
            {
                // Service faults are not logged here; all other exceptions are.
                if (!(ex is FaultException))
                    Trace.LogError(ex);

                // Uses the inner exception's text when there is one, otherwise the exception's own
                // text.
                string errorMessage = string.Format(Resources.ErrorSpecificMessage, ErrorHelper.ErrorString((ex.InnerException != null) ? ex.InnerException : ex));
                if (ex is FileNotFoundException)
                {
                    DisplayWebDriveExceptionErrorForUploadQueue(errorMessage, Resources.ErrorConflictResolverOptionExportLocally);
                }
                else
                {
                    DisplayWebDriveExceptionError(errorMessage);
                }
            }
		}

        /// <summary>
        /// Virtual default behind ExcludeBackgroundProcessedItems.
        /// </summary>
        protected virtual bool InternalExcludeBackgroundProcessedItems()
        {
            return true;
        }

        /// <summary>
        /// Rebuilds the local dictation path from the missing cache item, then offers delete,
        /// export then delete, or cancel.
        /// </summary>
        private void ShowCacheItemNotFoundError(SpExec.WebDrive.LocalCache.Model.CacheItemInfoWithoutId notFoundCacheItem)
        {
            Trace.LogEnter("WebDriveViewBase", "ShowCacheItemNotFoundError");

            if (FormManager.I.TopMostForm.IsInvokeRequired)
            {
                FormManager.I.TopMostForm.Invoke(new Action<SpExec.WebDrive.LocalCache.Model.CacheItemInfoWithoutId>(ShowCacheItemNotFoundError), notFoundCacheItem);
                return;
            }

            var webDriveUtility = ObjectFactory.GetInstance<WebDriveUtility>();
            var basePath = webDriveUtility.GetLocalPathForWebfolderId(notFoundCacheItem.SubscriptionId, notFoundCacheItem.WebDriveFolderId);
            // Joins base path, hierarchy and file name; for example, base C:\WD, hierarchy Sub\A
            // and file x give C:\WD\Sub\A\x.
            _dictationFileSpec = Path.Combine(basePath, notFoundCacheItem.Hierarchy, notFoundCacheItem.FileName);

            using (var dialog = new global::SpeechExec.Core.UI.WinForms.Forms.FrmTaskDialog())
            {
                dialog.Title = Resources.ErrorConflictOccuredTitle;
                var audioFileName = webDriveUtility.GetAudioFileNameForDictation(_dictationFileSpec);
                dialog.Message = string.Format("{0}\n{1}", string.Format(Resources.ErrorCacheItemNotFoundMessage, Path.GetFileName(audioFileName)), Resources.ErrorAccountSuspendedMessageOptions);
                dialog.Icon = SystemIcons.Question;
                dialog.SetButtonOptions(0, Resources.ErrorCacheItemNotFoundOptionDelete, Resources.ErrorCacheItemNotFoundOptionDeleteDescription, 1, null);
                dialog.SetButtonOptions(1, Resources.ErrorConflictResolverOptionExportLocally, Resources.ErrorCacheItemNotFoundOptionExportAndDeleteDescription, string.Empty, ExportDictationLocallyInner);
                dialog.SetButtonOptions(2, Resources.ErrorCacheItemNotFoundOptionCancel, Resources.ErrorCacheItemNotFoundOptionCancelDescription, 100, null);

                // Every result except 100, the cancel button, deletes the dictation, so choosing
                // export also deletes it once the dialog closes.
                if (dialog.ShowDialog(FormManager.I.TopMostForm) != 100)
                {
                    DictContWrapper.deleteDictation(_dictationFileSpec);
                }
            }
        }

        /// <summary>
        /// Delegates to the auto-synchronizer, passing false and this view's progress form, which
        /// may be null.
        /// </summary>
        public void InterruptBackgroundSynchronizationAndWaitForExitIfRunning()
        {
            Trace.LogEnter("WebDriveViewBase", "InterruptBackgroundSynchronizationAndWaitForExitIfRunning");
            WebDriveAutoSynchronizator.I.InterruptSynchronizationAndWaitForExitIfRunning(false, _progressForm);
        }
        /// <summary>
        /// Handler for GenericErrorOccured. It marshals to the UI thread, and the result comes back
        /// to the code that raised the event through Invoke.
        /// </summary>
        private DictationConflictResolveType _eventManager_GenericErrorOccured(GenericFaultDetail faultDetail)
        {
            Trace.LogEnter("WebDriveViewBase", "_eventManager_GenericErrorOccured", "actionsToProvide: {0}", faultDetail.ActionsToProvide);
            if (FormManager.I.TopMostForm.IsInvokeRequired)
            {
                return (DictationConflictResolveType)FormManager.I.TopMostForm.Invoke(new Func<GenericFaultDetail, DictationConflictResolveType>(_eventManager_GenericErrorOccured), faultDetail);
            }

            return ShowGenericError(faultDetail);
        }

        private DictationConflictResolveType ShowGenericError(GenericFaultDetail faultDetail)
        {
            Trace.LogEnter("WebDriveViewBase", "ShowDictationModifiedError", "dictationFilePath: {0}, actionsToProvide: {1}", faultDetail.DictationFilePath, faultDetail.ActionsToProvide);
            // Stored before the dialog opens because the export button's callback reads this
            // field.
            _dictationFileSpec = faultDetail.DictationFilePath;

            using (var dialog = new global::SpeechExec.Core.UI.WinForms.Forms.FrmTaskDialog())
            {
                var helpReference = faultDetail.HelpReference;
                var availableActions = faultDetail.ActionsToProvide;
                dialog.Title = Resources.ErrorConflictOccuredTitle;

                // When the fault carries an exception message, that message goes into the separate
                // ErrorMessage area and Message holds only the options text. Otherwise Message
                // carries both the generic error text and the options text.
                if (faultDetail.Exception != null && !string.IsNullOrEmpty(faultDetail.Exception.Message))
                {
                    dialog.ErrorMessage = faultDetail.Exception.Message;
                    dialog.Message = string.Format("\n{0}\n\n", Resources.ErrorGenericMessageOptions);
                }
                else
                {
                    dialog.Message = string.Format("{0}\n{1}\n\n", Resources.ErrorGenericMessage, Resources.ErrorGenericMessageOptions);
                }
                
                // When a help reference exists, its link is shown and labelled with DisplayedName,
                // or with the link itself if the name is empty.
                if (helpReference != null)
                {
                    dialog.Message += Resources.ErrorHelpLinkDescription;
                    dialog.HelpLinkUrl = helpReference.LinkValue;
                    dialog.HelpLinkDisplayedText = string.IsNullOrEmpty(helpReference.DisplayedName) ? helpReference.LinkValue : helpReference.DisplayedName;
                }

                dialog.Icon = SystemIcons.Question;
                // Buttons are filled from index 0, first export and then take server version,
                // depending on which ActionsToProvide flags are set. For example, OpenAsReadOnly
                // alone puts take server version at index 0, and no flags give no buttons.
                var buttonCounter = 0;
                if ((availableActions & ActionsToProvide.SaveLocally) == ActionsToProvide.SaveLocally)
                {
                    dialog.SetButtonOptions(buttonCounter, Resources.ErrorConflictResolverOptionExportLocally, Resources.ErrorConflictResolverOptionExportLocallyDescription, string.Empty, ExportDictationLocallyInner);
                    buttonCounter++;
                }
                if ((availableActions & ActionsToProvide.OpenAsReadOnly) == ActionsToProvide.OpenAsReadOnly)
                {
                    dialog.SetButtonOptions(buttonCounter, Resources.ErrorConflictResolverOptionTakeServer, Resources.ErrorConflictResolverOptionTakeServerDescription, (int)DictationConflictResolveType.TakeServerVersion, null);
                    buttonCounter++;
                }

                // The integer result is cast directly to DictationConflictResolveType for the code
                // that raised the event.
                return (DictationConflictResolveType)dialog.ShowDialog(FormManager.I.TopMostForm);
            }
        }

		#endregion methods
		#endregion
    }
}
