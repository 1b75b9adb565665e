/*
 * Grid that shows a folder's dictation list and adjusts the Infragistics grid's behaviour. setDS
 * is the path for new data: it clears the selection, unbinds the old source and binds the new one
 * inside a single BeginUpdate/EndUpdate pair. FirstVisibleRowFileSpec reads and sets the scroll
 * position by dictation file spec rather than by row index. Row deletion through the grid is
 * cancelled, and paint exceptions are swallowed.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinEditors;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.UICommon;
using Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls
{
    /// <summary>
    /// Class for listview, containing lists of dictations and detail info releated to dictation list.
    ///  Its behaviour is controlled by MainGridController class.
    /// </summary>
    public class WorklistGrid :
        ExecUltraGrid
    {
        #region delegates
        protected delegate void DelInitializeLayout( InitializeLayoutEventArgs e );
        #endregion delegates

        #region constructors
        public WorklistGrid()
            : base()
        {
            Trace.LogEnter( "WorklistGrid", "WorklistGrid" );
            GridLinesVisible = false;
        }
        #endregion constructors

        #region events
        protected override void OnAfterSelectChange( AfterSelectChangeEventArgs e )
        {
            Trace.LogEnter( "WorklistGrid", "OnAfterSelectChange" );
            base.OnAfterSelectChange( e );
            // After the base handler runs, the last selected cell becomes the active cell; nothing
            // happens when no cells are selected.
            if ( Selected.Cells.Count > 0 )
            {
                // QASM #11462 Selecting the last row's nondescript cell moves selection to the first cell (evil feature of UltraGrid, Infragistics fixed it)
                Selected.Cells[ Selected.Cells.Count - 1 ].Activate();
            }
        }

        protected override void OnBeforeRowsDeleted( BeforeRowsDeletedEventArgs e )
        {
            Trace.LogEnter( "WorklistGrid", "OnBeforeRowsDeleted" );

            // Every delete request through the grid is cancelled without a prompt before the base
            // method raises the event, so handlers see Cancel already set to true.
            e.DisplayPromptMsg = false;
            e.Cancel = true;

            base.OnBeforeRowsDeleted( e );
        }

        protected override void OnPaint( PaintEventArgs pe )
        {
            try
            {
                // Any exception from base painting is dropped, so the paint pass ends without an
                // error and nothing is logged.
                base.OnPaint( pe );
            }
            catch ( Exception )
            {
                // Ignore exception due to column filter being null
                // We should really be more specific about which exception we catch, but the filter is a private object
                // so we're unable to determine the type of exception that is thrown..
            }
        }
        #endregion events

        /// <summary>The index of the first selected row, or -1 when none is selected.</summary>
        internal int FirstSelectedRowIndex
        {
            get { return Selected.Rows.Count == 0 ? -1 : Selected.Rows[0].Index; }
        }

        /// <summary>The row under the mouse, or null.</summary>
        internal UltraGridRow GetRowFromPoint( MouseEventArgs e )
        {
            HitTestInfo hit = HitTest( e.X, e.Y );
            // A negative hit row index (no row under the point) gives null; otherwise the row is
            // taken from the top-level Rows collection at that index.
            return hit.RowIndex < 0 ? null : Rows[ hit.RowIndex ];
        }

        #region properties
        /// <summary>
        /// Sets or gets filename assosciated with the first grid's row.
        /// </summary>
        [System.ComponentModel.Browsable( false )]
        [ System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden ) ]
        public string FirstVisibleRowFileSpec
        {
            get
            {
                try
                {
                    // Uses the first row of the first scroll region. Returns the file spec only
                    // when that row maps to a DICTATION row that is not deleted, and an empty
                    // string otherwise or on any exception.
                    UltraGridRow gridRow = this.DisplayLayout.RowScrollRegions[ 0 ].FirstRow;
#pragma warning disable S2688
                    return ( getDataRowOfGridRow( gridRow ) as DSFILELIST.DICTATIONRow ) is DSFILELIST.DICTATIONRow { RowState: not DataRowState.Deleted } dictationRow ? dictationRow.FILESPEC : "";
#pragma warning restore S2688
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    UltraGridRow resultGridRow = null;
                    // Linear search over the top-level rows for the first non-deleted dictation
                    // row whose file spec matches value through StringHelper.compare. If none
                    // matches, the scroll position is left unchanged.
                    foreach ( UltraGridRow gridRow in this.Rows )
                    {
                        if ( gridRow != null )
#pragma warning disable S2688
                            if ( ( getDataRowOfGridRow(gridRow) as DSFILELIST.DICTATIONRow ) is DSFILELIST.DICTATIONRow { RowState: not DataRowState.Deleted } dictationRow
#pragma warning restore S2688
                            && StringHelper.compare( dictationRow.FILESPEC, value, true ) )
                            {
                                resultGridRow = gridRow;
                                break;
                            }
                    }
                    if ( resultGridRow != null )
                    {
                        this.DisplayLayout.RowScrollRegions[ 0 ].FirstRow = resultGridRow;
                    }
                }
                catch ( Exception ex )
                {
                    // Errors are logged rather than thrown.
                    Trace.LogError( ex );
                }
            }
        }
        #endregion

        #region private and internal methods
        /// <summary>
        /// Both public overloads forward to setDS(object) and log errors instead of throwing.
        /// </summary>
        internal virtual void setDS( DataSet ds )
        {
            Trace.LogEnter( "WorklistGrid", "setDS" );
            try
            {
                setDS( ( object )ds );
            }
            catch ( Exception ex )
            {
                Trace.LogError( ex );
            }
        }

        internal virtual void setDS( DataView dv )
        {
            Trace.LogEnter( "WorklistGrid", "setDS" );
            try
            {
                setDS( ( object )dv );
            }
            catch ( Exception ex )
            {
                Trace.LogError( ex );
            }
        }

        /// <summary>
        /// Clears the selection before rebinding. It then clears the bindings and assigns null
        /// before the new source, so the assignment always replaces the old binding, even when the
        /// same object is passed again. EndUpdate runs in finally, so updating resumes even when
        /// binding fails.
        /// </summary>
        protected virtual void setDS( object newDataSource )
        {
            Trace.LogEnter( "WorklistGrid", "setDS" );
            try
            {
                GridHelper.clearSelectionRowsFast( this );
                BeginUpdate();//increases performance 
                DataBindings.Clear();
                DataSource = null;
                DataSource = newDataSource;
            }
            catch ( Exception ex )
            {
                Trace.LogError( ex );
            }
            finally
            {
                EndUpdate();//increases performance 
            }
        }

        #endregion
    }
}
#pragma warning restore CS0108
