/*
 * Turns a serial number into a Base64-encoded SHA-256 digest, so the raw value is not passed on. A
 * null serial, or any exception while hashing, yields null.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Zentevik.GALNENIA.SpeechExec.Analytics
{
    public static class DeviceExtensions
    {
        /// <summary>
        /// Equal serials always give equal output. The 32-byte digest always encodes to 44 Base64
        /// characters, whatever the length of the input.
        /// </summary>
        public static string? HashAndEncodeSerial(this string? serial)
        {
            if (serial == null)
            {
                return null;
            }

            try
            {
                var serialBytes = Encoding.UTF8.GetBytes(serial);
                using SHA256 mySHA256 = SHA256.Create();
                // Create a fingerprint for serial 
                var fingerPrintOfSerial = mySHA256.ComputeHash(serialBytes);

                // Convert the hashed bytes to Base64 String
                return Convert.ToBase64String(fingerPrintOfSerial);
            }
            catch (Exception){}
            return null;
        }
    }
}
