/*
 * Runs the SpeechDrive client's sign-in, folder tree, upload, refresh, download, delete, copy and
 * conflict handling against the shared local server. Most tests use two SpeechDriveClient
 * instances, an author and another client. Because ObjectFactory holds one instance per type, each
 * helper calls Use before acting for its client. Finish queues a recorded dictation for upload,
 * RunUploadQueue sends the queue as the Worklist does once online, and Refresh lists what the
 * other client downloaded or deleted. Every test signs in as the same account, so both clients
 * share subscription 4711.
 */
using System;
using System.IO;
using System.Linq;
using SpExec.WebDrive.Client;
using SpExec.WebDrive.Client.Activation.ClientSettings;
using SpExec.WebDrive.Client.Activation.ClientState;
using SpExec.WebDrive.Client.Controllers;
using SpExec.WebDrive.Client.Exceptions;
using SpExec.WebDrive.Client.Folders.Controls.Treenodes;
using SpExec.WebDrive.Client.Folders.FolderTree;
using SpExec.WebDrive.Client.ViewModels;
using SpExec.WebDrive.Client.ViewModels.MultipleDictationOperations;
using SpExec.WebDrive.Client.ViewModels.SingleDictationOperations;
using SpExec.WebDrive.Client.WebDriveServer;
using SpExec.WebDrive.LocalCache.Model;
using SpeechExec.Tests.WebDriveFolders;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Resources = SpExec.WebDrive.Client.Properties.Resources;

namespace SpeechExec.Tests.WebDriveClient
{
    /// <summary>The SpeechDrive jobs against the replacement of its servers, through the client's own controllers.</summary>
    [Collection("SpeechDrive")]
    public class SpeechDriveTests
    {
        /// <summary>
        /// The folder most of the tests record into and refresh.
        /// </summary>
        private static readonly Guid MyDictations = SpeechDriveServerFixture.MyDictations;

        /// <summary>What the Worklist's upload queue does with each queued dictation once online.</summary>
        private static void RunUploadQueue(SpeechDriveClient client)
        {
            // Takes each upload-queue item for the view's subscription and user, and requires
            // every synchronization to succeed.
            var view = client.View;
            foreach (var item in client.Repository.GetUploadQueueContent(view.SubscriptionId, view.UserName, null))
                Assert.True(new SynchronizationHelper().SynchronizeDictationFromUploadQueue(item.DictationId, view));
        }

        private static RefreshFolderResult Refresh(SpeechDriveClient client)
        {
            client.Use();
            var view = client.View;
            // Refreshes only the MyDictations folder. A single result is expected, and the view
            // must report no errors.
            var result = new RefreshFolderVM(view).Refresh(new[] { client.FolderPath(MyDictations) }, true).Single();
            Assert.Empty(view.Errors);
            return result;
        }

        private static void Finish(SpeechDriveClient client, string sound)
        {
            client.Use();
            var view = client.View;
            // Finishing goes through the queue: an offline client keeps the dictation queued, and
            // RunUploadQueue sends it later.
            new RecordOrTranscribeDictationVM(view).FinishOrSuspend(sound);
            Assert.Empty(view.Errors);
        }

        [Fact]
        public void Wizard_SignsIn_ListsTheSubscriptions_AndStoresTheAccount()
        {
            using (var client = new SpeechDriveClient())
            {
                // A wrong password returns the wizard with the login error message and leaves the
                // settings unloaded.
                Assert.Equal(Resources.LoginErrorUserDoesNotExistOrPasswordIsInvalid, client.SignIn(password: "wrong").Message);
                Assert.Null(client.Settings.Settings);

                var wizard = client.SignIn();
                Assert.Null(wizard.Message);
                Assert.Equal(new[] { "Clinic North", "Clinic South" }, wizard.Subscriptions.Select(s => s.SubscriptionName));
                var app = client.Settings.Settings.APPSETTINGS;
                Assert.True(client.Settings.IsWebDriveEnabled);
                // The first listed subscription, "Clinic North" with id 4711, becomes the
                // configured one.
                Assert.Equal(4711, app.GetSettingValue("WebDrive_SubscriptionId", 0));
                Assert.Equal("Clinic North", app.GetSettingValue("WebDrive_SubscriptionName"));
                Assert.Equal("dictate", Encryption.I.DecryptString(app.GetSettingValue("WebDrive_AccountPassword")));
                // The stored blob password is the first subscription's SessionInfo, kept encrypted
                // in the settings.
                Assert.Equal(wizard.Subscriptions[0].SessionInfo, Encryption.I.DecryptString(app.GetSettingValue("WebDrive_BlobPassword")));
                Assert.Equal(new[] { (int)WebDriveFolderTypes.Generic, (int)WebDriveFolderTypes.Pending, (int)WebDriveFolderTypes.Archive },
                    client.Settings.Settings.LIVEFOLDERS.Select(r => r.FolderTypeForCurrentUser));
            }
        }

