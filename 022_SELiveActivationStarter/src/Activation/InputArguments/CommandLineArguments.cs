using Core = Zentevik.GALNENIA.SpeechExec.Core;

namespace SELive.ActivationStarter.Activation.InputArguments
{

    public class CommandLineArguments
    {
        public static CommandLineArguments I
        {
            get { return Core.ObjectFactory.GetInstance<CommandLineArguments>(true); }
        }

        internal string[] CommandLineAfterProcessStart { get; private set; }

        internal void SetCommandLineAfterProcessStart(string[] argumentsAfterProcessStart)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CommandLineArguments", "SetCommandLineAfterProcessStart");
            // A second call throws, so the stored arguments cannot be replaced after the first
            // assignment. Null is also rejected, so after a successful call the property is never
            // null.
            if (CommandLineAfterProcessStart != null)
                throw new System.ArgumentException("Command line arguments can only be set once!");

            if (argumentsAfterProcessStart == null)
                throw new System.ArgumentException("Command line arguments cannot be null!");

            CommandLineAfterProcessStart = argumentsAfterProcessStart;
        }
    }
}
