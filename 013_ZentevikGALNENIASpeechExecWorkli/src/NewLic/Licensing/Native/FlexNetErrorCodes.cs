/*
 * Holds the major, minor and system error the native library writes after a failure, and its
 * sequential layout keeps the fields in the order the native out parameter fills.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native
{
    using System.Runtime.InteropServices;

    using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums;

    [StructLayoutAttribute(LayoutKind.Sequential)]
    public struct FlexNetErrorCodes
    {
        public static readonly FlexNetErrorCodes Empty;

        static FlexNetErrorCodes()
        {
            Empty = new FlexNetErrorCodes();
        }

        public FlexNetMajorErrors MajorError;

        public FlexNetMinorErrors MinorError;

        public uint SystemError;

        /// <summary>
        /// Gives the three parts comma-separated, major error first.
        /// </summary>
        public override string ToString()
        {
            return MajorError + "," + MinorError + "," + SystemError;
        }
    }
}
