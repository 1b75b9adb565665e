using System;
using System.Runtime.InteropServices;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;


namespace SpExec.Recorder.UI
{
    public interface IErrorDisplayer
    {
        /// <summary>
        /// Display an error message.
        /// </summary>
        ///
        /// <param name="errorMessage"> Message describing the occured error. </param>
        void ShowErrorMessage(string errorMessage);

        /// <summary>
        /// Convert the message of an ExecBaseException into a message for display.
        /// </summary>
        ///
        /// <param name="ex"> ExecBaseException object to be converted. </param>
        ///
        /// <returns>
        /// A converted message.
        /// </returns>
        string ConvertExecBaseExceptionMessage(ExecBaseException ex);

        /// <summary>
        /// Send an UIErrorEvent to the recorder.
        /// </summary>
        ///
        /// <param name="execBaseEx"> ExecBaseException of an error to be displayed </param>
        void SendUIErrorEvent(ExecBaseException execBaseEx);
        
        /// <summary>
        /// Convert COM exception to ExecBaseException on UI.
        /// </summary>
        ///
        /// <param name="ex"> ExecBaseException object to be converted. </param>
        ///
        /// <returns>
        /// ExecBaseException object.
        /// </returns>        
        ExecBaseException ConvertComExceptionToExecBaseException(COMException ex);

        /// <summary>
        /// Handle error cased by not being able to open/reopen the device during playback
        /// </summary>
        /// 
        /// <param name="ex"> The COM Exception that was caused by the error </param>
        ///
        /// <returns>
        /// ExecBaseException object that was suggested by the implementing class.
        /// </returns>  

        ExecBaseException HandleDeviceOpenErrorDuringPlayback(COMException ex);


        /// <summary>
        /// Handle error cased by not being able to open/reopen the device during recording
        /// </summary>
        /// 
        /// <param name="ex"> The COM Exception that was caused by the error </param>
        /// 
        /// <returns>
        /// ExecBaseException object that was suggested by the implementing class.
        /// </returns>  
        ExecBaseException HandleDeviceOpenErrorDuringRecording(COMException ex);
    }
}
