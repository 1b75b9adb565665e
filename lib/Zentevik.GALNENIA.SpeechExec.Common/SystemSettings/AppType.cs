/*
 * Keeps one shared record of the application's worklist type and the user's role flags, reached
 * through I. SetAppTypeAndRoleForCommon sets all four values at once, and SetRole later changes
 * only the author flag.
 */
using Zentevik.GALNENIA.SpeechExec.Common.Enums;

namespace Zentevik.GALNENIA.SpeechExec.Common.SystemSettings
{
    /// <summary>The working style and role of the running application, for the common code.</summary>
    public sealed class AppType
    {
        private static readonly AppType s_instance = new AppType();

        public static AppType I
        {
            get { return s_instance; }
        }

        public WorklistAppType WorklistAppType { get; private set; }

        /// <summary>
        /// This is true until a setter runs, so code that asks before start-up finishes treats the
        /// user as an author.
        /// </summary>
        public bool IsAuthor { get; private set; } = true;

        public bool IsAdministrator { get; private set; }

        public bool IsWebDriveTranscriptionMode { get; private set; }

        public void SetAppTypeAndRoleForCommon(WorklistAppType appType, bool isAuthor, bool isAdministrator, bool isWebDriveTranscriptionMode)
        {
            WorklistAppType = appType;
            IsAuthor = isAuthor;
            IsAdministrator = isAdministrator;
            IsWebDriveTranscriptionMode = isWebDriveTranscriptionMode;
        }

        public void SetRole(bool isAuthor)
        {
            IsAuthor = isAuthor;
        }
    }
}
