using SpExec.Core.UI.Wpf.Mvvm;
using SpeechExec.Common.Resources.Properties;
using SpExec.Common.Tools;
using SpeechExec.CommonTools;
using SpExec.Common.Utility;
using SpExec.CoreUI.Wpf.Common;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using GALNENIA.SpeechExec.CoreUI.Wpf.Controls;

namespace SpExec.Recorder.UI.Wpf.Mvvm.Layout
{
    public class CustomButtonTool : ButtonTool
    {
        public string IconSource { get; set; }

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
