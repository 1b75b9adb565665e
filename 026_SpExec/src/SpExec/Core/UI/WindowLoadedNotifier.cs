using System;
using Zentevik.GALNENIA.SpeechExec;

namespace SpExec.Core.UI
{
    /// <summary>
    /// Static class with delegate helper, used to close all Windows on force close of SpeechExec.
    /// Lets the implemented windows register and in case of termination perform
    /// some 'handling' of the situation.
    /// </summary>
    public static class WindowLoadedNotifier
    {
        public static event Action<IWindow> WindowLoaded;

        /// <summary>
        /// Invoked each time a window gets created and clled Show() or ShowDialog()
        /// </summary>
        /// <param name="window"></param>
        public static void NotifyWindowLoaded(IWindow window)
        {
            Trace.LogEnter("WindowLoadedNotifier", "NotifyWindowLoaded");

            if (WindowLoaded != null)
                WindowLoaded(window);
        }
    }
}
