using System.Globalization;
using System.Threading;

namespace Zentevik.GALNENIA.SpeechExec.Common.Resources
{
    /// <summary>The UI culture of the product.</summary>
    public static class CultureInfoManager
    {
        private static CultureInfo s_current;

        /// <summary>The culture chosen with <see cref="changeCulture"/>; else the thread's UI culture.</summary>
        public static CultureInfo CurrentSpeechExecCultureInfo
        {
            get { return s_current ?? Thread.CurrentThread.CurrentUICulture; }
        }

        /// <summary>The culture of a name ("de", "en-US"); the invariant culture for an empty or unknown name.</summary>
        public static CultureInfo getCultureInfo(string name)
        {
            try
            {
                return string.IsNullOrEmpty(name) ? CultureInfo.InvariantCulture : CultureInfo.GetCultureInfo(name);
            }
            catch (CultureNotFoundException)
            {
                return CultureInfo.InvariantCulture;
            }
        }

        /// <summary>Makes the culture of that name the UI culture of the product and the current thread.</summary>
        public static void changeCulture(string name)
        {
            s_current = getCultureInfo(name);
            Thread.CurrentThread.CurrentUICulture = s_current;
        }
    }
}
