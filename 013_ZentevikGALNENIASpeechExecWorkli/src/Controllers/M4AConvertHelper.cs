/*
 * Converts an M4A audio file to WAV by running an external decoder process and waiting for it to
 * finish. ConvertM4AToWav checks that the source exists, GetCmdLine picks the decoder and builds
 * its arguments, and Convert runs it hidden, treating a nonzero exit code as failure. The command
 * line comes first from a per-user registry key holding a tool path and an argument template with
 * two placeholders. Only when that key cannot be opened does it fall back to a fixed decoder
 * executable under the local application data folder. ShowHelp is a separate entry point that
 * shows an error dialog with a help link.
 */
using System;
using System.Diagnostics;
using System.IO;

using Microsoft.Win32;


using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Worklist.Resources;
using System.Windows.Forms;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    internal class M4AConvertHelper
    {
        /// <summary>
        /// Executable path and argument string built by GetCmdLine and consumed by Convert.
        /// </summary>
        private class CommandLine
        {
            internal string ToolFileSpec { get; set; }
            internal string CmdLineArgs { get; set; }
        }

        /// <summary>
        /// Used as the subfolder name in the fallback decoder path; the registry key path in
        /// GetBaseKey ends in the same name, written out as a literal.
        /// </summary>
        private const string AACDecoder = "AACDecoder";
        private const string RegValueNameAACDecFileSpec = "AACDecoderFileSpec";
        private const string RegValueNameAACDecCmdLineArgs = "AACDecoderCommandLineArguments";

        /// <summary>
        /// Placeholders in the registry argument template, matched case-insensitively in
        /// ResolveCmdLineArgs and replaced by the quoted source and destination paths.
        /// </summary>
        private const string PlaceholderNameM4AInputFileSpec = "%SE_M4A_INFILE%";
        private const string PlaceholderNameWavOutputFileSpec = "%SE_WAV_OUTFILE%";

        private const string NeroAACDecExeFileName = "NeroAACDec.exe";

        /// <summary>
        /// Any exception, including the FileNotFoundException raised here, is rethrown as
        /// ConvertM4AException, so callers need to catch only that type.
        /// </summary>
        internal void ConvertM4AToWav(string sourceM4aFileSpec, string destWavFileSpec)
        {
            Trace.LogEnter("M4AConvertHelper", "ConvertM4AToWav");

            try
            {
                // Checked before launching anything, so a missing source is reported as
                // file-not-found rather than as a decoder failure.
                if (!DirectoryHelper.CommonFastFileExists(sourceM4aFileSpec))
                    throw new FileNotFoundException(
                        string.Format(
                            Common.Resources.CommonStrings.MESSAGE_ERROR_FILE_CANNOT_BE_FOUND,
                            sourceM4aFileSpec));

                CommandLine cmdLine = GetCmdLine(
                    sourceM4aFileSpec,
                    destWavFileSpec);

                Convert(cmdLine);
            }
            catch (Exception ex)
            {
                // The original message is used as both the plain and the localized text, and the
                // original exception is kept as the inner exception.
                throw new ConvertM4AException(
                    ex.Message,
                    ex.Message,
                    ex);
            }
        }

        /// <summary>
        /// Shows a modal error dialog owned by the current top-most form, with a single OK button
        /// and a help link.
        /// </summary>
        internal void ShowHelp(string message)
        {
            Trace.LogEnter("M4AConvertHelper", "ShowHelp");

            using (Zentevik.GALNENIA.SpeechExec.UICommon.Forms.FrmMessageWithLink frmMsgBox =
                        new Zentevik.GALNENIA.SpeechExec.UICommon.Forms.FrmMessageWithLink())
            {
                frmMsgBox.Text = SpExec.Core.UI.Resources.Strings.ERROR_GENERIC_TITLE;
                frmMsgBox.Icon = System.Drawing.SystemIcons.Error;

                frmMsgBox.Message = message;
                frmMsgBox.MessageBoxButtons = MessageBoxButtons.OK;
                frmMsgBox.LinkText = Common.Resources.CommonStrings.TEXT_HELP;

                // The lambda captures frmMsgBox and can only fire while ShowDialog is running,
                // which is before the using block disposes the form.
                frmMsgBox.LinkCallback += () =>
                {
                    frmMsgBox.ShowHelp(139);
                };

                frmMsgBox.ShowDialog(Forms.FormManager.I.TopMostForm);
            }
        }

        /// <summary>
        /// Starts the decoder without a shell or a window and blocks until it exits.
        /// </summary>
        private void Convert(CommandLine cmdLine)
        {
            ProcessStartInfo psi = new ProcessStartInfo(cmdLine.ToolFileSpec, cmdLine.CmdLineArgs);
            // UseShellExecute must be false for CreateNoWindow to take effect; ErrorDialog false
            // keeps Windows from showing its own dialog when the start fails.
            psi.UseShellExecute = false;
            psi.ErrorDialog = false;
            psi.CreateNoWindow = true;

            Process conversionProcess = new Process();
            conversionProcess.StartInfo = psi;

            try
            {
                // Start failures, such as an executable that cannot be run, are rewrapped with the
                // generic cannot-convert message and the cause as the inner exception.
                conversionProcess.Start();
            }
            catch (Exception ex)
            {
                throw new Exception(WLStrings.MESSAGE_ERROR_CANNOT_CONVERT_M4A_FILE, ex);
            }

            // Waits with no timeout, so a hanging decoder also blocks the caller.
            conversionProcess.WaitForExit();

            // Success is judged only by exit code 0; the WAV file itself is not checked here.
            if (conversionProcess.ExitCode != 0)
                throw new Exception(WLStrings.MESSAGE_ERROR_CANNOT_CONVERT_M4A_FILE);
        }

        /// <summary>
        /// The registry takes priority. If the key exists but its values are invalid, the exception
        /// propagates and the fallback executable is not tried.
        /// </summary>
        private CommandLine GetCmdLine(string sourceM4aFileSpec, string destWavFileSpec)
        {
            Trace.LogEnter("M4AConvertHelper", "GetCmdLine");

            CommandLine cmdLine = TryToCreateCmdLineFromRegistry(sourceM4aFileSpec, destWavFileSpec);

            if (cmdLine != null)
                return cmdLine;

            // The fallback path is the local application data folder combined with the fixed
            // vendor and product subfolders, the AACDecoder folder and NeroAACDec.exe.
            string toolFileSpec = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Zentevik Speech\\SpeechExec",
                M4AConvertHelper.AACDecoder,
                M4AConvertHelper.NeroAACDecExeFileName);

            if (!DirectoryHelper.CommonFastFileExists(toolFileSpec))
                throw new Exception(WLStrings.MESSAGE_ERROR_CANNOT_CONVERT_M4A_FILE);

            // Fallback arguments use fixed switches, for example -if "C:\in.m4a" -of "C:\out.wav".
            return new CommandLine()
            {
                ToolFileSpec = toolFileSpec,
                CmdLineArgs = string.Format("-if \"{0}\" -of \"{1}\"", sourceM4aFileSpec, destWavFileSpec)
            };
        }

        /// <summary>
        /// Try to get command line from the registry.
        /// NULL will be returned, if registry key is missing.
        /// If registry key is NOT missing, but some values are invalid,
        /// then a CANNOT_CONVERT exception will be thrown.
        /// </summary>
        private CommandLine TryToCreateCmdLineFromRegistry(string sourceM4aFileSpec, string destWavFileSpec)
        {
            Trace.LogEnter("M4AConvertHelper", "TryToCreateCmdLineFromRegistry");

            // A null key means the registry has nothing configured, and the caller switches to the
            // fallback executable.
            RegistryKey baseKey = GetBaseKey();

            if (baseKey == null)
                return null;

            // The as-cast turns a missing or non-string value into null before the existence
            // check.
            string toolFileSpec = GetRegValue(baseKey, RegValueNameAACDecFileSpec) as string;

            if (!DirectoryHelper.CommonFastFileExists(toolFileSpec))
                throw new Exception(WLStrings.MESSAGE_ERROR_CANNOT_CONVERT_M4A_FILE);

            // A missing or non-string template becomes null here and is rejected by
            // ResolveCmdLineArgs.
            string tmpCmdLineArgs = GetRegValue(baseKey, RegValueNameAACDecCmdLineArgs) as string;

            string cmdLineArgs = ResolveCmdLineArgs(tmpCmdLineArgs, sourceM4aFileSpec, destWavFileSpec);

            return new CommandLine()
            {
                ToolFileSpec = toolFileSpec,
                CmdLineArgs = cmdLineArgs
            };
        }

        /// <summary>
        /// Get base registry key. NULL will be returned if missing.
        /// </summary>
        private RegistryKey GetBaseKey()
        {
            Trace.LogEnter("M4AConvertHelper", "GetBaseKey");

            // Stays null when the key does not exist (OpenSubKey returns null) or when opening
            // throws, so both cases look the same to the caller.
            RegistryKey baseKey = null;

            try
            {
                string regKeyPath = "SOFTWARE\\Zentevik Speech\\SpeechExec\\AACDecoder";

                // The single-argument OpenSubKey opens the key under HKEY_CURRENT_USER read-only.
                baseKey = Registry.CurrentUser.OpenSubKey(regKeyPath);
            }
            catch
            {
                // registry read issue or key not exist...
            }

            return baseKey;
        }

        /// <summary>
        /// Read value from registry. NULL will be returned if reg key or reg value is missing.
        /// </summary>
        private object GetRegValue(RegistryKey baseKey, string regValueName)
        {
            Trace.LogEnter("M4AConvertHelper", "GetRegValue");

            // GetValue returns null for an absent value name, and read errors are swallowed into
            // null as well.
            if (baseKey != null)
            {
                try
                {
                    return baseKey.GetValue(regValueName);
                }
                catch
                {
                }
            }

            return null;
        }

        /// <summary>
        /// The regValCmdLineArgs value is stored in Registry under HKCU,
        /// so user is able to change it and that is the reason why we need to
        /// validate it here.
        /// The returned value is the command line argumets with replaced placeholders.
        /// </summary>
        private string ResolveCmdLineArgs(string cmdLineArgs, string sourceM4aFileSpec, string destWavFileSpec)
        {
            Trace.LogEnter("M4AConvertHelper", "ResolveCmdLineArgs");

            // A null, empty or whitespace-only template is treated like a broken configuration and
            // raises the cannot-convert error.
            if (String.IsNullOrWhiteSpace(cmdLineArgs))
                throw new Exception(WLStrings.MESSAGE_ERROR_CANNOT_CONVERT_M4A_FILE);

            // The search runs on an upper-cased copy, but the index is used on the original
            // string, which relies on ToUpperInvariant keeping the length unchanged. Only the
            // first occurrence of each placeholder is replaced.
            int idxM4aInFile = cmdLineArgs.ToUpperInvariant().IndexOf(PlaceholderNameM4AInputFileSpec.ToUpperInvariant());

            if (idxM4aInFile < 0)
                throw new Exception(WLStrings.MESSAGE_ERROR_CANNOT_CONVERT_M4A_FILE);

            // Example: "-x %se_m4a_infile% -o %SE_WAV_OUTFILE%" with source C:\a.m4a becomes "-x
            // "C:\a.m4a" -o %SE_WAV_OUTFILE%", and the output placeholder is substituted next.
            cmdLineArgs = cmdLineArgs
                .Remove(idxM4aInFile, PlaceholderNameM4AInputFileSpec.Length)
                .Insert(idxM4aInFile, "\"" + sourceM4aFileSpec + "\"");

            int idxWavOutFile = cmdLineArgs.ToUpperInvariant().IndexOf(PlaceholderNameWavOutputFileSpec.ToUpperInvariant());

            if (idxWavOutFile < 0)
                throw new Exception(WLStrings.MESSAGE_ERROR_CANNOT_CONVERT_M4A_FILE);

            // A template without the output placeholder is rejected even though the input
            // placeholder was already substituted.
            cmdLineArgs = cmdLineArgs
                .Remove(idxWavOutFile, PlaceholderNameWavOutputFileSpec.Length)
                .Insert(idxWavOutFile, "\"" + destWavFileSpec + "\"");

            return cmdLineArgs;
        }

        /// <summary>
        /// The extension comparison ignores case, so "X.M4A" matches. "x.m4a.bak" and names without
        /// an extension do not.
        /// </summary>
        internal static bool IsM4aFile(string fileSpec)
        {
            Trace.LogEnter("M4AConvertHelper", "IsM4aFile");

            return
                string.Compare(Path.GetExtension(fileSpec), ".m4a", true) == 0;
        }
    }
}
