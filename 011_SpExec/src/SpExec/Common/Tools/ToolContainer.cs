/*
 * A dictionary of tools keyed by their enum ID. Add(tool) uses tool.ID as the key, so a second
 * tool with an ID already present makes Dictionary.Add throw ArgumentException.
 */
using System;
using System.Collections.Generic;

using Zentevik.GALNENIA.SpeechExec;

using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace SpExec.Common.Tools
{
    public class ToolContainer<ToolType> : Dictionary<Enum, ToolType> where ToolType : Tool
    {
        public ToolContainer()
        {
            Trace.LogEnter("ToolContainer<ToolType>", "ToolContainer");
        }
        public void Add(ToolType tool)
        {
            Trace.LogEnter("ToolContainer<ToolType>", nameof(Add));
            base.Add(tool.ID, tool);
        }
    }
}
