/*
 * Holds string constants for settings files, Active Directory lookups and the licence tool.
 * Because C# constants are copied into every assembly that uses them, changing one means
 * rebuilding those assemblies.
 */
namespace Zentevik.GALNENIA.SpeechExec.Common.Constants
{
    /// <summary>Fixed strings: file extensions, Active Directory names, tool names.</summary>
    public static class StringConstants
    {
        /// <summary>The extension of a user's settings file (&lt;user name&gt;.sef in the user root folder).</summary>
        public const string SETTINGS_FILE_EXTENSION = ".sef";
        public const string COPYRIGHT_YEAR = "2024";
        public const string ERR_CLIPBOARD_OPERATION_FAILED = "Clipboard operation failed.";

        public const string AD_ROOT_PATH = "LDAP://";
        public const string AD_ROOTDSE_PATH = "LDAP://RootDSE";
        public const string AD_NAMINGCONTEXTS = "namingContexts";
        public const string AD_OBJECTCATEGORY = "objectCategory";
        public const string AD_GROUP = "group";
        public const string AD_PERSON = "person";
        public const string AD_CONTAINER = "container";
        public const string AD_ORGANIZATIONALUNIT = "organizationalUnit";
        public const string AD_DOMAINDNS = "domainDNS";
        public const string AD_CN = "cn";
        public const string AD_MEMBER = "member";
        public const string AD_SAMACCOUNTNAME = "sAMAccountName";
        public const string AD_DISPLAYNAME = "displayName";
        /// <summary>
        /// A user's primary group, usually Domain Users, is not listed in that group's member
        /// attribute; primaryGroupID holds its relative id instead, so a membership check that
        /// reads only member misses it.
        /// </summary>
        public const string AD_PRIMARYGROUPID = "primaryGroupID";
        public const string AD_DOMAIN_USERS_GROUP = "Domain Users";

        /// <summary>The dongle licence tool and its parameters (part 023 parses them).</summary>
        public const string SMARTKEYLICENSETOOL_APP_NAME = "SmartKeyLicenseTool.exe";
        /// <summary>
        /// These are the arguments given to the licence tool, along with one of the three product
        /// names below.
        /// </summary>
        public const string SMARTKEYLICENSETOOL_PARAM_DOWNLOAD = "download";
        public const string SMARTKEYLICENSETOOL_PARAM_UPLOAD = "upload";
        public const string SMARTKEYLICENSETOOL_PARAM_HIDDEN = "hidden";
        public const string SMARTKEYLICENSETOOL_PARAM_PRODUCT_NAME_PRODICTATE = "SpeechExec Pro Dictate";
        public const string SMARTKEYLICENSETOOL_PARAM_PRODUCT_NAME_PROTRANSCRIBE = "SpeechExec Pro Transcribe";
        public const string SMARTKEYLICENSETOOL_PARAM_PRODUCT_NAME_TRANSCRIBE = "SpeechExec Transcribe";
    }
}
