/*
 * Callback signatures for dictation and directory change notifications, each keyed by an integer
 * directory handle, plus the conversion progress callback. Dictation events pass the dictation's
 * properties, while deletions pass only the sound file's or directory's name. The state change
 * also tells whether the directory is connected.
 */
namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    public delegate void NewDictationDelegate(int iDirectoryHandle, IDictationProperty oProperties);

    public delegate void EditedDictationDelegate(int iDirectoryHandle, IDictationProperty oProperties);

    public delegate void LockedDictationDelegate(int iDirectoryHandle, IDictationProperty oProperties);

    public delegate void UnlockedDictationDelegate(int iDirectoryHandle, IDictationProperty oProperties);

    public delegate void DeletedDictationDelegate(int iDirectoryHandle, string sSoundFileSpec);

    public delegate void DeletedDirectoryDelegate(int iDirectoryHandle, string sDirectoryName);

    public delegate void ChangedStateDirectoryDelegate(int iDirectoryHandle, string sDirectoryName, bool bConnected);

    public delegate void ConversionProgressDelegate(ConversionProgressEventArgs e);
}
