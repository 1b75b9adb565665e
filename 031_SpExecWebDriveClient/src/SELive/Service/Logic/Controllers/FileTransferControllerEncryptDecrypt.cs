using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SELive.Service.Logic.Controllers
{
    public abstract class FileTransferControllerEncryptDecryptBase
    {
        public static readonly int KeySize = 256;
        public static readonly int BlockSize = 128;
        public static readonly int ChunkSize = BlockSize / 8 * 30000; // 30000 BlockSize. We have to process whole number of block sizes, otherwise cryptostream finished encryption with error state.

        protected Rijndael _rijndael;
        protected CryptoStream _cryptoStream;
        protected ICryptoTransform _encryptor;
        protected Stream _outputStream;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="password">Encryption password.</param>
        public FileTransferControllerEncryptDecryptBase(string password)
        {
            _rijndael = Rijndael.Create();
            _rijndael.KeySize = KeySize;
            _rijndael.BlockSize = BlockSize;
            _rijndael.Mode = CipherMode.CBC;
            _rijndael.Padding = PaddingMode.PKCS7;

            if (string.IsNullOrEmpty(password) || password.Length != 32)
            {
                throw new ArgumentException("Password must be 32 characters long!");
            }
            else
            {
                _rijndael.Key = Encoding.GetEncoding(1252).GetBytes(password.Substring(0, 32));
                _rijndael.IV = Encoding.GetEncoding(1252).GetBytes(password.Substring(0, 16));
            }
        }

        /// <summary>
        /// Initialization
        /// </summary>
        /// <param name="streamToStoreData">Stream in which data are written.</param>
        public virtual void Init(Stream streamToStoreData)
        {
            _cryptoStream = new CryptoStream(streamToStoreData, _encryptor, CryptoStreamMode.Write);
        }

        /// <summary>
        /// Cleanup after encryption.
        /// </summary>
        public virtual void DeInit()
        {
            _cryptoStream.Dispose();
            _encryptor.Dispose();
        }

        /// <summary>
        /// Writes rest of transformed data. If last data block is not full, teh padding is written.
        /// </summary>
        public virtual void EndEncryptDecryptChunk()
        {
            _cryptoStream.FlushFinalBlock();
        }

        /// <summary>
        /// Encrypt chunk of data and flush them into destination stream.
        /// </summary>
        /// <param name="data">Chunk of data.</param>
        public virtual void DoEncryptDecryptChunk(byte[] data)
        {         
            _cryptoStream.Write(data, 0, data.Length);
            _cryptoStream.Flush();
        }
    }

    public class FileTransferControllerEncryption : FileTransferControllerEncryptDecryptBase
    {
        public FileTransferControllerEncryption(string password) : base(password)
        {
        }

        /// <summary>
        /// <see cref="FileTransferControllerEncryptDecryptBase.Init"/>
        /// </summary>
        public override void Init(Stream streamToStoreData)
        {
            _encryptor = _rijndael.CreateEncryptor();
            base.Init(streamToStoreData);
        }
    }

    public class FileTransferControllerDecryption : FileTransferControllerEncryptDecryptBase
    {
        public FileTransferControllerDecryption(string password) : base(password)
        {
        }

        /// <summary>
        /// <see cref="FileTransferControllerEncryptDecryptBase.Init"/>
        /// </summary>
        public override void Init(Stream streamToStoreData)
        {
            _encryptor = _rijndael.CreateDecryptor();
            base.Init(streamToStoreData);
        }
    }
}
