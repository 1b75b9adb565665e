/*
 * Starts a delivery transfer right away if the delivery controller reports one is possible, and
 * shows any exception as an error message. The constructor is private, so the class is used only
 * through its static handler.
 */
using System;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;

using Trace = Zentevik.GALNENIA.SpeechExec.Trace;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement
{
    /// <summary>
    /// Handlers call in-process functionality
    /// </summary>
    internal sealed class DictateFunctionalityHandlers
    {
        private DictateFunctionalityHandlers()
        {
            Trace.LogEnter("DictateFunctionalityHandlers", "DictateFunctionalityHandlers");
        }

        internal static void sendNow()
        {
            Trace.LogEnter("DictateFunctionalityHandlers", "sendNow");
            try
            {
                // If no transfer is possible, the method returns without starting anything or
                // giving feedback.
                if (DeliveryController.IsDeliveryTransferPossible)
                {
                    DeliveryController.I.start();
                }
            }
            catch (Exception exp)
            {
                // Exceptions from the check or from start are shown here and not passed to the
                // caller.
                ErrorHelper.ShowErrorMessage(exp);
            }
        }
    }
}