        [Fact]
        public void GoingOnline_FillsTheFolderTreeFromTheServersFolders()
        {
            using (var client = new SpeechDriveClient())
            {
                client.SignIn();
                // Clearing the stored live folders makes the tree start empty, so the nodes
                // checked afterwards can only come from the server.
                client.Settings.Settings.LIVEFOLDERS.Clear();
                var states = new ClientStateController();
                states.Initialize(client.Connection, client.Settings);
                var top = new SELiveFoldersTopNode();
                new WebDriveFolderTreeController().Initialize(top, states, new NodePerformer());
                Assert.Empty(top.Nodes);

                client.Main.TryGoOnline(client.View, ErrorHandlingType.AlwaysShowErrors);

                Assert.Equal(AggregatedClientState.InOnlineMode, states.ClientState);
                // Node texts are sorted before comparing, so the order the server lists them in
                // does not matter.
                Assert.Equal(new[] { "Archive", "Inbox", "My dictations" }, top.Nodes.Cast<Infragistics.Win.UltraWinTree.UltraTreeNode>().Select(n => n.Text).OrderBy(t => t));
                // Removes the TreeSelectionSaver from ObjectFactory so it does not carry over into
                // later tests.
                ObjectFactory.UnregisterInstance(typeof(TreeSelectionSaver));
            }
        }

        [Fact]
        public void AFinishedDictation_IsUploaded_AndAnotherClientsRefreshDownloadsIt()
        {
            using (var author = new SpeechDriveClient())
            using (var other = new SpeechDriveClient())
            {
                author.SignIn();
                // The author is online before finishing, yet the upload still runs through the
                // queue.
                author.Main.TryGoOnline(author.View, ErrorHandlingType.AlwaysShowErrors);
                string sound = author.Record(MyDictations, "finished.wav", "Anna");
                Finish(author, sound);
                RunUploadQueue(author);

                other.SignIn();
                var refreshed = Refresh(other);
                string xml = Path.Combine(other.FolderPath(MyDictations), "finished.wav.xml");
                Assert.Contains(xml, refreshed.DownloadedFiles);
                Assert.Equal(File.ReadAllText(sound + ".xml"), File.ReadAllText(xml));
                // The downloaded property file is also recorded in the other client's cache under
                // subscription 4711.
                Assert.True(other.Repository.DoesCacheItemExist(new CacheItemInfoWithoutId("finished.wav.xml", "", MyDictations, 4711)));

                // the sound file comes when the dictation is opened
                new WebDriveUtility().ObtainMissingDictationFiles(Path.Combine(other.FolderPath(MyDictations), "finished.wav"), other.View, true);
                // After the on-demand download, the sound file matches the author's byte for byte.
                Assert.Equal(File.ReadAllBytes(sound), File.ReadAllBytes(Path.Combine(other.FolderPath(MyDictations), "finished.wav")));
            }
        }

