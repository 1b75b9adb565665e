namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls
{
    using Infragistics.Win.UltraWinDock;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Panels.FolderTree;

    partial class WorklistDockContainer
    {
        /// <summary>
        /// The file name and full path to the dock layout settings xml file
        /// </summary>
        private string m_dockableLayoutXmlFilePath;

        /// <summary>
        /// Contains the tooltip for label on the top of the result grid.
        /// </summary>
        private ToolTip ttGridLabelTip;

        /// <summary>
        /// The upload queue panel
        /// </summary>
        private Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Panels.UploadQueue.UploadQueuePanel panUploadQueue;

        /// <summary>
        /// The pane in which the filters are displayed.
        /// </summary>
        private DockAreaPane prevFilterDockAreaPane;

        /// <summary>
        /// Container of the components of the dock container.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region UI Elements

        /// <summary>
        /// The UltraStatusBar of the work list main window.
        /// </summary>
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar SB;

        /// <summary>
        /// Panel within which the grid is docked.
        /// </summary>
        private Panel panGrid;

        /// <summary>
        /// Grid displaying the files from the server.
        /// </summary>
        private Zentevik.GALNENIA.SpeechExec.Worklist.Controls.FileListGrid griFileList;

        /// <summary>
        /// Main label of the grid
        /// </summary>
        private Infragistics.Win.Misc.UltraLabel lblGridCaption;

        /// <summary>
        /// AutoHideControl of the worklist main window.
        /// </summary>
        private Infragistics.Win.UltraWinDock.AutoHideControl _SpecialMinimizableFormAutoHideControl;

        /// <summary>
        /// UltraDockManager of the worklist main window.
        /// </summary>
        private Infragistics.Win.UltraWinDock.UltraDockManager dockManager;

        /// <summary>
        /// _SpecialMinimizableFormUnpinnedTabAreaTop of the worklist main window.
        /// </summary>
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _SpecialMinimizableFormUnpinnedTabAreaTop;

        /// <summary>
        /// _SpecialMinimizableFormUnpinnedTabAreaBottom of the worklist main window.
        /// </summary>
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _SpecialMinimizableFormUnpinnedTabAreaBottom;

        /// <summary>
        /// _SpecialMinimizableFormUnpinnedTabAreaLeft of the worklist main window.
        /// </summary>
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _SpecialMinimizableFormUnpinnedTabAreaLeft;

        /// <summary>
        /// _SpecialMinimizableFormUnpinnedTabAreaRight of the worklist main window.
        /// </summary>
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _SpecialMinimizableFormUnpinnedTabAreaRight;

        /// <summary>
        /// FolderTreePanel of the worklist main window.
        /// </summary>
        private FolderTreePanel panFolderTree;

        /// <summary>
        /// DevicesTreePanel of the worklist main window.
        /// </summary>
        private FolderTreePanel panDevicesTree;

        /// <summary>
        /// Label in the result container that informs that the folder is not available.
        /// </summary>
        private Infragistics.Win.Misc.UltraLabel lblFolderNotAvailable;
        private System.Windows.Forms.Panel panPlaceholderSpeechRecognition;
        private System.Windows.Forms.Panel panPlaceholderWaitingList;
        private System.Windows.Forms.Panel panPlaceholderFilter;

        /// <summary>
        /// DockingArea for the folder tree
        /// </summary>
        private WindowDockingArea windowDockingArea5;

        /// <summary>
        /// DockableWindow for the folder tree
        /// </summary>
        private DockableWindow dockableWindow1;

        /// <summary>
        /// DockableWindow for the devices tree
        /// </summary>
        private DockableWindow dockableWindow2;

        /// <summary>
        /// DockingArea for the main grid, filter, waiting list, upload queue and speech recognition panels
        /// </summary>
        private WindowDockingArea windowDockingArea1;
        private WindowDockingArea windowDockingArea2;
        private WindowDockingArea windowDockingArea4;
        private WindowDockingArea windowDockingArea3;
        private WindowDockingArea windowDockingArea7;

        /// <summary>
        /// DockableWindow for the filter panel
        /// </summary>
        private DockableWindow dockableWindow4;

        /// <summary>
        /// DockableWindow for the main grid panel.
        /// </summary>
        private DockableWindow dockableWindow7;

        /// <summary>
        /// DockableWindow for the waiting list panel
        /// </summary>
        private DockableWindow dockableWindow6;

        /// <summary>
        /// DockableWindow for the "upload queue" panel.
        /// </summary>
        private DockableWindow dockableWindow3;

        /// <summary>
        /// DockableWindow for the speech recognition panel
        /// </summary>
        private DockableWindow dockableWindow5;

        private Infragistics.Win.Misc.UltraLabel lblGridCaptionHorizSeparator;

        #endregion
        private UnpinnedTabArea _WorklistDockContainerUnpinnedTabAreaTop;
        private UnpinnedTabArea _WorklistDockContainerUnpinnedTabAreaBottom;
        private UnpinnedTabArea _WorklistDockContainerUnpinnedTabAreaLeft;
        private Panel panFileList;
        private Panel panPlaceholderUploadQueue;
        private UnpinnedTabArea _WorklistDockContainerUnpinnedTabAreaRight;
        private System.Windows.Forms.PictureBox picGridCaptionImage;
        private Panel panGridHeader;
    }
}
