/*
 * Tests SpeechDrive from the started Worklist against a server shared by the whole test
 * collection, with a second client signed in to the same account acting as another user. Configure
 * replaces the wizard's display with scripted sign-in steps and runs them while the window thread
 * keeps pumping messages. Folder, ListShows and SelectRow bring a dictation into the list and
 * select it. Click runs a main toolbar command and answers its windows. OtherClient lets the
 * second client work, after saving the object factory registrations it would replace and restoring
 * them afterwards. Send, SetStatus and OnServer move dictations and their Status property between
 * the second client and the server, and the tests check the server's result through that client.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Windows.Forms;
using SpExec.Functionality.Main;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Folders.Controls.Treenodes;
using SpExec.WebDrive.Client.Properties;
using SpExec.WebDrive.Client.ViewModels;
using SpExec.WebDrive.Client.ViewModels.SingleDictationOperations;
using SpExec.WebDrive.LocalCache;
using SpExec.WebDrive.LocalCache.Interfaces;
using SpeechExec.Tests.WebDriveClient;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.RecorderController;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms.ProgressForms;
using SpeechExec.Core.UI.WinForms.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;

namespace SpeechExec.Tests.P013
{
    /// <summary>
    /// SpeechDrive from the started Worklist against the replacement server: the main toolbar's SpeechDrive tools and the
    /// menus' tools on SpeechDrive folders; another Worklist's client (P031) sends and receives beside it. The wizard's WPF
    /// window does not show under Mono: the user's steps in it (e-mail address, password, Sign in, Finish) take its place.
    /// </summary>
    [Collection("SpeechDrive")]
    public partial class SpeechDriveWorklistTests : IClassFixture<StartedWorklist>
    {
        /// <summary>
        /// Shared by every test of the class, so the SpeechDrive account configured by one test
        /// stays configured for the others.
        /// </summary>
        private readonly StartedWorklist m_worklist;

        public SpeechDriveWorklistTests(StartedWorklist worklist)
        {
            m_worklist = worklist;
        }

        /// <summary>The user's click on the main toolbar's tool; a progress window is watched until it closes, any other is cancelled unless the user answers it.</summary>
        private string[] Click(MainFunctionality tool, Action<Form> user = null)
        {
            // With no user callback, every window except the transparent progress window gets
            // Cancel. With a callback, that callback alone decides for each window, progress
            // windows included.
            Action<Form> answer = form =>
            {
                if (user != null)
                    user(form);
                else if (!(form is TransparentProgress))
                    form.DialogResult = DialogResult.Cancel;
            };
            return m_worklist.Run(() =>
            {
                // The same answer is offered for up to 20 windows.
                using (var modals = new ModalAnswers(Enumerable.Repeat(answer, 20).ToArray()))
                {
                    var command = WorklistMainClass.I.MainToolbarVM[tool].CommandTool.Command;
                    // The command is checked before it runs, so a disabled tool fails with the
                    // tool's name in the message instead of silently doing nothing.
                    Assert.True(command.CanExecute(null), tool + " is not enabled");
                    command.Execute(null);
                    // Transparent progress windows are left out of the result, so tests can assert
                    // an empty list for commands that show nothing else.
                    return modals.Seen.Where(seen => !seen.StartsWith(nameof(TransparentProgress))).ToArray();
                }
            });
        }

        /// <summary>Settings › SpeechDrive; in the wizard the user signs in with each password in turn, sets the transcription service switch, then finishes. The wizard's messages.</summary>
        private List<string> Configure(bool transcriptionService, params string[] passwords)
        {
            var messages = new List<string>();
            // The original way of showing the wizard is kept so the finally block can put it back.
            var window = WebDriveSettingsController.ShowWizard;
            // the window's own message loop runs while the user works in it
            WebDriveSettingsController.ShowWizard = (wizard, owner) => WhileShown(() =>
            {
                wizard.LoginName = "author@example.org";
                foreach (string password in passwords)
                {
                    wizard.Password = password;
                    // The wizard's message is recorded after each sign-in, and the tests read null
                    // as a sign-in that succeeded. So Configure(false, "wrong", "dictate") returns
                    // the login error followed by null.
                    wizard.SignIn();
                    messages.Add(wizard.Message);
                }
                wizard.UseTranscriptionService = transcriptionService;
                // Finish is tried only when the last sign-in left no message; a message from a
                // failed Finish is added to the list.
                if (wizard.Message == null && !wizard.Finish())
                    messages.Add(wizard.Message);
            });
            try
            {
                // The wizard is handled by the replacement above and not as a modal window, so the
                // click must show no window at all.
                Assert.Empty(Click(MainFunctionality.WebDriveSettings));
            }
            finally
            {
                WebDriveSettingsController.ShowWizard = window;
            }
            return messages;
        }

        private static void WhileShown(Action user)
        {
            // The user's steps run on a pool thread while this thread pumps messages every 20 ms,
            // which keeps the window's thread responsive to what the steps trigger.
            Task steps = Task.Run(user);
            while (!steps.Wait(20))
                Application.DoEvents();
            // GetResult throws the exception of a failed step here, on the window's thread,
            // instead of wrapping it.
            steps.GetAwaiter().GetResult();
        }

        /// <summary>
        /// The tree's root node for SpeechDrive, found by its key; it holds the account's folders
        /// once the account is configured.
        /// </summary>
        private static SELiveFoldersTopNode TopNode => (SELiveFoldersTopNode)FolderTreeController.RootTreeNodes[SELiveFoldersTopNode.KEY];

        /// <summary>The SpeechDrive folder's node in the tree, once the account is configured.</summary>
        private PhysFolderNode Folder(string name)
        {
            // The account is configured only when SpeechDrive is not already enabled, so every
            // test can call Folder whatever the tests before it did.
            if (!m_worklist.Run(() => ObjectFactory.GetInstance<WebDriveSettingsController>().IsWebDriveEnabled))
                Assert.Equal(new string[] { null }, Configure(false, "dictate"));
            // The test waits for the three account folders to appear under the root node before it
            // looks for one.
            Assert.True(m_worklist.WaitFor(() => TopNode.Nodes.Count == 3), "the folders are not there");
            // Nodes are matched by the start of their text, because the text can carry more after
            // the folder's name.
            return m_worklist.Run(() => TopNode.Nodes.OfType<PhysFolderNode>().Single(n => n.Text.StartsWith(name)));
        }

        /// <summary>The user selects the folder and clicks the main toolbar's tool; true when the list then shows the dictation.</summary>
        private bool ListShows(PhysFolderNode folder, MainFunctionality tool, string dictation)
        {
            // The folder's dictation list must exist before the node is selected and the tool is
            // clicked.
            Assert.True(m_worklist.WaitFor(() => folder.DictationList != null));
            m_worklist.Run(() => folder.Selected = true);
            Assert.Empty(Click(tool));
            // The list shows the dictation once the active grid is a file list in which SelectRow
            // finds it; WaitFor polls this until it is true or times out.
            return m_worklist.WaitFor(() => MainGridController.ActiveController is FileListController list
                && SelectRow(list, Path.Combine(folder.FolderPath, dictation)));
        }

        /// <summary>Selects the dictation's row (a dictation whose sound is not downloaded yet is listed by its property file).</summary>
        private static bool SelectRow(FileListController list, string dictation)
        {
            foreach (var row in list.Grid.Rows.Cast<Infragistics.Win.UltraWinGrid.UltraGridRow>())
            {
                list.Grid.SelectedRows.Clear();
                list.Grid.SelectedRows.Add(row);
                // StartsWith also matches the property file, so dictation.wav is found through
                // dictation.wav.xml when its sound has not been downloaded. The comparison ignores
                // case.
                if (list.SelectedDictationFileSpec.StartsWith(dictation, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            // When this returns false, the last row stays selected.
            return false;
        }

        /// <summary>Another Worklist's SpeechDrive client, signed in to the same account, does its work; the Worklist's own registrations stay.</summary>
        private void OtherClient(Action<SpeechDriveClient> work)
        {
            // The second client registers its own instances of these six types in the object
            // factory; each one is captured first so the Worklist gets its own back.
            var keep = new[] { Keep<LocalCacheFolderPathProvider>(), Keep<ILocalCacheRepository>(), Keep<WebDriveSettingsController>(), Keep<MainController>(), Keep<ConnectionManager>(), Keep<AzureController>() };
            try
            {
                using (var other = new SpeechDriveClient())
                {
                    other.SignIn();
                    work(other);
                }
            }
            finally
            {
                // The registrations are restored even when the work or the sign-in throws.
                foreach (Action restore in keep)
                    restore();
            }
        }

        private static Action Keep<T>()
        {
            // Whether the type is registered, and its instance, are captured when Keep is called,
            // not when the returned action runs.
            bool registered = ObjectFactory.ContainsInstance<T>();
            T own = registered ? ObjectFactory.GetInstance<T>() : default(T);
            return () =>
            {
                // Restoring registers the captured instance again, or removes the registration
                // when there was none before.
                if (registered)
                    ObjectFactory.RegisterInstance(own);
                else
                    ObjectFactory.UnregisterInstance(typeof(T));
            };
        }

        /// <summary>A dictation's name of its own (the server serves the whole test collection).</summary>
        private static string Unique(string name)
        {
            // Adds the first 8 hex digits of a new GUID and ".wav", so Unique("sent") gives
            // something like sent1a2b3c4d.wav, and dictations from other tests on the same server
            // do not clash.
            return name + Guid.NewGuid().ToString("N").Substring(0, 8) + ".wav";
        }

        /// <summary>The other client records a finished dictation in the folder (with the state given, if any) and its upload queue sends it.</summary>
        private static void Send(SpeechDriveClient other, Guid folderId, string name, enDictationState? state = null)
        {
            // The second client goes online before recording, with errors always shown.
            other.Main.TryGoOnline(other.View, ErrorHandlingType.AlwaysShowErrors);
            string sound = other.Record(folderId, name, "Anna");
            // When a state is given, it is written into the property file before the dictation is
            // finished or suspended.
            if (state != null)
                SetStatus(sound, state.Value);
            var view = other.View;
            new RecordOrTranscribeDictationVM(view).FinishOrSuspend(sound);
            // Every item in the client's upload queue is synchronized with the server, and each
            // synchronization must succeed.
            foreach (var item in other.Repository.GetUploadQueueContent(view.SubscriptionId, view.UserName, null))
                Assert.True(new SynchronizationHelper().SynchronizeDictationFromUploadQueue(item.DictationId, view));
            // The client's view must have collected no errors during the whole send.
            Assert.Empty(view.Errors);
        }

        /// <summary>The dictation's state in its property file (the Status property's number), or sets it.</summary>
        private static enDictationState SetStatus(string sound, enDictationState? state = null)
        {
            XDocument properties = XDocument.Load(sound + ".xml");
            // The Status property is found by its identifier among the DictationProperties
            // elements of the sound's property file, which is named sound plus ".xml".
            XElement status = properties.Root.Elements("DictationProperties").FirstOrDefault(p => (string)p.Element("PropertyIdentifier") == "Status");
            if (state == null)
                return (enDictationState)(int)status.Element("PropertyValue");
            // When a state is to be written and the property is missing, an empty Status property
            // is added first.
            if (status == null)
                properties.Root.Add(status = new XElement("DictationProperties", new XElement("PropertyIdentifier", "Status"), new XElement("PropertyValue")));
            status.Element("PropertyValue").Value = ((int)state).ToString();
            // The file is saved only when a state is written; reading alone leaves it untouched.
            properties.Save(sound + ".xml");
            return state.Value;
        }

        /// <summary>
        /// The state of the dictation in My dictations as another client receives it from the server, after that client
        /// set it, if given (as the transcription service or another user does).
        /// </summary>
        private enDictationState OnServer(string dictation, enDictationState? set = null)
        {
            var state = enDictationState.None;
            OtherClient(other =>
            {
                other.Use();
                // The second client's path for the dictation in My dictations; the folder is
                // refreshed first so the client has the server's current property file.
                string folder = other.FolderPath(SpeechDriveServerFixture.MyDictations), sound = Path.Combine(folder, dictation);
                new RefreshFolderVM(other.View).Refresh(new[] { folder }, true);
                if (set != null)
                {
                    // Any dictation files still missing are fetched before the Status is written,
                    // and the changed property file is then uploaded.
                    new WebDriveUtility().ObtainMissingDictationFiles(sound, other.View, true);
                    SetStatus(sound, set);
                    other.Main.UploadModifiedXML(other.Main.CreateCacheItemsOfDictation(sound, other.View), other.View);
                }
                // The state is read again from the file after any change, so when a state was set,
                // the value returned is the one just uploaded.
                state = SetStatus(sound);
            });
            return state;
        }

        [Fact]
        public void SettingsSpeechDrive_RefusesAWrongPassword_AndFinishesWithTheRightOne_ShowingEachFolderOnce()
        {
            // The wrong password produces the login error and the right one produces no message,
            // in that order.
            Assert.Equal(new[] { Resources.LoginErrorUserDoesNotExistOrPasswordIsInvalid, null }, Configure(false, "wrong", "dictate"));

            Assert.True(m_worklist.WaitFor(() => TopNode.Nodes.Count == 3));
            m_worklist.Run(() =>
            {
                // The subscription ID stored after sign-in must be 4711; 0 is the value given when
                // the setting is missing.
                Assert.Equal(4711, ObjectFactory.GetInstance<WebDriveSettingsController>().Settings.APPSETTINGS.GetSettingValue("WebDrive_SubscriptionId", 0));
                // The counts in parentheses are cut off each node's text before the folder names
                // are compared in sorted order.
                Assert.Equal(new[] { "Archive", "Inbox", "My dictations" }, TopNode.Nodes.Select(n => n.Text.Split('(')[0].Trim()).OrderBy(t => t));
                // The tree view holds exactly one node for the SpeechDrive root, and its children
                // have the same texts as the root's nodes, so each folder is shown once.
                TreeNode shown = ((TreeView)TopNode.Control).Nodes.Cast<TreeNode>().Single(n => n.Tag == TopNode);
                Assert.Equal(TopNode.Nodes.Select(n => n.Text).OrderBy(t => t), shown.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t));
                return 0;
            });
        }

        [Fact]
        public void Connect_GoesOnline_AndTheFolderListsTheDictationAnotherClientSent()
        {
            PhysFolderNode inbox = Folder("Inbox");
            string sent = Unique("sent");
            OtherClient(other => Send(other, SpeechDriveServerFixture.Inbox, sent));

            // If the dictation is not listed, the failure message names the files that are in the
            // folder.
            Assert.True(ListShows(inbox, MainFunctionality.WebDriveConnect, sent), "not listed: " + string.Join(", ", Directory.GetFiles(inbox.FolderPath)));
            // Connect must also leave the connection manager online.
            Assert.True(m_worklist.Run(() => ObjectFactory.GetInstance<ConnectionManager>().IsOffline == false));
        }

        [Fact]
        public void BackupEntireSpeechDriveFolder_CopiesItsDictationsIntoTheChosenFolder()
        {
            PhysFolderNode mine = Folder("My dictations");
            string kept = Unique("kept");
            OtherClient(other => Send(other, SpeechDriveServerFixture.MyDictations, kept));
            Assert.True(ListShows(mine, MainFunctionality.Refresh, kept));
            // a folder that the folder dialog's tree holds (under the desktop)
            string target = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "se-sdbackup-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(target);
            try
            {
                // The folder dialog's tree has its selected path set by reflection before OK. The
                // transparent progress window is ignored, and the closing message is closed.
                var seen = m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_FOLDER_TOP, FunctionalityID.MNU_FOLDER_BACKUP_ENTIRE_WEBDRIVEFOLDER,
                    new Dictionary<string, Action<Form>>
                    {
                        ["DialogForm"] = form =>
                        {
                            Control tree = PreferencesTests.Descendants(form).Single(c => c.GetType().Name == "FolderBrowserTreeView");
                            tree.GetType().GetProperty("SelectedPath").SetValue(tree, target);
                            PreferencesTests.Descendants(form).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                        },
                        [nameof(TransparentProgress)] = progress => { },
                        ["MessageBoxForm"] = form => form.Close()
                    }));
                // The backup in the chosen folder contains the dictation's property file; if it is
                // missing, the failure message lists the windows seen.
                Assert.True(File.Exists(Path.Combine(target, kept + ".xml")), string.Join("; ", seen));
            }
            finally
            {
                Directory.Delete(target, true);
            }
        }

        [Fact]
        public void DeletingASpeechDriveDictationNotYetOpened_ReachesTheServer()
        {
            PhysFolderNode mine = Folder("My dictations");
            string doomed = Unique("doomed"), stays = Unique("stays");
            OtherClient(other =>
            {
                Send(other, SpeechDriveServerFixture.MyDictations, doomed);
                Send(other, SpeechDriveServerFixture.MyDictations, stays);
            });
            // the author is allowed to delete dictations (Preferences)
            m_worklist.Run(() => { UserSettController.I.setBoolItemValue(SettingIDs.WL_AllowAuthorToDeleteDictManually, true); return 0; });
            Assert.True(ListShows(mine, MainFunctionality.Refresh, doomed));

            // The delete confirmation gets Yes, and the progress window is left alone.
            var seen = m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_DELETE_DICT,
                new Dictionary<string, Action<Form>>
                {
                    [nameof(TransparentProgress)] = progress => { },
                    ["MessageBoxForm"] = confirm => confirm.DialogResult = DialogResult.Yes
                }));

            // Exactly one message window appeared, which was the confirmation.
            Assert.Single(seen, window => window.StartsWith("MessageBoxForm"));
            OtherClient(other =>
            {
                other.Use();
                string folder = other.FolderPath(SpeechDriveServerFixture.MyDictations);
                var refreshed = new RefreshFolderVM(other.View).Refresh(new[] { folder }, true).Single();
                // The second client's refresh still receives the dictation that was kept but no
                // longer the deleted one.
                Assert.Contains(Path.Combine(folder, stays + ".xml"), refreshed.DownloadedFiles);
                Assert.DoesNotContain(Path.Combine(folder, doomed + ".xml"), refreshed.DownloadedFiles);
            });
        }

        [Fact]
        public void ADictationFinishedInASpeechDriveFolder_GoesThroughTheUploadQueue_AndAnotherClientsRefreshReceivesItsSound()
        {
            PhysFolderNode mine = Folder("My dictations");
            var queued = new List<string>();
            // Every row change in the upload queue records its file name, so the test can later
            // show that the finished dictation passed through the queue.
            System.Data.DataRowChangeEventHandler shown = (s, e) => queued.Add(e.Row["Filename"] as string);
            var table = m_worklist.Run(() => FormManager.I.WLMain.UploadQueuePanel.UploadQueue.UploadQueue);
            table.RowChanged += shown;
            // The factory for recorder windows is kept so the finally block can restore it.
            Func<IRecorderWindow> window = RecorderWindowController.CreateWindow;
            string name = Unique("finished"), dictation = Path.Combine(mine.FolderPath, name);
            try
            {
                // a suspended dictation in the SpeechDrive folder, that the author continues and finishes
                OtherClient(other => Send(other, SpeechDriveServerFixture.MyDictations, name, enDictationState.DictationSuspended));
                Assert.True(ListShows(mine, MainFunctionality.Refresh, name));
                // The scripted recorder window finishes the dictation as soon as it opens, so
                // Continue ends in a finished dictation without any other window.
                RecorderWindowController.CreateWindow = () => new RecorderWorkflowTests.ScriptedWindow(vm => vm.FinishCommand.Execute(null));
                Assert.Empty(Click(MainFunctionality.Continue));
            }
            finally
            {
                RecorderWindowController.CreateWindow = window;
                table.RowChanged -= shown;
            }
            Assert.Contains(name + ".xml", queued);
            // The queue emptying shows that the upload is done.
            Assert.True(m_worklist.WaitFor(() => table.Rows.Count == 0), "not uploaded");
            OtherClient(other =>
            {
                other.Use();
                string folder = other.FolderPath(SpeechDriveServerFixture.MyDictations);
                new RefreshFolderVM(other.View).Refresh(new[] { folder }, true);
                string received = Path.Combine(folder, name);
                // The second client fetches the sound, which must match the Worklist's file byte
                // for byte and carry the finished state.
                Assert.True(new RecordOrTranscribeDictationVM(other.View).SynchronizeSourceDictation(received));
                Assert.Equal(File.ReadAllBytes(dictation), File.ReadAllBytes(received));
                Assert.Equal(enDictationState.DictationFinished, SetStatus(received));
            });
        }

        [Fact]
        public void SendForAndRecallFromTheTranscriptionService_ReachTheServer()
        {
            PhysFolderNode mine = Folder("My dictations");
            // Settings › SpeechDrive: the user switches the transcription service on (the account offers it)
            Assert.Equal(new string[] { null }, Configure(true, "dictate"));
            // With the service switched on, the send-to-service tool becomes visible.
            Assert.True(m_worklist.Run(() => WorklistMainClass.I.MainToolbarVM[MainFunctionality.WebDriveSendToTS].IsVisible));
            string dictation = Unique("ts");
            OtherClient(other => Send(other, SpeechDriveServerFixture.MyDictations, dictation, enDictationState.DictationFinished));
            Assert.True(ListShows(mine, MainFunctionality.Refresh, dictation));
            // the user sends it: the question's first choice
            var seen = Click(MainFunctionality.WebDriveSendToTS, form => (form as FrmTaskDialog)?.ExecuteButtonFunctionality(0));
            Assert.Equal(nameof(FrmTaskDialog), seen.First().Split(':')[0]);
            // After the send, the server reports the dictation as sent.
            Assert.Equal(enDictationState.Sent, OnServer(dictation));

            // the service takes it up; the user's refresh shows it in transcription, and he recalls it
            OnServer(dictation, enDictationState.TranscriptionServiceInProgress);
            Assert.True(ListShows(mine, MainFunctionality.Refresh, dictation));
            // The recall tool becomes available only after the refresh has brought in that state,
            // so the test waits for it.
            Assert.True(m_worklist.WaitFor(() => WorklistMainClass.I.MainToolbarVM[MainFunctionality.WebDriveRecallFromTS].CommandTool.Command.CanExecute(null)), "recall is not offered");
            Click(MainFunctionality.WebDriveRecallFromTS);
            // After the recall, the server has the dictation in plain transcription in progress.
            Assert.Equal(enDictationState.TranscriptionInProgress, OnServer(dictation));
        }
    }
}
