/*
 * Acts as a static registry and switch for grid controllers, one per dataset type.
 * addGridController registers controllers under their ControlledDatasetType. changeView looks up
 * the controller for a dataset's runtime type, deactivates the previous one (kept as
 * LastUsedController), binds and activates the new one, and raises ActiveGridChanged. Selection
 * changes of the active controller are forwarded as ActiveGridSelectionChanged. When the folder
 * dataset manager is about to delete a row, that row is first unselected in the active grid.
 * Column settings of every registered controller are stored before each view switch and on
 * deactivation.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;

using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    internal sealed class MainGridController
    {
        /// <summary>
        /// Keyed by dataset type. changeView treats a null result from this lookup as an
        /// unsupported dataset type.
        /// </summary>
        private static SafeDictionary<Type, GridControllerBase> m_hshCtrlsByDSType =
                                   new SafeDictionary<Type, GridControllerBase>(3);

        // Currently active grid controller 
        private static GridControllerBase m_activeController = null;
        /// <summary>
        /// Makes sure the DeletingGridDSRow subscription happens once, on the first changeView
        /// call.
        /// </summary>
        private static bool m_bDeletingGridDSRowEventRegistered = false;

        /// <summary>
        /// Updated only in clearActiveController, which stores the controller being replaced.
        /// </summary>
        private static GridControllerBase m_lastUsedController = null;

        static internal event EventHandler ActiveGridChanged;
        static internal event EventHandler ActiveGridSelectionChanged;

        /// <summary>
        /// All members are static, so the class is never instantiated.
        /// </summary>
        private MainGridController()
        {
        }

        internal static GridControllerBase ActiveController
        {
            get
            {
                return m_activeController;
            }
        }
        /// <summary>
        /// Null whenever no controller is active, for example after a null dataset was passed to
        /// changeView.
        /// </summary>
        internal static UltraGrid ActiveGrid
        {
            get
            {
                if (m_activeController != null)
                    return m_activeController.Grid;
                else
                    return null;
            }
        }

        internal static GridControllerBase LastUsedController
        {
            get
            {
                return m_lastUsedController;
            }
        }


        internal static void addGridController(GridControllerBase gridController)
        {
            Trace.LogEnter(nameof(MainGridController), nameof(addGridController));

            //add every controller with the type of its dataset as key to the static hashtable
            m_hshCtrlsByDSType.Add(gridController.ControlledDatasetType, gridController);
        }


        /// <summary>
        /// Column settings are stored before any controller is deactivated. The active one is
        /// deactivated again in clearActiveController, which also records it as last used.
        /// </summary>
        internal static void deactivateAll()
        {
            Trace.LogEnter(nameof(MainGridController), nameof(deactivateAll));

            //store grid settings
            storeGridSettings();

            foreach (GridControllerBase ctrl in m_hshCtrlsByDSType.Values)
            {
                ctrl.deactivate();
            }
            clearActiveController();
        }

        /// <summary>
        /// After this, no controller is registered, so changeView finds none until
        /// addGridController runs again.
        /// </summary>
        internal static void deinitialize()
        {
            Trace.LogEnter(nameof(MainGridController), nameof(deinitialize));

            deactivateAll();
            //release controllers
            m_hshCtrlsByDSType?.Clear();
        }


        /// <summary>
        /// The selection handler is removed before deactivation, so a controller that is no longer
        /// active cannot raise ActiveGridSelectionChanged.
        /// </summary>
        private static void clearActiveController()
        {
            Trace.LogEnter(nameof(MainGridController), nameof(clearActiveController));

            if (m_activeController != null)
            {
                m_lastUsedController = m_activeController;

                try
                {
                    m_activeController.SelectionChanged -= onActiveController_SelectionChanged;
                }
                catch 
                { 
                }

                m_activeController.deactivate();
                m_activeController = null;
            }
        }


        /// <summary>
        /// deactivate former and activate and set the new controller
        /// </summary>
        /// <param name="ds"></param>
        internal static void changeView(DataSet ds)
        {
            Trace.LogEnter(nameof(MainGridController), nameof(changeView));

            if (!m_bDeletingGridDSRowEventRegistered)
            {
                m_bDeletingGridDSRowEventRegistered = true;
                FolderDSManager.I.DeletingGridDSRow += OnDeletingGridDSRow;
            }

            // Storing first keeps the outgoing grid's column layout before a different controller
            // takes over.
            storeGridSettings();

            // A null dataset leaves no active grid, but listeners are still told the grid changed.
            if (ds == null)
            {
                clearActiveController();
                OnActiveGridChanged();
                return;
            }

            // The lookup uses the exact runtime type, so a derived dataset class must be
            // registered under its own type.
            GridControllerBase gridCtrl = m_hshCtrlsByDSType[ds.GetType()];

            clearActiveController();


            // After the message, the active controller stays null and ActiveGridChanged is still
            // raised.
            if (gridCtrl == null)
                MessageBox.Show("MainGridController.changeView: dataset type not supported:" + ds.GetType());

            m_activeController = gridCtrl;
            if (m_activeController != null)
            {
                // The dataset is bound before activation, and the selection handler is attached
                // last.
                m_activeController.setDS(ds);
                m_activeController.activate();
                m_activeController.SelectionChanged += new EventHandler(onActiveController_SelectionChanged);
            }
            OnActiveGridChanged();
        }

        internal static ActiveGridDictationsInfo getActiveGridDictationsInfo()
        {
            Trace.LogEnter(nameof(MainGridController), nameof(getActiveGridDictationsInfo));

            // Returns an info marked invalid, with zero counts, when the active controller is not
            // a FileListController.
            ActiveGridDictationsInfo ret = new ActiveGridDictationsInfo(false);
            FileListController fileListController = ActiveController as FileListController;
            if (fileListController != null)
            {
                ret = fileListController.getGridDictationsInfo();
            }
            return ret;
        }

        internal static void storeGridSettings()
        {
            Trace.LogEnter(nameof(MainGridController), nameof(storeGridSettings));

            foreach (GridControllerBase ctrl in m_hshCtrlsByDSType.Values)
            {
                ctrl.storeGridColumnSettings();
            }
        }

        private static void OnActiveGridChanged()
        {
            Trace.LogEnter(nameof(MainGridController), nameof(OnActiveGridChanged));

            if (ActiveGridChanged != null)
            {
                // The sender is null because the raising class is static.
                ActiveGridChanged(null, EventArgs.Empty);
            }
        }

        private static void OnActiveGridSelectionChanged()
        {
            Trace.LogEnter(nameof(MainGridController), nameof(OnActiveGridSelectionChanged));

            if (ActiveGridSelectionChanged != null)
            {
                ActiveGridSelectionChanged(null, EventArgs.Empty);
            }
        }

        private static void onActiveController_SelectionChanged(object sender, EventArgs e)
        {
            Trace.LogEnter(nameof(MainGridController), nameof(onActiveController_SelectionChanged));

            OnActiveGridSelectionChanged();
        }

        internal static GridControllerBase[] getAllGridControllers()
        {
            Trace.LogEnter(nameof(MainGridController), nameof(getAllGridControllers));

            return m_hshCtrlsByDSType.ValuesInArray;
        }


        /// <summary>
        /// Called before a folder dataset row is deleted. Each selected grid row whose DataRowView
        /// wraps that exact DataRow is unselected through the main form.
        /// </summary>
        private static void OnDeletingGridDSRow(DataRow rowToDelete)
        {
            Trace.LogEnter(nameof(MainGridController), nameof(OnDeletingGridDSRow));

            //check wether the row to delete is selected
            UltraGrid ultraGrid = ActiveGrid;
            if (ultraGrid == null)
                return;
            SelectedRowsCollection selectedRowsCollection = ultraGrid.Selected.Rows;
            if (selectedRowsCollection.Count == 0)
                return;

            UltraGridRow selectedRow;
            for (int i = 0; i < selectedRowsCollection.Count; i++)
            {
                selectedRow = selectedRowsCollection[i];

                Func<UltraGridRow, bool> isRowToDelete = new Func<UltraGridRow, bool>(r =>
                {
                    bool ret = false;
                    if (r != null && r.Selected)
                    {
                        object o = r.ListObject;
                        if (o != null)
                        {
                            DataRowView drv = o as DataRowView;
                            // The object casts force a reference comparison, so only the same row
                            // instance matches, not an equal one.
                            if (drv != null && drv.Row != null && (object)drv.Row == (object)rowToDelete)
                                ret = true;
                        }
                    }
                    return ret;
                });
                bool bResult = false;
                try
                {
                    bResult = isRowToDelete(selectedRow);
                }
                catch (Exception e)
                {
                    // If the check throws, the exception is logged and the row counts as no match.
                    Trace.LogDebug(e);
                }
                if (bResult)
                {
                    FormManager.I.WLMain.unselectRow(selectedRow);
                }
            }
        }
    }

    /// <summary>
    /// The valid flag can only be set through the constructor. The count and length fields are
    /// public and are filled in by getGridDictationsInfo.
    /// </summary>
    internal struct ActiveGridDictationsInfo
    {
        bool m_bValid;

        /// <summary>
        /// Starts every count at zero and both lengths at TimeSpan.Zero; bValid alone decides
        /// IsInfoValid.
        /// </summary>
        internal ActiveGridDictationsInfo(bool bValid)
        {
            Trace.LogEnter(nameof(MainGridController), nameof(ActiveGridDictationsInfo), "{0}", bValid);

            m_bValid = bValid;
            RowCount = 0;
            SelectedRowCount = 0;
            PriorityDictationCount = 0;
            LengthOfAllDictations = TimeSpan.Zero;
            LengthOfSelectedDictations = TimeSpan.Zero;
        }

        internal Boolean IsInfoValid
        {
            get
            {
                return m_bValid;
            }
        }

        internal int RowCount;
        internal int SelectedRowCount;
        internal int PriorityDictationCount;
        internal TimeSpan LengthOfAllDictations;
        internal TimeSpan LengthOfSelectedDictations;
    }
}
