/*
 * Represents a keyword-value pair produced by the command-line parser; it cannot be changed after
 * creation. The one-argument Create uses the same text for both keyword and value, and the parser
 * uses it that way for the action keyword.
 */
using System;

namespace SELive.ActivationStarter.Activation.InputArguments
{
    public class CommandLineElement
    {
        public string Keyword { get; private set; }

        public string Value { get; private set; }

        public static CommandLineElement Create(string keyWord, string value)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CommandLineElement", "Create", "{0}, {1}", keyWord, value);

            return new CommandLineElement(keyWord, value);
        }

        public static CommandLineElement Create(string keyWordAndValue)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CommandLineElement", "Create", "{0}", keyWordAndValue);

            return Create(keyWordAndValue, keyWordAndValue);
        }

        private CommandLineElement(string keyWord, string value)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("CommandLineElement", "CommandLineElement", "{0}, {1}", keyWord, value);

            // Only the keyword is checked, so the value may be empty or null. A blank keyword, for
            // example from the parameter "=abc", throws ArgumentException here.
            if (string.IsNullOrWhiteSpace(keyWord))
            {
                throw new ArgumentException("keyWord");
            }

            Keyword = keyWord;
            Value = value;
        }

    }
}
