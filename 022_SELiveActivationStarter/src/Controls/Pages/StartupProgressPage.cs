/*
 * Provides a progress page with a text label and a progress bar. Its setters may be called from
 * any thread: each one checks InvokeRequired and re-posts itself to the UI thread with Invoke
 * before it touches a control. The getters read the controls directly.
 */
using System;
using System.Windows.Forms;

using Zentevik.GALNENIA.SpeechExec;

using SELive.ActivationStarter.Controls.Interfaces;
using SELive.ActivationStarter.Controls.Pages.BasePages;
using SpeechExec.Core.UI.WinForms.Styling;

namespace SELive.ActivationStarter.Controls.Pages
{
    /// <summary>
    /// This class is a concrete implementation of IProgressControl interface.
    /// It is a GUI progress control that needs to be plugg into a host form to be used.
    /// 
    /// It shows progress text and a progress bar.
    /// 
    /// Refer to the IProgressControl comments for more details
    /// </summary>
    public partial class StartupProgressPage : BasePage, IProgressControl
    {
        #region Ctor

        public StartupProgressPage() 
        {
            Trace.LogEnter();

            InitializeComponent();

            BackColor = global::System.Drawing.Color.White;

            this.lblProgressText.ForeColor = StyleConstants.DefaultForeColor;

            // Clears the designer placeholder text at run time, so the page starts with no
            // progress message.
            if (!DesignMode)
                SetProgressText(""); // Empty text
        }

        #endregion

        /// <summary>
        /// Sets the value of the internal ProgressText variable and displays this value for the user
        /// </summary>
        /// <param name="newProgressTextValue"></param>
        public void SetProgressText(string newProgressTextValue)
        {
            Trace.LogEnter(null, null, "{0}", new object[] { newProgressTextValue });

            // Invoke is synchronous: the calling thread waits until this same method has run on
            // the UI thread, where InvokeRequired is false and the label is updated.
            if (InvokeRequired)
            {
                Invoke(new Action<string>(SetProgressText), new object[] {newProgressTextValue});
                return;
            }

            lblProgressText.Text = newProgressTextValue;
        }

        /// <summary>
        /// Sets the visibility of the progress bar
        /// </summary>
        /// <param name="newVisibilityValue"></param>
        public void SetProgressBarVisibility(bool newVisibilityValue)
        {
            Trace.LogEnter(null, null, "{0}", new object[] { newVisibilityValue });

            if (InvokeRequired)
            {
                Invoke(new Action<bool>(SetProgressBarVisibility), new object[] { newVisibilityValue });
                return;
            }

            // Every call keeps the bar in the designer's Marquee style, so the animation shows
            // whenever the bar is visible.
            progProgressBar.Style = ProgressBarStyle.Marquee;
            progProgressBar.Visible = newVisibilityValue;
        }

        /// <summary>
        /// Gets the current progress text
        /// </summary>
        public string ProgressText
        {
            // These getters do not marshal to the UI thread, unlike the setters.
            get { return lblProgressText.Text; }
        }
        /// <summary>
        /// Gets the visibility of the underlying ProgressBar.
        /// </summary>
        public bool ProgressBarVisible
        {
            get { return progProgressBar.Visible; }
        }
    }
}
