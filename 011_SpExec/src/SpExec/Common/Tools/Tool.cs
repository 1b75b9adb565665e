/*
 * Base for button-like items: an enum ID fixed at construction, display text that notifies on
 * change, and two tooltip strings derived from that text.
 */
#region Using Directives - keep first

using System.ComponentModel;

using Zentevik.GALNENIA.SpeechExec;

using SpExec.Core.UI.Wpf.Mvvm.Foundation;

#endregion
namespace SpExec.Common.Tools
{
    public abstract class Tool: ObservableObject
    {
        /// <summary>
        /// Leaves Text and both tooltips null.
        /// </summary>
        public Tool(System.Enum id)
        {
            Trace.LogEnter(nameof(Tool), nameof(Tool), "{0}", id);
            ID = id;
        }

        public Tool(System.Enum id, string text)
        {
            Trace.LogEnter(nameof(Tool), nameof(Tool), "{0}, {1}", id, text);
            ID = id;
            Text = text;
            // text must not be null. Tooltips drop underscores and ellipses, so "_Open..." becomes
            // "Open". Changing Text later does not update either tooltip.
            BaseToolTipText = text.Replace("_", string.Empty).Replace("...", string.Empty);
            ToolTipText = text.Replace("_", string.Empty).Replace("...", string.Empty);
        }

        [NotNotifyProperty]
        public virtual System.Enum ID { get; private set; }

        [NotNotifyProperty]
        public virtual string BaseToolTipText { get; set; }

        [NotNotifyProperty]
        public virtual string ToolTipText { get; set; }

        public string Text
        {
            get => _text;
            set
            {
                if (_text != value)
                {
                    _text = value;
                    RaisePropertyChanged(_TextChangedArgs);
                }
            }
        }
        private string _text;
        private static readonly PropertyChangedEventArgs _TextChangedArgs = CreateArgs<Tool>(o => o.Text);
    }
}
