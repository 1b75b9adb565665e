/*
 * A toolbar tool whose effective visibility also depends on a temporary hide flag, which the
 * overflow handling can set. The flag is refused for always-visible tools.
 */
using Zentevik.GALNENIA.SpeechExec;
using SpExec.Common.Tools;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;
using System.ComponentModel;
using System.Linq.Expressions;

namespace SpExec.Controls.Wpf.Toolbar.ViewModels
{
    public class TemporaryHideableTool : ToolbarTool
    {
        /// <summary>
        /// Built once and reused, so raising the change does not allocate new event arguments each
        /// time.
        /// </summary>
        private static readonly PropertyChangedEventArgs _IsHiddenTemporaryChangedArgs = Core.UI.Wpf.Mvvm.Foundation.ObservableObject.CreateArgs<TemporaryHideableTool>(o => o.IsHiddenTemporary);

        private bool _isHiddenTemporary;

        public TemporaryHideableTool(CommandTool commandTool, string text, bool alwaysVisible) : base(commandTool, text, alwaysVisible)
        {
            Trace.LogEnter(nameof(TemporaryHideableTool), nameof(TemporaryHideableTool), "{0}, {1}", text, alwaysVisible);
            // IsReallyVisible has no setter and is computed from the flag. It is declared
            // dependent on IsHiddenTemporary so that its listeners also hear when the flag
            // changes.
            this.AddPropertyDependecy(this, x => x.IsHiddenTemporary, x => x.IsReallyVisible);
        }

        public override bool IsReallyVisible => IsVisible && !_isHiddenTemporary;

        public bool IsHiddenTemporary
        {
            set
            {
                // Writes are ignored for always-visible tools, and when the value is unchanged no
                // event is raised.
                if (!IsAlwaysVisible && _isHiddenTemporary != value)
                {
                    _isHiddenTemporary = value;
                    RaisePropertyChanged(_IsHiddenTemporaryChangedArgs);
                }
            }
            get => _isHiddenTemporary;
        }
    }
}
