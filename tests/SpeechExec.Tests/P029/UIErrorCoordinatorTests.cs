/*
 * Checks UIErrorCoordinator.HandleUIError against a displayer that only records calls. A
 * COMException is turned into an ExecBaseException by the displayer and always sent. It is shown,
 * through ConvertExecBaseExceptionMessage, only when the show flag is true. Any other exception is
 * shown with its own message and not sent. An ExecBaseException passed in directly is sent as the
 * same object. Each test fetches the coordinator through ObjectFactory and uses a fresh displayer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SpExec.Recorder.UI;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;
using Xunit;

namespace SpeechExec.Tests.RecorderUI
{
    /// <summary>The recorder's error coordination: engine errors become the recorder's own, are shown when asked, and are sent on.</summary>
    public class UIErrorCoordinatorTests
    {
        /// <summary>The recorder window's side, as the program hands it in.</summary>
        private class RecordingDisplayer : IErrorDisplayer
        {
            /// <summary>
            /// Shown holds every message passed to ShowErrorMessage, and Sent holds every exception
            /// passed to SendUIErrorEvent, in call order.
            /// </summary>
            public readonly List<string> Shown = new List<string>();
            public readonly List<ExecBaseException> Sent = new List<ExecBaseException>();

            public void ShowErrorMessage(string errorMessage) { Shown.Add(errorMessage); }
            /// <summary>
            /// The "converted: " prefix shows in the assertions which messages went through this
            /// conversion.
            /// </summary>
            public string ConvertExecBaseExceptionMessage(ExecBaseException ex) { return "converted: " + ex.Message; }
            public void SendUIErrorEvent(ExecBaseException execBaseEx) { Sent.Add(execBaseEx); }
            /// <summary>
            /// A COMException with ErrorCode -5 becomes an ExecBaseException with message "engine
            /// -5", wrapping the original.
            /// </summary>
            public ExecBaseException ConvertComExceptionToExecBaseException(COMException ex) { return new ExecBaseException("engine " + ex.ErrorCode, ex); }
            /// <summary>
            /// Both device-open handlers return null. None of these tests asserts on them.
            /// </summary>
            public ExecBaseException HandleDeviceOpenErrorDuringPlayback(COMException ex) { return null; }
            public ExecBaseException HandleDeviceOpenErrorDuringRecording(COMException ex) { return null; }
        }

        private static UIErrorCoordinator Coordinator
        {
            get { return ObjectFactory.GetInstance<UIErrorCoordinator>(true); }
        }

        [Fact]
        public void AnEngineErrorIsConvertedShownOnRequestAndSent()
        {
            var displayer = new RecordingDisplayer();

            // With the show flag false, the converted error is sent but nothing is shown.
            Coordinator.HandleUIError(new COMException("busy", -5), false, displayer);
            Assert.Empty(displayer.Shown);
            Assert.Equal("engine -5", Assert.Single(displayer.Sent).Message);

            // The same error with the flag true is shown as "converted: engine -5" and sent again,
            // so Sent now holds two entries.
            Coordinator.HandleUIError(new COMException("busy", -5), true, displayer);
            Assert.Equal("converted: engine -5", Assert.Single(displayer.Shown));
            Assert.Equal(2, displayer.Sent.Count);
        }

        [Fact]
        public void AnOtherErrorIsAlwaysShownAsItIsAndNotSent()
        {
            var displayer = new RecordingDisplayer();

            // Even with the show flag false, the plain message "disk full" is shown unconverted
            // and nothing is sent.
            Coordinator.HandleUIError(new InvalidOperationException("disk full"), false, displayer);

            Assert.Equal("disk full", Assert.Single(displayer.Shown));
            Assert.Empty(displayer.Sent);
        }

        [Fact]
        public void ARecorderErrorIsSentAsItIs()
        {
            var displayer = new RecordingDisplayer();
            var error = new ExecBaseException("file locked");

            // The exact instance passed in is sent, and its shown text goes through
            // ConvertExecBaseExceptionMessage.
            Coordinator.HandleUIError(error, true, displayer);

            Assert.Equal("converted: file locked", Assert.Single(displayer.Shown));
            Assert.Same(error, Assert.Single(displayer.Sent));
        }
    }
}
