/*
 * Reports the worklist user role as a fixed value: UserRole always returns Author, so
 * UserRoleAsInt is that enum member's integer, IsAuthor is always true and IsTranscriptionist is
 * always false.
 */
using System.Security.Principal;
using System.Xml.Serialization;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;

namespace Zentevik.GALNENIA.SpeechExec.Worklist
{
    internal class RoleInfo
    {
        #region Ctor

        /// <summary>
        /// Private constructor, so no instance is created from outside; every member here is
        /// static.
        /// </summary>
        private RoleInfo()
        {
            Trace.LogEnter("RoleInfo", "RoleInfo");
        }
        #endregion // Ctor

        #region Public Properties

        internal static enWorklistUserRoleEnum UserRole
        {
            get
            {
                return enWorklistUserRoleEnum.Author;
            }
        }

        internal static int UserRoleAsInt
        {
            get
            {
                return (int)UserRole;
            }
        }

        internal static bool IsAuthor
        {
            get
            {
                return UserRole == enWorklistUserRoleEnum.Author;
            }
        }
        internal static bool IsTranscriptionist
        {
            get
            {
                return !(IsAuthor);
            }
        }
        #endregion // Pulic Properties
    }
}
