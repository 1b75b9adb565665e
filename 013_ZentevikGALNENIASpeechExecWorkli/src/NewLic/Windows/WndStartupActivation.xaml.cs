using System.Windows;
using System.Windows.Controls;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels;
using SpExec.Core.UI.Wpf.Windows;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Windows
{
    /// <summary>
    /// Interaction logic for WndStartupActivation.xaml
    /// </summary>
    public partial class WndStartupActivation : WndBaseWithHelp
    {
        public WndStartupActivation(StartupActivationVM vm)
        {
            Trace.LogEnter("WndStartupActivation", "WndStartupActivation");
            InitializeComponent();
            DataContext = vm;
            HelpId = 130;
            this.Loaded += WndStartupActivation_Loaded;
        }

        private void SetFocusToFirstVisibleChild()
        {
            foreach (UIElement element in stacki.Children)
            {
                if (element.Visibility == Visibility.Visible)
                {
                    element.IsVisibleChanged += FocusedChildVisibilityChanged;
                    element.Focus();
                    return;
                }
            }
        }

        private void WndStartupActivation_Loaded(object sender, RoutedEventArgs e)
        {
            SetFocusToFirstVisibleChild();
        }

        private void FocusedChildVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // event is raised when visibility of a child changes.
            // if the one of the children gets no more visibility, the focus needs to be changed to next control
            if ((sender as UIElement).Visibility != Visibility.Visible)
            {
                SetFocusToFirstVisibleChild();
            }
        }
    }
}
