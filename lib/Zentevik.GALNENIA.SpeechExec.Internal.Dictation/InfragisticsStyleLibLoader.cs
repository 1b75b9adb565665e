namespace Zentevik.GALNENIA.SpeechExec.Internal.Dictation
{
    public static class InfragisticsStyleLibLoader
    {
        /// <summary>
        /// Would load the control suite's style library (.isl) embedded in the program. The control suite here is
        /// the stand-in of stubs/Infragistics, which draws standard WinForms controls and reads no style library.
        /// </summary>
        public static void tryLoadInfragisticsStyleLibraryFromExecutingAssembly()
        {
        }
    }
}
