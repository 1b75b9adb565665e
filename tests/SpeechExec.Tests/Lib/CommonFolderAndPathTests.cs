/*
 * Tests for folder type lookup, the folder types that can be created for each app type and role,
 * the DirectoryHelper path functions, and the Encryption helper. The path test changes the static
 * USER_ROOT_FOLDER, resets it in finally, and then checks the default root. The collection
 * attribute keeps this from running in parallel with other tests that change that root.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace SpeechExec.Tests.Lib
{
    /// <summary>Folder types, path helpers on this machine and the encryption of stored values.</summary>
    [Collection("Lib user folders")]
    public class CommonFolderAndPathTests
    {
        [Fact]
        public void FolderTypes_AreFoundById_AndCreatableTypesFollowRoleAndWorkingStyle()
        {
            // A lookup by ID returns the same shared instance. An unknown ID falls back to
            // GENERIC_FOLDER instead of null.
            Assert.Same(FolderType.TRAN_PENDING_FOLDER, FolderType.getFolderTypeByID(FolderType.TRAN_PENDING_FOLDER.ID));
            Assert.Same(FolderType.GENERIC_FOLDER, FolderType.getFolderTypeByID("no such type"));
            Assert.Equal("Pending dictations", FolderType.TRAN_PENDING_FOLDER.Text);

            // The four calls vary the app type, the role and the last flag. Only the call kept as
            // admin passes true.
            var author = FolderType.getRoleAndWorkingStyleDependentCreatableFolderTypes(WorklistAppType.Dictate, enWorklistUserRoleEnum.Author, false);
            var typist = FolderType.getRoleAndWorkingStyleDependentCreatableFolderTypes(WorklistAppType.Transcribe, enWorklistUserRoleEnum.Transcriptioninst, false);
            var worklist = FolderType.getRoleAndWorkingStyleDependentCreatableFolderTypes(WorklistAppType.Worklist, enWorklistUserRoleEnum.Author, false);
            var admin = FolderType.getRoleAndWorkingStyleDependentCreatableFolderTypes(WorklistAppType.Dictate, enWorklistUserRoleEnum.Author, true);

            // Dictate with Author gets AUTH_FINISH but not TRAN_PENDING, and Transcribe with
            // Transcriptioninst gets the reverse. The Worklist app with the Author role still gets
            // TRAN_PENDING. INBOX appears only when the last flag is true.
            Assert.Contains(FolderType.AUTH_FINISH_FOLDER, author);
            Assert.DoesNotContain(FolderType.TRAN_PENDING_FOLDER, author);
            Assert.Contains(FolderType.TRAN_PENDING_FOLDER, typist);
            Assert.DoesNotContain(FolderType.AUTH_FINISH_FOLDER, typist);
            Assert.Contains(FolderType.TRAN_PENDING_FOLDER, worklist);
            Assert.DoesNotContain(FolderType.INBOX_FOLDER, author);
            Assert.Contains(FolderType.INBOX_FOLDER, admin);
        }

        [Fact]
        public void PathHelpers_WorkOnThisMachine()
        {
            string dir = Path.Combine(Path.GetTempPath(), "se-path-" + Guid.NewGuid().ToString("N"));
            // The root points at a folder that does not exist yet, which the nested-path checks
            // depend on.
            DirectoryHelper.USER_ROOT_FOLDER = dir;
            try
            {
                // The preferences folder is derived from the root. For a root of T\se-path-x, it
                // is T\se-path-x\LocalPrefs\ with a trailing separator.
                Assert.Equal(dir + Path.DirectorySeparatorChar + "LocalPrefs" + Path.DirectorySeparatorChar, DirectoryHelper.LOCAL_USER_PREF_FOLDER);
                // A separator is added only when one is missing, so a path that already ends in
                // one comes back unchanged.
                Assert.Equal(dir + Path.DirectorySeparatorChar, DirectoryHelper.addMissingBackslash(dir));
                Assert.Equal(@"c:\a\b\", DirectoryHelper.addMissingBackslash(@"c:\a\b\"));
                // getDirectory drops the last segment and leaves no trailing separator.
                // getFileName with false drops the extension. getLastDirectoryName ignores the
                // trailing backslash.
                Assert.Equal(@"c:\a", DirectoryHelper.getDirectory(@"c:\a\b.dss"));
                Assert.Equal("b", DirectoryHelper.getFileName(@"c:\a\b.dss", false));
                Assert.Equal("b", DirectoryHelper.getLastDirectoryName(@"c:\a\b\"));
                // A trailing '/' does not make two paths differ.
                Assert.True(DirectoryHelper.dirCompareByPath(dir + "/", dir));

                string nested = Path.Combine(dir, "x", "y");
                // Nothing under the root exists yet, so the first missing folder on the path to
                // x\y is the root itself.
                Assert.Equal(dir, DirectoryHelper.GetFirstNonExistingSubfolderPath(nested));
                // The test expects a path that does not exist yet to count as writable, but not as
                // accessible.
                Assert.True(DirectoryHelper.directoryWritable(nested));
                Assert.False(DirectoryHelper.isPathAccessible(nested));
                // createDirectory makes every missing level at once. After that the path is
                // accessible and no missing folder is left, so the lookup gives null.
                DirectoryHelper.createDirectory(nested);
                Assert.True(DirectoryHelper.isPathAccessible(nested));
                Assert.Null(DirectoryHelper.GetFirstNonExistingSubfolderPath(nested));

                // %SE_LOCAL_TEMP% becomes the Temp folder under the local application data folder.
                // The rest of the path is appended, and the trailing separator is kept.
                string resolved = DirectoryHelper.resolvePath("%SE_LOCAL_TEMP%SpeechExec\\a_Temp\\");
                Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Temp", "SpeechExec", "a_Temp") + Path.DirectorySeparatorChar, resolved);
            }
            finally
            {
                // Setting the root to null brings back the default under the roaming application
                // data, which the check after this block confirms.
                DirectoryHelper.USER_ROOT_FOLDER = null;
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Zentevik Speech", "SpeechExec"), DirectoryHelper.USER_ROOT_FOLDER);
        }

        [Fact]
        public void Encryption_RoundTripsStoredValues_AndComparesEncryptedHashes()
        {
            // Two encryptions of the same text differ, yet a fresh instance decrypts either one,
            // non-ASCII letters included.
            string encrypted = Encryption.I.EncryptString("pässwörd");
            Assert.NotEqual("pässwörd", encrypted);
            Assert.NotEqual(encrypted, Encryption.I.EncryptString("pässwörd"));
            Assert.Equal("pässwörd", new Encryption().DecryptString(encrypted));

            // The hashes are compared while still encrypted. The same bytes encrypted by two
            // different instances compare equal, and bytes that differ only in the last byte do
            // not.
            byte[] hash1 = { 1, 2, 3 }, hash2 = { 1, 2, 4 };
            var enc = new Encryption();
            Assert.True(enc.CompareEncryptedHash(enc.EncryptByteArray(hash1), Encryption.I.EncryptByteArray(hash1)));
            Assert.False(enc.CompareEncryptedHash(enc.EncryptByteArray(hash1), enc.EncryptByteArray(hash2)));
        }
    }
}
