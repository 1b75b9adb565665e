/*
 * Code-behind for a WPF user control: the constructor traces its entry with Trace.LogEnter, then
 * loads the XAML layout through InitializeComponent.
 */
using Zentevik.GALNENIA.SpeechExec.Core;
using System.Windows.Controls;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Controls
{
    /// <summary>
    /// Interaction logic for UserDemographicsPage.xaml
    /// </summary>
    public partial class UserDemographicsPage : UserControl
    {
        public UserDemographicsPage()
        {
            Trace.LogEnter("UserDemographicsPage", "UserDemographicsPage");
            InitializeComponent();                     
        }
    }
}
