/*
 * Builds the speed dialog from its markup and attaches the given SpeedVM as the data context its
 * bindings resolve against.
 */
namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Windows
{
    using System.Windows;
    using Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel.DragonOptions;

    /// <summary>
    /// Interaction logic for SpeedWindow.xaml.
    /// </summary>
    public partial class SpeedWindow
    {
        public SpeedWindow(SpeedVM vm)
        {
            this.InitializeComponent();
            this.DataContext = vm;
            // Same inherited help identifier as the other two windows.
            base.HelpId = 5;

        }
    }
}
