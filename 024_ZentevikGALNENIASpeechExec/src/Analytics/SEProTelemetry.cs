/*
 * Sends events to Application Insights on behalf of one SpeechExec application. Initialize must
 * run first. It reads a per-application enable flag from the registry, takes a named mutex, sets
 * the instrumentation key and registers SPSTelemetryInitializer on the global configuration. It
 * then creates the shared TelemetryClient and raises the active flag. TrackEvent and Flush do
 * nothing until that flag is set, and they log their exceptions rather than throw them. TrackEvent
 * flattens the caller's properties, converts them to strings and adds a hashed machine name before
 * sending.
 */
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Zentevik.GALNENIA.SpeechExec.Analytics
{
    public static class SEProTelemetry
    {
        // application insights resource SEProd-Production
        private const string PD_APIKey /*InstrumentKey*/ = "<PD_INSTRUMENTATION_KEY>";
        private const string PT_APIKey /*InstrumentKey*/ = "<PT_INSTRUMENTATION_KEY>";
        // application insights resource SEProd-Staging
        private const string D_APIKey /*InstrumentKey*/ = "<D_INSTRUMENTATION_KEY>";
        private const string T_APIKey /*InstrumentKey*/ = "<T_INSTRUMENTATION_KEY>";

        private static TelemetryClient _TelemetryClient;

        /// <summary>
        /// Kept as an int rather than a bool because Interlocked.Exchange works on int. Nonzero
        /// means Initialize completed, so TrackEvent and Flush may use _TelemetryClient.
        /// </summary>
        private static int _StorageOf_IsActive;
        private static bool IsActive => _StorageOf_IsActive != 0;

        /// <summary>
        /// Held in a static field so the named mutex, created owned by the initializing thread,
        /// stays referenced for the process lifetime. Nothing in this class releases it.
        /// </summary>
        private static Mutex _Mutex;

        /// <summary>
        /// Set around _TelemetryClient.Flush, so a Flush call that sees it set returns at once.
        /// </summary>
        private static int _StorageOf_IsFlushRunning;
        private static bool IsFlushRunning => _StorageOf_IsFlushRunning != 0;

        public static void Initialize(TelemetryClientApp telemetryClientApp)
        {
            try
            {
                Trace.LogEnter(nameof(SEProTelemetry), nameof(Initialize));

                // The result is null when the key or the TE value is missing, when the value is
                // not an int, or when the read fails.
                Nullable<int> isTelemetryEnabled = GetTelemetrySettingFromRegistry(telemetryClientApp);
                // Only an explicit 0 disables telemetry. Null compares unequal to 0, so a missing
                // setting leaves telemetry enabled, and 1 or any other number enables it too.
                var isEnabled = isTelemetryEnabled != 0;
                Trace.LogDebug($"{telemetryClientApp} TE={isEnabled}");
                if (!isEnabled)
                {
                    return;
                }

                // this helps to avoid initializing TelemetryClient multiple times
                try
                {
                    var mutexName = GetMutexName(telemetryClientApp);
                    // The mutex is shared between processes by its name. A second process of the
                    // same application finds it already existing, which is logged as an error but
                    // does not stop initialization.
                    _Mutex = new Mutex(true, mutexName, out var createdNew);
                    if (!createdNew)
                    {
                        Trace.LogError("INTERNAL ERROR: mutex exists");
                    }
                }
                catch(Exception ex)
                {
                    // For SpeechExecSpeechMikeApp, GetMutexName throws and the error is logged
                    // here. Execution then reaches GetAPIKey, which throws the same way, so the
                    // outer catch leaves telemetry inactive.
                    Trace.LogError("Telemetry mutex creation failed", ex);
                }

                var apiKey = GetAPIKey(telemetryClientApp);
                // The key and the initializer go on TelemetryConfiguration.Active before the
                // client is built, because the parameterless TelemetryClient uses that global
                // configuration.
                TelemetryConfiguration.Active.InstrumentationKey = apiKey;

                // Each successful call adds another SPSTelemetryInitializer to the global
                // collection, so calling Initialize twice registers two.
                TelemetryConfiguration.Active.TelemetryInitializers.Add(new SPSTelemetryInitializer());

                _TelemetryClient = new TelemetryClient();

                // Raised last, after the client exists, so TrackEvent and Flush never pass their
                // IsActive check while _TelemetryClient is still null.
                Interlocked.Exchange(ref _StorageOf_IsActive, 1);
            }
            catch(Exception ex)
            {
                // if something goes wrong then disable telemetry for the rest of the current app runtime!
                Trace.LogError(ex);
                Interlocked.Exchange(ref _StorageOf_IsActive, 0);
            }
        }

        /// <summary>
        /// Maps each application to its instrumentation key. Any other value,
        /// SpeechExecSpeechMikeApp included, throws ArgumentException.
        /// </summary>
        private static string GetAPIKey(TelemetryClientApp telemetryClientApp)
        {
            switch (telemetryClientApp)
            {
                case TelemetryClientApp.Dictate: return D_APIKey;
                case TelemetryClientApp.Transcribe: return T_APIKey;
                case TelemetryClientApp.ProDictate: return PD_APIKey;
                case TelemetryClientApp.ProTranscribe: return PT_APIKey;
                default: throw new ArgumentException("Invalid TelemetryClientApp enum value!");
            }
        }
        /// <summary>
        /// Uses the same mapping shape as GetAPIKey to give the per-application mutex name; again,
        /// SpeechExecSpeechMikeApp throws.
        /// </summary>
        private static string GetMutexName(TelemetryClientApp telemetryClientApp)
        {
            switch (telemetryClientApp)
            {
                case TelemetryClientApp.Dictate: return "SESDTE"; // SpeechExecStagingDictateTelemetry
                case TelemetryClientApp.Transcribe: return "SESTTE"; // SpeechExecStagingTranscribeTelemetry
                case TelemetryClientApp.ProDictate: return "SEPDTE"; // SpeechExecProDictateTelemetry
                case TelemetryClientApp.ProTranscribe: return "SEPTTE"; // SpeechExecProTranscribeTelemetry
                default: throw new ArgumentException("Invalid TelemetryClientApp enum value!");
            }
        }

        /// <summary>
        /// Splices nested property lists into a flat sequence. An entry with a null name whose
        /// value is a list of (string, string) tuples is replaced by those tuples, and a list of
        /// (string, object) tuples is flattened recursively. Named entries, and null-named entries
        /// holding anything else, pass through unchanged. Example: ("a", 1), (null, [("b", "x")])
        /// yields ("a", 1), ("b", "x").
        /// </summary>
        internal static IEnumerable<(string name, object? value)> FlattenProperties(IEnumerable<(string name, object value)> sourceList)
        {
            foreach ((string name, object value) p in sourceList)
            {
                // Two separate type tests are needed because value-tuple lists are not covariant:
                // a list of (string, string) is not an IEnumerable of (string, object).
                if (p.value is IEnumerable<(string name, string value)> tupleListValue)
                {
                    if (p.name == null)
                    {
                        foreach (var nestedProp in tupleListValue)
                        {
                            // (string, string) items are yielded as they are, without recursion,
                            // since a string value cannot nest further.
                            yield return (nestedProp.name, nestedProp.value);
                        }
                        continue;
                    }
                }

                if (p.value is IEnumerable<(string name, object value)> tupleListValue2)
                {
                    if (p.name == null)
                    {
                        foreach (var nestedProp in FlattenProperties(tupleListValue2))
                        {
                            yield return (nestedProp.name, nestedProp.value);
                        }
                        continue;
                    }
                }

                yield return p;
            }
        }

        /// <summary>
        /// Converts a value to the text stored in the event. Bools become "yes" or "no", an empty
        /// string becomes "&lt;empty&gt;", enums give their member name, and the four listed
        /// integer types give their decimal text.
        /// </summary>
        internal static string ToPropertyValue(object? value)
        {
            switch (value)
            {
                case bool v: return v ? "yes" : "no";
                case string v:
                    {
                        if (v.Length == 0)
                        {
                            return "<empty>";
                        }
                        return v;
                    }
                case Enum v: return v.ToString();
                case int v: return v.ToString();
                case uint v: return v.ToString();
                case short v: return v.ToString();
                case ushort v: return v.ToString();
                // The delegate receives itself as its argument, because value is the very Func
                // being matched.
                case Func<object, string> v: return v.Invoke(value); // the lambda function converts the object to string
                // Any other type, such as long, double or DateTime, is logged as an internal error
                // on every call and then converted with ToString.
                default:
                    {
                        Trace.LogError($"INTERNAL ERROR: not implemented value type: {value?.GetType()}");
                        return value.ToString();
                    }
            }
        }

        /// <summary>
        /// Callers pass name/value tuples, and FlattenProperties expands nested lists stored under
        /// a null name. Two properties with the same name make ToDictionary throw; the catch below
        /// logs that, and the event is not sent.
        /// </summary>
        public static void TrackEvent(string eventName, params (string name, object value)[] telemetryProperties)
        {
            try
            {
                if (!IsActive)
                {
                    return;
                }

                var properties = FlattenProperties(telemetryProperties)
                    // {!} CAUTION: do NOT change order of filtering and {value conversion + name mangling}!
                    // Value conversion function ToPropertyValue() doesn't handle null value arg -> it fills TrackEvent() API property dictionary with trash
                    .Where(prop => prop.name != null && prop.value != null)
                    .ToDictionary(tp => tp.name, tp => ToPropertyValue(tp.value));

                // Set after the caller's properties, so it overwrites any caller property named
                // "machineName". If hashing fails, SafeGet supplies "x".
                properties["machineName"] = SPSTelemetryInitializer.SafeGet(GetMachineName);

                // LogDebug gets no format arguments here, so property text containing braces is
                // logged verbatim rather than parsed as a format.
                Trace.LogDebug("SEProTelemetry, TrackEvent props: " + string.Join(";", properties.Select(kvp => $"{kvp.Key}={kvp.Value}")));

                _TelemetryClient.TrackEvent(eventName, properties);
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }
        }
        /// <summary>
        /// Sends a Base64 SHA-256 digest of the machine name instead of the name itself, so the
        /// same machine always gives the same value.
        /// </summary>
        private static string GetMachineName()
        {
            using (var sha256 = SHA256.Create())
            {
                var machineName = Environment.MachineName;
                var machineNameBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(machineName));
                return Convert.ToBase64String(machineNameBytes);
            }
        }

        /// <summary>
        /// Returns early while a flush is running or before Initialize has succeeded.
        /// </summary>
        public static void Flush()
        {
            try
            {
                if (IsFlushRunning)
                {
                    return;
                }
                if (!IsActive)
                {
                    return;
                }
                Trace.LogEnter(nameof(SEProTelemetry), nameof(Flush));

                Interlocked.Exchange(ref _StorageOf_IsFlushRunning, 1);
                // If this throws, the reset below is skipped and the flag stays set, so every
                // later Flush returns at the first check.
                _TelemetryClient.Flush();
                Interlocked.Exchange(ref _StorageOf_IsFlushRunning, 0);
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
            }
        }

        /// <summary>
        /// The firmware-upgrade flag takes precedence: (false, true) and (true, true) both give
        /// "afterFWUpgrade". Otherwise atStartup chooses between "beforeLaunch" and "afterLaunch".
        /// </summary>
        public static string ToDeviceConnectionTimeText(bool atStartup, bool reconnectedAfterFirmwareUpgrade = false)
        {
            if (reconnectedAfterFirmwareUpgrade)
            {
                return "afterFWUpgrade";
            }
            if (!atStartup)
            {
                //workstation got connected after launch
                return "afterLaunch";//used for TelemetryEvent property value
            }
            //workstation was connected already before launch
            return "beforeLaunch";//used for TelemetryEvent property value
        }

        /// <summary>
        /// Reads the TE value under a subkey named after the enum member, for example
        /// ...\SpeechExec\ProDictate. It returns null when the key or value is absent, when the
        /// read throws, or when the value is not an int.
        /// </summary>
        private static int? GetTelemetrySettingFromRegistry(TelemetryClientApp telemetryClientApp)
        {
            Trace.LogEnter(nameof(SEProTelemetry), nameof(GetTelemetrySettingFromRegistry), $"telemetryClientApp: {telemetryClientApp.ToString()}");

            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Zentevik Speech\SpeechExec\" + telemetryClientApp.ToString()))
                {
                    if (key == null)
                    {
                        return default;
                    }
                    // result type of GetValue() is object but the stored value type is int in the case of KeyName="TE" is used -> cast object to int should succeed
                    var value = key.GetValue("TE");
                    if (value == null)
                    {
                        return default;
                    }
                    // The as cast yields null instead of throwing when TE holds a string or
                    // another non-int type.
                    return value as int?;
                }
            }
            catch (Exception ex)
            {
                Trace.LogError(ex);
                return default;
            }
        }
    }
}
