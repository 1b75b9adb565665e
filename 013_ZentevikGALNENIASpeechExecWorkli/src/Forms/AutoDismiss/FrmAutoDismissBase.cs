/*
 * Closes the form on its own after a set number of seconds, using a one-shot timer. A derived form
 * or a caller sets AutoCloseIntervalSeconds, then calls SetAutoCloseTimer(true) to arm the timer.
 * When the timer elapses, a modeless form is closed, while a modal one ends ShowDialog and returns
 * AutoDismissDialogResult. The timer's SynchronizingObject is the form, so the elapsed handler
 * runs on the UI thread.
 */
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using System.ComponentModel;
using System.Timers;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.AutoDismiss
{
    public class FrmAutoDismissBase : FrmBase
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Created in InitializeComponent with AutoReset off, so each arming fires at most once.
        /// </summary>
        protected System.Timers.Timer timAutoClose;

        /// <summary>
        /// Read only when SetAutoCloseTimer arms the timer, so a later change takes effect on the
        /// next call.
        /// </summary>
        private int _autoCloseIntervalSeconds = 3;

        /// <summary>
        /// Returned from a modal ShowDialog when the timer closes the form; it is Cancel unless a
        /// derived form changes it.
        /// </summary>
        protected DialogResult AutoDismissDialogResult = DialogResult.Cancel;

        public FrmAutoDismissBase()
        {
            Trace.LogEnter(nameof(FrmAutoDismissBase), "FrmAutoDismissBase");
            this.InitializeComponent();
        }

        protected virtual void SetAutoCloseTimer(bool bAutoCloseEnabled)
        {
            Trace.LogEnter(nameof(FrmAutoDismissBase), "SetAutoCloseTimer", "{0}", (object)bAutoCloseEnabled);
            try
            {
                // Detaching first keeps repeated calls from subscribing the handler twice, which
                // would make it run twice per tick.
                this.timAutoClose.Elapsed -= new ElapsedEventHandler(this.timAutoClose_Elapsed);
            }
            catch
            {
            }
            if (!bAutoCloseEnabled)
            {
                this.timAutoClose.Stop();
            }
            else
            {
                // Seconds become milliseconds, so the default of 3 gives 3000; the timer rejects a
                // value of zero or less when it is assigned.
                int num = this.AutoCloseIntervalSeconds * 1000;
                this.timAutoClose.Elapsed += new ElapsedEventHandler(this.timAutoClose_Elapsed);
                if (this.timAutoClose.Enabled && this.timAutoClose.Interval != (double)num)
                {
                    this.timAutoClose.Stop();
                    this.timAutoClose.Interval = (double)num;
                }
                else if (!this.timAutoClose.Enabled)
                    this.timAutoClose.Interval = (double)num;
                // The value is always true on this branch, so this starts the one-shot countdown.
                this.timAutoClose.Enabled = bAutoCloseEnabled;
            }
        }

        private void timAutoClose_Elapsed(object sender, ElapsedEventArgs e)
        {
            Trace.LogEnter(nameof(FrmAutoDismissBase), "timAutoClose_Elapsed");
            if (!this.Modal)
                this.Close();
            else
                this.DialogResult = this.AutoDismissDialogResult;
        }

        public int AutoCloseIntervalSeconds
        {
            get => this._autoCloseIntervalSeconds;
            set => this._autoCloseIntervalSeconds = value;
        }

        protected override void Dispose(bool disposing)
        {
            Trace.LogEnter(nameof(FrmAutoDismissBase), nameof(Dispose), "{0}", (object)disposing);
            if (disposing)
            {
                this.timAutoClose.Elapsed -= new ElapsedEventHandler(this.timAutoClose_Elapsed);
                this.timAutoClose.Dispose();
                IContainer components = this.components;
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmAutoDismissBase));
            this.timAutoClose = new System.Timers.Timer();
            this.timAutoClose.BeginInit();
            this.SuspendLayout();
            this.timAutoClose.AutoReset = false;
            this.timAutoClose.SynchronizingObject = (System.ComponentModel.ISynchronizeInvoke)this;
            resources.ApplyResources((object)this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "FrmAutoDismissBase";
            this.timAutoClose.EndInit();
            this.ResumeLayout(false);
        }
    }
}
