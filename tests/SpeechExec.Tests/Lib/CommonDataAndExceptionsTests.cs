/*
 * Tests for three separate helpers: turning Active Directory COM errors into
 * ActiveDirectoryException, the conversion progress callback, and the subfolder listing of
 * DirNameCacheManager. Each test builds its own inputs, and the folder test deletes its temporary
 * tree in a finally block.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.DirNameCaching;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Common.Utility.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Common.Utility.Exceptions.ActiveDirectory;

namespace SpeechExec.Tests.Lib
{
    /// <summary>The directory errors, conversion progress and the subfolder lister.</summary>
    public class CommonDataAndExceptionsTests
    {
        [Fact]
        public void ActiveDirectoryFailure_IsThrownWithAText_OrLeftToTheCallerWhenUnknown()
        {
            // The first code is one the class recognises. The second, per the test name, is one it
            // does not.
            var serverDown = new COMException("server down", unchecked((int)0x8007203A));
            var unknown = new COMException("other", unchecked((int)0x80004005));

            // For a recognised code, the exception gets its own text instead of the COM message
            // and keeps the COM error as its inner exception.
            var ex = Assert.Throws<ActiveDirectoryException>(() => ActiveDirectoryException.ThrowSelf(serverDown, true));
            Assert.False(string.IsNullOrEmpty(ex.LocalizedMessage));
            Assert.NotEqual(serverDown.Message, ex.LocalizedMessage);
            Assert.Same(serverDown, ex.InnerException);

            // For an unknown code, passing true returns without throwing. Passing false throws and
            // carries the original COM message.
            ActiveDirectoryException.ThrowSelf(unknown, true);
            Assert.Equal("other", Assert.Throws<ActiveDirectoryException>(() => ActiveDirectoryException.ThrowSelf(unknown, false)).LocalizedMessage);
        }

        [Fact]
        public void ConversionCallback_ReportsProgress_CancelsAndFinishes()
        {
            var callback = new ConversionProgressCallback();
            int last = -1;
            bool finished = false;
            // The handler asks to cancel once progress reaches 50. StepTo(20) therefore leaves the
            // conversion running, and StepTo(60) sets IsAborting.
            callback.ConversionProgress += (int progress, ref bool isCancel) => { last = progress; isCancel = progress >= 50; };
            callback.ConversionFinished += (s, e) => finished = true;

            callback.StepTo(20);
            Assert.Equal(20, last);
            Assert.False(callback.IsAborting);
            callback.StepTo(60);
            Assert.True(callback.IsAborting);
            // End raises ConversionFinished, so the flag turns true.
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
                // A null VolumeInfo still works, and subfolders come back as full paths.
                Assert.Equal(new[] { Path.Combine(dir, "sub") }, DirNameCacheManager.I.getDirectories(dir, null));
                Directory.CreateDirectory(Path.Combine(dir, "sub2"));
                // The second call must see sub2, which was created after the first call, so a
                // listing stored by the first call does not hide it.
                Assert.Equal(2, DirNameCacheManager.I.getDirectories(dir, new VolumeInfo(dir)).Length);
            }
            finally
            {
                // The finally block removes the tree even when an assertion fails.
                Directory.Delete(dir, true);
            }
        }
    }
}
