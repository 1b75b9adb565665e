/*
 * Code-behind for a WPF user control that only logs its construction and then loads the visual
 * tree defined in its XAML.
 */
using System.Windows.Controls;
using Zentevik.GALNENIA.SpeechExec;
using SpExec.Core.UI.Wpf;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace SpExec.Recorder.Extended.UI.Wpf.Views
{
    /// <summary>
    /// Interaction logic for DestinationFolderControl.xaml
    /// </summary>
    public partial class DestinationFolderControl : UserControl
    {
        #region Class code

        public DestinationFolderControl()
        {
            Trace.LogEnter("DestinationFolderControl", "DestinationFolderControl");

            // The generated InitializeComponent builds the control's elements from the XAML and
            // must run in the constructor before the control is used.
            InitializeComponent();
        }

        #endregion
    }
}
