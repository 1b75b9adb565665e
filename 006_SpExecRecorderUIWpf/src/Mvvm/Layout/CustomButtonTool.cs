/*
 * A button tool built from a command tool, with an icon path that callers can set after
 * construction.
 */
using SpExec.Core.UI.Wpf.Mvvm;
using SpExec.Common.Tools;
using SpExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;

namespace SpExec.Recorder.UI.Wpf.Mvvm.Layout
{
    public class CustomButtonTool : ButtonTool
    {
        public string IconSource { get; set; }

        /// <summary>
        /// The label comes from the command's own Text, so commandTool must not be null here.
        /// </summary>
        public CustomButtonTool(CommandTool commandTool)
            : this(commandTool, commandTool.Text)
        {
            Tracer.LogEnter();            
        }

        public CustomButtonTool(CommandTool commandTool, string text)
            : base(commandTool, text)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CustomButtonTool", "CustomButtonTool", "{0}", new object[]{text});
        }
    }
}
