/*
 * Control that opens a templated context menu when a templated button is clicked. OnApplyTemplate
 * finds both named parts in the template and wires the button's Click. The handler then anchors
 * the menu to that button and opens it, so it relies on the template having been applied first.
 */
using System.Windows;
using System.Windows.Controls;
using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.Recorder.UI.Wpf.Controls
{
    public class ContextMenuControl : Control
    {
        #region Fields

        private Button _menuOpener;
        private ContextMenu _menu;

        #endregion

        static ContextMenuControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ContextMenuControl),
            new FrameworkPropertyMetadata(typeof(ContextMenuControl)));
        }

        #region Methods

        public override void OnApplyTemplate()
        {
            Trace.LogEnter("ContextMenuControl", "OnApplyTemplate");

            if (Template != null)
            {
                _menuOpener = Template.FindName("PART_MenuOpener", this) as Button;
                _menuOpener.Click += _menuOpener_Click;
                _menu = Template.FindName("PART_Menu", this) as ContextMenu;
            }

            base.OnApplyTemplate();
        }

        private void _menuOpener_Click(object sender, RoutedEventArgs e)
        {
            Trace.LogEnter("ContextMenuControl", "_menuOpener_Click");

            // The placement target is set before IsOpen so the menu opens positioned relative to
            // the opener button.
            _menu.PlacementTarget = _menuOpener;
            _menu.IsOpen = true;
        }
        #endregion
    }
}
