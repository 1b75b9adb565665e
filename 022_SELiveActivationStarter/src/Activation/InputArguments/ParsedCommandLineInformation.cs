/*
 * Holds the result of CommandLineParser, set once in the constructor: the action element and the
 * parameter elements in command-line order, which ActivationCommandLineInformation.Initialize
 * searches by keyword.
 */
namespace SELive.ActivationStarter.Activation.InputArguments
{
    public class ParsedCommandLineInformation
    {
        public CommandLineElement Action { get; private set; }

        public CommandLineElement[] Parameters { get; private set; }

        public ParsedCommandLineInformation(CommandLineElement action, CommandLineElement[] parameters)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("ParsedCommandLineInformation", "ParsedCommandLineInformation");
            Action = action;
            Parameters = parameters;
        }
    }
}
