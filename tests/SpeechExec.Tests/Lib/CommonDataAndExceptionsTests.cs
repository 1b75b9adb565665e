using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Data;
using Zentevik.GALNENIA.SpeechExec.Common.DirNameCaching;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Common.Utility.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Common.Utility.Exceptions.ActiveDirectory;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions.FileOperation;

namespace SpeechExec.Tests.Lib
{
    /// <summary>The recorder file list, the file-operation and directory errors, conversion progress and the subfolder lister.</summary>
    public class CommonDataAndExceptionsTests
    {
        [Fact]
        public void DictationFileInfo_HoldsTheRecorderFilesAsTheDpmControllerFillsThem()
        {
            var table = new DictationFileInfo.DPMFILESDataTable();
            DictationFileInfo.DPMFILESRow row = table.NewDPMFILESRow();
            row.DPMDL_CREATIONDATETIME = new DateTime(2024, 5, 1, 9, 30, 0);
            row.DPMDL_DICTLENGTH = TimeSpan.FromMinutes(5);
            row.DPMDL_FILENAME = "a.ds2";
            row.DPMDL_FILESPEC = "/dpm/a.ds2";
            row.DPMDL_ISENCRYPTED = true;
            table.AddDPMFILESRow(row);

            var read = (DictationFileInfo.DPMFILESRow)table.Rows[0];
            Assert.Equal(1, table.Rows.Count);
            Assert.Equal(TimeSpan.FromMinutes(5), read.DPMDL_DICTLENGTH);
            Assert.Equal("/dpm/a.ds2", read.DPMDL_FILESPEC);
            Assert.True(read.DPMDL_ISENCRYPTED);
        }

        [Fact]
        public void FileOperationErrors_CarryTheTextForTheUser()
        {
            var inner = new IOException("sharing violation");
            FileOperationException delete = new FileDeleteException("log text", "user text", inner);
            FileOperationException copy = new FileCopyException("log text", "copy text");

            Assert.Equal("user text", delete.LocalizedMessage);
            Assert.Same(inner, delete.InnerException);
            Assert.Equal("copy text", copy.LocalizedMessage);
            Assert.Equal("locked", new DictationLockedException("log", "locked").LocalizedMessage);
        }

        [Fact]
        public void ActiveDirectoryFailure_IsThrownWithAText_OrLeftToTheCallerWhenUnknown()
        {
            var serverDown = new COMException("server down", unchecked((int)0x8007203A));
            var unknown = new COMException("other", unchecked((int)0x80004005));

            var ex = Assert.Throws<ActiveDirectoryException>(() => ActiveDirectoryException.ThrowSelf(serverDown, true));
            Assert.False(string.IsNullOrEmpty(ex.LocalizedMessage));
            Assert.NotEqual(serverDown.Message, ex.LocalizedMessage);
            Assert.Same(serverDown, ex.InnerException);

            ActiveDirectoryException.ThrowSelf(unknown, true);
            Assert.Equal("other", Assert.Throws<ActiveDirectoryException>(() => ActiveDirectoryException.ThrowSelf(unknown, false)).LocalizedMessage);
        }

        [Fact]
        public void ConversionCallback_ReportsProgress_CancelsAndFinishes()
        {
            var callback = new ConversionProgressCallback();
            int last = -1;
            bool finished = false;
            callback.ConversionProgress += (int progress, ref bool isCancel) => { last = progress; isCancel = progress >= 50; };
            callback.ConversionFinished += (s, e) => finished = true;

            callback.StepTo(20);
            Assert.Equal(20, last);
            Assert.False(callback.IsAborting);
            callback.StepTo(60);
            Assert.True(callback.IsAborting);
            callback.End();
            Assert.True(finished);
        }

        [Fact]
        public void DirNameCache_ListsSubfoldersAsFullPaths()
        {
            string dir = Path.Combine(Path.GetTempPath(), "se-dirs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            try
            {
                Assert.Equal(new[] { Path.Combine(dir, "sub") }, DirNameCacheManager.I.getDirectories(dir, null));
                Directory.CreateDirectory(Path.Combine(dir, "sub2"));
                Assert.Equal(2, DirNameCacheManager.I.getDirectories(dir, new VolumeInfo(dir)).Length);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
