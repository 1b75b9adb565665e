/*
 * Fills the context of each Application Insights telemetry item with identifiers and device
 * details. SEProTelemetry.Initialize registers an instance on the global configuration. Its
 * session GUID lasts for the lifetime of that instance, and the machine GUID, manufacturer and
 * model are looked up once and cached in fields. User id, OS text and entry-assembly version are
 * recomputed on every call. Each lookup goes through SafeGet, which turns a thrown exception into
 * the fallback "x" instead of letting it escape.
 */
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.Extensibility.Implementation;
using Microsoft.Win32;
using System;
using System.Globalization;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace Zentevik.GALNENIA.SpeechExec.Analytics
{
    public class SPSTelemetryInitializer : ITelemetryInitializer
    {
        /// <summary>
        /// GetMachineGuidFromRegistry returns this whenever MachineGuid cannot be read or is blank.
        /// </summary>
        public const string MACHINE_GUID_DEFAULT_VALUE = "default";

        /// <summary>
        /// Cache fields: null means not yet looked up. Once filled, they are reused for every later
        /// item handled by this instance.
        /// </summary>
        private string _SessionId;
        private string _DeviceId;
        private string _DeviceManufacturer;
        private string _DeviceName;

        public SPSTelemetryInitializer()
        {
            // One GUID per instance, so every item processed by this initializer shares the same
            // session id.
            _SessionId = Guid.NewGuid().ToString(); // session id: preserve it until app restart
        }

        /// <summary>
        /// Runs for each telemetry item. opCount records how far the assignments got, so the error
        /// log shows which step threw. It ends at 1000 when all steps ran, and stays at 1 when
        /// Context or Device is null and nothing is set.
        /// </summary>
        public void Initialize(ITelemetry telemetry)
        {
            Trace.LogEnter(nameof(SPSTelemetryInitializer), nameof(Initialize));
            int opCount = 0;
            string fileVer = "0.0.0.0";
            try
            {
                if (telemetry == null) { throw new ArgumentNullException(nameof(telemetry)); }
                ++opCount;
                if (telemetry.Context != null && telemetry.Context.Device != null)
                {
                    ++opCount;
                    telemetry.Context.Cloud.RoleName = "x";

                    ++opCount;
                    telemetry.Context.Cloud.RoleInstance = "x";

                    ++opCount;
                    var userId = SafeGet(GetUserId);// unique identifier
                    ++opCount;
                    telemetry.Context.User.Id = userId;

                    ++opCount;
                    telemetry.Context.Session.Id = _SessionId;

                    ++opCount;
                    telemetry.Context.Device.OperatingSystem = SafeGet(GetOSVersion);

                    ++opCount;
                    fileVer = SafeGet(() =>
                    {
                        return Assembly.GetEntryAssembly()?.GetName()?.Version?.ToString();
                    });

                    ++opCount;
                    telemetry.Context.Component.Version = fileVer;

                    ++opCount;
                    telemetry.Context.Device.Id = SafeGet(GetDeviceUniqueId);

                    ++opCount;
                    telemetry.Context.Device.OemName = SafeGet(GetOemName);

                    ++opCount;
                    telemetry.Context.Device.Model = SafeGet(GetDeviceModel);

                    ++opCount;
                    telemetry.Context.GetInternalContext().NodeName = "x";

                    opCount = 1000;
                }
            }
            catch (Exception ex)
            {
                // set 'x' for failed properties, because:
                // 'Device id', 'Node name' can't be null because they are used for calculating the Unique users count.
                // the Device type is determined based on Device id so Device type can't be null too.
                Trace.LogError($"{nameof(Initialize)} : opCount:{opCount} fileVer:{fileVer}");
                Trace.LogError(nameof(Initialize), ex);
                // Rethrown after logging, so the exception reaches the caller; the finally still
                // logs the final opCount.
                throw;
            }
            finally
            {
                Trace.Log($"{nameof(SPSTelemetryInitializer)}.{nameof(Initialize)} leave opCount:{opCount} fileVer:{fileVer}");
            }
        }

        /// <summary>
        /// Hashes the domain and user name separately and joins them with "_". The same account
        /// gives the same id on every run without its names being sent.
        /// </summary>
        private string GetUserId()
        {
            using (var sha256 = SHA256.Create())
            {
                var domainBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(Environment.UserDomainName));
                var nameBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(Environment.UserName));
                return $"{Convert.ToBase64String(domainBytes)}_{Convert.ToBase64String(nameBytes)}";
            }
        }

        /// <summary>
        /// Falls back in steps: first RuntimeInformation text with the architecture, then "Windows"
        /// plus major.minor.build from Environment.OSVersion (e.g. "Windows 10.0.19045"), then "x".
        /// </summary>
        private static string GetOSVersion()
        {
            try
            {
                return $"{RuntimeInformation.OSDescription} {RuntimeInformation.OSArchitecture}";
            }
            catch (Exception)
            {
                try
                {
                    return "Windows " + Environment.OSVersion.Version.ToString(3);
                }
                catch (Exception)
                {
                    return "x";
                }
            }
        }

        /// <summary>
        /// Only exceptions are replaced by fallbackValue; a null returned by action is passed
        /// through unchanged.
        /// </summary>
        public static string SafeGet(Func<string> action, string fallbackValue = "x")
        {
            try
            {
                return action();
            }
            catch (Exception)
            {
                return fallbackValue;
            }
        }

        /// <summary>
        /// Relies on GetMachineGuidFromRegistry never returning null, so the cache is filled on the
        /// first call.
        /// </summary>
        private string GetDeviceUniqueId()//The device identifier shouldn't be null.
        {
            if (_DeviceId != null)
            {
                return _DeviceId;
            }

            _DeviceId = GetMachineGuidFromRegistry();
            return _DeviceId;
        }

        public static string GetMachineGuidFromRegistry()
        {
            string result = MACHINE_GUID_DEFAULT_VALUE;
            try
            {
                // On a 64-bit OS the 64-bit registry view is opened explicitly, so a 32-bit
                // process reads the real key rather than the WOW64-redirected view.
                if (Environment.Is64BitOperatingSystem)
                {
                    using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                    using (var subKey = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                        result = (string)subKey.GetValue("MachineGuid", MACHINE_GUID_DEFAULT_VALUE);
                }
                else
                {
                    // Registry.GetValue returns null when the key does not exist, and the blank
                    // check below turns that into the default.
                    result = (string)Registry.GetValue(
                        @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Cryptography",
                        "MachineGuid",
                        MACHINE_GUID_DEFAULT_VALUE);
                }
            }
            catch (Exception ex)
            {
                Trace.LogErrorC(ex);
            }

            // Also maps an empty or whitespace MachineGuid to the default, so callers never get
            // null or blank.
            if (!string.IsNullOrWhiteSpace(result))
            {
                return result;
            }

            return MACHINE_GUID_DEFAULT_VALUE;
        }

        /// <summary>
        /// Queries the manufacturer through WMI and caches it after the first call. The
        /// string.Empty fallback is cached too, so a failed query is not repeated.
        /// </summary>
        private string GetOemName()//"OEM Name").value of device category properties.
        {
            if (_DeviceManufacturer != null)
            {
                return _DeviceManufacturer;
            }

            _DeviceManufacturer = RunWmiQuery("Win32_ComputerSystem", "Manufacturer", string.Empty);
            return _DeviceManufacturer;
        }

        /// <summary>
        /// Queries the model through WMI and caches it the same way as the manufacturer.
        /// </summary>
        private string GetDeviceModel()//The device name to display. //"Model").value of device category properties.
        {
            if (_DeviceName != null)
            {
                return _DeviceName;
            }

            _DeviceName = RunWmiQuery("Win32_ComputerSystem", "Model", string.Empty);
            return _DeviceName;
        }

        /// <summary>
        /// Builds a query such as "SELECT Model FROM Win32_ComputerSystem" and returns the first
        /// non-null property value among the returned instances. No match, or any exception, gives
        /// defaultValue.
        /// </summary>
        private static string RunWmiQuery(string table, string property, string defaultValue)
        {
            try
            {
                var query = string.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1}", property, table);
                using (var searcher = new ManagementObjectSearcher(query))
                {
                    foreach (var obj in searcher.Get())
                    {
                        var value = obj[property];
                        if (value != null)
                        {
                            return value.ToString();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return defaultValue;
        }
    }
}
