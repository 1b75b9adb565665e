// Plain stand-in for an installed Dragon speech engine environment (no speech recognition here).
// An installed environment is a registry key HKLM\SOFTWARE\Dragon Stand-In\Environments\<name>;
// the settings the suite changes are values under it.
using System.Linq;
using Microsoft.Win32;

namespace Dragon.Engine
{
    public class DragonEnvironment
    {
        public const string ENVIRONMENTS_KEY = @"SOFTWARE\Dragon Stand-In\Environments";

        public string Name { get; private set; }

        private DragonEnvironment(string name)
        {
            Name = name;
        }

        /// <summary>The engine's major version (the MajorVersion value of the environment's key; 0 when it is not set).</summary>
        public int MajorVersion
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ENVIRONMENTS_KEY + "\\" + Name))
                {
                    return key?.GetValue("MajorVersion") is int version ? version : 0;
                }
            }
        }

        /// <summary>The engine's minor version (the MinorVersion value of the environment's key; 0 when it is not set).</summary>
        public int MinorVersion
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ENVIRONMENTS_KEY + "\\" + Name))
                {
                    return key?.GetValue("MinorVersion") is int version ? version : 0;
                }
            }
        }

        /// <summary>The engine's edition (the Product value of the environment's key; "" when it is not set).</summary>
        public string Product
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ENVIRONMENTS_KEY + "\\" + Name))
                {
                    return key?.GetValue("Product") as string ?? "";
                }
            }
        }

        /// <summary>Where the users live (the UsersFolder value of the environment's key; else under the local application data).</summary>
        public string UsersFolder
        {
            get
            {
                return GetValue("UsersFolder") as string ?? System.IO.Path.Combine(
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Dragon Stand-In", "Users");
            }
        }

        /// <summary>The text file the engine "hears" while its microphone is on (the DictationTextFile value; null when not set).</summary>
        public string DictationTextFile
        {
            get { return GetValue("DictationTextFile") as string; }
        }

        /// <summary>Whether a double click on a word opens the correction (the DoubleClickForCorrection value, 1 or 0).</summary>
        public bool DoubleClickForCorrection
        {
            get { return GetValue("DoubleClickForCorrection") is int value && value != 0; }
        }

        /// <summary>The files sent for transcription, with the author each came from.</summary>
        public string[] GetReceived()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ENVIRONMENTS_KEY + "\\" + Name + "\\Received"))
            {
                return key == null ? new string[0] : key.GetValueNames();
            }
        }

        private object GetValue(string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ENVIRONMENTS_KEY + "\\" + Name))
            {
                return key?.GetValue(name);
            }
        }

        /// <summary>Every environment installed on this machine, by name.</summary>
        public static DragonEnvironment[] GetInstalled()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ENVIRONMENTS_KEY))
            {
                if (key == null)
                    return new DragonEnvironment[0];
                return key.GetSubKeyNames().OrderBy(n => n).Select(n => new DragonEnvironment(n)).ToArray();
            }
        }

        /// <summary>Turns the tracking of an application's user interface on or off (1 or 0 under UITracking).</summary>
        public void SetApplicationUITracking(string application, bool enabled)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ENVIRONMENTS_KEY + "\\" + Name + "\\UITracking"))
            {
                key.SetValue(application, enabled ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        /// <summary>Sets where the roaming user profiles are kept.</summary>
        public void SetRoamingLocation(string location)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ENVIRONMENTS_KEY + "\\" + Name))
            {
                key.SetValue("RoamingLocation", location);
            }
        }
    }
}
