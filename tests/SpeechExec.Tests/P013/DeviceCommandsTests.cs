using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Xunit;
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
        public void StartDpmDownload_ListsTheDevicesDictations_ToChooseFrom()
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
                    // the downloaded dictation's properties, left with Cancel: that asks, in a window of its own, to go on without the required ones
                    ["FrmPropertyList"] = form => form.BeginInvoke((Action)(() => form.DialogResult = DialogResult.Cancel)),
                    ["MessageBoxForm"] = confirm => confirm.DialogResult = DialogResult.OK,
                }));
            Assert.StartsWith("FrmDPMDownloadFileList: Download from ", seen[0]);
            Assert.Equal(1, listed);
        }
    }
}
