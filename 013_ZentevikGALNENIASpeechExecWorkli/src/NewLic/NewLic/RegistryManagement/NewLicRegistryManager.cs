using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.Core.Threading;
using Zentevik.GALNENIA.SpeechExec.SpeechExecConfigurationTool;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums;
using Microsoft.Win32;
using System;
using System.IO;
using System.Text;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.NewLic.RegistryManagement
{
    public class NewLicRegistryManager
    {
        /// <summary>
        /// The trailing separator means Path.Combine simply appends the product name, for example
        /// ...\SpeechExecProductInformation\SpeechExecPro.
        /// </summary>
        public const string ROOT_SPEECHEXEC_PRODUCT_INFO_NODE_NAME = @"SOFTWARE\Zentevik Speech\SpeechExecProductInformation\";
        private const string KeyNameAutoActivateAtFirstStart = "AutoActivate";

        public static NewLicRegistryManager I
        {
            get
            {
                return ObjectFactory.GetInstance<NewLicRegistryManager>();
            }
        }

        public NewLicRegistryManager()
        {
            using (Trace.LogEnter())
            {
            }
        }

        public virtual object GetProductSpecificRegValue(ProductType productType, CustomerInfoRegistryValueName regValueName)
        {
            using (Trace.LogEnter())
            {
                try
                {
                    RegistryKey productSpecificRegKey = GetProductSpecificRegKey(productType, false);
                    // The registry value name is the enum member's name; a null key from the
                    // previous line passes through GetRegistryValue as null.
                    return GetRegistryValue(productSpecificRegKey, regValueName.ToString());
                }
                catch
                {
                    return null;
                }
            }
        }

        public virtual RegistryKey GetProductSpecificRegKey(ProductType productType, bool writable)
        {
            using (Trace.LogEnter("{0}", writable))
            {
                try
                {
                    string productSpecificRegKeyPath = CreateProductSpecificRegKeyPath(productType);
                    // OpenSubKey returns null for a missing key, so callers get null both for "not
                    // found" and, through the catch, for errors.
                    return OpenProductSpecificKey(productSpecificRegKeyPath, writable);
                }
                catch
                {
                    return null;
                }
            }
        }

        public virtual string CreateProductSpecificRegKeyPath(ProductType productType)
        {
            using (Trace.LogEnter())
            {
                return Path.Combine(ROOT_SPEECHEXEC_PRODUCT_INFO_NODE_NAME, productType.ToString());
            }
        }

        public virtual string GetProductSpecificBaseActivationKey(ProductType productType)
        {
            using (Trace.LogEnter())
            {
                try
                {
                    RegistryKey productSpecificRegKey = GetProductSpecificRegKey(productType, false);
                    // The base activation key is stored in a value named exactly like the product
                    // type; "as string" turns a non-string value into null.
                    return GetRegistryValue(productSpecificRegKey, productType.ToString()) as string;
                }
                catch
                {
                    return null;
                }
            }
        }

        public virtual void SetProductSpecificBaseActivationKey(ProductType productType, string newProductKey)
        {
            using (Trace.LogEnter())
            {
                string productSpecificRegKeyPath = CreateProductSpecificRegKeyPath(productType);
                SetRegistryValue(productSpecificRegKeyPath, productType.ToString(), newProductKey);
            }
        }

        public virtual string GetProductSpecificSRActivationKey(ProductType productType)
        {
            using (Trace.LogEnter())
            {
                // SpeechExecBase and SpeechExecPro have no SR key, so this returns null without
                // reading the registry.
                if (productType == ProductType.SpeechExecBase || productType == ProductType.SpeechExecPro)
                {
                    return null;
                }
                try
                {
                    RegistryKey productSpecificRegKey = GetProductSpecificRegKey(productType, false);
                    // The value name is the product type name with "SR" appended, e.g. "XSR" for
                    // product X.
                    return GetRegistryValue(productSpecificRegKey, productType + "SR") as string;
                }
                catch
                {
                    return null;
                }
            }
        }

        public virtual bool IsAutoActivationAllowed(ProductType productType)
        {
            using (Trace.LogEnter())
            {
                try
                {
                    RegistryKey productSpecificRegKey = GetProductSpecificRegKey(productType, false);
                    // Only a DWORD equal to 1 counts as allowed; a missing value unboxes null and
                    // throws, and a string value fails the cast, so both cases end in the catch as
                    // false.
                    return (int)GetRegistryValue(productSpecificRegKey, KeyNameAutoActivateAtFirstStart) == 1;
                }
                catch
                {
                    return false;
                }
            }
        }

        public virtual void SetProductSpecificSRActivationKey(ProductType productType, string newProductKey)
        {
            using (Trace.LogEnter())
            {
                if (productType == ProductType.SpeechExecBase || productType == ProductType.SpeechExecPro)
                {
                    // Unlike the getter, which returns null for these products, the setter refuses
                    // them with an exception.
                    throw new Exception();
                }
                string productSpecificRegKeyPath = CreateProductSpecificRegKeyPath(productType);
                SetRegistryValue(productSpecificRegKeyPath, productType + "SR", newProductKey);
            }
        }

        public virtual RegistryKey OpenProductSpecificKey(string registryNodePath, bool writable)
        {
            using (Trace.LogEnter("{0}", writable))
            {
                // Reads always go to HKEY_LOCAL_MACHINE, matching the path the elevated writer
                // receives.
                return Registry.LocalMachine.OpenSubKey(registryNodePath, writable);
            }
        }

        public virtual object GetRegistryValue(RegistryKey regKey, string regValueName)
        {
            using (Trace.LogEnter())
            {
                try
                {
                    if (regKey != null)
                    {
                        // GetValue returns null when the named value does not exist in the key.
                        return regKey.GetValue(regValueName);
                    }
                }
                catch
                {

                }
                return null;
            }
        }

        public virtual void SetRegistryValue(string regKeyPath, string regValueName, string value)
        {
            using (Trace.LogEnter())
            {
                // Each argument is quoted separately so that registry paths containing spaces or
                // backslashes reach the elevated process as single arguments; the exit code is the
                // only result checked.
                int num = (int)ObjectFactory.GetInstance<ProcessHelper>().StartElevated(Program.AppName, Program.AppPath, string.Format("{0} {1} {2} {3}", new object[]
                {
                    QuoteArgument("SetLocalMachineRegistryValue"),
                    QuoteArgument(regKeyPath),
                    QuoteArgument(regValueName),
                    QuoteArgument(value)
                }), int.MaxValue);
                if (num != 0)
                {
                    throw new Exception();
                }
            }
        }

        /// <summary>
        /// Quotes one command-line argument following the Windows rule that backslashes are literal
        /// unless they precede a double quote. Before a quote, n backslashes become 2n+1 so the
        /// quote stays literal; trailing backslashes are doubled so they don't escape the closing
        /// quote. Examples: C:\dir\ becomes "C:\dir\\", and a\"b becomes "a\\\"b". A null argument
        /// becomes "".
        /// </summary>
        private static string QuoteArgument(string argument)
        {
            StringBuilder builder = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in argument ?? string.Empty)
            {
                if (c == '\\')
                {
                    backslashes++;
                    // Backslashes are held back until the next character shows whether they must
                    // be doubled.
                    continue;
                }
                builder.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                builder.Append(c);
                backslashes = 0;
            }
            // Pending backslashes sit right before the closing quote, so they are doubled to keep
            // them literal.
            builder.Append('\\', backslashes * 2);
            builder.Append('"');
            return builder.ToString();
        }
    }
}
