/*
 * Lays out derived pages as a top panel, a bottom panel and a flow panel that fills the space
 * between them. SetApplicationItems replaces the flow panel's contents with the given item
 * controls, keeping their order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec;
using SELive.ActivationStarter.Controls;


namespace SELive.ActivationStarter.Controls.Pages.BasePages
{
    public partial class ApplicationItemListPresenterBaseControl : BasePage
    {
        #region Ctor

        public ApplicationItemListPresenterBaseControl()
        {
            Trace.LogEnter();

            InitializeComponent();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gives each region a distinct color so the panel bounds show up at run time.
        /// </summary>
        void ApplyDebugColors()
        {
            Trace.LogEnter();

            this.panTop.BackColor = System.Drawing.Color.LightGreen;
            this.panBottom.BackColor = System.Drawing.Color.Tomato;
            this.flowPanel.BackColor = System.Drawing.Color.White;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Sets the internal list of app items. Items appear in the flowPanel.
        /// </summary>
        /// <param name="newItems"></param>
        public virtual void SetApplicationItems(List<ActivationApplicationItemControlBase> newItems)
        {
            Trace.LogEnter();

            // Clearing first makes this a replace rather than an append. Calling it twice with the
            // same list leaves one copy of each item.
            flowPanel.Controls.Clear();
            flowPanel.Controls.AddRange(newItems.ToArray());
        }
                
        #endregion

    }
}
