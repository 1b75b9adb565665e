/*
 * Tracks one file through a DPM download: where it came from on the device, where it was
 * downloaded to, and the folder and name it should finally get. Extension methods turn an array of
 * items into arrays of their original paths, downloaded paths or destination folders for bulk file
 * operations.
 */
using Zentevik.GALNENIA.SpeechExec.DPM;
using System.Collections.Generic;
using System.IO;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    internal class DpmDownloadItem
    {
        public string OriginalFilePath { get; set; }
        public string DownloadedFilePath { get; set; }

        public bool? IsSrDictation { get; set; }

        public bool IsEncrypted { get; set; }

        public string DestinationFolder { get; set; }
        public string DestinationFileName { get; set; }
        /// <summary>
        /// Uses DestinationFileName when one is set, otherwise the downloaded file's name. For
        /// example, folder D:\Out, no destination name and downloaded path C:\tmp\a.dss give
        /// D:\Out\a.dss. Path.Combine throws if DestinationFolder is null.
        /// </summary>
        public string DestinationFilePath => Path.Combine(DestinationFolder, string.IsNullOrEmpty(DestinationFileName) ? Path.GetFileName(DownloadedFilePath) : DestinationFileName);
        public string OriginalSubfolderPath { get; set; }

        public enDPMDownloadDeliveryType DPMDownloadDeliveryType { get; set; }
    }

    internal static class DpmDownloadItemExtensions
    {
        /// <summary>
        /// The result has the same length and order as the input, and null paths are copied as they
        /// are, so result index i belongs to item i.
        /// </summary>
        internal static string[] GetOriginalFilePaths(this DpmDownloadItem[] dpmDownloadItems)
        {
            string[] resultArray = new string[dpmDownloadItems.Length];
            for (int index = 0; index < dpmDownloadItems.Length; index++)
            {
                resultArray[index] = dpmDownloadItems[index].OriginalFilePath;
            }
            return resultArray;
        }

        /// <summary>
        /// Items with a null or empty DownloadedFilePath are skipped, so the result can be shorter
        /// than the input and its indexes need not match the items' indexes.
        /// </summary>
        internal static string[] GetDownloadedFilePaths(this DpmDownloadItem[] dpmDownloadItems)
        {
            List<string> resultList = new List<string>();
            for (int index = 0; index < dpmDownloadItems.Length; index++)
            {
                if (!string.IsNullOrEmpty(dpmDownloadItems[index].DownloadedFilePath))
                {
                    resultList.Add(dpmDownloadItems[index].DownloadedFilePath);
                }
            }
            return resultList.ToArray();
        }

        /// <summary>
        /// Same length and order as the input, null folders included, so the result lines up index
        /// by index with GetOriginalFilePaths.
        /// </summary>
        internal static string[] GetDestinationFolderPaths(this DpmDownloadItem[] dpmDownloadItems)
        {
            string[] resultArray = new string[dpmDownloadItems.Length];
            for (int index = 0; index < dpmDownloadItems.Length; index++)
            {
                resultArray[index] = dpmDownloadItems[index].DestinationFolder;
            }
            return resultArray;
        }
    }
}
