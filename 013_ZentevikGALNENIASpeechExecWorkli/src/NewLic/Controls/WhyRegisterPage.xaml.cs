/*
 * WPF user control code-behind; the constructor logs entry through Trace.LogEnter before
 * InitializeComponent builds the XAML-defined content.
 */
using System.Windows.Controls;

using Zentevik.GALNENIA.SpeechExec.Core;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Controls
{
    /// <summary>
    /// Interaction logic for WhyRegisterPage.xaml
    /// </summary>
    public partial class WhyRegisterPage : UserControl
    {
        public WhyRegisterPage()
        {
            Trace.LogEnter("WhyRegisterPage", "WhyRegisterPage");
            InitializeComponent();
        }
    }
}
