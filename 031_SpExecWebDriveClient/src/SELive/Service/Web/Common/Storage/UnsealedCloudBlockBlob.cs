/*
 * Wraps a CloudBlockBlob and passes its open-for-write and open-for-read calls straight through to
 * it. Before opening, it may set the blob's transfer sizes. The methods are virtual, so callers
 * can replace the wrapper and leave the storage blob alone.
 */
using System.IO;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;

namespace SELive.Service.Web.Common.Storage
{
    public class UnsealedCloudBlockBlob
    {
        /// <summary>
        /// 1024 * 1024 = 1,048,576 bytes (1 MiB), set as the minimum read size on every OpenRead
        /// call.
        /// </summary>
        private const int DefaultStreamMinimumReadSizeInBytes = 1024 * 1024;
        private readonly CloudBlockBlob _blob;

        public UnsealedCloudBlockBlob(CloudBlockBlob blob)
        {
            _blob = blob;
        }

        public virtual Stream OpenWrite(AccessCondition accessCondition = null, BlobRequestOptions options = null, OperationContext operationContext = null)
        {
            return _blob.OpenWrite(accessCondition, options, operationContext);
        }

        public virtual Stream OpenWrite(int streamWriteSizeInBytes, AccessCondition accessCondition = null, BlobRequestOptions options = null, OperationContext operationContext = null)
        {
            // The size is stored on the shared wrapped blob, so later calls to the other OpenWrite
            // overload on this instance still use it.
            _blob.StreamWriteSizeInBytes = streamWriteSizeInBytes;
            return _blob.OpenWrite(accessCondition, options, operationContext);
        }

        public virtual Stream OpenRead(AccessCondition accessCondition = null, BlobRequestOptions options = null, OperationContext operationContext = null)
        {
            _blob.StreamMinimumReadSizeInBytes = DefaultStreamMinimumReadSizeInBytes;
            return _blob.OpenRead(accessCondition, options, operationContext);
        }
    }
}
