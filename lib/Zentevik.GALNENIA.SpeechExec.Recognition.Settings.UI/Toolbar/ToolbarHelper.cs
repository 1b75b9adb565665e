using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using SpExec.Recorder.Types.Audio;
using SpeechExec.Recognition.Settings.UI.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Enums;
using Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Resources;

namespace SpeechExec.Recognition.Settings.UI.Toolbar
{
    /// <summary>Builds the tools of the recognition and correction toolbars and applies their common settings.</summary>
    public static class ToolbarHelper
    {
        public static ButtonTool CreateButtonToolForInfraToolbar(RTFToolbarItems item)
        {
            return Caption(new ButtonTool(item.ToString()));
        }

        public static ButtonTool CreateButtonToolForInfraToolbar(RecorderToolbarItems item)
        {
            return Caption(new ButtonTool(item.ToString()));
        }

        /// <summary>A button in the category (group of tools) of another item, e.g. the volume steps under Volume.</summary>
        public static ButtonTool CreateButtonToolForInfraToolbar(RecorderToolbarItems item, RecorderToolbarItems category)
        {
            ButtonTool tool = CreateButtonToolForInfraToolbar(item);
            tool.SharedProps.Category = category.ToString();
            return tool;
        }

        public static StateButtonTool CreateStateButtonToolForInfraToolbar(RTFToolbarItems item)
        {
            return Caption(new StateButtonTool(item.ToString()));
        }

        public static StateButtonTool CreateStateButtonToolForInfraToolbar(RecorderToolbarItems item)
        {
            return Caption(new StateButtonTool(item.ToString()));
        }

        /// <summary>The caption is the text TOOL_CAPTION_&lt;KEY&gt;, else the key itself.</summary>
        private static T Caption<T>(T tool) where T : ToolBase
        {
            tool.SharedProps.Caption = ToolbarStrings.ResourceManager.GetString("TOOL_CAPTION_" + tool.Key.ToUpperInvariant(), ToolbarStrings.Culture) ?? tool.Key;
            tool.SharedProps.ToolTipText = tool.SharedProps.Caption;
            return tool;
        }

        /// <summary>Menu entries show the small picture of a tool; one that has only a large picture gets it there.</summary>
        public static void ApplySmallImagesForMenuAppearance(PopupMenuTool menu)
        {
            foreach (ToolBase tool in menu.Tools)
            {
                ToolAppearances small = tool.SharedProps.AppearancesSmall;
                if (small.Appearance.Image == null)
                    small.Appearance.Image = tool.SharedProps.AppearancesLarge.Appearance.Image;
                if (tool is PopupMenuTool)
                    ApplySmallImagesForMenuAppearance((PopupMenuTool)tool);
            }
        }

        /// <summary>Docks the toolbars side by side, in the given order, on the top row below the menu bar and the recording toolbar.</summary>
        public static void SetToolbarPositions(UltraToolbar[] toolbars)
        {
            for (int i = 0; i < toolbars.Length; i++)
            {
                toolbars[i].DockedPosition = DockedPosition.Top;
                toolbars[i].DockedRow = 2;
                toolbars[i].DockedColumn = i;
            }
        }

        /// <summary>The settings every recognition and correction toolbar manager shares: fixed toolbars that the user does not customize.</summary>
        public static void CustomToolbarInitialize(UltraToolbarsManager manager)
        {
            manager.ShowQuickCustomizeButton = false;
            manager.LockToolbars = true;
            manager.ToolbarSettings.AllowCustomize = DefaultableBoolean.False;
            manager.ToolbarSettings.AllowHiding = DefaultableBoolean.False;
        }

