/*
 * Reads a string value from a key under HKEY_LOCAL_MACHINE and turns every failure into null.
 * Opening the key and reading the value are separate virtual methods, so each step can be replaced
 * on its own.
 */
using Microsoft.Win32;

namespace SELive.ActivationStarter.Activation.Registry
{
    public class RegistryKeyHandler
    {
        public virtual string GetHKLMRegistryValue(string subKey, string valueName)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("RegistryKeyHandler", "GetHKLMRegistryValue", "{0}, {1}", subKey, valueName);

            RegistryKey openedRegKey = null;
            try
            {
                openedRegKey = OpenHKLMRegistryKey(subKey);
            }
            catch 
            {
            }

            // A missing key and an exception while opening both end here with null, so callers
            // cannot tell the two cases apart.
            if (openedRegKey == null)
                return null;

            object regValue = null;
            try
            {
                regValue = GetValueFromRegistryKey(openedRegKey, valueName);
            }
            catch 
            { 
            }

            // The using block disposes the opened key once the value has been read.
            using (openedRegKey)
            {
            }
            // The as cast gives null both for a missing value and for a value that is not a
            // string, such as a DWORD number.
            return regValue as string;
        }

        public virtual RegistryKey OpenHKLMRegistryKey(string subKey)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("RegistryKeyHandler", "OpenHKLMRegistryKey", "{0}", subKey);
            return Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subKey);
        }

        public virtual object GetValueFromRegistryKey(RegistryKey regKey, string valueName)
        {
            Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("RegistryKeyHandler", "GetValueFromRegistryKey", "{0}", valueName);
            return regKey.GetValue(valueName);
        }
    }
}
