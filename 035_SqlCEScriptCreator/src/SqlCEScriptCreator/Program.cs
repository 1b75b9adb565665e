using System;
using System.Data.SqlServerCe;
using System.Data.SQLite;
using System.IO;
using Zentevik.GALNENIA.SpeechExec;

namespace SqlCEScriptCreator {
	enum ReturnCodes {
		Success = 0,
		InsufficientNumberOfArgs = 1,
		SourceSDFFileDoesNotExist = 10,
		SourceSDFFileCannotBeOpenedForReading = 11,
		OutputFileCreationFailed = 30,
		UnspecifiedError = 10000
	}
	public class Program {
		const string SQLiteDateTimeFormat = "yyyy-MM-dd HH\\:mm\\:ss.fff";

		static void Main(string[] args) {
			Trace.LogEnterC();
			try {
				if (args.Length != 2)
					PrintErrorAndExit(ReturnCodes.InsufficientNumberOfArgs, "Usage: SqlCEScriptCreator <sdf_file_path> <sqlite_file_path>");

				string sdfFilePath = args[0];
				string sqliteFilePath = args[1];
				Trace.LogC($"Input file path: {sdfFilePath}");
				Trace.LogC($"Output file path: {sqliteFilePath}");

				if (!File.Exists(sdfFilePath))
					PrintErrorAndExit(ReturnCodes.SourceSDFFileDoesNotExist, $"Error: input file {sdfFilePath} does not exist.");

				try {
					using (File.OpenRead(sdfFilePath)) { }
				}
				catch {
					PrintErrorAndExit(ReturnCodes.SourceSDFFileCannotBeOpenedForReading, $"Error: input file {sdfFilePath} cannot be opened for reading.");
				}

				try {
					CopyFromSQLCEToSQLite(sdfFilePath, sqliteFilePath);
				}
				catch (Exception ex) {
					Trace.LogErrorC(ex);
					PrintErrorAndExit(ReturnCodes.OutputFileCreationFailed, $"SQLite script generation failed with the following error: {ex.Message}");
				}
				ExitApplication(ReturnCodes.Success);
			}
			catch (Exception ex) {
				Trace.LogErrorC(ex);
				PrintErrorAndExit(ReturnCodes.UnspecifiedError, $"An unknown error occured: {ex.Message}");
			}
		}

#if ERIKEJ_SQLCESCRIPTING // needs ErikEJ.SqlCeScripting, which no registry serves; never called
		private static void GenerateScriptForSQLite(string sdfFilePath, string sqliteFilePath) {
			Trace.LogEnterC();

			if (string.IsNullOrEmpty(sqliteFilePath)) {
				// Use same dir and name from sdf file but change extension to sqlite
				sqliteFilePath = Path.ChangeExtension(sdfFilePath, "sqlite");
			}

			using (ErikEJ.SqlCeScripting.IRepository repository = new ErikEJ.SqlCeScripting.DBRepository("Data Source=" + sdfFilePath)) {
				ErikEJ.SqlCeScripting.IGenerator generator = new ErikEJ.SqlCeScripting.Generator4(repository, sqliteFilePath);
				generator.ScriptDatabaseToFile(ErikEJ.SqlCeScripting.Scope.SchemaDataSQLite);
			}
		}
#endif

