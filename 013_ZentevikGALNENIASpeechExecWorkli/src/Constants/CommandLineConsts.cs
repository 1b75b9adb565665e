namespace Zentevik.GALNENIA.SpeechExec.Worklist.Constants
{
    /// <summary>
    /// Contains constant for command line parameters for SpeechExec software
    /// </summary>
    internal sealed class CommandLineConsts
    {
        /// <summary>
        /// Command line switch /systemadmin -- shall report that worklist is
        /// started as system admin
        /// </summary>
        internal const string SYSADMIN = " /systemadmin ";

        /// <summary>
        /// Command line switch /useradmin -- shall report that worklist is started as
        /// user admin
        /// </summary>
        internal const string USERADMIN = " /useradmin ";

        /// <summary>
        /// Command line switch /h -- Hidden, worklist is started in hidden mode
        /// </summary>
        internal const string HIDDENMODE = " /h ";

        /// <summary>
        /// Command line switch /p -- DPM_PROTECTED, shall report that worklist
        /// started in protected DPM mode
        /// </summary>
        internal const string DPM_PROTECTED = " /p ";

        /// <summary>
        /// Command line switch /v -- VIEW_PROTECTED, shall report that worklist
        /// started in view protected DPM mode
        /// </summary>
        internal const string VIEW_PROTECTED = " /v ";

        /// <summary>
        /// Command line switch /w -- WAIT_AT_STARTUP
        /// </summary>
        internal const string WAIT_AT_STARTUP = " /w";

        /// <summary>
        /// Command line switch to update the registry keys.
        /// Example : /update_regkeys=my_reg_keys.ini
        /// </summary>
        internal const string UPDATE_REGKEYS = " /update_regkeys=";

        internal const string ACTIVATESELIVE_ACTIVATIONID = " /activateselive:";
        internal const string ACTIVATESELIVE_SUBSCRIPTIONID = " /subscription:";
        internal const string ACTIVATESELIVE_USERINFO = " /extra1:";

        internal const string FORCED_HIDDEN_MODE = " /forcedhidden ";
    }
}
