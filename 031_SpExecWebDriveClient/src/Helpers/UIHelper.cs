using SpExec.WebDrive.Client.Interfaces;
using SpExec.WebDrive.LocalCache.Interfaces;
using SpExec.WebDrive.LocalCache.Repositories;
using Zentevik.GALNENIA.SpeechExec;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace SpExec.WebDrive.Client.Helpers
{
    /// <summary>What the dictation list shows of web-drive dictations.</summary>
    public class UIHelper
    {
        /// <summary>
        /// Whether the dictation arrived from the web drive and has not been saved here since (the local cache's
        /// 'newly arrived' mark); a local dictation never is.
        /// </summary>
        public virtual bool IsNewlyArrived(string dictationFilePath, IWebDriveViewBase webDriveViewBase, enDictationState state, enWorklistUserRoleEnum role)
        {
            Trace.LogEnter("UIHelper", "IsNewlyArrived", "{0}", dictationFilePath);

            WebDriveUtility utility = ObjectFactory.GetInstance<WebDriveUtility>();
            if (!utility.IsWebDrivePath(dictationFilePath))
                return false;

            return ObjectFactory.GetInstance<ILocalCacheRepository, LocalCacheRepository>()
                .GetCacheItemNewlyArrivedValue(utility.ConstructDictationCacheItem(dictationFilePath, webDriveViewBase));
        }
    }
}
