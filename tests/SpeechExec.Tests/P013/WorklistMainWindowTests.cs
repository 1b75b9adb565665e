/*
 * Starts the Worklist once per test class on a single-threaded-apartment thread of its own, with a
 * prepared user folder that holds three folders and two dictations, and carries the start on past
 * the licence check. Tests reach the window only through Run, which marshals code to that thread
 * and rethrows its exceptions, and through WaitFor, which polls a condition there. Dispose closes
 * the window, cancels any modal windows that still hold the thread, unregisters the remoting
 * channels and the web-drive helper, and removes the user folder. WorklistMainWindowTests then
 * drives the running window by reflection on protected event methods: folder selection, the folder
 * menu, Ctrl+C, the tray icon, column sorting, layout and web-drive settings.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Remoting.Channels;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using SpExec.Common.Environment;
using SpExec.Functionality.Main;
using SpExec.WebDrive.LocalCache;
using SpExec.WebDrive.LocalCache.Interfaces;
using SpExec.WebDrive.LocalCache.Repositories;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.GroupSettings;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController.WebDrive;
using Zentevik.GALNENIA.SpeechExec.Internal.Dictation;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.UICommon.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Worklist;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive;
using UserSettingsClass = Zentevik.GALNENIA.SpeechExec.Common.UserSettings.UserSettings;

namespace SpeechExec.Tests.P013
{
    /// <summary>
    /// The Worklist started once behind its licence check: what initializeInstance and initializeWLInstance do before
    /// the check, then the program's own rest of the start; the main window then runs on a UI thread of its own.
    /// The user went through the first start and added three folders of his own; the first holds two dictations.
    /// </summary>
    public sealed class StartedWorklist : IDisposable
    {
        /// <summary>
        /// The IDs under which WriteUserSettings registers the three folders; tests look up tree
        /// nodes and folder items by them.
        /// </summary>
        internal const string DictationsFolderID = "u_dictations";
        internal const string EmptyFolderID = "u_empty";
        internal const string OtherFolderID = "u_other";

        private readonly Thread m_uiThread;
        private readonly bool m_removeUserFolder;
        /// <summary>
        /// Set by the window thread when the start throws, by the constructor when the start times
        /// out, or by Run when the window thread does not come back; once it is set, every Run
        /// rethrows it at once.
        /// </summary>
        private Exception m_startFailure;

        public StartedWorklist() : this(null)
        {
        }

        /// <param name="userSettings">Changes the user's settings before the start.</param>
        /// <param name="answersAtShow">Answer the modal windows that open while the main window first shows.</param>
        internal StartedWorklist(Action<UserSettingsClass> userSettings, params Action<Form>[] answersAtShow)
            : this(Path.Combine(Path.GetTempPath(), "se-wlmain-" + Guid.NewGuid().ToString("N")), true, userSettings, answersAtShow)
        {
        }

        /// <summary>The start for the user of the folder (a new user when there is none); the folder is removed at the end if asked.</summary>
        internal StartedWorklist(string userFolder, bool removeUserFolder, Action<UserSettingsClass> userSettings = null, params Action<Form>[] answersAtShow)
        {
            // USER_ROOT_FOLDER is static and is set before the start or WriteUserSettings reads
            // it, so only one StartedWorklist can own it at a time.
            DirectoryHelper.USER_ROOT_FOLDER = userFolder;
            m_removeUserFolder = removeUserFolder;
            // An existing folder is taken as it stands; in that case the userSettings callback is
            // not applied.
            if (!Directory.Exists(userFolder))
                WriteUserSettings(userSettings);
            // Channels left by an earlier start are removed before this start registers its own.
            UnregisterChannels();
            // Signalled after the first show or after a failure, so the constructor returns only
            // once one of the two has happened.
            var started = new ManualResetEvent(false);
            m_uiThread = new Thread(() =>
            {
                try
                {
                    Start();
                    Form = FormManager.I.WLMain;
                    // ModalAnswers is created only when answers were given; a using over null is
                    // allowed and disposes nothing.
                    using (answersAtShow.Length > 0 ? new ModalAnswers(answersAtShow) : null)
                        Form.Show();
                }
                catch (Exception ex)
                {
                    m_startFailure = ex;
                }
                // Set before Application.Run, so the constructor does not wait for the message
                // loop, which lasts until the window closes.
                started.Set();
                if (m_startFailure == null)
                    Application.Run(Form);
                // The window manager is taken before deinitializeInstance and then written back
                // into the private static _instance field, so it is still there after the program
                // ends.
                FormManager windowManager = FormManager.I;
                WorklistMainClass.deinitializeInstance(false);
                // the program ends here; the tests after it keep a window manager, as a new process has one
                typeof(FormManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, windowManager);
            });
            // Windows Forms and the clipboard need a single-threaded apartment.
            m_uiThread.SetApartmentState(ApartmentState.STA);
            // a window thread that does not end (its program held by a window) does not keep the test run from ending
            m_uiThread.IsBackground = true;
            m_uiThread.Start();
            // One minute at most; on timeout the failure is recorded, so the first Run throws
            // instead of the constructor.
            if (!started.WaitOne(TimeSpan.FromMinutes(1)))
                m_startFailure = new TimeoutException("The start did not end (a message box?).");
        }

        /// <summary>The mail delivery registers the process's remoting client channel, as other tests do: one at a time.</summary>
        private static void UnregisterChannels()
        {
            // Every channel registered in the process is removed, not only this start's own.
            foreach (IChannel channel in ChannelServices.RegisteredChannels)
                ChannelServices.UnregisterChannel(channel);
        }

        internal FrmWorkListMain Form { get; private set; }

        private static void WriteUserSettings(Action<UserSettingsClass> userSettings)
        {
            // Three folders under the user root; only Dictations gets files, two dictations each
            // made of a 64-byte zero .wav and an .xml of properties.
            string dictations = Path.Combine(DirectoryHelper.USER_ROOT_FOLDER, "Dictations");
            string empty = Path.Combine(DirectoryHelper.USER_ROOT_FOLDER, "Empty");
            string other = Path.Combine(DirectoryHelper.USER_ROOT_FOLDER, "Other");
            Directory.CreateDirectory(dictations);
            Directory.CreateDirectory(empty);
            Directory.CreateDirectory(other);
            foreach (string name in new[] { "first", "second" })
            {
                File.WriteAllBytes(Path.Combine(dictations, name + ".wav"), new byte[64]);
                File.WriteAllText(Path.Combine(dictations, name + ".xml"), "<NewDataSet>" + DictationProperty("Author", "JS")
                    + DictationProperty("LastUserName", "JS") + DictationProperty("Priority", "0") + DictationProperty("Encrypted", "false") + "</NewDataSet>");
            }
            string file = Path.Combine(DirectoryHelper.USER_ROOT_FOLDER, Environment.UserName + StringConstants.SETTINGS_FILE_EXTENSION);
            // The settings file is first created with system defaults and then loaded; the order
            // matters because initFromFile reads the file that the first call writes.
            UserSettingsClass.createNewWithSystemDefaults(file, false, true, true);
            var settings = new UserSettingsClass(true, enWorklistUserRoleEnum.Author, false, false);
            settings.initFromFile(file, false, true);
            // The new-user wizard setting is turned off for the author role.
            settings.setItem(SettingIDs.WL_StartupNewUserWizard, "false", (int)enWorklistUserRoleEnum.Author);
            // Folder paths end in a directory separator.
            settings.setFolderItem(new FolderItem(DictationsFolderID, FolderType.GENERIC_FOLDER, dictations + Path.DirectorySeparatorChar, "Dictations"));
            settings.setFolderItem(new FolderItem(EmptyFolderID, FolderType.GENERIC_FOLDER, empty + Path.DirectorySeparatorChar, "Empty"));
            settings.setFolderItem(new FolderItem(OtherFolderID, FolderType.GENERIC_FOLDER, other + Path.DirectorySeparatorChar, "Other"));
            // The caller's changes come after all the defaults above, so they can override any of
            // them, and they are saved with the rest.
            userSettings?.Invoke(settings);
            settings.saveToFile(file);
        }

        private static string DictationProperty(string id, string value)
        {
            // For example, DictationProperty("Author", "JS") yields one DictationProperties
            // element with PropertyIdentifier Author and PropertyValue JS.
            return "<DictationProperties><PropertyIdentifier>" + id + "</PropertyIdentifier><PropertyValue>" + value + "</PropertyValue></DictationProperties>";
        }

        private static void Start()
        {
            // The command line is parsed from the fixed string " /forcedhidden " rather than from
            // the test process's own arguments.
            WorklistMainClass.CommandLineInfo = new CommandLineParameters();
            WorklistMainClass.CommandLineInfo.ParseCommandLineString(" /forcedhidden ");
            // A new WorklistMainClass goes into the private static m_Instance by reflection before
            // the rest of the start runs.
            typeof(WorklistMainClass).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new WorklistMainClass());
            CommonRegistrySettings.initialize(false, WorklistMainClass.AppType, RoleInfo.UserRole, isAdminMode: false, managerAppType: ManagerAppType.None);
            FormManager.initialize();
            ApplicationInfo.I.Initialize(Role.Author, AppId.Dictate, ApplicationLevel.Standard, false);
            AppType.I.SetAppTypeAndRoleForCommon(WorklistMainClass.AppType, true, isAdministrator: false, isWebDriveTranscriptionMode: false);
            ObjectFactory.RegisterInstance<IWebDriveHelper>(new WebDriveHelper());
            ObjectFactory.RegisterInstance(new LocalCacheFolderPathProvider(WorklistMainClass.AppType, true));
            // The local cache repository is initialized and registered here, and the same object
            // is passed to initializeLicensedWLInstance below.
            var lcr = new LocalCacheRepository();
            lcr.Initialize();
            ObjectFactory.RegisterInstance<ILocalCacheRepository>(lcr);
            // GroupSettingsManager comes first because the next two calls take their file paths
            // from it.
            GroupSettingsManager.Initialize();
            SysSettingsController.Reinitialize(GroupSettingsManager.I.SystemDefaultSettingsFile, false);
            SpeechExecEnvironment.initialize(GroupSettingsManager.I.SystemDefaultSettingsFile, GroupSettingsManager.I.DictPropConfigFile,
                GroupSettingsManager.I.SupportedAudioFormatsFile, GroupSettingsManager.I.CentralUserConfigDirectoryPath, Environment.UserName, "");
            LanguageSettingsHelper.Initialize();
            // Reads the settings file that WriteUserSettings wrote, named after the Windows user
            // name.
            UserSettController.initialize(DirectoryHelper.USER_ROOT_FOLDER, Environment.UserName + StringConstants.SETTINGS_FILE_EXTENSION, RoleInfo.UserRole, false);
            UserSettController.I.updateAutoStartSettingsInRegistry();
            WebDriveFunctionality.I.InitializeAzureController();
            LocalPreferencesManager.create();

            // A false result throws; the window thread catches the exception and keeps it in
            // m_startFailure.
            if (!WorklistMainClass.initializeLicensedWLInstance(lcr))
                throw new InvalidOperationException("The start stopped behind the licence check.");
        }

        /// <summary>Runs the code on the window's thread; what it throws is thrown here.</summary>
        internal T Run<T>(Func<T> code)
        {
            // ExceptionDispatchInfo rethrows the original exception with its original stack trace.
            if (m_startFailure != null)
                ExceptionDispatchInfo.Capture(m_startFailure).Throw();
            Exception failure = null;
            // Code already on the window thread runs directly; posting it with BeginInvoke and
            // then waiting would block the very thread that has to run it.
            if (!Form.InvokeRequired)
                return code();
            // The exception is caught inside the delegate, so EndInvoke returns default(T) and the
            // failure is rethrown afterwards with its own stack.
            IAsyncResult call = Form.BeginInvoke((Func<T>)(() =>
            {
                try { return code(); }
                catch (Exception ex) { failure = ex; return default(T); }
            }));
            // Five minutes at most; the message lists the type names of the open forms, which
            // shows which window is holding the thread.
            if (!call.AsyncWaitHandle.WaitOne(TimeSpan.FromMinutes(5)))
            {
                // a window that nobody answers holds the thread: the tests after this one fail at once instead of waiting
                m_startFailure = new TimeoutException("The window's thread did not come back: "
                    + string.Join(", ", Application.OpenForms.Cast<Form>().Select(form => form.GetType().Name)));
                ExceptionDispatchInfo.Capture(m_startFailure).Throw();
            }
            // EndInvoke after the wait gives back the delegate's result.
            T result = (T)Form.EndInvoke(call);
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
            return result;
        }

        /// <summary>Waits, the window's thread running on, until the condition (checked on that thread) holds.</summary>
        internal bool WaitFor(Func<bool> condition)
        {
            // Polls every 100 ms for 20 s, about 200 checks; each check goes through Run, so a
            // failed start throws instead of returning false.
            for (DateTime end = DateTime.Now.AddSeconds(20); DateTime.Now < end; Thread.Sleep(100))
            {
                if (Run(condition))
                    return true;
            }
            return false;
        }

        /// <summary>Waits until the program has ended (its window closed and the program's end run); false when it runs on.</summary>
        internal bool WaitForEnd()
        {
            // True only when the window thread ends within 20 seconds.
            return m_uiThread.Join(TimeSpan.FromSeconds(20));
        }

        public void Dispose()
        {
            // Close is posted only while the thread is alive and the window has a handle; after
            // File › Exit the thread has already ended and nothing is posted.
            if (Form != null && Form.IsHandleCreated && m_uiThread.IsAlive)
                Form.BeginInvoke((Action)Form.Close);
            // a window that a test left open (a notice, a question) holds the program's end, and a next start beside
            // this one's window thread stops in the display's calls: such windows are cancelled as their user would
            for (int wait = 0; wait < 60 && !m_uiThread.Join(500); wait++)
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToList())
                    open.BeginInvoke((Action)(() => open.DialogResult = DialogResult.Cancel));
            }
            // Removes the channels this start registered, so the next start can register its own.
            UnregisterChannels();
            // the program's registration ends with it: the dictation controller asks it which folders are web-drive ones
            ObjectFactory.UnregisterInstance(typeof(IWebDriveHelper));
            // Only set through the constructor's removeUserFolder argument.
            if (m_removeUserFolder)
                Directory.Delete(DirectoryHelper.USER_ROOT_FOLDER, true);
            // Cleared so that no later code finds this instance's folder.
            DirectoryHelper.USER_ROOT_FOLDER = null;
        }
    }

    [Collection("Lib user folders")]
    public class WorklistMainWindowTests : IClassFixture<StartedWorklist>
    {
        /// <summary>
        /// Shared by every test in this class; the Other folder that the right-click test hides
        /// stays hidden for the tests that follow.
        /// </summary>
        private readonly StartedWorklist m_worklist;

        public WorklistMainWindowTests(StartedWorklist worklist)
        {
            m_worklist = worklist;
        }

        /// <summary>Selects the folder in the tree once its dictations are loaded; true when the list then shows that many rows.</summary>
        private bool SelectFolder(string folderID, int rows)
        {
            // A failed load fails the test here; the row check returns false when the count is not
            // reached within 20 seconds.
            Assert.True(m_worklist.WaitFor(() => FolderTreeController.getNode(folderID).DictationList != null));
            m_worklist.Run(() => FolderTreeController.getNode(folderID).Selected = true);
            return m_worklist.WaitFor(() => MainGridController.ActiveGrid.Rows.Count == rows);
        }

        [Fact]
        public void TheStartBehindTheLicenceCheck_ReachesTheMainWindowWithItsMenusAndFolders()
        {
            m_worklist.Run(() =>
            {
                Assert.Same(WorklistMainClass.I.MainForm, FormManager.I.WLMain);
                Assert.True(m_worklist.Form.Visible);
                Assert.True(MainToolbarController.MainMenu.Tools.Exists(MainToolbarInitHelper.MNU_FILE_TOP));
                Assert.NotNull(FolderTreeController.getNode(StartedWorklist.DictationsFolderID));
                return 0;
            });
        }

        [Fact]
        public void SelectingAFolder_ShowsItsDictationsInTheList()
        {
            // Worked example: Dictations holds first and second, so 2 rows; Empty has no files, so
            // 0.
            Assert.True(SelectFolder(StartedWorklist.DictationsFolderID, 2));
            Assert.True(SelectFolder(StartedWorklist.EmptyFolderID, 0));
        }

        /// <summary>
        /// A depth-first search of the shown tree for the node whose Tag is the given folder node
        /// object, compared by reference; it returns null when none matches.
        /// </summary>
        private static TreeNode FindShownNode(TreeNodeCollection nodes, object folderNode)
        {
            foreach (TreeNode node in nodes)
            {
                TreeNode found = node.Tag == folderNode ? node : FindShownNode(node.Nodes, folderNode);
                if (found != null)
                    return found;
            }
            return null;
        }

        [Fact]
        public void RightClickOnAFolder_OpensTheFolderMenu_WhoseToolReachesItsCommand()
        {
            // The folder menu is opened only after Other's dictations are loaded.
            Assert.True(m_worklist.WaitFor(() => FolderTreeController.getNode(StartedWorklist.OtherFolderID).DictationList != null));
            m_worklist.Run(() =>
            {
                DictationFoldersTree tree = m_worklist.Form.FolderTree;
                FolderNodeBase other = FolderTreeController.getNode(StartedWorklist.OtherFolderID);
                TreeNode shown = FindShownNode(((TreeView)tree).Nodes, other);
                shown.EnsureVisible();
                // The right-click lands 2 px inside the node's left edge, halfway down its height.
                var click = new MouseEventArgs(MouseButtons.Right, 1, shown.Bounds.X + 2, shown.Bounds.Y + shown.Bounds.Height / 2, 0);
                // OnMouseDown and OnMouseUp are protected, so they are invoked by reflection; this
                // raises the tree's mouse events without moving the real cursor.
                foreach (string raise in new[] { "OnMouseDown", "OnMouseUp" })
                    typeof(Control).GetMethod(raise, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { click });

                // The folder popup menu is looked up by its key among the form's toolbar manager
                // tools.
                var folderMenu = (PopupMenuTool)m_worklist.Form.ToolbarMan.Tools[MainToolbarInitHelper.MNU_FOLDER_TOP];
                Assert.True(folderMenu.IsOpen);
                // Clicking remove-from-tree must both hide the node and mark the folder item
                // invisible in the user settings.
                folderMenu.Tools.First(tool => tool.Key == FunctionalityID.MNU_FOLDER_REMOVE_FROM_TREE.ID).PerformClick();
                folderMenu.ClosePopup();
                Assert.False(other.Visible);
                Assert.False(UserSettController.I.getFolderItem(StartedWorklist.OtherFolderID).Visible);
                return 0;
            });
        }

        [Fact]
        public void CtrlC_CopiesTheSelectedDictationToTheClipboard()
        {
            Assert.True(SelectFolder(StartedWorklist.DictationsFolderID, 2));
            m_worklist.Run(() =>
            {
                // Exactly the second row is selected, which the Single check then confirms.
                MainGridController.ActiveGrid.ClearSelection();
                MainGridController.ActiveGrid.Rows[1].Selected = true;
                string[] selected = MainGridController.ActiveController.SelectedDictationFileSpecs;
                // 0x100 is the Windows key-down message, carrying C as its key code.
                var message = Message.Create(m_worklist.Form.Handle, 0x100, (IntPtr)Keys.C, IntPtr.Zero);
                var keyArgs = new object[] { message, Keys.Control | Keys.C };
                // ProcessCmdKey is protected on Form and is called by reflection with Control+C;
                // true means the form handled the shortcut.
                Assert.True((bool)typeof(Form).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_worklist.Form, keyArgs));
                Assert.Single(selected);
                // The clipboard must hold exactly the selected file specs as a file drop; reading
                // it works because this thread is STA.
                Assert.Equal(selected, (string[])Clipboard.GetData(DataFormats.FileDrop));
                return 0;
            });
        }

        [Fact]
        public void HidingToTheTray_AndDoubleClickingItsIcon_BringsTheWindowBack()
        {
            m_worklist.Run(() =>
            {
                FrmWorkListMain form = m_worklist.Form;
                // The tray wrapper is read from the form's private m_trayIcon field.
                var tray = (TrayIconWrapper)typeof(FrmWorkListMain).GetField("m_trayIcon", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                FunctionalityHandlers.hideApplication();
                Assert.False(form.Visible);
                Assert.True(tray.TrayIconVisible);

                var icon = (NotifyIcon)typeof(TrayIconWrapper).GetField("m_trayIconControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tray);
                // OnDoubleClick is protected on NotifyIcon; invoking it acts as a double-click on
                // the tray icon.
                typeof(NotifyIcon).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(icon, new object[] { EventArgs.Empty });
                Assert.True(form.Visible);
                Assert.Equal(FormWindowState.Normal, form.WindowState);
                Assert.False(tray.TrayIconVisible);
                return 0;
            });
        }

        /// <summary>What the window shows at the point of the screen: the topmost visible control there, the deepest down.</summary>
        private static Control ShownAt(Control control, Point screen)
        {
            // Children that are not visible are skipped, and the search goes down through child
            // controls until a control has no child at the point.
            Control child = control.GetChildAtPoint(control.PointToClient(screen), GetChildAtPointSkip.Invisible);
            return child == null ? control : ShownAt(child, screen);
        }

        /// <summary>The user's left click in the middle of the screen's rectangle, on what the window shows there; that control.</summary>
        private static Control ClickAt(Control window, Rectangle screen)
        {
            // The midpoint of the rectangle, in screen coordinates.
            Point point = new Point(screen.X + screen.Width / 2, screen.Y + screen.Height / 2);
            Control shown = ShownAt(window, point);
            // The mouse coordinates are converted into the found control's client coordinates.
            var click = new MouseEventArgs(MouseButtons.Left, 1, shown.PointToClient(point).X, shown.PointToClient(point).Y, 0);
            // Down, up and then click, in the order a real click raises them.
            foreach (string raise in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                typeof(Control).GetMethod(raise, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(shown, new object[] { click });
            return shown;
        }

        [Fact]
        public void TheListShowsItsColumnCaptionsBelowTheFolderBar_AndAClickOnTheAuthorCaptionSortsByAuthor()
        {
            // A letters subfolder inside Empty's path; the authors are written in the order Carol,
            // Alice, Bob, so neither sort order matches the starting order.
            string letters = Path.Combine(m_worklist.Run(() => UserSettController.I.getFolderItem(StartedWorklist.EmptyFolderID).Path), "letters");
            Directory.CreateDirectory(letters);
            foreach (string author in new[] { "Carol", "Alice", "Bob" })
            {
                File.WriteAllText(Path.Combine(letters, author + ".xml"), "<NewDataSet><DictationProperties><PropertyIdentifier>Author</PropertyIdentifier><PropertyValue>"
                    + author + "</PropertyValue></DictationProperties></NewDataSet>");
                File.WriteAllBytes(Path.Combine(letters, author + ".wav"), new byte[64]);
            }
            // The test waits until Empty has watched-folder data before it shows subfolders.
            Assert.True(m_worklist.WaitFor(() => FolderDSManager.I.getWatchedFolderDS(StartedWorklist.EmptyFolderID) != null));
            m_worklist.Run(() =>
            {
                var empty = (PhysFolderNode)FolderTreeController.getNode(StartedWorklist.EmptyFolderID);
                // Once subfolders are shown and the node refreshed, the one subfolder node is
                // selected and the Refresh command reloads the list.
                empty.ShowSubfoldersInTree = true;
                empty.refreshInfo();
                empty.Nodes.OfType<PhysFolderNode>().Single().Selected = true;
                return DictationCommandsTests.Click(MainToolbarInitHelper.MNU_VIEW_TOP, FunctionalityID.MNU_VIEW_REFRESH_ACTUAL_FOLDER);
            });
            Assert.True(m_worklist.WaitFor(() => MainGridController.ActiveGrid.Rows.Count == 3));
            // the user spreads the window over the screen, and the list shows the caption
            m_worklist.Run(() => m_worklist.Form.Bounds = Screen.PrimaryScreen.WorkingArea);
            Func<string[]> clickOnAuthor = () => m_worklist.Run(() =>
            {
                DataGridView list = MainGridController.ActiveGrid;
                DataGridViewColumn author = list.Columns.Cast<DataGridViewColumn>().Single(column => column.HeaderText == "Author");
                // Intersecting with the grid's client rectangle keeps the midpoint inside the
                // visible part of the header cell.
                Rectangle caption = Rectangle.Intersect(list.RectangleToScreen(list.GetCellDisplayRectangle(author.Index, -1, true)), list.RectangleToScreen(list.ClientRectangle));
                // The click must land on the grid itself and not on a control covering the header.
                Assert.Same(list, ClickAt(m_worklist.Form, caption));
                return list.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[author.Index].FormattedValue.ToString()).ToArray();
            });
            // The first click sorts Author ascending; the second click on the same caption
            // reverses the order.
            Assert.Equal(new[] { "Alice", "Bob", "Carol" }, clickOnAuthor());
            Assert.Equal(new[] { "Carol", "Bob", "Alice" }, clickOnAuthor());
        }

        [Fact]
        public void TheListFillsTheHeightLeftByTheWindow_AndTheDeviceTreeStandsBelowTheFolderTree_OrGivesItsRoomWhenClosed()
        {
            m_worklist.Run(() =>
            {
                FrmWorkListMain form = m_worklist.Form;
                Control list = form.Controls.Find("griFileList", true).Single(), folders = form.FolderTree, devices = form.DeviceFolderTree;
                // shown gives a control's client area in screen coordinates; area climbs the
                // parents up to the nearest WindowDockingArea.
                Rectangle shown(Control control) => control.RectangleToScreen(control.ClientRectangle);
                Control area(Control control) => control.Parent is WindowDockingArea ? control.Parent : area(control.Parent);
                // Worked example: going from a height of 600 to 800 must make the list exactly 200
                // px taller and keep its bottom on its docking area's bottom.
                form.Size = new Size(900, 600);
                int listHeight = shown(list).Height;
                form.Size = new Size(900, 800);
                Assert.Equal(listHeight + 200, shown(list).Height);
                Assert.Equal(shown(area(list)).Bottom, shown(list).Bottom);
                // The device tree must stand below the folder tree and end at the bottom of the
                // folder tree's docking area.
                Assert.True(devices.Visible && shown(devices).Top >= shown(folders).Bottom && shown(devices).Bottom == shown(area(folders)).Bottom);
                // Hiding the device tree must let the folder tree reach the bottom of the docking
                // area; showing it again puts it back below the folder tree.
                DictationCommandsTests.Click(MainToolbarInitHelper.MNU_VIEW_TOP, FunctionalityID.MNU_VIEW_DEVICES_TREE);
                Assert.False(devices.Visible);
                Assert.Equal(shown(area(folders)).Bottom, shown(folders).Bottom);
                DictationCommandsTests.Click(MainToolbarInitHelper.MNU_VIEW_TOP, FunctionalityID.MNU_VIEW_DEVICES_TREE);
                Assert.True(devices.Visible && shown(devices).Top >= shown(folders).Bottom);
                return 0;
            });
        }

        [Fact]
        public void WebDriveSettingsTakenInTheRunningWorklist_AreStoredAndShowTheTranscriptionServiceTool()
        {
            m_worklist.Run(() =>
            {
                // A settings object with web drive and the transcription service turned on, loaded
                // into the running program's settings controller.
                var settings = new SpExec.WebDrive.Client.Activation.ClientSettings.DSAPPSETTINGS();
                settings.APPSETTINGS.SetSettingValue("WebDrive_UseWebDrive", true);
                settings.APPSETTINGS.SetSettingValue("WebDrive_UseTranscriptionService", true);
                ObjectFactory.GetInstance<SpExec.WebDrive.Client.Activation.ClientSettings.WebDriveSettingsController>(true).LoadSettings(settings);
                // Loading the settings must make the send-to-transcription-service tool visible.
                Assert.True(WorklistMainClass.I.MainToolbarVM[MainFunctionality.WebDriveSendToTS].IsVisible);
                // The stored WebDrive_Settings string is read back and parsed, which shows that
                // the flag was saved in the user settings.
                Assert.True(WebDriveFunctionality.I.LoadWebDriveSettings(UserSettController.I.getStringItem(SettingIDs.WebDrive_Settings).Value)
                    .APPSETTINGS.GetSettingValue("WebDrive_UseTranscriptionService", false));
                return 0;
            });
        }
    }
}
