/*
 * Code-behind for the folder toolbar user control: the constructor logs entry and then loads the
 * XAML-defined content.
 */
using System.Windows.Controls;
using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.Controls.Wpf.Toolbar.FolderToolbar
{
    public partial class FolderToolbar : UserControl
    {
        public FolderToolbar()
        {
            Trace.LogEnter("FolderToolbar", "FolderToolbar");

            InitializeComponent();
        }
    }
}