        [Fact]
        public void DictationsQueuedWhileOffline_AreSentByTheUploadQueueOnceOnline()
        {
            using (var author = new SpeechDriveClient())
            using (var other = new SpeechDriveClient())
            {
                author.SignIn();
                string sound = author.Record(MyDictations, "offline.wav", "Anna");
                Finish(author, sound);
                other.SignIn();
                // Before the author goes online, the other client's refresh does not download the
                // queued dictation.
                Assert.DoesNotContain(Path.Combine(other.FolderPath(MyDictations), "offline.wav.xml"), Refresh(other).DownloadedFiles);

                // The other client was registered last, so the author must be made current again
                // before going online.
                author.Use();
                author.Main.TryGoOnline(author.View, ErrorHandlingType.AlwaysShowErrors);
                RunUploadQueue(author);

                Assert.Contains(Path.Combine(other.FolderPath(MyDictations), "offline.wav.xml"), Refresh(other).DownloadedFiles);
            }
        }

        [Fact]
        public void DeleteAndCopy_ReachTheServer()
        {
            using (var author = new SpeechDriveClient())
            using (var other = new SpeechDriveClient())
            {
                author.SignIn();
                author.Main.TryGoOnline(author.View, ErrorHandlingType.AlwaysShowErrors);
                string doomed = author.Record(MyDictations, "doomed.wav", "Anna");
                string kept = author.Record(MyDictations, "kept.wav", "Anna");
                Finish(author, doomed);
                Finish(author, kept);
                RunUploadQueue(author);
                other.SignIn();
                Refresh(other);

                author.Use();
                // Deletion is sent while the author is online. The other client's next refresh
                // reports the local file as deleted.
                Assert.Equal(DeleteResult.Success, new DeleteDictationVM(author.View).Delete(doomed));
                string copy = Path.Combine(author.FolderPath(SpeechDriveServerFixture.Inbox), "kept.wav");
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                // The sound and property files are copied into the local Inbox folder first.
                // CopyDictation then sends the copy to the server.
                foreach (var file in new[] { "", ".xml" })
                    File.Copy(kept + file, copy + file);
                Assert.True(new CommonDictationUploadVM(author.View).CopyDictation(kept, copy, false));

                var refreshed = Refresh(other);
                Assert.Contains(Path.Combine(other.FolderPath(MyDictations), "doomed.wav.xml"), refreshed.DeletedFiles);
                // The Inbox is refreshed separately because Refresh covers only MyDictations.
                var inbox = new RefreshFolderVM(other.View).Refresh(new[] { other.FolderPath(SpeechDriveServerFixture.Inbox) }, true).Single();
                Assert.Contains(Path.Combine(other.FolderPath(SpeechDriveServerFixture.Inbox), "kept.wav.xml"), inbox.DownloadedFiles);
            }
        }

        [Fact]
        public void AChangeMadeOnTheServerMeanwhile_RaisesTheConflict_AndTheServersVersionIsTaken()
        {
            using (var author = new SpeechDriveClient())
            using (var other = new SpeechDriveClient())
            {
                author.SignIn();
                author.Main.TryGoOnline(author.View, ErrorHandlingType.AlwaysShowErrors);
                string sound = author.Record(MyDictations, "shared.wav", "Anna");
                Finish(author, sound);
                RunUploadQueue(author);
                other.SignIn();
                Refresh(other);
                string othersSound = Path.Combine(other.FolderPath(MyDictations), "shared.wav");
                new WebDriveUtility().ObtainMissingDictationFiles(othersSound, other.View, true);

                // The other client changes the author to Bert and uploads, so the server now holds
                // a newer version than the author's.
                File.WriteAllText(othersSound + ".xml", File.ReadAllText(othersSound + ".xml").Replace("Anna", "Bert"));
                Finish(other, othersSound);
                RunUploadQueue(other);

                author.Use();
                // The author's own local edit, Carl, conflicts with that newer server version.
                File.WriteAllText(sound + ".xml", File.ReadAllText(sound + ".xml").Replace("Anna", "Carl"));
                var view = author.View;
                // The upload ends in a silent SynchronizeFromClientException after the conflict
                // prompt runs once. TakeServerVersion replaces the author's file with the server's
                // copy, which names Bert.
                var handled = Assert.Throws<SynchronizeFromClientException>(() => author.Main.UploadModifiedXML(author.Main.CreateCacheItemsOfDictation(sound, view), view, true));

                Assert.True(handled.IsSilent);
                Assert.Equal(1, view.Conflicts);
                Assert.Contains("Bert", File.ReadAllText(sound + ".xml"));
            }
        }
    }
}
