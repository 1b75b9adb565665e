// Plain stand-in for a connected Digital Pocket Memo recorder (the device and its driver library are not rebuilt).
// No device is connected unless the DPM_STANDIN_DRIVE environment variable names an existing folder; that folder
// acts as the device's drive, and the device keeps its settings in DPMSETT.INI on that drive (name=value lines).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dpm.Device
{
    public class DpmDevice
    {
        public const string DRIVE_VARIABLE = "DPM_STANDIN_DRIVE";
        public const string SETTINGS_FILE = "DPMSETT.INI";

        private DpmDevice(string drive)
        {
            Drive = drive;
        }

        /// <summary>The connected device, or null when none is connected.</summary>
        public static DpmDevice Find()
        {
            string drive = Environment.GetEnvironmentVariable(DRIVE_VARIABLE);
            if (string.IsNullOrEmpty(drive) || !Directory.Exists(drive))
            {
                return null;
            }
            return new DpmDevice(Path.GetFullPath(drive));
        }

        /// <summary>The device's drive (its root folder).</summary>
        public string Drive { get; private set; }

        /// <summary>The settings stored on the device.</summary>
        public Dictionary<string, string> ReadSettings()
        {
            var settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string file = Path.Combine(Drive, SETTINGS_FILE);
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    int pos = line.IndexOf('=');
                    if (pos > 0)
                    {
                        settings[line.Substring(0, pos).Trim()] = line.Substring(pos + 1);
                    }
                }
            }
            return settings;
        }

        /// <summary>Stores the settings on the device, replacing the ones it had.</summary>
        public void WriteSettings(IDictionary<string, string> settings)
        {
            File.WriteAllLines(Path.Combine(Drive, SETTINGS_FILE), settings.Select(pair => pair.Key + "=" + pair.Value).ToArray());
        }

        /// <summary>Sets the device's clock.</summary>
        public void SetClock(DateTime time)
        {
            var settings = ReadSettings();
            settings["Clock"] = time.ToString("s");
            WriteSettings(settings);
        }

        /// <summary>The symbol the device's display shows last.</summary>
        public int DisplayedSymbol { get; private set; }

        public void ShowSymbol(int symbol)
        {
            DisplayedSymbol = symbol;
        }
    }
}
