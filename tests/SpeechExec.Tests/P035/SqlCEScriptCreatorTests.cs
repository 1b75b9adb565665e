/*
 * Runs the SqlCEScriptCreator tool as a child process and checks what it copies from a source
 * cache database into an empty SQLite target. The constructor creates a temp folder and the target
 * with its two tables and no rows. MakeSource writes the source file, optionally with the upload
 * table, and Run starts the tool with quoted arguments and returns its exit code. The tests then
 * read the target back with the same Execute helper to check row counts, column values and that a
 * failed copy writes nothing.
 */
using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace SpeechExec.Tests.SqlCEScriptCreator
{
    public class SqlCEScriptCreatorTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "sqlce-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The source has the compact-database extension but is written through the SQLite helper
        /// like the target.
        /// </summary>
        private string Sdf => Path.Combine(m_folder, "WebDriveCache.sdf");
        private string Target => Path.Combine(m_folder, "WebDriveCache.sqlite");

        public SqlCEScriptCreatorTests()
        {
            Directory.CreateDirectory(m_folder);
            // the target as the local cache ships it: the tables, no rows
            Execute(Target, "CREATE TABLE [CacheItem] ([Id] integer PRIMARY KEY, [FileName] nvarchar, [Hierarchy] nvarchar, [Hash] blob, [Operation] tinyint, [SubscriptionId] int, [IsDirty] bit, [IsNewlyArrived] bit, [WebDriveFolderId] uniqueidentifier, [IsBackgroundProcessed] bit, [DictationId] uniqueidentifier, [BeginUploadStarted] datetime);" +
                            "CREATE TABLE [CacheItemToUpload] ([DictationId] uniqueidentifier PRIMARY KEY, [AccountName] nvarchar, [QueuedTime] datetime, [Priority] tinyint, [ExtraInfo01] nvarchar)");
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// Opens a connection per call and returns only the first column of the first row, so one
        /// helper serves both the table setup scripts and the COUNT and value checks.
        /// </summary>
        private static object Execute(string file, string sql)
        {
            using (var connection = new SQLiteConnection("Data Source=" + file))
            using (var command = new SQLiteCommand(sql, connection))
            {
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        private int Run(params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SqlCEScriptCreator.exe");
            // Every argument is wrapped in quotes so temp paths with spaces reach the tool as one
            // argument each.
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\""))) { UseShellExecute = false, RedirectStandardOutput = true };
            // Points the tool's per-user config location into the test folder, so anything it
            // writes there is removed by Dispose.
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = m_folder;
            using (Process process = Process.Start(start))
            {
                // Standard output is drained before waiting; otherwise a full output pipe could
                // block the child and make the 60 second wait fail.
                process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                return process.ExitCode;
            }
        }

        private void MakeSource(bool withUploadTable)
        {
            // The source table has no Id column while the target's has an integer primary key, so
            // the copied rows get their ids from SQLite.
            Execute(Sdf, "CREATE TABLE [CacheItem] ([FileName] nvarchar(260), [Hierarchy] nvarchar(1000), [Hash] varbinary(32), [Operation] tinyint, [SubscriptionId] int, [IsDirty] bit, [IsNewlyArrived] bit, [WebDriveFolderId] uniqueidentifier, [IsBackgroundProcessed] bit, [DictationId] uniqueidentifier, [BeginUploadStarted] datetime);" +
                         "INSERT INTO [CacheItem] VALUES ('a.dss', '/in', X'0AFF', 2, 7, 1, 0, '0f8fad5b-d9cb-469f-a165-70867728950e', 1, '7c9e6679-7425-40de-944b-e07fc1f90ae7', '2024-01-02 03:04:05');" +
                         "INSERT INTO [CacheItem] VALUES ('b.dss', NULL, NULL, NULL, 8, 0, 1, '0f8fad5b-d9cb-469f-a165-70867728950e', 0, '9c9e6679-7425-40de-944b-e07fc1f90ae7', NULL)" +
                         (withUploadTable ? ";CREATE TABLE [CacheItemToUpload] ([DictationId] uniqueidentifier, [AccountName] nvarchar(100), [QueuedTime] datetime, [Priority] tinyint, [ExtraInfo01] nvarchar(100));" +
                                            "INSERT INTO [CacheItemToUpload] VALUES ('7c9e6679-7425-40de-944b-e07fc1f90ae7', 'author', '2024-05-06 07:08:09', 3, NULL)" : ""));
        }

        [Fact]
        public void EveryRowOfTheCompactCacheIsCopiedIntoSQLite()
        {
            MakeSource(true);

            Assert.Equal(0, Run(Sdf, Target));

            // SQLite returns COUNT as a 64-bit integer, hence the long literal.
            Assert.Equal(2L, Execute(Target, "SELECT COUNT(*) FROM [CacheItem]"));
            Assert.Equal("0AFF" /* the copier writes the hash as hex text */, Execute(Target, "SELECT CAST([Hash] AS TEXT) FROM [CacheItem] WHERE [FileName] = 'a.dss'"));
            // The target column is declared bit, which the SQLite provider reads back as a
            // Boolean, so the 1 in the source is expected as true.
            Assert.Equal(true, Execute(Target, "SELECT [IsNewlyArrived] FROM [CacheItem] WHERE [FileName] = 'b.dss'"));
            Assert.Equal("author", Execute(Target, "SELECT [AccountName] FROM [CacheItemToUpload]"));
        }

        [Fact]
        public void AFailedCopyLeavesTheTargetEmptyAndExitsWithItsCode()
        {
            // With no source file the tool exits with 10, and with a missing target argument it
            // exits with 1.
            Assert.Equal(10, Run(Sdf, Target));
            Assert.Equal(1, Run(Sdf));

            MakeSource(false);
            // A source without the upload table makes the tool exit with 30, and the test expects
            // no CacheItem rows in the target even though that table was present in the source.
            Assert.Equal(30, Run(Sdf, Target));
            Assert.Equal(0L, Execute(Target, "SELECT COUNT(*) FROM [CacheItem]"));
        }
    }
}