        /// <summary>A recorder tool of the recognition window: dictating needs a writable document in the full window, stopping
        /// something to stop, the workflow tools the full window; the others are always enabled.</summary>
        public static bool IsItemEnabled(bool isSimple, RecognitionState state, RecorderToolbarItems item, bool isReadOnly)
        {
            switch (item)
            {
                case RecorderToolbarItems.Rec:
                case RecorderToolbarItems.Record:
                case RecorderToolbarItems.RecordStandby:
                case RecorderToolbarItems.RecPause:
                case RecorderToolbarItems.ScanRec:
                    return !isSimple && !isReadOnly;
                case RecorderToolbarItems.Stop:
                    return state != RecognitionState.Stopped;
                case RecorderToolbarItems.Finish:
                case RecorderToolbarItems.Send:
                case RecorderToolbarItems.QuickSend:
                case RecorderToolbarItems.Suspend:
                case RecorderToolbarItems.SaveDocument:
                case RecorderToolbarItems.DictationProperties:
                case RecorderToolbarItems.DictationPriority:
                    return !isSimple;
                default:
                    return true;
            }
        }

        /// <summary>A text tool of the recognition window: the simple window only copies, finds and prints.</summary>
        public static bool IsOnlineToolbarItemEnabled(bool isSimple, RecognitionState state, RTFToolbarItems item)
        {
            switch (item)
            {
                case RTFToolbarItems.Copy:
                case RTFToolbarItems.CopyAll:
                case RTFToolbarItems.SelectAll:
                case RTFToolbarItems.Find:
                case RTFToolbarItems.Print:
                case RTFToolbarItems.PrintPreview:
                    return true;
                default:
                    return !isSimple;
            }
        }

        /// <summary>Copy needs a selection; cut and merge a selection, paste something to paste, both a writable document
        /// that the engine is not dictating into.</summary>
        public static bool IsCutCopyPasteMergeEnabled(bool isReadOnly, RecognitionState state, RTFToolbarItems item, bool hasSelection, bool canPaste)
        {
            if (item == RTFToolbarItems.Copy)
                return hasSelection;
            bool canEdit = !isReadOnly && state != RecognitionState.Recording;
            return canEdit && (item == RTFToolbarItems.Paste ? canPaste : hasSelection);
        }

        /// <summary>Copying the whole text to another program waits until the engine stops dictating.</summary>
        public static bool IsCopyAllEnabled(bool isReadOnly, RecognitionState state)
        {
            return state != RecognitionState.Recording;
        }

        public static bool IsUndoRedoEnabled(bool isReadOnly, RecognitionState state, RTFToolbarItems item, bool canUndo, bool canRedo)
        {
            return !isReadOnly && state != RecognitionState.Recording && (item == RTFToolbarItems.Undo ? canUndo : canRedo);
        }

        /// <summary>A tool of the correction window: saving and ending the correction need a writable document and the
        /// sound at rest, Stop something to stop; the others (playing, winding, settings) are always enabled.</summary>
        public static bool IsCorrectionToolbarItemEnabled(bool isReadOnly, AudioState state, RecorderToolbarItems item)
        {
            switch (item)
            {
                case RecorderToolbarItems.save:
                case RecorderToolbarItems.finish:
                case RecorderToolbarItems.suspend:
                    return !isReadOnly && IsSoundAtRest(state);
                case RecorderToolbarItems.stop:
                    return !IsSoundAtRest(state);
                default:
                    return true;
            }
        }

        /// <summary>Printing, its preview and finding wait until the correction's sound is at rest.</summary>
        public static bool IsPrintPrintPreviewFindEnabled(AudioState state, RTFToolbarItems item)
        {
            return IsSoundAtRest(state);
        }

        private static bool IsSoundAtRest(AudioState state)
        {
            return state != AudioState.Playback && state != AudioState.FastForwardControl && state != AudioState.FastRewindControl;
        }

        /// <summary>A state button whose pressed (checked) state stands out from its normal one.</summary>
        public static void SetPressedToolAppearance(StateButtonTool tool, string key)
        {
            tool.SharedProps.AppearancesSmall.PressedAppearance.BackColor = SystemColors.Highlight;
            tool.SharedProps.AppearancesLarge.PressedAppearance.BackColor = SystemColors.Highlight;
        }
    }
}
