/*
 * WPF user control code-behind whose constructor records entry through Trace.LogEnter and then
 * builds the XAML-defined layout with InitializeComponent.
 */
using System.Windows.Controls;

using Zentevik.GALNENIA.SpeechExec.Core;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Controls
{
    /// <summary>
    /// Interaction logic for PrivacyAndConsentPage.xaml
    /// </summary>
    public partial class PrivacyAndConsentPage : UserControl
    {
        public PrivacyAndConsentPage()
        {
            Trace.LogEnter("PrivacyAndConsentPage", "PrivacyAndConsentPage");
            InitializeComponent();
        }
    }
}
