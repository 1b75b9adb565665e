/*
 * Models a button bound to a CommandTool, sharing its ID and by default its text, with a
 * visibility flag and an owning group that raise change notifications only when their values
 * actually change.
 */
using System.ComponentModel;

using Zentevik.GALNENIA.SpeechExec;

using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace SpExec.Common.Tools
{
    public class ButtonTool : Tool
    {
        /// <summary>
        /// Chains to the two-argument constructor with the command's text, so one construction
        /// writes three entry traces: Tool, then the two-argument form, then this one.
        /// </summary>
        public ButtonTool(CommandTool commandTool) : this(commandTool, commandTool.Text)
        {
            Trace.LogEnter(nameof(ButtonTool), nameof(ButtonTool));
        }

        public ButtonTool(CommandTool commandTool, string text) : base(commandTool.ID, text)
        {
            Trace.LogEnter(nameof(ButtonTool), nameof(ButtonTool), "{0}", text);

            this.CommandTool = commandTool;
        }

        [NotNotifyProperty]
        public CommandTool CommandTool { get; private set; }

        /// <summary>
        /// Starts false, so a new button counts as hidden in its Group until it is set.
        /// </summary>
        public virtual bool IsVisible
        {
            get => _IsVisible;
            set
            {
                if (_IsVisible != value)
                {
                    _IsVisible = value;
                    RaisePropertyChanged(_IsVisibleChangedArgs);
                }
            }
        }
        private bool _IsVisible;
        private static readonly PropertyChangedEventArgs _IsVisibleChangedArgs = CreateArgs<ButtonTool>(o => o.IsVisible);

        public Group Group
        {
            get => _Group;
            // Assigned by Group.AddTool and cleared by Group.RemoveTool.
            internal set
            {
                if (_Group != value)
                {
                    _Group = value;
                    RaisePropertyChanged(_GroupChangedArgs);
                }
            }
        }
        private Group _Group;
        private static readonly PropertyChangedEventArgs _GroupChangedArgs = CreateArgs<ButtonTool>(o => o.Group);
    }
}
