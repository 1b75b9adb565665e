using System.Diagnostics;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;

using Zentevik.GALNENIA.SpeechExec.PropertyControls.ExtensionMethods;
using Zentevik.GALNENIA.SpeechExec.Shared.DataStructures;

using Zentevik.GALNENIA.SpeechExec.AudioManager.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Common.DataStructures.ValueTypes;
using Zentevik.GALNENIA.SpeechExec.Common.Profiles.StateManagement.Interfaces.BOs;
using Zentevik.GALNENIA.SpeechExec.Common.Profiles.StateManagement;
using Zentevik.GALNENIA.SpeechExec.Common.Shared.Common;
using Zentevik.GALNENIA.SpeechExec.Controls.Wpf.Common.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Delivery.Interfaces;
using Zentevik.GALNENIA.SpeechExec.Dictation.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Dictcontroller;
using Zentevik.GALNENIA.SpeechExec.DPM.Enumeration;
using Zentevik.GALNENIA.SpeechExec.InterfaceLib.FormTags;
using Zentevik.GALNENIA.SpeechExec.Shared.Constants.ActionIds;
using Zentevik.GALNENIA.SpeechExec.Shared.Constants.DataFields;
using Zentevik.GALNENIA.SpeechExec.Shared.Constants.Files_and_Folders;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Shared.Interfaces;
using Zentevik.GALNENIA.SpeechExec.SR.Interfaces.Training;
using Zentevik.GALNENIA.SpeechExec.Utilities;
using Zentevik.GALNENIA.SpeechExec.Worklist.Dto;
using Zentevik.GALNENIA.SpeechExec.Worklist.ExtensionMethods;
using Zentevik.GALNENIA.SpeechExec.Worklist.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.UiDto;
using Zentevik.GALNENIA.SpeechExec.Worklist.Utils;
using Zentevik.GALNENIA.SpeechExec.Worklist.WorklistDto;

using SpeechExec.Common.Environment;
using SpeechExec.Common.Styles;
using SpeechExec.Controls.Wpf.Skins.Styling;
using SpeechExec.Core.UI.WinForms.Forms;
using SpeechExec.Core.WinAPI.Native;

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
        internal bool NewChecked
        {
            get { return m_bChecked; }
            set { m_bChecked = value; }
        }
    }
}
