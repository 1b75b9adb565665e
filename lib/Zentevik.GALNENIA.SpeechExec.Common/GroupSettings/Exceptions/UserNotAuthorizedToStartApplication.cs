using Zentevik.GALNENIA.SpeechExec.Core.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.Common.GroupSettings.Exceptions
{
    /// <summary>The group definition file lets only its groups' members start the application, and the user is in none.</summary>
    public class UserNotAuthorizedToStartApplication : SpeechExecLocalizedException
    {
        public UserNotAuthorizedToStartApplication(string message) : base(message) { }
    }
}
