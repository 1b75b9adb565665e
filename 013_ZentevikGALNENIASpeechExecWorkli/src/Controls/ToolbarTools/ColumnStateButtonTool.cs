/*
 * Provides toolbar state buttons, one per file-list grid column, for showing or hiding that
 * column. The column constructor derives the tool key and caption from the column and then lets
 * the subclass set the checked state. ToolDropDownState records whether a tool is listed in a
 * dropdown button's menu.
 */
#region Usings

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Zentevik.GALNENIA.SpeechExec.Common;

#endregion Usings

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controls.ToolbarTools
{
    /// <summary>
    /// base class for tools of a tool toolbar that allows to show / hide filelist columns
    /// </summary>
    public abstract class ColumnStateButtonToolBase : StateButtonTool
    {
        #region Variables

        protected UltraGridColumn m_gridCol;
        #endregion Variables

        #region Properties

        /// <summary>
        /// Read inside the base constructor, before the subclass constructor body has run, so
        /// implementations must not depend on state set there.
        /// </summary>
        protected abstract string KeyPrefix { get; }
        #endregion Properties
        #region Methods
        #region Constructors

        protected ColumnStateButtonToolBase()
            : base(" ")
        {
            Trace.LogEnter(nameof(ColumnStateButtonToolBase), nameof(ColumnStateButtonToolBase));
        }

        /// <param name="gridColumn"><see cref="UltraGridColumn"/></param>
        public ColumnStateButtonToolBase(UltraGridColumn gridColumn)
            : this()
        {
            Trace.LogEnter(nameof(ColumnStateButtonToolBase), nameof(ColumnStateButtonToolBase));
            // Keys combine prefix and column key: with prefix X and column Author the key is
            // XAuthor, which keeps tools of different subclasses for the same column apart.
            Key = KeyPrefix + gridColumn.Key;
            m_gridCol = gridColumn;
            SharedProps.Caption = gridColumn.Header.Caption;
            MenuDisplayStyle = StateButtonMenuDisplayStyle.DisplayToolImage;
            // Called last, after m_gridCol is set, so overrides can read the column to decide the
            // checked state.
            determineChecked();
        }
        #endregion Constructors

        #region Properties

        public string ColumnKey
        {
            // Throws if the tool was built with the parameterless constructor, since m_gridCol is
            // then null.
            get { return m_gridCol.Key; }
        }

        #endregion Properties

        #region Methods

        protected abstract void determineChecked();

        #endregion Methods

        #endregion Methods
    }

    /// <summary>
    /// property class to tell ToolController that the tool should be present in the related dropdown button's popup menu
    /// </summary>
    public class ToolDropDownState
    {
        #region Variables

        /// <summary>
        /// flag to allow the toolbar manager to read and store this information in the per user settings
        /// </summary>
        public bool IsToolInDropDownButtonList;
        #endregion Variables
        #region Methods

        public ToolDropDownState(bool isToolInDropDownButtonList)
        {
            Trace.LogEnter(nameof(ToolDropDownState), nameof(ToolDropDownState), "{0}", isToolInDropDownButtonList);
            IsToolInDropDownButtonList = isToolInDropDownButtonList;
        }
        #endregion Methods
    }
}
