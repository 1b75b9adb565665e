/*
 * Wraps the Windows calls the application needs: user32 functions to enumerate windows, read their
 * titles and owning process and bring one to the front, a kernel32 lookup that expands short path
 * names, and sound playback through System.Media.
 */
using System;
using System.IO;
using System.Media;
using System.Runtime.InteropServices;
using System.Text;

namespace Zentevik.GALNENIA.SpeechExec.Common.API
{
    /// <summary>The operating system calls the application makes: window enumeration and activation, sounds, long path names.</summary>
    public static class APIHelper
    {
        /// <summary>
        /// The callback returns true to continue enumerating; the same lParam reference reaches
        /// every call.
        /// </summary>
        public delegate bool EnumWindowsProcType(IntPtr hWnd, ref IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool EnumWindows(EnumWindowsProcType lpEnumFunc, ref IntPtr lParam);

        /// <summary>
        /// Writes at most nMaxCount characters, including the terminating null, into the builder
        /// and returns the count copied.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll")]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        [DllImport("user32.dll")]
        public static extern bool IsIconic(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool OpenIcon(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// The Unicode entry point is named explicitly so the wide variant is bound.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetLongPathNameW")]
        private static extern int GetLongPathNameNative(string shortPath, StringBuilder longPath, int bufferLength);

        /// <summary>The path with its short (8.3) names expanded; paths without short names stay as they are.</summary>
        public static string GetLongPathName(string path)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return path;
            var buffer = new StringBuilder(1024);
            // The call returns the copied length without the terminator when it fits, the needed
            // size when the buffer is too small, and 0 on failure such as a missing path; a needed
            // size of 1500 fails the check and the path comes back unchanged.
            int length = GetLongPathNameNative(path, buffer, buffer.Capacity);
            return length > 0 && length < buffer.Capacity ? buffer.ToString() : path;
        }

        public static void Beep()
        {
            SystemSounds.Beep.Play();
        }

        /// <summary>Plays the wave file; without <see cref="sndPlaySoundFlags.SND_NODEFAULT"/> a file that can't be played gives the default sound.</summary>
        public static bool sndPlaySound(string fileSpec, sndPlaySoundFlags flags)
        {
            try
            {
                using (var player = new SoundPlayer(fileSpec))
                {
                    if ((flags & sndPlaySoundFlags.SND_ASYNC) != 0)
                        player.Play();
                    else
                        player.PlaySync();
                }
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is InvalidOperationException || ex is ArgumentException)
            {
                // Only I/O, invalid-operation and argument errors end up here; any other exception
                // reaches the caller.
                if ((flags & sndPlaySoundFlags.SND_NODEFAULT) == 0)
                    SystemSounds.Beep.Play();
                return false;
            }
        }
    }
}
