using System.Windows.Controls;

namespace SpExec.Controls.Wpf.Common.Controls
{
    /// <summary>Shows the properties of the DictationPropertiesVM it is given as DataContext.</summary>
    public partial class DictationPropertiesPanelControl : UserControl
    {
        public DictationPropertiesPanelControl()
        {
            InitializeComponent();
        }
    }
}
