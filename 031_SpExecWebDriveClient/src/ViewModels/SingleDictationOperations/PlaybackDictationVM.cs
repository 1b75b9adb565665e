using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec;
using SpExec.WebDrive.Client.Exceptions;
using SpExec.WebDrive.Client.Helpers;
using SpExec.WebDrive.Client.Interfaces;

namespace SpExec.WebDrive.Client.ViewModels.SingleDictationOperations
{
    /// <summary>
    /// ViewModel for dictation playback feacture
    /// </summary>
    public class PlaybackDictationVM : SingleDictationOperationVMBase
    {
        public PlaybackDictationVM(IWebDriveViewBase playbackDictationView):base(playbackDictationView)
        {
            Trace.LogEnter("PlaybackDictationVM", "PlaybackDictationVM");
        }
        /// <summary>
        /// Plays a dictation
        /// </summary>
        /// <param name="dictationFilePath">dictation file path</param>
        public bool Playback(string dictationFilePath)
        {
            Trace.LogEnter("PlaybackDictationVM", "Playback", "{0}", dictationFilePath);

            return DoOperation(dictationFilePath, OfflineFunction, OnlineFunction);
        }

        /// <summary>
        /// Function that is executed when WebDrive is in offline mode.
        /// Plays the dictation from cache.
        /// </summary>
        /// <param name="dictationFilePath">The dictation file path.</param>
        /// <returns>
        ///   <c>true</c> if offline playback is sucessful; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="OfflineModeException"></exception>
        public bool OfflineFunction(string dictationFilePath)
        {
            Trace.LogEnter("PlaybackDictationVM", "OfflineFunction", "{0}", dictationFilePath);

            if (ObjectFactory.GetInstance<LocalCacheHelper>().IsAudioFileProperlyDownloaded(dictationFilePath, _webDriveViewBase))
            {
                //PLay dictation file from WebDrive
                _webDriveViewBase.SetDictationFileSpec(dictationFilePath);

                return true;
            }
            else
            {
                throw new OfflineModeException();
            }
        }

        /// <summary>
        /// Function that is executed when WebDrive is online mode.
        /// Obtains the missing dictation files from the remote server.
        /// </summary>
        /// <param name="dictationFilePath">The path of dictation to play.</param>
        /// <returns>
        ///   <c>true</c> if dictation could be played back without errors; otherwise false
        /// </returns>
        public bool OnlineFunction(string dictationFilePath)
        {
            Trace.LogEnter("PlaybackDictationVM", "OnlineFunction", "{0}", dictationFilePath);

            dictationFilePath = ObjectFactory.GetInstance<WebDriveUtility>().ObtainMissingDictationFiles(dictationFilePath, _webDriveViewBase, true, GetWebDriveFileTypes.Xml | GetWebDriveFileTypes.Audio | GetWebDriveFileTypes.Document);

            if (string.IsNullOrEmpty(dictationFilePath))
            {
                _webDriveViewBase.ShowErrorDialog(SpExec.WebDrive.Client.Properties.Resources.ErrorDictationDeleted);
                return false;
            }

            return true;
        }

    }
}
