/*
 * Small argument objects that a handler fills in to answer a request. Two of them carry the tools
 * for the column-visibility and sort menus. The third carries a state button's key and its checked
 * state. Each exposes settable properties for the result the handler supplies.
 */
using System.Diagnostics;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;


using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;

using SpeechExec.Core.UI.WinForms.Forms;

using static Zentevik.GALNENIA.SpeechExec.Trace;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    internal class RequestColumnMenuItemsEventArgs
    {
        protected Controls.ToolbarTools.VisibleColumnStateButtonTool[] m_items;

        internal Controls.ToolbarTools.VisibleColumnStateButtonTool[] Items
        {
            get { return m_items; }
            set { m_items = value; }
        }

        /// <summary>
        /// Has no public setter and starts true, so only a subclass can change whether existing
        /// menu items are cleared.
        /// </summary>
        protected bool m_bClearOldItems = true;

        internal bool ClearOldItems
        {
            get { return m_bClearOldItems; }
        }
    }
    internal class RequestSortMenuItemsEventArgs
    {
        protected Controls.ToolbarTools.SortedColumnStateButtonTool[] m_items;

        internal Controls.ToolbarTools.SortedColumnStateButtonTool[] Items
        {
            get { return m_items; }
            set { m_items = value; }
        }

        protected bool m_bClearOldItems = true;

        internal bool ClearOldItems
        {
            get { return m_bClearOldItems; }
        }

        /// <summary>
        /// Starts at -1, meaning no position has been set yet; a handler may overwrite it through
        /// LastSortedToolPos.
        /// </summary>
        protected int m_iLastSortedToolPos = -1;

        internal int LastSortedToolPos
        {
            get { return m_iLastSortedToolPos; }
            set { m_iLastSortedToolPos = value; }
        }
    }
    internal class RequestStateButtonCheckedStateEventArgs
    {
        private const string sClassName = "RequestStateButtonCheckedStateEventArgs";

        private string m_sToolKey;

        private bool m_bChecked;

        internal RequestStateButtonCheckedStateEventArgs(string sToolKey, bool bChecked)
        {
            Trace.LogEnter(sClassName,"RequestStateButtonCheckedStateEventArgs", "{0}, {1}", sToolKey, bChecked);
            m_sToolKey = sToolKey;
            m_bChecked = bChecked;
        }

        internal string ToolKey
        {
            get { return m_sToolKey; }
        }
        /// <summary>
        /// Starts as the value given to the constructor and is writable, so a handler can replace
        /// the checked state that the requester reads back.
        /// </summary>
        internal bool NewChecked
        {
            get { return m_bChecked; }
            set { m_bChecked = value; }
        }
    }
}