		static private void CopyFromSQLCEToSQLite(string sdfFilePath, string sqliteFilePath) {
			Trace.LogEnterC();

			if (string.IsNullOrEmpty(sqliteFilePath)) {
				// Use same dir and name from sdf file but change extension to sqlite
				sqliteFilePath = Path.ChangeExtension(sdfFilePath, "sqlite");
			}

			SQLiteConnectionStringBuilder sqlite_conn_string_builder = new SQLiteConnectionStringBuilder {
				DataSource = sqliteFilePath,
				BinaryGUID = false, // https://system.data.sqlite.org/index.html/doc/trunk/www/faq.wiki#q27
				DateTimeKind = System.DateTimeKind.Local,
				DateTimeFormat = SQLiteDateFormats.ISO8601 // Must match SQLiteDateTimeFormat
			};

			Trace.LogC("START copying all data from SqlCE database to SQLite database");

			using (SqlCeConnection sqlceConn = new SqlCeConnection(string.Format("Data Source={0}", sdfFilePath))) {
				sqlceConn.Open();

				using (SQLiteConnection sqliteConn = new SQLiteConnection(sqlite_conn_string_builder.ConnectionString)) {

					sqliteConn.Open();

					using (SQLiteTransaction sqliteTransaction = sqliteConn.BeginTransaction()) {

						using (SQLiteCommand sqliteInsertCommand = new SQLiteCommand(sqliteConn)) {

							// Parameters
							// ----------

							SQLiteParameter param_FileName = new SQLiteParameter("@FileName");
							SQLiteParameter param_Hierarchy = new SQLiteParameter("@Hierarchy");
							SQLiteParameter param_Hash = new SQLiteParameter("@Hash");
							SQLiteParameter param_Operation = new SQLiteParameter("@Operation");
							SQLiteParameter param_SubscriptionId = new SQLiteParameter("@SubscriptionId");
							SQLiteParameter param_IsDirty = new SQLiteParameter("@IsDirty");
							SQLiteParameter param_IsNewlyArrived = new SQLiteParameter("@IsNewlyArrived");
							SQLiteParameter param_WebDriveFolderId = new SQLiteParameter("@WebDriveFolderId");
							SQLiteParameter param_IsBackgroundProcessed = new SQLiteParameter("@IsBackgroundProcessed");
							SQLiteParameter param_DictationId = new SQLiteParameter("@DictationId");
							SQLiteParameter param_BeginUploadStarted = new SQLiteParameter("@BeginUploadStarted");

							// Commands
							// --------

							sqliteInsertCommand.CommandText =
								"INSERT INTO [CacheItem] ([FileName],[Hierarchy],[Hash],[Operation],[SubscriptionId],[IsDirty],[IsNewlyArrived],[WebDriveFolderId],[IsBackgroundProcessed],[DictationId],[BeginUploadStarted]) " +
								"VALUES(@FileName,@Hierarchy,@Hash,@Operation,@SubscriptionId,@IsDirty,@IsNewlyArrived,@WebDriveFolderId,@IsBackgroundProcessed,@DictationId,@BeginUploadStarted)";
							sqliteInsertCommand.Parameters.AddRange(new SQLiteParameter[] {
								param_FileName,
								param_Hierarchy,
								param_Hash,
								param_Operation,
								param_SubscriptionId,
								param_IsDirty,
								param_IsNewlyArrived,
								param_WebDriveFolderId,
								param_IsBackgroundProcessed,
								param_DictationId,
								param_BeginUploadStarted
							});

							string sqlceSelectCommandText = "SELECT [FileName],[Hierarchy],[Hash],[Operation],[SubscriptionId],[IsDirty],[IsNewlyArrived],[WebDriveFolderId],[IsBackgroundProcessed],[DictationId],[BeginUploadStarted] FROM [CacheItem]";
							Trace.LogC("START migrating CacheItem table");

							using (SqlCeCommand sqlceSelectCommand = new SqlCeCommand(sqlceSelectCommandText, sqlceConn)) {

								using (SqlCeDataReader reader = sqlceSelectCommand.ExecuteReader(System.Data.CommandBehavior.SingleResult)) {
									while (reader.Read()) {
										CacheItem item = ReadCacheItem(reader);
										param_FileName.Value = item.FileName;
										param_Hierarchy.Value = item.Hierarchy;
										string hashString = ByteArrayToString(item.Hash);
										param_Hash.Value = hashString;
										param_Operation.Value = item.Operation;
										param_SubscriptionId.Value = item.SubscriptionId;
										param_IsDirty.Value = item.IsDirty.AsInt();
										param_IsNewlyArrived.Value = item.IsNewlyArrived.AsInt();
										param_WebDriveFolderId.Value = item.WebDriveFolderId;
										param_IsBackgroundProcessed.Value = item.IsBackgroundProcessed.AsInt();
										param_DictationId.Value = item.DictationId;
										param_BeginUploadStarted.Value = item.BeginUploadStarted;
										sqliteInsertCommand.ExecuteNonQuery();
									}
								}
							}
							Trace.LogC("FINISH migrating CacheItem table");
						}

						// ----------

						using (SQLiteCommand sqliteInsertCommand = new SQLiteCommand(sqliteConn)) {

							// Parameters
							// ----------

							SQLiteParameter param_DictationId = new SQLiteParameter("@DictationId");
							SQLiteParameter param_AccountName = new SQLiteParameter("@AccountName");
							SQLiteParameter param_QueuedTime = new SQLiteParameter("@QueuedTime");
							SQLiteParameter param_Priority = new SQLiteParameter("@Priority");
							SQLiteParameter param_ExtraInfo01 = new SQLiteParameter("@ExtraInfo01");

							// Commands
							// --------

							sqliteInsertCommand.CommandText = "INSERT INTO [CacheItemToUpload] ([DictationId],[AccountName],[QueuedTime],[Priority],[ExtraInfo01]) VALUES(@DictationId,@AccountName,@QueuedTime,@Priority,@ExtraInfo01)";
							sqliteInsertCommand.Parameters.AddRange(new SQLiteParameter[] {
								param_DictationId,
								param_AccountName,
								param_QueuedTime,
								param_Priority,
								param_ExtraInfo01
							});

							string sqlceSelectCommandText = "SELECT [DictationId],[AccountName],[QueuedTime],[Priority],[ExtraInfo01] FROM [CacheItemToUpload]";
							Trace.LogC("START migrating CacheItemToUpload table");

							using (SqlCeCommand sqlceSelectCommand = new SqlCeCommand(sqlceSelectCommandText, sqlceConn)) {
								using (SqlCeDataReader reader = sqlceSelectCommand.ExecuteReader(System.Data.CommandBehavior.SingleResult)) {
									while (reader.Read()) {
										CacheItemToUpload item = ReadCacheItemToUpload(reader);
										param_DictationId.Value = item.DictationId;
										param_AccountName.Value = item.AccountName;
										param_QueuedTime.Value = item.QueuedTime;
										param_Priority.Value = item.Priority;
										param_ExtraInfo01.Value = item.ExtraInfo01;
										sqliteInsertCommand.ExecuteNonQuery();
									}
								}
							}
							Trace.LogC("FINISH migrating CacheItemToUpload table");
						}

						sqliteTransaction.Commit();
						Trace.LogC("COMMIT SQLiteTransaction");
					}
					sqliteConn.Close();
				}
				sqlceConn.Close();
			}
			Trace.LogC("FINISH copying all data from SqlCE database to SQLite database");
		}

