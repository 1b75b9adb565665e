/*
 * Starts the WinForms activation starter. It records the command-line arguments, picks the UI
 * language from the registry and enables visual styles, then runs the main form built by
 * FormFactory until that form closes.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using Zentevik.GALNENIA.SpeechExec;
using System.Globalization;
using Zentevik.GALNENIA.SpeechExec.Core;
using SELive.ActivationStarter.Activation.InputArguments;
using SELive.ActivationStarter.Enums;
using Microsoft.Win32;
using SELive.ActivationStarter.Forms;
using SELive.ActivationStarter.Model;
using SELive.ActivationStarter.Resources;
using SELive.ActivationStarter.Utility;
using Trace = Zentevik.GALNENIA.SpeechExec.Trace;

namespace SELive.ActivationStarter
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string [] args)
        {
            Trace.LogEnter("SELiveActivationStarter", "Main");

            // parse all input command line arguments
            CommandLineArguments.I.SetCommandLineAfterProcessStart(args);

            // The UI culture is set before any form exists so that localized resources load in the
            // chosen language.
            SetApplicationLanguageFromRegistry();
                // Both rendering calls must precede the first window;
                // SetCompatibleTextRenderingDefault throws if a window was already created.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

            Application.Run(FormFactory.Create<FrmActivationStarterMain>());
        }

        /// <summary>
        /// Reads the Language value of the spexec key under HKEY_CLASSES_ROOT and applies it as the
        /// UI culture; if the key is missing, the culture stays unchanged.
        /// </summary>
        private static void SetApplicationLanguageFromRegistry()
        {
            Trace.LogEnter("SELiveActivationStarter", "SetApplicationLanguageFromRegistry");

            //by default english is selected
            string language = "en";
          
            // Errors are ignored and startup keeps the current culture, for example an unknown
            // culture name, or a non-string value that makes language null.
            try
            {
                using (RegistryKey speexRegistry = Registry.ClassesRoot.OpenSubKey("spexec"))
                if (null != speexRegistry)
                {
                    language = speexRegistry.GetValue("Language", "en") as string;
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(language); 
                }
            }
            catch
            {
            }

        }
    }
}
