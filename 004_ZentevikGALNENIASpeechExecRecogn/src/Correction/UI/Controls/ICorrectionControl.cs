using System.Collections.Generic;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Correction.UI.Controls
{
    /// <summary>What the text manager needs of the correction editor to build the play lists: its position bookmarks in
    /// text order and the conversion between line/column and absolute positions.</summary>
    public interface ICorrectionControl
    {
        List<TernBookmark> BookmarkRealOrder { get; }

        int ConvertRowColToAbs(int row, int col);

        void ConvertAbsToCol(int position, out int line, out int col);
    }
}
