using System;
using System.Threading;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.Interfaces;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Forms.ProgressForms
{
    /// <summary>
    /// The base of the progress windows that a worker thread drives: the worker waits on <see cref="InitSynchEvent"/>
    /// until the window is loaded, then calls Begin and End, which run <see cref="DoBegin"/> and <see cref="DoEnd"/> on the window's thread.
    /// </summary>
    public class FrmBeginEndCallbackBase : FrmBase, IBeginEndCallback
    {
        /// <summary>Set once the window is loaded and can be invoked.</summary>
        protected readonly ManualResetEvent InitSynchEvent = new ManualResetEvent(false);

        public void Begin()
        {
            InitSynchEvent.WaitOne();
            Invoke(new MethodInvoker(DoBegin));
        }

        public void End()
        {
            InitSynchEvent.WaitOne();
            Invoke(new MethodInvoker(DoEnd));
        }

        protected virtual void DoBegin()
        {
        }

        protected virtual void DoEnd()
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            InitSynchEvent.Set();
        }
    }
}
