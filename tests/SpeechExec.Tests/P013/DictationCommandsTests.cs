using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using SpExec.Common.Profiles;
using SpExec.Common.Profiles.Delivery;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.InitHelpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;

namespace SpeechExec.Tests.P013
{
    /// <summary>The started Worklist's menu commands on the user's own dictations, each clicked in its menu as a user would.</summary>
    [Collection("Lib user folders")]
    public class DictationCommandsTests : IClassFixture<StartedWorklist>
    {
        private readonly StartedWorklist m_worklist;

        public DictationCommandsTests(StartedWorklist worklist)
        {
            m_worklist = worklist;
        }

        /// <summary>Clicks the enabled tool of the menu bar's popup menu (on the window's thread); the windows it opens get the answers. Their types and titles.</summary>
        internal static List<string> Click(string menuKey, FunctionalityID tool, params Action<Form>[] answers)
        {
            var menu = (PopupMenuTool)FormManager.I.WLMain.ToolbarMan.Tools[menuKey];
            ToolBase found = menu.Tools.First(t => t.Key == tool.ID);
            Assert.True(found.SharedProps.Enabled, tool.ID + " is disabled");
            using (var modal = new ModalAnswers(answers))
            {
                found.PerformClick();
                return modal.Seen;
            }
        }

        [Fact]
        public void SendNow_ShowsTheDeliveryProgress()
        {
            m_worklist.Run(() =>
            {
                UserSettController.I.setStringItemValue(SettingIDs.WL_FTPProfiles,
                    XMLProfileListHelper.toBase64(new ProfileCollection { new FTPProfile { ProfileName = "Typing pool" } }), true);
                UserSettController.I.setStringItemValue(SettingIDs.WL_FTPActiveProfileID, "Typing pool", true);
                Assert.Empty(Click(MainToolbarInitHelper.MNU_FILE_TOP, FunctionalityID.MNU_FILE_SEND_NOW));
                Assert.True(Application.OpenForms.OfType<FrmDeliveryProgress>().Single().Visible);
                return 0;
            });
            // the delivery's steps, the last one its end, listed under their captions
            Func<UltraGrid> steps = () => Application.OpenForms.OfType<FrmDeliveryProgress>().Single().Controls.OfType<UltraGrid>().Single();
            Assert.True(m_worklist.WaitFor(() => !DeliveryController.I.IsDeliveryRunning && steps().Rows
                .Any(row => (string)row.Cells["PRG_STEPNAME"].Value == WLStrings.DELIVERY_STEP_FINISHED)));
            m_worklist.Run(() =>
            {
                Assert.Equal("Step", steps().DisplayLayout.Bands[0].Columns["PRG_STEPNAME"].Header.Caption);
                FrmDeliveryProgress progress = Application.OpenForms.OfType<FrmDeliveryProgress>().Single();
                progress.Close();
                Assert.False(progress.Visible);
                return 0;
            });
        }
    }
}
