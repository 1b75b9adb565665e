using System;
using System.Runtime.InteropServices;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;

namespace SpExec.Recorder.UI
{
    /// <summary>
    /// Handles all commonly used exceptions on the UI layer and can show a rather uniform message to the user.
    /// </summary>
    public class UIErrorCoordinator
    {
        ///<summary>
        /// Will handle exceptions caught on UI layer and will/may call the coordinator to display an error message as well as send an event on the UI to the recorder
        ///</summary>
        public virtual void HandleUIError(Exception ex, bool showErrorMessage, IErrorDisplayer errorDisplayer) // coordinating function (not testable)
        {
            Trace.LogEnter("UIErrorCoordinator", "HandleUIError", "{0}", showErrorMessage);
            ExecBaseException execBaseEx = null;

            if (ex is COMException) 
            {
                execBaseEx = errorDisplayer.ConvertComExceptionToExecBaseException((COMException)ex);
            }
            else if (ex is ExecBaseException) 
            {
                execBaseEx = (ExecBaseException)ex;
            }
            
            string errorMessage = ex.Message;

            if(showErrorMessage || execBaseEx == null)
            {
                if (execBaseEx != null)
                {
                    errorMessage = errorDisplayer.ConvertExecBaseExceptionMessage(execBaseEx);
                }

                errorDisplayer.ShowErrorMessage(errorMessage); // coordinates with the UI
            }

            if (execBaseEx != null) 
            {
                errorDisplayer.SendUIErrorEvent(execBaseEx);
            }       
        }

    }
}