		private static CacheItem ReadCacheItem(SqlCeDataReader reader) {
			Trace.LogEnterC();
			CacheItem item = new CacheItem();
			object val_FileName = reader.GetValue(0);
			item.FileName = (val_FileName is DBNull) ? null : (string)val_FileName;

			object val_Hierarchy = reader.GetValue(1);
			item.Hierarchy = (val_Hierarchy is DBNull) ? null : (string)val_Hierarchy;

			object val_Hash = reader.GetValue(2);
			item.Hash = (val_Hash is DBNull) ? null : (byte[])val_Hash;

			object val_Operation = reader.GetValue(3);
			item.Operation = (val_Operation is DBNull) ? null : (byte?)val_Operation;

			item.SubscriptionId = (int)reader.GetValue(4);
			item.IsDirty = (bool)reader.GetValue(5);
			item.IsNewlyArrived = (bool)reader.GetValue(6);
			item.WebDriveFolderId = (Guid)reader.GetValue(7);
			item.IsBackgroundProcessed = (bool)reader.GetValue(8);
			item.DictationId = (Guid)reader.GetValue(9);

			object val_BeginUploadStarted = reader.GetValue(10);
			item.BeginUploadStarted = (val_BeginUploadStarted is DBNull) ? null : (DateTime?)val_BeginUploadStarted;

			return item;
		}

		private static CacheItemToUpload ReadCacheItemToUpload(SqlCeDataReader reader) {
			Trace.LogEnterC();
			CacheItemToUpload item = new CacheItemToUpload();
			item.DictationId = (Guid)reader.GetValue(0);

			object val_AccountName = reader.GetValue(1);
			item.AccountName = (val_AccountName is DBNull) ? null : (string)val_AccountName;

			item.QueuedTime = (DateTime)reader.GetValue(2);
			item.Priority = (byte)reader.GetValue(3);

			object val_ExtraInfo01 = reader.GetValue(4);
			item.ExtraInfo01 = (val_ExtraInfo01 is DBNull) ? null : (string)val_ExtraInfo01;

			return item;
		}

		private static string ByteArrayToString(byte[] ba) {
			Trace.LogEnterC();
			if (ba == null)
				return null;

			return BitConverter.ToString(ba).Replace("-", "");
		}

		static private void PrintErrorAndExit(ReturnCodes returnCode, string errorMessage) {
			Trace.LogEnterC();
			Trace.LogErrorC(errorMessage);
			Console.WriteLine(errorMessage);
			Console.WriteLine($"Return code: {returnCode}");
			ExitApplication(returnCode);
		}

		static private void ExitApplication(ReturnCodes returnCode) {
			Trace.LogC($"Application exit code: { returnCode.ToString() } ({ (int)returnCode })");
			Environment.Exit((int)returnCode);
		}
	}
}
