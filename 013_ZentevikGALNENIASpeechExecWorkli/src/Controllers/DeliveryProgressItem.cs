/*
 * Holds the key, name, status text and description of one row in a delivery progress view, and
 * switches its status text among localized in-progress, failed, done, canceled and error values.
 * Every status change goes through setStatusName, which logs the text and overwrites it. Some
 * variants also replace Description.
 */
using System;

using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;


namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    /// <summary>
    /// Representation of delivery (or any other) item in DeliveryProgress view
    /// </summary>
    internal class DeliveryProgressItem
    {
        /// <summary>
        /// Generated once per instance, so each item gets its own key, which the ItemKey getter
        /// exposes unchanged.
        /// </summary>
        private string m_sItemKey = Guid.NewGuid().ToString();

        internal string ItemName = "";
        internal string Description = "";

        private string m_sStatusText = "";

        internal bool Canceled;


        internal string ItemKey { get { return m_sItemKey; } }

        internal string StatusText { get { return m_sStatusText; } }

        private void setStatusName(string statusText)
        {
            Trace.LogEnter("DeliveryProgressItem", "setStatusName", "{0}", statusText);
            m_sStatusText = statusText;
        }

        internal void setStatusInProgress()
        {
            Trace.LogEnter("DeliveryProgressItem", "setStatusInProgress");
            this.setStatusName(WLStrings.DELIVERY_STATUS_INPROGRESS);
        }

        /// <summary>
        /// Sets the plain in-progress text first, then appends the percentage. For 40 the text
        /// becomes the in-progress string followed by " 40%". The value is not range-checked.
        /// </summary>
        internal void setStatusInProgress(int iPercent)
        {
            Trace.LogEnter("DeliveryProgressItem", "setStatusInProgress", "{0}", iPercent);
            this.setStatusInProgress();
            m_sStatusText += string.Format(" {0}%", iPercent);
        }

        /// <summary>
        /// Uses the generic error title as the status and puts the errors-occurred text in
        /// Description, unlike the overload below, which uses the failed status and the caller's
        /// message.
        /// </summary>
        internal void setStatusErrorsOccurred()
        {
            Trace.LogEnter("DeliveryProgressItem", "setStatusErrorsOccurred");
            this.setStatusName(SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE);
            this.Description = WLStrings.DELIVERY_STATUS_ERRORS_OCCURRED;
        }

        internal void setStatusErrorsOccurred(string errorMessage)
        {
            Trace.LogEnter("DeliveryProgressItem", "setStatusErrorsOccurred", "{0}", errorMessage);
            this.setStatusName(WLStrings.DELIVERY_STATUS_FAILED);
            this.Description = errorMessage;
        }

        /// <summary>
        /// The count is inserted into the localized errors-found format, so that resource string
        /// needs a {0} placeholder for the number to appear.
        /// </summary>
        internal void setStatusNumOfErrorsOccured(int numOfErrors, string errorMessage)
        {
            Trace.LogEnter("DeliveryProgressItem", "setStatusNumOfErrorsOccured", "{0}, {1}", numOfErrors.ToString(), errorMessage);
            setStatusName(string.Format(WLStrings.WL_ERRORS_FOUND, numOfErrors));
            this.Description = errorMessage;
        }


        internal void setStatusFailed()
        {
            Trace.LogEnter("DeliveryProgressItem", "setStatusFailed");
            this.setStatusName(WLStrings.DELIVERY_STATUS_FAILED);
        }

        internal void setStatusDone()
        {
            Trace.LogEnter("DeliveryProgressItem", "setStatusDone");
            this.setStatusName(WLStrings.DELIVERY_STATUS_DONE);
        }

        /// <summary>
        /// Leaves Description unchanged, whereas the overload that takes a message overwrites it.
        /// </summary>
        internal void setStatusCanceled()
        {
            Trace.LogEnter("DeliveryProgressItem", "setStatusCanceled");
            this.setStatusName(WLStrings.DELIVERY_STATUS_CANCELED);
        }

        internal void setStatusCanceled(string cancelMessage)
        {
            Trace.LogEnter("DeliveryProgressItem", "setStatusCanceled", "{0}", cancelMessage);
            this.setStatusName(WLStrings.DELIVERY_STATUS_CANCELED);
            this.Description = cancelMessage;
        }
    }
}
