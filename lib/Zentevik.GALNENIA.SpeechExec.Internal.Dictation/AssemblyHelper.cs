using System.IO;
using System.Reflection;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;

namespace Zentevik.GALNENIA.SpeechExec.Internal.Dictation
{
    public static class AssemblyHelper
    {
        /// <summary>Loads an assembly the runtime could not find from the SpeechExec installation folder; null when it is not there either.</summary>
        public static Assembly LoadResourceFromSpeechExecCommonDirectory(string assemblyFullName)
        {
            string folder = CommonRegistrySettings.CommonInstance == null ? null : CommonRegistrySettings.CommonInstance.InstallationPath;
            if (string.IsNullOrEmpty(folder))
                return null;
            string file = Path.Combine(folder, new AssemblyName(assemblyFullName).Name + ".dll");
            return File.Exists(file) ? Assembly.LoadFrom(file) : null;
        }
    }
}
