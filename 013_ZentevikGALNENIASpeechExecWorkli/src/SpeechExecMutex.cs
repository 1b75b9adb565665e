/*
 * Holds five constant name strings for named mutexes; as consts their values are compiled into
 * each use, and another process must use the identical string to refer to the same named mutex.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist
{
    sealed internal class SpeechExecMutex
    {
        #region Static Readonly Fields

        internal const string SPEECHEXEC_COMMON_MUTEX_NAME = "SpeechExec_1234567890987654321";
        internal const string SPEECHEXEC_DICT_MUTEX_NAME = "SpeechExecDictate_987654321";
        internal const string SPEECHEXEC_TRAN_MUTEX_NAME = "SpeechExecTranscribe_432198765";
        internal const string DPM_CONNECT_PRO_MUTEX_NAME = "DpmConnectPro_1234567890987654321"; 
        internal const string SPEECHEXEC_PRELOADER_MUTEX_NAME = "SpeechExec_Preload_1234567890987654321";
        #endregion // Static Readonly Fields
    }
}
