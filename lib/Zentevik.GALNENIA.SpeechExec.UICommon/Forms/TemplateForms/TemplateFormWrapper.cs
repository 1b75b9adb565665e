using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms.TemplateForms
{
    /// <summary>Gives grids and link buttons the program's common look and behaviour.</summary>
    public sealed class TemplateFormWrapper
    {
        public static TemplateFormWrapper I { get; } = new TemplateFormWrapper();

        private TemplateFormWrapper()
        {
        }

        /// <summary>Makes the button look like a link: flat, no border, link colored text.</summary>
        public void InitLinkButtonAppearance(UltraButton button)
        {
            button.ButtonStyle = UIElementButtonStyle.FlatBorderless;
            button.UseFlatMode = DefaultableBoolean.True;
            button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.ForeColor = SystemColors.HotTrack;
            button.Cursor = System.Windows.Forms.Cursors.Hand;
        }

        /// <summary>The common grid settings: whole rows selected, several at once, sorting by header click, no editing.</summary>
        public void CopyGridTemplate(UltraGrid grid)
        {
            UltraGridOverride o = grid.DisplayLayout.Override;
            o.CellClickAction = CellClickAction.RowSelect;
            o.SelectTypeRow = SelectType.Extended;
            o.HeaderClickAction = HeaderClickAction.SortMulti;
            o.AllowUpdate = DefaultableBoolean.False;
            o.AllowColSizing = AllowColSizing.Free;        }

        /// <summary>The common grid settings, and rows cannot be deleted from the grid.</summary>
        public void CopyGridTemplateWithDenyingRowDelete(UltraGrid grid)
        {
            CopyGridTemplate(grid);
            grid.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
        }
    }
}
