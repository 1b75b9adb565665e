/*
 * Role values: ALL is -1, below AUTH at 0 and TRAN at 1.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms.Admin
{
    internal enum enNewUserRoleEnum
    {
        ALL = -1,
        AUTH = 0,
        TRAN = 1
    }
}
