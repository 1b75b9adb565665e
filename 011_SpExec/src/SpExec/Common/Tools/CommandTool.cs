/*
 * Ties a tool, identified by a functionality enum, to an ICommand and an optional command
 * parameter, and exposes an IsGoingOn flag that notifies listeners when it changes.
 */
#region Using Directives

using System.ComponentModel;
using System.Windows.Input;

using Zentevik.GALNENIA.SpeechExec;

using SpExec.Core.UI.Wpf.Mvvm.Foundation;

#endregion
namespace SpExec.Common.Tools
{
    public class CommandTool : Tool
    {
        /// <summary>
        /// Passes empty text rather than null, because the base constructor strips characters from
        /// the text to build tooltips.
        /// </summary>
        public CommandTool(System.Enum functionality, ICommand command)
            : this(functionality, "", command, null)
        {
            Trace.LogEnter(nameof(CommandTool), nameof(CommandTool), "{0}", functionality);
        }

        public CommandTool(System.Enum functionality, string text, ICommand command)
            : this(functionality, text, command, null)
        {
            Trace.LogEnter(nameof(CommandTool), nameof(CommandTool), "{0}, {1}", functionality, text);
        }

        /// <summary>
        /// The shorter constructors chain here, so a construction through one of them writes three
        /// entry traces: one from Tool, one here and one from the calling overload.
        /// </summary>
        public CommandTool(System.Enum functionality, string text, ICommand command, object commandParameter)
            : base(functionality, text)
        {
            Trace.LogEnter(nameof(CommandTool), nameof(CommandTool), "{0}, {1}", functionality, text);

            Command = command;
            CommandParameter = commandParameter;
        }

        [NotNotifyProperty]
        public ICommand Command { get; private set; }

        [NotNotifyProperty]
        public object CommandParameter { get; set; } = null;

        /// <summary>
        /// Driven by ButtonToolExtensions.AttachIsGoingOnToProperty when attached; assigning the
        /// current value raises nothing.
        /// </summary>
        public virtual bool IsGoingOn
        {
            get => _IsGoingOn;
            set
            {
                if (_IsGoingOn != value)
                {
                    _IsGoingOn = value;
                    RaisePropertyChanged(_IsGoingOnChangedArgs);
                }
            }
        }
        private bool _IsGoingOn;
        private static readonly PropertyChangedEventArgs _IsGoingOnChangedArgs = CreateArgs<CommandTool>(o => o.IsGoingOn);
    }
}
