/*
 * Turns parsed command-line parameters into typed activation values: role, activation ID,
 * subscription ID and user info. Initialize looks up each parameter by exact, case-sensitive
 * keyword and takes the first match when a keyword repeats. It then converts each value through
 * its Get...WithException method. A missing, blank or unconvertible value throws
 * InvalidCommandLineException. The role is converted first, so a bad role fails before the other
 * values are converted.
 */
using System.Linq;
using SELive.ActivationStarter.Enums;
using SELive.ActivationStarter.Exceptions;

namespace SELive.ActivationStarter.Activation.InputArguments
{
    public class ActivationCommandLineInformation : IActivationCommandLineInformation
    {
        public ActivationCommandLineInformation()
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("ActivationCommandLineInformation", "ActivationCommandLineInformation");
        }

        public SERole SEAppRole { get; set; }

        public string ActivationIDString { get; set; }

        public int SubscriptionID { get; set; }

        public string UserInfo { get; set; }
        
        public void Initialize(ParsedCommandLineInformation parsedCommandLine)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("ActivationCommandLineInformation", "Initialize");

            var roleItem = parsedCommandLine.Parameters.FirstOrDefault(e => e.Keyword == Constants.CommandLineConstants.PARAM_ROLE_KEYWORD);
            var activationIDStringItem = parsedCommandLine.Parameters.FirstOrDefault(e => e.Keyword == Constants.CommandLineConstants.PARAM_ACTIVATIONID_KEYWORD);
            var subscriptionIDStringItem = parsedCommandLine.Parameters.FirstOrDefault(e => e.Keyword == Constants.CommandLineConstants.PARAM_SUBSCRIPTIONID_KEYWORD);
            var userInfoStringItem = parsedCommandLine.Parameters.FirstOrDefault(e => e.Keyword == Constants.CommandLineConstants.PARAM_USERINFO_KEYWORD);

            // The order of these assignments decides which check fails first. Properties assigned
            // before a throw keep their new values, and the later ones keep their previous values.
            SEAppRole = GetRoleItemWithException(roleItem);
            ActivationIDString = GetActivationIDItemWithException(activationIDStringItem);
            SubscriptionID = GetSubscriptionIDItemWithException(subscriptionIDStringItem);
            UserInfo = GetUserInfoItemWithException(userInfoStringItem);
        }

        public virtual int GetSubscriptionIDItemWithException(CommandLineElement subscriptionIDStringItem)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("ActivationCommandLineInformation", "GetSubscriptionIDItemWithException");

            int subscriptionIDItem = 0;
            // The value is trimmed before parsing, so " 42 " gives 42. A missing parameter, or
            // text such as "abc", throws instead of returning the initial 0.
            if (subscriptionIDStringItem == null || (!int.TryParse(subscriptionIDStringItem.Value.Trim(), out subscriptionIDItem)))
            {
                ThrowInvalidCommandLineException();
            }

            return subscriptionIDItem;
        }

        public virtual string GetActivationIDItemWithException(CommandLineElement activationIDStringItem)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("ActivationCommandLineInformation", "GetActivationIDItemWithException");

            if (activationIDStringItem == null || string.IsNullOrWhiteSpace(activationIDStringItem.Value))
            {
                ThrowInvalidCommandLineException();
            }

            // Whitespace-only values were rejected above, so the trimmed result always has at
            // least one character.
            return activationIDStringItem.Value.Trim();
        }

        public virtual SERole GetRoleItemWithException(CommandLineElement roleItem)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("ActivationCommandLineInformation", "GetRoleItemWithException");

            if (roleItem == null || string.IsNullOrWhiteSpace(roleItem.Value))
            {
                ThrowInvalidCommandLineException();
            }

            // The value is upper-cased before matching, so "a" and "A" both give Dictation and "t"
            // gives Transcription. The value is not trimmed, so any other letter throws, and so
            // does a value with surrounding spaces.
            switch (roleItem.Value.ToUpper())
            {
                case (Constants.CommandLineConstants.PARAM_ROLE_AUTHOR_SUFFIX):
                    return SERole.Dictation;
                case (Constants.CommandLineConstants.PARAM_ROLE_TRANS_SUFFIX):
                    return SERole.Transcription;
                default:
                    ThrowInvalidCommandLineException();
                    break;
            }

            return SERole.Dictation;
        }

        public virtual string GetUserInfoItemWithException(CommandLineElement userInfoStringItem)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("ActivationCommandLineInformation", "GetUserInfoItemWithException");

            if (userInfoStringItem == null || string.IsNullOrWhiteSpace(userInfoStringItem.Value))
            {
                ThrowInvalidCommandLineException();
            }

            // Follows the same rule as the activation ID: a missing or blank value throws, and any
            // other value is returned trimmed.
            return userInfoStringItem.Value.Trim();
        }

        private void ThrowInvalidCommandLineException()
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("ActivationCommandLineInformation", "ThrowInvalidCommandLineException");
            throw new InvalidCommandLineException();
        }
    }
}
