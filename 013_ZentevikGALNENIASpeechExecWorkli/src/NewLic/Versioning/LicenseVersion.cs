/*
 * Wraps a license version string whose start must be a major number of one or two digits without a
 * leading zero, then a dot and one digit. Instances compare by that exact string.
 */
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Exceptions;
using System;
using System.Text.RegularExpressions;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Versioning
{
    public class LicenseVersion
    {
        const int VersionStringLength = 3;
        const char VersionSeparator = '.';

        public LicenseVersion(string version)
        {
            Trace.LogEnter(version);
            // The pattern is anchored only at the start, so anything may follow the digit after
            // the dot. "1.0", "12.3" and "2.15" pass, while "0.1", "123.4" and ".5" throw.
            if (!Regex.IsMatch(version, @"^([1-9][0-9]?\.[0-9])", RegexOptions.IgnoreCase))
            {
                throw new IncorrectVersionNumberException("Incorrect license version number format: " + version);
            }

            this.Version = version;
        }

        public string Version { get; private set; }

        /// <summary>
        /// Object.Equals is used for the null checks because testing with == here would call this
        /// operator again. Non-null values compare as plain strings, so "2.0" and "2.00" are
        /// unequal.
        /// </summary>
        public static bool operator ==(LicenseVersion a, LicenseVersion b)
        {
            if (Object.Equals(a, null) && Object.Equals(b, null))
            {
                return true;
            }

            if (Object.Equals(a, null) || Object.Equals(b, null))
            {
                return false;
            }

            return (a.Version == b.Version);
        }

        public static bool operator !=(LicenseVersion a, LicenseVersion b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // A non-LicenseVersion argument becomes null through as, and because this is never
            // null the result is then false.
            return (this == obj as LicenseVersion);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
