/*
 * Defines the fixed strings of the activation command line. Parameter keywords are matched
 * case-sensitively, the prefix and action are matched ignoring case, and role values are compared
 * after upper-casing, so the role suffixes must stay upper-case.
 */
namespace SELive.ActivationStarter.Constants
{
    public sealed class CommandLineConstants
    {
        public const string SPEXEC_PROTOCOLNAME_KEYWORD = "spexec:";
        public const string ACTION_ACTIVATE_KEYWORD = "activateselive";
        public const string ACTION_ACTIVATE_SUBSCRIPTION_KEYWORD = "subscription";

        public const string PARAM_ACTIVATIONID_KEYWORD = "id";
        public const string PARAM_SUBSCRIPTIONID_KEYWORD = "subsId";
        public const string PARAM_USERINFO_KEYWORD = "extra1";
        public const string PARAM_ROLE_KEYWORD = "role";

        public const string PARAM_ROLE_AUTHOR_SUFFIX = "A";
        public const string PARAM_ROLE_TRANS_SUFFIX = "T";

        private CommandLineConstants() { }
    }
}
