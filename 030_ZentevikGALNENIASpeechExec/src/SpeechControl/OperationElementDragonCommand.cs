/*
 * Runs one stored dictation-engine command. It sends the chosen DragonCommand to
 * SpeechControlDragonWrapper and, while the engine reports that it is busy, retries every 100 ms
 * for up to two minutes. Each pass first checks CanExecute, which skips the foreground check only
 * for turning the microphone off. The command is saved to XML and read back as an attribute
 * holding the enum name.
 */
using System;
using System.Xml.Linq;

using System.Windows;
using System.Windows.Controls;
using SpeechExec.Core.WinAPI;

namespace Zentevik.GALNENIA.SpeechExec.SpeechControl
{
    public class OperationElementDragonCommand : OperationElementBase
    {
        public DragonCommand DragonCommand
        {
            get { return _DragonCommand; }
            // A real change also raises Description, so anything bound to the step's description
            // refreshes.
            set { if (SetValue(ref _DragonCommand, value, nameof(DragonCommand))) FirePropertyChangedEvent("Description"); }
        }

        public OperationElementDragonCommand()
        {
            Trace.LogEnter(nameof(OperationElementDragonCommand), nameof(OperationElementDragonCommand));
        }

        public OperationElementDragonCommand(XElement operationElementXElement)
        {
            Trace.LogEnter(nameof(OperationElementDragonCommand), nameof(OperationElementDragonCommand));
            // Enum.Parse is case-sensitive here; a missing attribute or a name that is not in
            // DragonCommand throws.
            DragonCommand = (DragonCommand)Enum.Parse(typeof(DragonCommand), operationElementXElement.Attribute("DragonCommand").Value);
        }

        public override OperationElementType Type { get { return OperationElementType.DragonCommand; } }

        public override bool Execute()
        {
            Trace.LogEnter(nameof(OperationElementDragonCommand), nameof(Execute));
            // The two-minute limit counts from this moment, not from each attempt.
            DateTime retryStart = DateTime.Now;
            TimeSpan retryMaxTime = new TimeSpan(0, 2, 0); // to retry max 2 min

            while (true)
            {
                // Checked on every pass, so if the target window loses focus during the wait, the
                // step ends as a success without running.
                if (!CanExecute())
                {
                    return true;// conditions to execute command not met -> ignore execution at all and return 'OK'
                }

                var result = DragonOperationResult.OK;

                switch (this.DragonCommand)
                {
                    case DragonCommand.MicrophoneOn:
                        result = SpeechControlDragonWrapper.MicrophoneOn();
                        break;
                    case DragonCommand.MicrophoneToggle:
                        result = SpeechControlDragonWrapper.MicrophoneToggle();
                        break;
                    case DragonCommand.MicrophoneOffStop:
                        result = SpeechControlDragonWrapper.UserMicrophoneOff();
                        break;
                    // The three dialog commands differ only in which DNSTools dialog constant they
                    // pass.
                    case DragonCommand.CreateNewCommand:
                        result = SpeechControlDragonWrapper.ShowDialog(DNSTools.DgnDialogConstants.DGNDLGSEGROUPINGS);
                        break;
                    case DragonCommand.NewWord:
                        result = SpeechControlDragonWrapper.ShowDialog(DNSTools.DgnDialogConstants.DGNDLGSWORD);
                        break;
                    case DragonCommand.TrainWord:
                        result = SpeechControlDragonWrapper.ShowDialog(DNSTools.DgnDialogConstants.DGNDLGTRAINWORD);
                        break;
                    case DragonCommand.PlayFromCursor:
                        result = SpeechControlDragonWrapper.PlayFromCursor();
                        break;
                    case DragonCommand.PlaybackToggle:
                        result = SpeechControlDragonWrapper.PlaybackToggle();
                        break;
                    // The cursor and selection moves also receive the execution context.
                    case DragonCommand.MoveCursorBackward:
                        result = SpeechControlDragonWrapper.MoveCursorBackward(ExecutionContext);
                        break;
                    case DragonCommand.MoveCursorForward:
                        result = SpeechControlDragonWrapper.MoveCursorForward(ExecutionContext);
                        break;
                    case DragonCommand.SelectWordBackward:
                        result = SpeechControlDragonWrapper.SelectWordBackward(ExecutionContext);
                        break;
                    case DragonCommand.SelectWordForward:
                        result = SpeechControlDragonWrapper.SelectWordForward(ExecutionContext);
                        break;
                    case DragonCommand.Correction:
                        result = SpeechControlDragonWrapper.Correction();
                        break;
                    default:
                        // Any enum value without a case here throws instead of producing a result.
                        throw new InvalidOperationException("INTERNAL ERROR: unknow command " + this.DragonCommand.ToString());
                }

                switch (result)
                {
                    case DragonOperationResult.OK:
                        Trace.Log("OperationElementDragonCommand.Execute:OK");
                        return true;
                    case DragonOperationResult.Failed:
                        Trace.Log("OperationElementDragonCommand.Execute:Failed");
                        return false;
                    // A busy engine is retried with a 100 ms pause until more than two minutes
                    // have passed, which is at most about 1200 attempts; after that the step
                    // fails.
                    case DragonOperationResult.DragonNotAvailableCurrently:
                        if (DateTime.Now - retryStart > retryMaxTime)
                        {
                            Trace.LogError("waiting for Dragon operation TIMEOUT");
                            return false;
                        }
                        Trace.Log("waiting for Dragon operation completition");
                        System.Threading.Thread.Sleep(100);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the Type attribute and the enum name in the DragonCommand attribute, which is the
        /// name the XML constructor parses back.
        /// </summary>
        public override XElement GetXElement()
        {
            Trace.LogEnter(nameof(OperationElementDragonCommand), nameof(GetXElement));
            return new XElement("OperationElement",
                                new XAttribute("Type", Type.ToString()),
                                new XAttribute("DragonCommand", DragonCommand.ToString()));
        }

        protected override bool CanExecute()
        {
            Trace.LogEnter(nameof(OperationElementDragonCommand), nameof(CanExecute));

            // special case: to achieve a fluent speech command experience (w/o need to switch back to e.g. an Outlook Window), always execute microphone turn off & stop reading
            // even if the foreground window doesn't match with the execution context
            if (this.DragonCommand == DragonCommand.MicrophoneOffStop)
            {
                return true;
            }

            return base.CanExecute();
        }

        /// <summary>
        /// Copies only the command, so ExecutionContext stays null on the clone. Because the value
        /// goes through the setter, the clone is marked modified unless the command equals the
        /// enum's default value.
        /// </summary>
        public override object Clone()
        {
            Trace.LogEnter(nameof(OperationElementDragonCommand), nameof(Clone));
            OperationElementDragonCommand clone = new OperationElementDragonCommand()
            {
                DragonCommand = this.DragonCommand
            };

            return clone;
        }

        private DragonCommand _DragonCommand;
    }
}
