/*
 * Base class for one stored command step. Subclasses execute, serialize and clone the step, and
 * the shared CanExecute lets a step run only while the process in its context owns the foreground
 * window.
 */
using System;
using System.Xml.Linq;

namespace Zentevik.GALNENIA.SpeechExec.SpeechControl
{
    public abstract class OperationElementBase : NotifyPropertyChangedObjectBase, ICloneable
    {
        public OperationExecutionContext ExecutionContext { get; set; }

        public abstract OperationElementType Type { get; }

        public abstract bool Execute();

        /// <summary>
        /// export to XML format
        /// </summary>
        /// <returns>XElement containing the content</returns>
        public abstract XElement GetXElement();

        public abstract object Clone();

        /// <summary>
        /// A ProcessId of 0 turns the filter off; otherwise the process that owns the foreground
        /// window must match it. ExecutionContext must be set before this is called.
        /// </summary>
        protected virtual bool CanExecute()
        {
            // ignore, if ExecutionContext is empty / not initialized
            if (ExecutionContext.ProcessId != 0)
            {
                uint foregroundProcessId;
                WinApi.GetWindowThreadProcessId(WinApi.GetForegroundWindow(), out foregroundProcessId);
                if (foregroundProcessId != ExecutionContext.ProcessId)
                {
                    return false;
                }
            }

            return true;// all conditions ok, execution is permitted
        }
    }
}
