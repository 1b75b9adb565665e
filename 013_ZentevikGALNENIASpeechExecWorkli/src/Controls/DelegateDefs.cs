/*
 * Declares four void delegate types, for tray-menu item requests, grid-row updates and file drops.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls
{
    /// <summary>
    /// The array is passed by ref, so a handler may replace the whole array and not only fill it.
    /// </summary>
    internal delegate void TrayIconRequestMenuItems(ref System.Windows.Forms.MenuItem[] items);

    internal delegate void DictationGridRowUpdatedEventHandler(Infragistics.Win.UltraWinGrid.UltraGridRow gridRow);

    internal delegate void ValidFileSetDragDroppedHandler(string[] fileNames, bool deleteSourceFiles, bool bFromOutside);

    internal delegate void ValidFilesDragDroppedHandler(DictationFoldersTree tree, Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes.FolderNodeBase folder, string[] fileName, bool deleteSourceFiles, bool fromOutside);
}
