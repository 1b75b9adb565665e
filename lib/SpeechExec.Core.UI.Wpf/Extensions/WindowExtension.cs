using System.Windows;

namespace SpExec.Core.UI.Wpf.Extensions
{
    public static class WindowExtension
    {
        /// <summary>Hides the window at once, then closes it.</summary>
        public static void HideAndClose(this Window window)
        {
            window.Hide();
            window.Close();
        }
    }
}
