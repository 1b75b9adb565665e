using Zentevik.GALNENIA.SpeechExec.Recognition.Models;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon
{
    /// <summary>Asks the engine whether it still answers; when it does not, its subsystem is marked as crashed.</summary>
    public class DragonPinger
    {
        public void PingDragon()
        {
            bool answers = OnlineRecognizerModel.I.Engine?.IsRunning ?? false;
            DragonInitializeMarker.DragonSubSytemCrashed = !answers;
        }
    }
}
