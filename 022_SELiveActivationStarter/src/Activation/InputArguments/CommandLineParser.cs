/*
 * Parses one protocol-style argument made of a prefix, an action, and then '&'-separated key=value
 * pairs. Parse first checks that there is exactly one non-blank argument and that it starts with
 * "spexec:" followed by some content. SplitCommandLine then strips the prefix, splits the rest on
 * '&', checks that the first piece is the supported action, and turns each later piece into a
 * CommandLineElement. For "spexec:activateselive&role=A&id=x" the result is the action
 * "activateselive" with the parameters role=A and id=x. Format errors throw
 * InvalidCommandLineException, while the argument-count and blank-input checks throw
 * ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using SELive.ActivationStarter.Constants;
using SELive.ActivationStarter.Exceptions;

namespace SELive.ActivationStarter.Activation.InputArguments
{
    public class CommandLineParser
    {
        public CommandLineParser()
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CommandLineParser", "CommandLineParser");
        }

        public ParsedCommandLineInformation Parse(CommandLineArguments args)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CommandLineParser", "Parse");

            ValidateNullAndEmptyInputWithException(args);

            // Index 0 is safe because the validation above requires exactly one element.
            var commandLineInput = args.CommandLineAfterProcessStart[0];
            ValidateInputFormattingWithException(commandLineInput);


            //--Parse
            var commandLine = SplitCommandLine(commandLineInput);

            return commandLine;
        }

        internal virtual ParsedCommandLineInformation SplitCommandLine(string cmdLine)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CommandLineParser", "SplitCommandLine", "{0}", cmdLine);

            // The prefix is removed by its length, so "SPEXEC:", which the case-insensitive format
            // check accepts, is stripped in the same way.
            cmdLine = RemoveProtocolPrefix(cmdLine);

            var parameterSplitter = new [] { '&' };
            // String.Split returns at least one piece, so the action lookup below has an element
            // even when there is no '&'. An empty piece, from "&&" or a trailing '&', later fails
            // the '=' check.
            var cmdLineSplits = cmdLine.Split(parameterSplitter);

            //--Extract and validate action
            var actionKeyword = ExtractActionKeyword(cmdLineSplits);
            ValidateActionWithException(actionKeyword);
            var action = CommandLineElement.Create(actionKeyword);

            //--Create elements out of the parameters
            var elements = CreateParameters(RemoveActionKeyword(cmdLineSplits));

            return new ParsedCommandLineInformation(action, elements);
        }

        internal virtual string ExtractActionKeyword(string[] cmdLineSplits)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CommandLineParser", "ExtractActionKeyword");
            // The action is the text before the first '&'. It is not trimmed, so a space after the
            // prefix stays part of it and fails validation.
            return cmdLineSplits[0];
        }

        internal virtual string[] RemoveActionKeyword(string[] cmdLineSplits)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CommandLineParser", "RemoveActionKeyword");

            // Copies every piece after the first. When the command line holds only an action, the
            // result is an empty array and no parameters are created.
            var cmdLineParameterSplits = new string[cmdLineSplits.Length - 1];
            Array.Copy(cmdLineSplits, 1, cmdLineParameterSplits, 0, cmdLineParameterSplits.Length);
            return cmdLineParameterSplits;
        }

        internal virtual void ValidateActionWithException(string actionKeyword)
        {
            const string supportedActionKeyWord = CommandLineConstants.ACTION_ACTIVATE_KEYWORD;
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CommandLineParser", "ValidateActionWithException", "{0}", actionKeyword);
            if (string.IsNullOrWhiteSpace(actionKeyword))
            {
                ThrowInvalidCommandLineException("Action in command-line is not specified!");
            }

            // The comparison ignores case, so "ActivateSELive" passes. Anything else throws, with
            // the given action quoted in the message.
            if (!String.Equals(actionKeyword, supportedActionKeyWord, StringComparison.InvariantCultureIgnoreCase))
            {
                ThrowInvalidCommandLineException(string.Format("Action '{0}' in command-line is not supported!", actionKeyword));
            }
        }

        internal virtual CommandLineElement[] CreateParameters(string[] parameterStrings)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CommandLineParser", "CreateParameters");

            // The capacity of 2 is only a starting size; the list grows when there are more
            // parameters.
            var elements = new List<CommandLineElement>(2);

            foreach (var param in parameterStrings)
            {
                var element = CreateElement(param);
                elements.Add(element);
            }

            return elements.ToArray();
        }

        internal virtual CommandLineElement CreateElement(string param)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CommandLineParser", "CreateElement", "{0}", param);

            ValidateElementStringWithException(param);

            CommandLineElement element = null;
            try
            {
                // The limit of 2 splits at the first '=' only, so "id=a=b" gives keyword "id" and
                // value "a=b". The '=' was checked above, so splits[1] always exists.
                var splits = param.Split(new[] { '=' }, 2);
                element = CommandLineElement.Create(splits[0], splits[1]);
            }
            catch (Exception e)
            {
                // Errors from CommandLineElement, such as a blank keyword, are wrapped again, so
                // callers see InvalidCommandLineException with the original as the inner
                // exception.
                ThrowInvalidCommandLineException(string.Format("An error occured when creating command line element '{0}': {1}", param, e.Message), e);
            }

            return element;
        }

        internal void ValidateElementStringWithException(string param)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CommandLineParser", "ValidateElementStringWithException", "{0}", param);

            if (param.IndexOf('=') == -1)
            {
                ThrowInvalidCommandLineException("Command line parameters must contain an '=' sign!");
            }
        }

        private void ThrowInvalidCommandLineException(string exceptionMessage)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CommandLineParser", "ThrowInvalidCommandLineException", "{0}", exceptionMessage);
            throw new InvalidCommandLineException(exceptionMessage);
        }

        private void ThrowInvalidCommandLineException(string exceptionMessage, Exception innerException)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CommandLineParser", "ThrowInvalidCommandLineException", "{0}", exceptionMessage);
            throw new InvalidCommandLineException(exceptionMessage, innerException);
        }

        internal virtual string RemoveProtocolPrefix(string cmdLine)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CommandLineParser", "RemoveProtocolPrefix", "{0}", cmdLine);
            // The string is trimmed before the cut so that leading whitespace does not shift it.
            // Callers must check the prefix first, because Remove throws on strings shorter than
            // the prefix.
            cmdLine = cmdLine.Trim().Remove(0, CommandLineConstants.SPEXEC_PROTOCOLNAME_KEYWORD.Length);
            return cmdLine;
        }

        internal virtual void ValidateInputFormattingWithException(string commandLine)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CommandLineParser", "ValidateInputFormattingWithException", "{0}", commandLine);

            var protocol = commandLine.Trim();
            
            if (!protocol.StartsWith(CommandLineConstants.SPEXEC_PROTOCOLNAME_KEYWORD, StringComparison.InvariantCultureIgnoreCase))
            {
                ThrowInvalidCommandLineException("Command line must start with 'spexec:'!");
            }

            // Runs only after the prefix check has passed, because the throw above leaves the
            // method.
            protocol = RemoveProtocolPrefix(protocol);
            protocol = protocol.Trim();

            if (string.IsNullOrWhiteSpace(protocol))
            {
                ThrowInvalidCommandLineException("Command line doesn't contain activation information!");
            }

        }

        internal virtual void ValidateNullAndEmptyInputWithException(CommandLineArguments args)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CommandLineParser", "ValidateNullAndEmptyInputWithException");

            // Rejects null, any argument count other than one, and a blank first argument. Each of
            // these cases throws ArgumentNullException.
            if (args == null || args.CommandLineAfterProcessStart == null || args.CommandLineAfterProcessStart.Length != 1 || string.IsNullOrWhiteSpace(args.CommandLineAfterProcessStart[0]))
                throw new ArgumentNullException("args");
        }
    }
}
