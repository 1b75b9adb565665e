using System;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Helpers
{
    /// <summary>
    /// Binds the stored licence log-in to this machine: the values are encrypted together with the machine id, and a
    /// value stored on another machine is not given back. The machine id is the machine's GUID, else the one the
    /// licensing library writes into an activation request.
    /// </summary>
    public static class MIDManager
    {
        private const char Separator = '\n';

        public static string MachineID { get; private set; }

        /// <summary>Finds the machine id; throws <see cref="FlexnetMachineIDIsEmptyException"/> when there is none.</summary>
        public static void QueryRequiredMachineID(ProductType productType, string machineGuid, Func<string> createActivationRequest)
        {
            string machineId = machineGuid;
            if (string.IsNullOrEmpty(machineId))
                machineId = FlexnetXmlParser.ReadMachineID(createActivationRequest());
            if (string.IsNullOrEmpty(machineId))
                throw new FlexnetMachineIDIsEmptyException();
            MachineID = machineId;
        }

        public static string EncryptWithAppropriateMID(string plainText)
        {
            if (string.IsNullOrEmpty(MachineID))
                throw new FlexnetMachineIDIsEmptyException();
            return Encryption.I.EncryptString(MachineID + Separator + plainText);
        }

        /// <summary>
        /// The stored value in plain text; "" when it is empty, unreadable or bound to another machine. A value stored
        /// before it was bound to a machine is bound to this one and handed to <paramref name="storeReencrypted"/>.
        /// </summary>
        public static string DecryptWithAppropriateMID(string encryptedText, Action<string> storeReencrypted)
        {
            string text;
            try
            {
                text = Encryption.I.DecryptString(encryptedText);
            }
            catch (Exception ex) when (ex is FormatException || ex is System.Security.Cryptography.CryptographicException)
            {
                return "";
            }
            if (text.Length == 0)
                return "";
            int separator = text.IndexOf(Separator);
            if (separator < 0)
            {
                if (!string.IsNullOrEmpty(MachineID))
                    storeReencrypted(EncryptWithAppropriateMID(text));
                return text;
            }
            return text.Substring(0, separator) == MachineID ? text.Substring(separator + 1) : "";
        }
    }
}
