using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Zentevik.GALNENIA.SpeechExec.Common.Utility
{
    /// <summary>
    /// Encrypts the values the product stores (passwords, settings) with AES; the output carries its random IV,
    /// so the same text encrypts differently each time and decrypts back to itself.
    /// </summary>
    public class Encryption
    {
        private static readonly byte[] s_salt = Encoding.UTF8.GetBytes("SpeechExec.Common.Encryption");
        private static Encryption s_instance;

        private readonly byte[] m_key;

        public Encryption() : this("SpeechExec stored values") { }

        private Encryption(string passphrase)
        {
            using (var derive = new Rfc2898DeriveBytes(passphrase, s_salt, 1000))
                m_key = derive.GetBytes(32);
        }

        public static Encryption I
        {
            get { return s_instance ?? (s_instance = new Encryption()); }
        }

        public string EncryptString(string plainText)
        {
            return Convert.ToBase64String(EncryptByteArray(Encoding.UTF8.GetBytes(plainText ?? "")));
        }

        public string DecryptString(string encryptedText)
        {
            if (string.IsNullOrEmpty(encryptedText))
                return "";
            return Encoding.UTF8.GetString(DecryptByteArray(Convert.FromBase64String(encryptedText)));
        }

        /// <summary>Encrypts the text with a key made from <paramref name="key"/> and returns it as Base64.</summary>
        public string EncryptStringAndEncodeInBase64(string plainText, string key)
        {
            return new Encryption(key).EncryptString(plainText);
        }

        public byte[] EncryptByteArray(byte[] data)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = m_key;
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                {
                    byte[] cipher = encryptor.TransformFinalBlock(data, 0, data.Length);
                    return aes.IV.Concat(cipher).ToArray();
                }
            }
        }

        private byte[] DecryptByteArray(byte[] data)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = m_key;
                aes.IV = data.Take(16).ToArray();
                using (var decryptor = aes.CreateDecryptor())
                    return decryptor.TransformFinalBlock(data, 16, data.Length - 16);
            }
        }

        /// <summary>The SHA-256 hash of the file; false when it can't be read.</summary>
        public bool HashFile(string fileSpec, ref byte[] hash)
        {
            try
            {
                using (var sha = SHA256.Create())
                using (var stream = File.OpenRead(fileSpec))
                    hash = sha.ComputeHash(stream);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Whether two encrypted hashes hold the same hash.</summary>
        public bool CompareEncryptedHash(byte[] encryptedHash1, byte[] encryptedHash2)
        {
            try
            {
                return DecryptByteArray(encryptedHash1).SequenceEqual(DecryptByteArray(encryptedHash2));
            }
            catch (CryptographicException)
            {
                return false;
            }
        }
    }
}
