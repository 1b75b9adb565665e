namespace Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.Enums
{
    /// <summary>
    /// The text-editing actions of the recognition and correction windows. The names are the keys of
    /// their toolbar tools: the recognition toolbar's tools are capitalized, the correction toolbar's
    /// lowercase. Only the "no item" names share a value.
    /// </summary>
    public enum RTFToolbarItems
    {
        Nothing = 0,
        None = Nothing,
        NoToolbarItem = Nothing,
        // Recognition window
        Cut,
        Copy,
        Paste,
        CopyAll,
        SelectAll,
        Undo,
        Redo,
        Cap,
        Merge,
        Print,
        PrintPreview,
        Find,
        Bold,
        Italic,
        Underline,
        Strikeout,
        Bullet,
        AlignLeft,
        AlignCenter,
        AlignRight,
        FontName,
        FontSize,
        FontColor,
        // Correction editor commands
        Font,
        PointSize,
        DoubleUnderline,
        Subscript,
        Supersrcipt,
        // Correction window
        cut,
        copy,
        paste,
        undo,
        redo,
        bold,
        italic,
        underline,
        strikethrough,
        bullet,
        numbering,
        alignleft,
        aligncenter,
        alignright,
        fontname,
        fontsize,
        fontcolor,
        find,
        print,
        preview
    }
}
