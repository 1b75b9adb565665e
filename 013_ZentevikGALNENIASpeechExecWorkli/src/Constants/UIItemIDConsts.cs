using System.Runtime.InteropServices;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Constants
{
    /// <summary>
    /// Constants identifying the UI items of the SpeechExec client.
    /// </summary>
    [ComVisible(false)]
    internal sealed class UIItemIDConsts
    {
        /// <summary>
        /// Defines the constant describing tree object containing the list of folders.
        /// </summary>
        internal const string FolderTreeID = "FT";

        /// <summary>
        /// Defines the constant describing tree object containing the list of devices.
        /// </summary>
        internal const string DevicesTreeID = "DEVT";

        /// <summary>
        /// Defines the constant describing the grid object containing the current item list.
        /// </summary>
        internal const string GridLinesID = "GLS";

        /// <summary>
        /// Defines the constant describing the main toolbar object.
        /// </summary>
        internal const string ToolbarID = "TB";

        /// <summary>
        /// Defines the constant describing the status bar object.
        /// </summary>
        internal const string StatusBarID = "SB";

        /// <summary>
        /// Defines the constant describing the filter object.
        /// </summary>
        internal const string FilterPanelID = "FP";

        /// <summary>
        /// Defines the constant describing the reco object.
        /// </summary>
        internal const string RecoPanelID = "RP";

        /// <summary>
        /// Defines the constant describing the waiting list.
        /// </summary>
        internal const string WaitingListID = "WL";

        private UIItemIDConsts()
        {
        }
    }
}
