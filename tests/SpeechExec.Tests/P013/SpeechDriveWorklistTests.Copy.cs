/*
 * Checks Edit › Copy and Edit › Paste between SpeechDrive folders and local folders of the started
 * Worklist, using the partial class's helpers: Folder and ListShows select the dictation,
 * DictationCommandsTests.Click runs the Edit menu's tools on the window's thread, and OtherClient
 * checks the result on the server through a second client's refresh. The second test also watches
 * the upload queue's table to know when the paste has been sent. It reads the Author, Comment and
 * Status properties from the property file at each stop: the local folder, the SpeechDrive folder,
 * the server and another local folder.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SpExec.Functionality.Main;
using SpExec.WebDrive.Client.ViewModels;
using SpeechExec.Tests.WebDriveClient;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace SpeechExec.Tests.P013
{
    public partial class SpeechDriveWorklistTests
    {
        [Fact]
        public void CopyingADictationIntoAnotherSpeechDriveFolder_ReachesTheServer()
        {
            // Folder configures the account first if that is needed, so both nodes exist before
            // anything is sent.
            PhysFolderNode mine = Folder("My dictations"), inbox = Folder("Inbox");
            string copied = Unique("copied");
            OtherClient(other => Send(other, SpeechDriveServerFixture.MyDictations, copied));
            Assert.True(ListShows(mine, MainFunctionality.Refresh, copied));
            // the user plays it, so its sound is downloaded (Edit › Copy takes the dictation's sound)
            Click(MainFunctionality.PlayDictation);
            // The copy is made only after the sound file exists locally, because a dictation that
            // has not been downloaded is listed only by its property file.
            Assert.True(m_worklist.WaitFor(() => File.Exists(Path.Combine(mine.FolderPath, copied))), "not downloaded");

            // Edit › Copy, then Edit › Paste in the other SpeechDrive folder
            m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_COPY));
            // Selecting the Inbox node makes it the paste target.
            m_worklist.Run(() => inbox.Selected = true);
            var seen = m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_PASTE));

            // The paste's only window is the copying progress window, with no question and no
            // error.
            Assert.Equal(new[] { "FrmProgressWindow: " + WLStrings.PROGRESS_TITLE_COPYING }, seen);
            OtherClient(other =>
            {
                other.Use();
                string folder = other.FolderPath(SpeechDriveServerFixture.Inbox);
                // Refreshing one folder gives one result, and DownloadedFiles names the property
                // file the server now holds for the copy.
                var refreshed = new RefreshFolderVM(other.View).Refresh(new[] { folder }, true).Single();
                Assert.Contains(Path.Combine(folder, copied + ".xml"), refreshed.DownloadedFiles);
            });
        }

        /// <summary>
        /// A local dictation pasted into a SpeechDrive folder keeps its Author, Comment and state there (in &lt;sound&gt;.xml) and on the server;
        /// copied back into a local folder, it keeps them under the local name.
        /// </summary>
        [Fact]
        public void ALocalDictationPastedIntoASpeechDriveFolder_KeepsItsProperties()
        {
            PhysFolderNode inbox = Folder("Inbox"), local = m_worklist.Run(() => (PhysFolderNode)FolderTreeController.getNode(StartedWorklist.DictationsFolderID));
            string name = Unique("memo"), dictation = Path.Combine(local.FolderPath, name);
            // The properties are saved before the sound file is written, and this pair is what the
            // local folder lists.
            new DictationProperty(dictation) { Author = "JS", Comment = "pasted", State = enDictationState.DictationFinished }.SaveDictationProperties();
            File.WriteAllBytes(dictation, new byte[64]);
            // Returns the values of Author, Comment and Status in that order, with null for any
            // property that is missing, so one Assert.Equal checks all three.
            Func<string, string[]> kept = xml => new[] { "Author", "Comment", "Status" }.Select(id => (string)XDocument.Load(xml).Root.Elements("DictationProperties")
                .FirstOrDefault(p => (string)p.Element("PropertyIdentifier") == id)?.Element("PropertyValue")).ToArray();
            // Status is stored as the enum's number in text form.
            string[] expected = { "JS", "pasted", ((int)enDictationState.DictationFinished).ToString() };

            // Edit › Copy, then Edit › Paste in the SpeechDrive folder; the upload queue sends it
            Assert.True(ListShows(local, MainFunctionality.Refresh, name));
            m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_COPY));
            m_worklist.Run(() => inbox.Selected = true);
            var queue = m_worklist.Run(() => FormManager.I.WLMain.UploadQueuePanel.UploadQueue.UploadQueue);
            bool queued = false;
            // The flag is raised once any row of the queue names the pasted dictation's property
            // file and is never reset, so the wait below needs the row to appear and the queue
            // then to empty.
            DataRowChangeEventHandler shown = (s, e) => queued |= e.Row["Filename"] as string == name + ".xml";
            queue.RowChanged += shown;
            try
            {
                m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_PASTE));
                Assert.True(m_worklist.WaitFor(() => queued && queue.Rows.Count == 0), "not uploaded");
            }
            finally
            {
                // The handler is removed so that it no longer points at this test's flag once the
                // test ends.
                queue.RowChanged -= shown;
            }

            string pasted = Path.Combine(inbox.FolderPath, name);
            // In a SpeechDrive folder, the property file is the sound's name plus ".xml". For
            // memo1a2b3c4d.wav that is memo1a2b3c4d.wav.xml, and no memo1a2b3c4d.xml may exist
            // beside it.
            Assert.Equal(expected, kept(pasted + ".xml"));
            Assert.False(File.Exists(Path.ChangeExtension(pasted, ".xml")), "a stray property file");
            OtherClient(other =>
            {
                other.Use();
                string folder = other.FolderPath(SpeechDriveServerFixture.Inbox);
                new RefreshFolderVM(other.View).Refresh(new[] { folder }, true);
                Assert.Equal(expected, kept(Path.Combine(folder, name + ".xml")));
            });

            // and back: Edit › Copy of the pasted dictation, Edit › Paste in another local folder
            Assert.True(ListShows(inbox, MainFunctionality.Refresh, name));
            m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_COPY));
            m_worklist.Run(() => FolderTreeController.getNode(StartedWorklist.OtherFolderID).Selected = true);
            m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_EDIT_TOP, FunctionalityID.MNU_EDIT_PASTE));
            string back = Path.Combine(m_worklist.Run(() => UserSettController.I.getFolderItem(StartedWorklist.OtherFolderID).Path), name);
            // In the local folder, the property file replaces the extension instead, so the same
            // dictation's properties are read from memo1a2b3c4d.xml.
            Assert.Equal(expected, kept(Path.ChangeExtension(back, ".xml")));
        }
    }
}
