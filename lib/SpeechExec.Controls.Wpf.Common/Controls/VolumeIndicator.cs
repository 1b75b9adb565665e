using System.Windows.Controls;
using System.Windows.Data;

namespace SpExec.Controls.Wpf.Common.Controls
{
    /// <summary>A volume meter: the level of the DataContext's VolumeVM (0-100) and its LocalizedStateText.</summary>
    public class VolumeIndicator : UserControl
    {
        public VolumeIndicator()
        {
            var level = new ProgressBar { Minimum = 0, Maximum = 100, Height = 8 };
            level.SetBinding(ProgressBar.ValueProperty, new Binding("VolumeVM.Value") { Mode = BindingMode.OneWay });
            var state = new TextBlock();
            state.SetBinding(TextBlock.TextProperty, new Binding("LocalizedStateText") { Mode = BindingMode.OneWay });
            var panel = new StackPanel();
            panel.Children.Add(state);
            panel.Children.Add(level);
            Content = panel;
        }
    }
}
