using System;
using System.IO;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    /// <summary>
    /// Creates the WPF parts that the WinForms windows host (through an ElementHost). The code that names WPF types
    /// stays in the given delegate, so the windows themselves load and run where WPF is missing (Mono): there the
    /// WPF part is left out.
    /// </summary>
    internal static class WpfHostHelper
    {
        /// <summary>Runs <paramref name="createWpfPart"/>; false when the WPF assemblies can't be loaded.</summary>
        internal static bool TryCreate(Action createWpfPart)
        {
            try
            {
                createWpfPart();
                return true;
            }
            catch (Exception e) when (e is FileNotFoundException || e is TypeLoadException)
            {
                Trace.Log("WPF part left out: " + e.Message);
                return false;
            }
        }
    }
}
