/*
 * Keeps one shared instance that maps recorder menu items to the shortcut text of their hotkeys. A
 * hotkey list is handed in with SetHotkeyList. GetHotkeyString then checks the menu item against a
 * fixed list of hotkey-capable items. It maps the item to a function ID and returns the matching
 * hotkey's shortcut string, or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Core;
using SpExec.Recorder.Types.UI;

namespace SpExec.Recorder.UI.Wpf.Mvvm.Layout
{
    public class MenuItemHotkeys
    {
        /// <summary>
        /// Every entry here must have a case in MapRecorderMenuItemToHotkeyHotkeyableFunctionID. If
        /// an entry had no case, GetHotkeyString would reach the throwing default for it.
        /// </summary>
        internal static readonly List<RecorderMenuItem> MenuItemsWithHotkey = new List<RecorderMenuItem> {
            RecorderMenuItem.StartOrPause,
            RecorderMenuItem.Stop,
            RecorderMenuItem.Play,
            RecorderMenuItem.BeginningOfFile,
            RecorderMenuItem.PreviousWord,
            RecorderMenuItem.SkipBackward,
            RecorderMenuItem.GoToIndex,
            RecorderMenuItem.NextWord,
            RecorderMenuItem.SkipForward,
            RecorderMenuItem.EndOfFile,
            RecorderMenuItem.DeleteIndex,
            RecorderMenuItem.GoToTextbookpage,
            RecorderMenuItem.ReviewFile,
            RecorderMenuItem.StartRecording,
            RecorderMenuItem.StopRecording,
            RecorderMenuItem.StopReviewing,
            RecorderMenuItem.PauseRecording,
            RecorderMenuItem.PauseReviewing,
            RecorderMenuItem.ResumeReviewing,
            RecorderMenuItem.ResumeRecording,
            RecorderMenuItem.SetReadOnly,
            RecorderMenuItem.Review,
            RecorderMenuItem.FilePlayerSpeed10More,
            RecorderMenuItem.FilePlayerSpeed10Less,
            RecorderMenuItem.FilePlayerSpeed100,
            RecorderMenuItem.FilePlayerSpeed50,
            RecorderMenuItem.FilePlayerSpeed25,
            RecorderMenuItem.FilePlayerSpeed150,
            RecorderMenuItem.FilePlayerSpeed200,
            RecorderMenuItem.FilePlayerSpeed300,
            RecorderMenuItem.ShowRefLicenseDialog,
            RecorderMenuItem.InsertRefLicenseCredits,
        };

        /// <summary>
        /// This is created on first access through I, and every caller then shares the same hotkey
        /// list.
        /// </summary>
        private static MenuItemHotkeys _inst;

        /// <summary>
        /// Until SetHotkeyList is called this stays null, and every lookup returns an empty string.
        /// </summary>
        private HotkeyItem[] _hotkeys;

        public static MenuItemHotkeys I
        {
            get
            {
                if(_inst == null)
                {
                    _inst = new MenuItemHotkeys();
                }
                return _inst;
            }
        }

        /// <summary>
        /// The whole list is replaced, not merged. Menu items built earlier keep the gesture text
        /// they read when they were created.
        /// </summary>
        public void SetHotkeyList(HotkeyItem[] hotkeys)
        {
            Tracer.LogEnter(); 
            _hotkeys = hotkeys;
        }

        /// <summary>
        /// Returns an empty string in three cases: the item is not hotkey-capable, no list is set,
        /// or no hotkey matches its function ID.
        /// </summary>
        public string GetHotkeyString(RecorderMenuItem menuItem)
        {
            Tracer.LogEnter();

            // Checking membership first means items such as separators never reach the mapping,
            // which throws for unmapped items.
            if (!MenuItemsWithHotkey.Contains(menuItem))
            {
                return String.Empty;
            }

            enHotkeyableFunctionIDs hotkeyableFunctionID = MapRecorderMenuItemToHotkeyHotkeyableFunctionID(menuItem);

            // If several hotkeys share a function ID, the first one in the list wins.
            HotkeyItem hotkeyItem = _hotkeys == null ? null : _hotkeys.FirstOrDefault(x => x.Function.FuncID == hotkeyableFunctionID);
            if (hotkeyItem != null)
            {
                return hotkeyItem.ShortcutString;
            }

            return String.Empty;
        }

        /// <summary>
        /// Each case maps one menu item to its function ID, and the names differ in places. For
        /// example, ShowRefLicenseDialog maps to eShowRefSourceDlg and SetReadOnly maps to
        /// eToggleSetReadonly.
        /// </summary>
        internal enHotkeyableFunctionIDs MapRecorderMenuItemToHotkeyHotkeyableFunctionID(RecorderMenuItem menuItem)
        {
            Tracer.LogEnter();

            switch (menuItem)
            {
                case RecorderMenuItem.Play:
                    return enHotkeyableFunctionIDs.ePlay;
                case RecorderMenuItem.StartOrPause:
                    return enHotkeyableFunctionIDs.eStartOrPause;
                case RecorderMenuItem.Stop:
                    return enHotkeyableFunctionIDs.eStop;
                case RecorderMenuItem.BeginningOfFile:
                    return enHotkeyableFunctionIDs.eBeginOfFile;
                case RecorderMenuItem.PreviousWord:
                    return enHotkeyableFunctionIDs.ePrevWord;
                case RecorderMenuItem.SkipBackward:
                    return enHotkeyableFunctionIDs.eSkipBackward;
                case RecorderMenuItem.GoToIndex:
                    return enHotkeyableFunctionIDs.eGotoIndex;
                case RecorderMenuItem.NextWord:
                    return enHotkeyableFunctionIDs.eNextWord;
                case RecorderMenuItem.SkipForward:
                    return enHotkeyableFunctionIDs.eSkipForward;
                case RecorderMenuItem.EndOfFile:
                    return enHotkeyableFunctionIDs.eEndOfFile;
                case RecorderMenuItem.GoToTextbookpage:
                    return enHotkeyableFunctionIDs.eGotoTextPage;
                case RecorderMenuItem.ReviewFile:
                    return enHotkeyableFunctionIDs.eReviewFile;
                case RecorderMenuItem.DeleteIndex:
                    return enHotkeyableFunctionIDs.eDeleteIndex;
                case RecorderMenuItem.StartRecording:
                    return enHotkeyableFunctionIDs.eStartRecording;
                case RecorderMenuItem.StopRecording:
                    return enHotkeyableFunctionIDs.eStopRecording;
                case RecorderMenuItem.StopReviewing:
                    return enHotkeyableFunctionIDs.eStopReview;
                case RecorderMenuItem.PauseRecording:
                    return enHotkeyableFunctionIDs.ePauseRecording;
                case RecorderMenuItem.PauseReviewing:
                    return enHotkeyableFunctionIDs.ePauseReview;
                case RecorderMenuItem.ResumeReviewing:
                    return enHotkeyableFunctionIDs.eResumeReview;
                case RecorderMenuItem.ResumeRecording:
                    return enHotkeyableFunctionIDs.eResumeRecording;
                case RecorderMenuItem.SetReadOnly:
                    return enHotkeyableFunctionIDs.eToggleSetReadonly;
                case RecorderMenuItem.Review:
                    return enHotkeyableFunctionIDs.eReview;
                case RecorderMenuItem.FilePlayerSpeed300:
                    return enHotkeyableFunctionIDs.ePlayerSpeed300;
                case RecorderMenuItem.FilePlayerSpeed200:
                    return enHotkeyableFunctionIDs.ePlayerSpeed200;
                case RecorderMenuItem.FilePlayerSpeed150:
                    return enHotkeyableFunctionIDs.ePlayerSpeed150;
                case RecorderMenuItem.FilePlayerSpeed100:
                    return enHotkeyableFunctionIDs.ePlayerSpeed100;
                case RecorderMenuItem.FilePlayerSpeed50:
                    return enHotkeyableFunctionIDs.ePlayerSpeed50;
                case RecorderMenuItem.FilePlayerSpeed25:
                    return enHotkeyableFunctionIDs.ePlayerSpeed25;
                case RecorderMenuItem.FilePlayerSpeed10Less:
                    return enHotkeyableFunctionIDs.ePlayerSpeed10Less;
                case RecorderMenuItem.FilePlayerSpeed10More:
                    return enHotkeyableFunctionIDs.ePlayerSpeed10More;
                case RecorderMenuItem.ShowRefLicenseDialog:
                    return enHotkeyableFunctionIDs.eShowRefSourceDlg;
                case RecorderMenuItem.InsertRefLicenseCredits:
                    return enHotkeyableFunctionIDs.eInsertRefInfo;
                // Any item without a case ends up here, and the message names the item that
                // failed.
                default:
                    throw new Exception("SpExec.Recorder.UI.Wpf.Mvvm.Layout.MenuItemHotkeys.MapRecorderMenuItemToHotkeyHotkeyableFunctionID(): cannot find hotkeyable function id for menuItem: " + menuItem.ToString());
            }
        }
           
    }
}
