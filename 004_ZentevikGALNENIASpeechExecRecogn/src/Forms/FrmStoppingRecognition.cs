/*
 * Borderless strip with no taskbar entry, shown while recognition stops. It is placed at a
 * caller-given location and size, and shows a status text with a marquee progress bar pinned to
 * its right edge.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Recognition.UI.Resources;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.UI.Forms
{
    public class FrmStoppingRecognition : Zentevik.GALNENIA.SpeechExec.UICommon.Forms.FrmBase
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ProgressBar prgMarqueeProgress;
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar _progressStatusBar;

        public FrmStoppingRecognition(Point location, Int32 width, Int32 height)
        {
            Trace.LogEnter(MethodBase.GetCurrentMethod(), width, height);
            InitializeComponent();
            // Both flags are cleared before the caller's location and size are applied;
            // StartPosition is Manual in the designer, so Location is honoured.
            this.RestorePositionInFirstPaint = false;
            this.RestoreSizeInFirstPaint = false;
            this.Location = location;
            Width = width;
            Height = height;

            // Right-aligns the 100-pixel bar with a 5-pixel margin: for a width of 666, Left = 666
            // - 5 - 100 = 561.
            prgMarqueeProgress.Left = this.Width - 5 - this.prgMarqueeProgress.Width;
            _progressStatusBar.Text = SRUIStrings.TEXT_STOPPING_RECORD;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.prgMarqueeProgress = new System.Windows.Forms.ProgressBar();
            this._progressStatusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this.SuspendLayout();
            // 
            // prgMarqueeProgress
            // 
            this.prgMarqueeProgress.Location = new System.Drawing.Point(128, 4);
            this.prgMarqueeProgress.Name = "prgMarqueeProgress";
            this.prgMarqueeProgress.Size = new System.Drawing.Size(100, 15);
            this.prgMarqueeProgress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.prgMarqueeProgress.TabIndex = 4;
            // 
            // _progressStatusBar
            // 
            this._progressStatusBar.Location = new System.Drawing.Point(0, 0);
            this._progressStatusBar.Name = "_progressStatusBar";
            this._progressStatusBar.Size = new System.Drawing.Size(666, 23);
            this._progressStatusBar.TabIndex = 5;
            this._progressStatusBar.Text = "ultraStatusBar1";
            this._progressStatusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
            // 
            // FrmStoppingRecognition
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(666, 23);
            this.ControlBox = false;
            this.Controls.Add(this.prgMarqueeProgress);
            this.Controls.Add(this._progressStatusBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimumSize = new System.Drawing.Size(0, 10);
            this.Name = "FrmStoppingRecognition";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.ResumeLayout(false);
        }
    }
}
