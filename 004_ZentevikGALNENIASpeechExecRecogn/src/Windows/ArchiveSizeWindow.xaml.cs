/*
 * Builds the archive size dialog from its markup and makes the given view model the default source
 * for the markup's bindings.
 */
namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Windows
{
    using System.Windows;
    using Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel.DragonOptions;

    /// <summary>
    /// Interaction logic for ArchiveSizeWindow.xaml.
    /// </summary>
    public partial class ArchiveSizeWindow
    {
        public ArchiveSizeWindow(ArchiveSizeVM vm)
        {
            this.InitializeComponent();
            this.DataContext = vm;
            // HelpId is inherited from the base class and gets the same value in all three
            // windows.
            base.HelpId = 5;
        }
    }
}
