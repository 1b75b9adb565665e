/*
 * Command-line entry point that reads a command name from the first argument, checks that the
 * argument count fits that command, and runs one configuration task: toggling Dragon UI tracking,
 * updating a dictation property XML file, changing roaming settings behind a progress form, or
 * writing a string value under HKEY_LOCAL_MACHINE. Failures end the process through
 * Environment.Exit with a code a caller can test: 1 for a wrong argument count, 2 for an unknown
 * command, 3 for an exception inside a task, and 500 or 502 from the roaming path.
 */
using Zentevik.GALNENIA.SpeechExec.Common.Forms;
using Zentevik.GALNENIA.SpeechExec.Common.Resources;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Recognition.Dragon;
using Zentevik.GALNENIA.SpeechExec.Recognition.Helpers;
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.SpeechExecConfigurationTool.Tracing;

namespace Zentevik.GALNENIA.SpeechExec.SpeechExecConfigurationTool
{
    public static class Program
    {
        /// <summary>
        /// File name of the assembly that holds Program, taken from its location; AppPath below is
        /// the folder that contains it.
        /// </summary>
        public static readonly string AppName = Path.GetFileName(Assembly.GetAssembly(typeof(Program)).Location);
        public static readonly string AppPath = Path.GetDirectoryName(Assembly.GetAssembly(typeof(Program)).Location);

        /// <summary>
        /// Command name for the registry write; because it is a const it can serve as a case label
        /// in Main.
        /// </summary>
        public const string SetLocalMachineRegistryValue = "SetLocalMachineRegistryValue";

        /// <summary>
        /// Carries the roaming settings argument from Main to dlg_SecondPaint, whose event-handler
        /// signature has no room for it.
        /// </summary>
        private static string arg;

        private static void Main(string[] args)
        {
            // Environment.Exit does not return, so past this block args holds at least one element
            // and args[0] can be read.
            if (args == null || args.Length == 0)
            {
                // We don't need a detailed log here
                // checkmarx Log_Forgery
                Trace.LogError("Arguments is null or number of arguments are invalid. Need more than one argument.");
                Environment.Exit(1);
            }

            // Any failure while building or writing this debug line is swallowed, so logging
            // cannot stop the command from running.
            try
            {
                // Builds a format string with one placeholder per argument, e.g. two arguments
                // give "args[0] : {0}, args[1] : {1}", which is passed together with the
                // arguments.
                string argsLog = "";
                for (int i = 0; i < args.Length; i++)
                {
                    argsLog += "args[" + i +"] : {" + i +"}, ";
                }
                argsLog = argsLog.Substring(0, argsLog.Length - 2); // truncate ", "
                Trace.LogDebug("SpeechExecConfigurationTool.Main " + argsLog, args);
            }
            catch { }

            switch (args[0])
            {
                case "TurnOnDragonUITracking":
                case "TurnOffDragonUITracking":
                    // Exactly two arguments: the command itself and args[1], which is handed to
                    // the tracking manager.
                    if (args.Length != 2)
                    {
                        Trace.LogError("Number of arguments(" + args.Length + ") are invalid. Need exactly 2 arguments.");
                        Environment.Exit(1);
                    }

                    try
                    {
                        // The on/off flag comes from the command name: TurnOnDragonUITracking
                        // compares equal and gives true, while TurnOffDragonUITracking gives
                        // false.
                        DragonUITrackingManager.SetUITrackingForAllInstalledDragonEnvironments(args[1],
                            args[0].CompareTo("TurnOnDragonUITracking") == 0);
                    }
                    catch (Exception exception)
                    {
                        Trace.LogError(exception);
                        Environment.Exit(3);
                    }
                    break;

                case "TURN_OFF_DRAGON_UITRACKING_FOR_ALL_INSTALLED_DRAGON":
                    // Takes no further arguments and ignores any extra ones; exceptions from this
                    // call are not caught in Main.
                    DragonUITrackingManager.SetUITrackingForAllInstalledDragonEnvironmentsInAllSeApplications(false);
                    break;

                case "UpdateDictPropConfXml":
                    String filepath = null;
                    String lang_id = null;
                    // filepath and lang_id stay null only on the error path, which exits before
                    // XmlUpdater is reached.
                    if (args.Length == 3)
                    {
                        filepath = args[1];
                        lang_id = args[2];
                    }
                    else
                    {
                        Trace.LogError("Number of arguments(" + args.Length + ") are invaid. Need exactly 3 arguments.");
                        Environment.Exit(1);
                    }
                    XmlUpdater.UpdateDictationPropertyConfigXml(filepath, lang_id);
                    break;

                case "ChangeRoamingSettings":
                    if (args.Length != 3)
                    {
                        Trace.LogError("Number of arguments(" + args.Length + ") are invaid. Need exactly 3 arguments.");
                        Environment.Exit(1);
                    }

                    // A culture that cannot be set is only logged; the roaming update still runs
                    // under the current UI culture.
                    try
                    {
                        Thread.CurrentThread.CurrentUICulture = CultureInfoManager.getCultureInfo(args[2]);
                    }
                    catch (Exception loggingexception)
                    {
                        Trace.LogError(loggingexception);
                    }

                    arg = args[1];
                    // Application.Run blocks while the progress form is shown, and dlg_SecondPaint
                    // ends the process with Environment.Exit, so the break below is reached only
                    // if the form closes without that handler finishing.
                    var dlg = new FrmProgressForm {StartPosition = FormStartPosition.CenterScreen};

                    dlg.SecondPaint += dlg_SecondPaint;
                    Application.Run(dlg);
                    break;

                case SetLocalMachineRegistryValue:
                    if (args.Length != 4)
                    {
                        Trace.LogError("Number of arguments(" + args.Length + ") are invaid. Need exactly 4 arguments.");
                        Environment.Exit(1);
                    }

                    string keyPath = args[1];
                    string keyName = args[2];
                    string keyValue = args[3];

                    try
                    {
                        // CreateSubKey opens the key under HKEY_LOCAL_MACHINE or creates it if it
                        // is missing, and the value is always written as a string; a denied write
                        // lands in the catch and exits with code 3.
                        Microsoft.Win32.Registry.LocalMachine.CreateSubKey(keyPath).SetValue(keyName, keyValue);
                    }
                    catch (Exception exception)
                    {
                        Trace.LogError(exception);
                        Environment.Exit(3);
                    }
                    break;

                default:

                    // Unknown commands exit with 2, so a caller can tell them apart from the
                    // wrong-count code 1.
                    Trace.LogError("Arguments[0] is invalid. (" + args[0] + ")");
                    Environment.Exit(2);
                    break;
            }
        }

        private static void dlg_SecondPaint(object sender, EventArgs e)
        {
            try
            {
                // Processes pending window messages so the form is drawn before the blocking
                // roaming update starts.
                Application.DoEvents();

                DragonWrapper.DenyCompatibilityModuleReparation = true;

                // The return value of UpdateRoamingSettings becomes the process exit code, so
                // nothing after this line runs when the update succeeds.
                Environment.Exit(SingletonManager.DragonWrapper.UpdateRoamingSettings(arg));
            }
            catch (Exception newException)
            {
                Trace.LogError(newException);

                // 502 marks an UnauthorizedAccessException wrapped as the inner exception; any
                // other failure gives 500.
                if (newException.InnerException != null && newException.InnerException is UnauthorizedAccessException)
                {
                    Environment.Exit(502);
                }
                else
                {
                    Environment.Exit(500);
                }
            }
        }
    }
}
