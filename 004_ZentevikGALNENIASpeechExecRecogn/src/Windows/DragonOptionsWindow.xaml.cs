/*
 * Creates the Dragon options dialog from its markup and sets the supplied view model as its data
 * context for binding.
 */
namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Windows
{
    using System.Windows;
    using Zentevik.GALNENIA.SpeechExec.Recognition.UI.ViewModel.DragonOptions;

    /// <summary>
    /// Interaction logic for DragonOptionsWindow.xaml.
    /// </summary>
    public partial class DragonOptionsWindow
    {
        public DragonOptionsWindow(DragonOptionsVM vm)
        {
            // The markup is loaded first, so its bindings already exist when the data context is
            // assigned.
            this.InitializeComponent();
            this.DataContext = vm;
            base.HelpId = 5;
        }
    }
}
