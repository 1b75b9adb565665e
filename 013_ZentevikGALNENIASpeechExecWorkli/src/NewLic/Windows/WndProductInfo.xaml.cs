/*
 * Hosts the product info view, binding the given ProductInfoVM as data context and setting the
 * help topic.
 */
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.ViewModels;
using SpExec.Core.UI.Wpf.Windows;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Windows
{
    /// <summary>
    /// Interaction logic for WndProductInfo.xaml
    /// </summary>
    public partial class WndProductInfo : WndBaseWithHelp
    {
        public WndProductInfo(ProductInfoVM productInfoVM)
        {
            Trace.LogEnter("WndProductInfo", "WndProductInfo");
            InitializeComponent();
            DataContext = productInfoVM;
            // Help topic 131 is shared with the license info window.
            HelpId = 131;
        }
    }
}
