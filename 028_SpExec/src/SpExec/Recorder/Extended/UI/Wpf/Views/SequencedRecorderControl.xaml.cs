/*
 * Code-behind for a WPF user control whose constructor logs the call and then builds the
 * XAML-defined content.
 */
using System.Windows.Controls;
using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.Recorder.Extended.UI.Wpf.Views
{
    /// <summary>
    /// Interaction logic for SequencedRecorderControl.xaml
    /// </summary>
    public partial class SequencedRecorderControl : UserControl
    {
        public SequencedRecorderControl()
        {
            Trace.LogEnter("SequencedRecorderControl", "SequencedRecorderControl");

            InitializeComponent();
        }
    }
}
