using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;

namespace SpeechExec.Tests.P013
{
    /// <summary>The started Worklist's commands on the connected Digital Pocket Memo (the device stand-in on a folder of the user's), clicked in their menus.</summary>
    [Collection("Lib user folders")]
    public class DeviceCommandsTests : IClassFixture<StartedWorklist>, IDisposable
    {
        private readonly StartedWorklist m_worklist;
        private readonly string m_drive = Path.Combine(DirectoryHelper.USER_ROOT_FOLDER, "dpm");

        public DeviceCommandsTests(StartedWorklist worklist)
        {
            m_worklist = worklist;
            Directory.CreateDirectory(m_drive);
            File.WriteAllText(Path.Combine(m_drive, "DPMSETT.INI"), "DeviceType=7\nFirmware=2.1\n");
            File.WriteAllBytes(Path.Combine(m_drive, "dict0001.wav"), new byte[64]);
            // the dictation's author, as the device keeps it: the author's required property is filled
            File.WriteAllText(Path.Combine(m_drive, "dict0001.xml"),
                "<NewDataSet><DictationProperties><PropertyIdentifier>Author</PropertyIdentifier><PropertyValue>JS</PropertyValue></DictationProperties></NewDataSet>");
            Environment.SetEnvironmentVariable("DPM_STANDIN_DRIVE", m_drive);
            Assert.True(m_worklist.WaitFor(() => DPMController.I.IsConnected));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("DPM_STANDIN_DRIVE", null);
            Assert.True(m_worklist.WaitFor(() => !DPMController.I.IsConnected));
            Directory.Delete(m_drive, true);
        }

        [Fact]
        public void StartDpmDownload_ListsTheDevicesDictations_AndDownloadsTheChosenOneIntoTheDestinationFolder()
        {
            int listed = 0;
            var seen = m_worklist.Run(() => DictationCommandsTests.Click(MainToolbarInitHelper.MNU_FILE_TOP, FunctionalityID.MNU_FILE_START_DPM_DOWNLOAD,
                new Dictionary<string, Action<Form>>
                {
                    [nameof(FrmDPMDownloadFileList)] = form =>
                    {
                        listed = form.Controls.Find("gri", true).OfType<UltraGrid>().Single().Rows.Count;
                        // the download's own windows open from here: the answers' timer must tick again for them
                        form.BeginInvoke((Action)((Button)form.AcceptButton).PerformClick);
                    },
                    // the downloaded dictation's properties are closed without OK, which the user then confirms
                    ["FrmPropertyList"] = form => form.BeginInvoke((Action)(() => form.DialogResult = DialogResult.Cancel)),
                    ["MessageBoxForm"] = form => form.DialogResult = DialogResult.OK,
                }));
            Assert.StartsWith("FrmDPMDownloadFileList: Download from ", seen[0]);
            Assert.Equal(1, listed);
            // the download's destination: the author's finished dictations
            string destination = m_worklist.Run(() => UserSettController.QuickAccess.GetLocalFolderPathForType(FolderType.AUTH_FINISH_FOLDER));
            Assert.True(m_worklist.WaitFor(() => Directory.GetFiles(destination, "dict0001.wav", SearchOption.AllDirectories).Length == 1), string.Join("; ", seen));
        }
    }
}
