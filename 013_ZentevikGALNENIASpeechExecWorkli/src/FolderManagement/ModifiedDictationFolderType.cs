/*
 * Three folder kinds; TypistTrayInputFolder is 0 and the default, and Other is 2.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement
{
    internal enum ModifiedDictationFolderType { TypistTrayInputFolder, WaitingList, Other }
}
