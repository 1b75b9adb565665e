using System.Diagnostics;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace SpExec.Common.Environment
{
    /// <summary>
    /// Singleton class holding information about application type
    /// </summary>
    public class ApplicationInfo
    {
        #region Private Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly ApplicationInfo _instance;

        #endregion Private Fields

        #region Static Constructor

        /// <summary>
        /// Static Constructor
        /// </summary>
        static ApplicationInfo()
        {
            _instance = ObjectFactory.GetInstance<ApplicationInfo>(true);
        }

        #endregion Static Constructor

        #region Public Methods

        /// <summary>
        /// Initialize the instance 
        /// </summary>
        /// <param name="role"></param>
        /// <param name="id"></param>
        /// <param name="level"></param>
        /// <param name="isAdmin"></param>
        public void Initialize(Role role, AppId id, ApplicationLevel level, bool isAdmin)
        {
            Role = role;
            WorklistRole = (role == Role.Author) ? enWorklistUserRoleEnum.Author : enWorklistUserRoleEnum.Transcriptioninst;
            Id = id;
            Level = level;
            IsInAdminMode = isAdmin;
        }

        #endregion Public Methods

        #region Public Properties

        /// <summary>
        /// User role Author or Transcriptionist
        /// </summary>
        public Role Role
        {
            get;
            private set;
        }

        /// <summary>
        /// Worklist user role equvalent value 
        /// </summary>
        public enWorklistUserRoleEnum WorklistRole
        {
            get;
            private set;
        }

        /// <summary>
        /// True if it is in admin mode
        /// </summary>
        public bool IsInAdminMode
        {
            get;
            private set;
        }

        /// <summary>
        /// The application id
        /// </summary>
        public AppId Id
        {
            get;
            private set;
        }
        /// <summary>
        /// Application level
        /// </summary>
        public ApplicationLevel Level
        {
            get;
            private set;
        }
        /// <summary>
        /// True if the application level is standard otherwise false
        /// </summary>
        public bool IsStandard
        {
            get { return Level == ApplicationLevel.Standard; }
        }

        #endregion Public Properties

        /// <summary>
        /// Singleton instance
        /// </summary>
        public static ApplicationInfo I
        {
            [DebuggerNonUserCode]
            get { return _instance; }
        }
    }

    /// <summary>
    /// Possible User roles
    /// DO NOT DECLARE ANY OTHER ITEM HERE, CAUSE GENERIC CODE IS RELYING ON THIS ENUM DEFINITION
    /// </summary>
    public enum Role
    {
        /// <summary>
        /// Author role
        /// </summary>
        Author = 1,

        /// <summary>
        /// Transcriptionist role
        /// </summary>
        Transcriptionist = 2,

        /// <summary>
        /// Management role (the web-drive archive folder synchronization admits it)
        /// </summary>
        Management = 3
    }

    /// <summary>
    /// Application Identifiers
    /// DO NOT DECLARE ANY OTHER ITEM HERE, CAUSE GENERIC CODE IS RELYING ON THIS ENUM DEFINITION
    /// </summary>
    public enum AppId
    {
        /// <summary>
        /// Identifies Dictate
        /// </summary>
        Dictate = 1,

        /// <summary>
        /// Identifies Transcribe
        /// </summary>
        Transcribe = 2,

        /// <summary>
        /// Identifies EnterpriseManager
        /// </summary>
        EnterpriseManager = 3
    }

    /// <summary>
    /// Define the application level
    /// </summary>
    public enum ApplicationLevel
    {
        /// <summary>
        /// Standard mode
        /// </summary>
        Standard = 1,

        /// <summary>
        /// Pro mode
        /// </summary>
        Pro = 2,

        /// <summary>
        /// Enterprise mode
        /// </summary>
        Enterprise = 3,

        /// <summary>
        /// Workstation (scribe client) mode
        /// </summary>
        Workstation = 4,

        /// <summary>
        /// Hospital information system mode
        /// </summary>
        Kis = 5,

        /// <summary>
        /// Advanced (web-drive subscription) mode
        /// </summary>
        ADVANCED = 6,

        /// <summary>
        /// Web-drive transcription device mode
        /// </summary>
        WebDriveTranscriptionDevice = 7
    }
}
