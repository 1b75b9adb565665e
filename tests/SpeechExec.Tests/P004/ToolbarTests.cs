/*
 * Checks that the recognition and correction toolbars route a click by tool key. A key spelled as
 * a recorder item raises RecordingToolClick, and one spelled as a text-formatting item raises
 * RtfToolClick, each exactly once. The correction toolbar's ApplyHotkeys is also checked: an entry
 * whose function has no tool is passed over without stopping the rest, and a tool that no hotkey
 * names keeps its own shortcut. Shortcuts are read by reflection from the private field `_tm`, so
 * renaming that field breaks GetShortcut.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using SpeechExec.Recognition.Settings.UI.Enums;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Correction.UI.Toolbar;
using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Toolbar;

namespace SpeechExec.Tests.RecognitionUI
{
    /// <summary>The recognition and correction toolbars: a tool's key decides whether a recorder or a text-editing action is raised.</summary>
    public class ToolbarTests
    {
        [Fact]
        public void RecognitionToolbarRaisesRecorderAndTextActionsByToolKey()
        {
            // The toolbar is disposable, and the using block releases it even when an assertion
            // throws.
            using (var toolbar = new RecognitionToolbar())
            {
                var recorder = new List<RecorderToolbarItems>();
                var rtf = new List<RTFToolbarItems>();
                toolbar.RecordingToolClick += recorder.Add;
                // The handler gets the item and a checked flag; only the item is kept, since the
                // test checks routing and not toggle state.
                toolbar.RtfToolClick += (item, isChecked) => rtf.Add(item);

                // Keys are passed as enum names through ToString, so the test relies on each tool
                // being keyed by exactly that name.
                toolbar.ClickOnAToolbarItem(RecorderToolbarItems.Stop.ToString());
                toolbar.ClickOnAToolbarItem(RTFToolbarItems.Bold.ToString());

                // Assert.Single fails on zero or on several events, so a key that fired twice is
                // caught here.
                Assert.Equal(RecorderToolbarItems.Stop, Assert.Single(recorder));
                Assert.Equal(RTFToolbarItems.Bold, Assert.Single(rtf));
            }
        }

        [Fact]
        public void CorrectionToolbarRaisesRecorderAndTextActionsByToolKey()
        {
            using (var toolbar = new CorrectionToolbar())
            {
                var recorder = new List<RecorderToolbarItems>();
                var rtf = new List<RTFToolbarItems>();
                toolbar.RecordingToolClick += recorder.Add;
                toolbar.RtfToolClick += (item, isChecked) => rtf.Add(item);

                // The correction toolbar's keys are the lower-case members ffwd and bold, where
                // the recognition toolbar above uses Stop and Bold.
                toolbar.ClickOnAToolbarItem(RecorderToolbarItems.ffwd.ToString());
                toolbar.ClickOnAToolbarItem(RTFToolbarItems.bold.ToString());

                Assert.Equal(RecorderToolbarItems.ffwd, Assert.Single(recorder));
                Assert.Equal(RTFToolbarItems.bold, Assert.Single(rtf));
            }
        }

        [Fact]
        public void CorrectionHotkeysSkipFunctionsWithoutToolAndKeepTheRest()
        {
            using (var toolbar = new CorrectionToolbar())
            {
                // SR_Cap gets an F4 hotkey but has no tool on this toolbar; ApplyHotkeys must skip
                // it and still apply the next entry.
                var unmapped = new HotkeyItem(new HotkeyableFunctionID(enHotkeyableFunctionIDs.SR_Cap)) { HotkeyTab = enHotkeyTab.InModuleActionsAndToolbars, ScanCode = (int)Keys.F4 };
                // Ctrl with the F5 scan code is expected to come out as Shortcut.CtrlF5 on the
                // fast-forward tool.
                var forward = new HotkeyItem(new HotkeyableFunctionID(enHotkeyableFunctionIDs.B_Forward)) { HotkeyTab = enHotkeyTab.InModuleActionsAndToolbars, ScanCode = (int)Keys.F5, Ctrl = true };

                toolbar.ApplyHotkeys(new[] { unmapped, forward });

                Assert.Equal(Shortcut.CtrlF5, GetShortcut(toolbar, RecorderToolbarItems.ffwd.ToString()));
                // Print is named by neither hotkey, so it keeps CtrlP.
                Assert.Equal(Shortcut.CtrlP, GetShortcut(toolbar, RTFToolbarItems.print.ToString()));
            }
        }

        private static Shortcut GetShortcut(CorrectionToolbar toolbar, string key)
        {
            // The private `_tm` field holds the toolbar manager, whose Tools collection is indexed
            // by the same key that ClickOnAToolbarItem takes.
            var manager = (Infragistics.Win.UltraWinToolbars.UltraToolbarsManager)typeof(CorrectionToolbar)
                .GetField("_tm", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(toolbar);
            return manager.Tools[key].SharedProps.Shortcut;
        }
    }
}
