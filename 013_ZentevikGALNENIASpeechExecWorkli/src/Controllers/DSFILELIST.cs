/*
 * Keeps a worklist's dictation files in a DataSet with a single table named "DICTATION",
 * identified by a case-insensitive key of file path plus file name. The table's constructor builds
 * the fixed columns first. The DSFILELIST constructor then appends one column per property
 * description, and only after that adds the computed delivery column, because that column needs
 * "Delivery" to exist. Rows compute their effective lock and restriction values through
 * DictContWrapper whenever LOCKED_BY_STATE is set. MergeNewData and reapplyLockedByStateValues
 * raise DictationDataRowUpdated for rows whose data or lock state changed.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;

using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Shared;
using Zentevik.GALNENIA.SpeechExec.Worklist.Helpers;
using Zentevik.GALNENIA.SpeechExec.Worklist.WebDrive.UploadQueue;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
	//*************************************************************
	// DataSet	 -		DSFILELIST
	// Purpose -		DataSet for hold a DataTable and to write the DictationTable
	//*************************************************************
	/// <summary>
	/// Represents a strongly typed in-memory cache of data.
	/// </summary>
	public class DSFILELIST : DataSet
	{

		/// <summary>
		/// Represents the strongly named DataTable class.
		/// </summary>
		public class DICTATIONDataTable: DataTable
		{
			/// <summary>
			/// Names of the fixed columns; the property columns added later are named by each
			/// property identifier instead.
			/// </summary>
			internal const string MAIN_DOCUMENT_EXTENSION_COLUMN = "WL_MAIN_DOCUMENT_EXTENSION";
			internal const string EXTENSION_COLUMN = "WL_EXTENSION";
			internal const string RESTRICTION_COLUMN = "WL_RESTRICTION";
			internal const string FILENAME_COLUMN = "WL_FILENAME";
			internal const string FILEPATH_COLUMN = "WL_FILEPATH";
			internal const string LOCKED_BY_STATE_COLUMN = "WL_LOCKED_BY_STATE";
			internal const string LOCKED_COLUMN = "WL_LOCKED";
			internal const string HASSPECINSTR_COLUMN = "WL_HASSPECINSTR";
			internal const string HASDELIVERYINFO_COLUMN = "WL_HASDELIVERYINFO";
			internal const string DICTLENGTHSECONDS_COLUMN = "WL_DICTLENGTHSECONDS";
			internal const string WEBDRIVE_UPLOAD_STATE_COLUMN = "WL_WEBDRIVE_UPLOAD_STATE";

            /// <summary>
            /// Cached column objects that the typed DICTATIONRow accessors index by.
            /// </summary>
            private DataColumn m_colMAIN_DOCUMENT_EXTENSION;
			private DataColumn m_colEXTENSION;
			private DataColumn m_colRESTRICTION;
			private DataColumn m_colFILENAME;
			private DataColumn m_colFILEPATH;
			private DataColumn m_colLOCKED;
			private DataColumn m_colLOCKED_BY_STATE;
			private DataColumn m_colHASSPECINSTR;
			private DataColumn m_colHASDELIVERYINFO;
			private DataColumn m_colDICTLENGTHSECONDS;
			private DataColumn m_colUPLOAD_STATE;

            //TranscriptionType //don't remove this comment: it's playing a role in searching for everything regarding to "TranscriptionType"

			internal DICTATIONDataTable(): base("DICTATION") 
			{
				Trace.LogEnter("DICTATIONDataTable", "DICTATIONDataTable" );	
				// Builds the fixed columns here, so every row created afterwards already has them.
				InitClass();
			}


			/// <summary>
			/// LOCKED and LOCKED_BY_STATE reject DBNull and have no default, so a new row needs
			/// LOCKED_BY_STATE set (which fills both) before it can be added; HASSPECINSTR defaults
			/// to false.
			/// </summary>
			private void InitClass()
			{
				Trace.LogEnter("DICTATIONDataTable", "InitClass" );	
				m_colFILENAME = new DataColumn(FILENAME_COLUMN, typeof(string), null, MappingType.Element);
				Columns.Add(m_colFILENAME);
				m_colFILENAME.Caption = Resources.WLStrings.DBCOL_NAME_WL_FILENAME;
				m_colFILENAME.AllowDBNull = false;
				
				m_colFILEPATH = new DataColumn(FILEPATH_COLUMN, typeof(string), null, MappingType.Element);
				Columns.Add(m_colFILEPATH);
				m_colFILEPATH.Caption = Resources.WLStrings.DBCOL_NAME_WL_FILEPATH;
				m_colFILEPATH.AllowDBNull = false;
				
				m_colEXTENSION = new DataColumn(EXTENSION_COLUMN, typeof(int), null, MappingType.Element);
				Columns.Add(m_colEXTENSION);
				m_colEXTENSION.Caption = Resources.WLStrings.DBCOL_NAME_WL_EXTENSION;
				
				m_colRESTRICTION = new DataColumn(RESTRICTION_COLUMN, typeof(string), null, MappingType.Element);
				Columns.Add(m_colRESTRICTION);
				m_colRESTRICTION.Caption = Resources.WLStrings.DBCOL_NAME_WL_RESTRICTION;

                m_colMAIN_DOCUMENT_EXTENSION = new DataColumn(MAIN_DOCUMENT_EXTENSION_COLUMN, typeof(string), null, MappingType.Element);
                Columns.Add(m_colMAIN_DOCUMENT_EXTENSION);
                m_colMAIN_DOCUMENT_EXTENSION.Caption = Resources.WLStrings.DBCOL_NAME_WL_MAIN_DOCUMENT_EXTENSION;
				
				m_colLOCKED_BY_STATE = new DataColumn(LOCKED_BY_STATE_COLUMN, typeof(bool), null, MappingType.Element);
				Columns.Add(m_colLOCKED_BY_STATE);
				// This column shows the same header resource as the LOCKED column.
				m_colLOCKED_BY_STATE.Caption = Resources.WLStrings.DBCOL_NAME_WL_LOCKED;
				m_colLOCKED_BY_STATE.AllowDBNull = false;

				m_colLOCKED = new DataColumn(LOCKED_COLUMN, typeof(bool), null, MappingType.Element);
				Columns.Add(m_colLOCKED);
				m_colLOCKED.Caption = Resources.WLStrings.DBCOL_NAME_WL_LOCKED;
				m_colLOCKED.AllowDBNull = false;

				m_colHASSPECINSTR = new DataColumn(HASSPECINSTR_COLUMN, typeof(bool), null, MappingType.Element);
				Columns.Add(m_colHASSPECINSTR);
				m_colHASSPECINSTR.Caption = Resources.WLStrings.DBCOL_NAME_WL_HASSPECINSTR;
				m_colHASSPECINSTR.AllowDBNull = false;
				m_colHASSPECINSTR.DefaultValue = false;
				
				m_colDICTLENGTHSECONDS = new DataColumn(DICTLENGTHSECONDS_COLUMN, typeof(int), null, MappingType.Element);
				Columns.Add(m_colDICTLENGTHSECONDS);
				m_colDICTLENGTHSECONDS.Caption = Resources.WLStrings.DBCOL_NAME_WL_DICTLENGTHSECONDS;

                m_colUPLOAD_STATE = new DataColumn(WEBDRIVE_UPLOAD_STATE_COLUMN, typeof(byte), null, MappingType.Element);
                // Zero is the "no upload activity" value that LOCKED ignores.
                m_colUPLOAD_STATE.DefaultValue = 0;
                Columns.Add(m_colUPLOAD_STATE);
                m_colUPLOAD_STATE.Caption = Resources.WLStrings.DBCOL_NAME_WL_UPLOAD_STATE;

				// The third argument makes this pair the primary key, which Rows.Find in
				// FindByFilePathFileName needs; adding a second row with the same pair throws
				// ConstraintException.
				UniqueConstraint uc = new UniqueConstraint("UK_FILEPATH_AND_NAME", new DataColumn[2] {m_colFILEPATH,m_colFILENAME}, true);
				Constraints.Add(uc);
			}

			//messy quick fix: 'WL_HASDELIVERYINFO' expression created, in c#, the expression could not be added in InitClass(), because at that time the 'Delivery' column doesn't exists
			internal void CreateColumnByExpression()
			{
				// "Delivery" exists only if a property with that identifier was added in the
				// DSFILELIST constructor; otherwise m_colHASDELIVERYINFO stays null.
				if(this.Columns.Contains("Delivery"))
				{
					// Computed column: true when Delivery is a non-empty string, evaluated by the
					// DataTable rather than stored.
					m_colHASDELIVERYINFO = new DataColumn(HASDELIVERYINFO_COLUMN, typeof(bool), "Delivery <> ''", MappingType.Element);
					Columns.Add(m_colHASDELIVERYINFO);
					m_colHASDELIVERYINFO.Caption = Columns["Delivery"].Caption;
				}
			}


			internal DataColumn LOCKEDColumn
			{
				get{ return this.m_colLOCKED;}
			}
			
			internal DataColumn LOCKED_BY_STATEColumn
			{
				get{ return this.m_colLOCKED_BY_STATE;}
			}

			internal DataColumn HASSPECINSTRColumn
			{
				get{ return this.m_colHASSPECINSTR;}
			}

			internal DataColumn HASDELIVERYINFOColumn
			{
				get{ return this.m_colHASDELIVERYINFO;}
			}

			internal DataColumn FILENAMEColumn
			{
				get{ return this.m_colFILENAME;}
			}

			internal DataColumn FILEPATHColumn
			{
				get{ return this.m_colFILEPATH;}
			}

			internal DataColumn EXTENSIONColumn
			{
				get{ return this.m_colEXTENSION;}
			}
			
			internal DataColumn RESTRICTIONColumn
			{
				get{ return this.m_colRESTRICTION;}
			}

			internal DataColumn MAIN_DOCUMENT_EXTENSIONColumn
			{
				get{ return this.m_colMAIN_DOCUMENT_EXTENSION;}
			}

			internal DataColumn DICTLENGTHSECONDSColumn
			{
				get{ return this.m_colDICTLENGTHSECONDS;}
			}

            internal DataColumn UPLOAD_STATEColumn
            {
                get { return this.m_colUPLOAD_STATE; }
            }



			/// <summary>
			/// find filepath / filename
			/// </summary>
			internal DICTATIONRow FindByFileSpec(string sFullFileSpec)
			{
				Trace.LogEnter("DICTATIONDataTable", "FindByFileSpec", "{0}", sFullFileSpec );
				// FileInfo splits the spec, e.g. "C:\Dict\a.dss" into DirectoryName "C:\Dict" (no
				// trailing backslash) and Name "a.dss".
				FileInfo f = new FileInfo( sFullFileSpec );

				return this.FindByFilePathFileName(f.DirectoryName, f.Name); 
			}

			/// <summary>
			/// Find a row in the DICTATIONTable by FilePath and FileName
			/// </summary>
			internal DICTATIONRow FindByFilePathFileName(string sFilePath, string sFileName)
			{
				Trace.LogEnter("DICTATIONDataTable", "FindByFilePathFileName", "{0}, {1}", sFilePath, sFileName );
				// The path gets a trailing backslash to match how the FILEPATH setter stores it,
				// and both parts are lowercased; returns null when no row has that key.
				return (DICTATIONRow)Rows.Find( new object[]{ DirectoryHelper.addMissingBackslash(sFilePath).ToLower(), sFileName.ToLower()} );
			}

			internal void AddDICTATIONRow(DICTATIONRow newRow)
			{
				Trace.LogEnter("DICTATIONDataTable", "AddDICTATIONRow");
				// A row whose path and name are already present is dropped, and the existing row
				// is kept.
				try
				{
					Rows.Add(newRow);
				}
				catch(ConstraintException) //this row is already there...
				{}
			}


			/// <summary>
			/// Creates the row but does not add it; the caller fills the remaining columns and then
			/// calls AddDICTATIONRow.
			/// </summary>
			internal DICTATIONRow NewDICTATIONRow(string sFilePath, string sFileName)
			{
				Trace.LogEnter("DICTATIONDataTable", "NewDICTATIONRow", "{0}", sFileName );

				DICTATIONRow r = (DICTATIONRow)this.NewRow();
				
				r.FILEPATH = sFilePath;
				r.FILENAME	= sFileName;
				// The media extension id is derived from the name's extension, e.g. ".dss" from
				// "a.dss".
				r.EXTENSION	= ExtensionConstants.getMediaExtensionID( Path.GetExtension( sFileName)	);
				
				return r;
			}
			

			/// <summary>
			/// Makes NewRow and LoadDataRow create DICTATIONRow instances, so the casts elsewhere
			/// in this class hold.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) 
			{
				Trace.LogEnter("DICTATIONDataTable", "NewRowFromBuilder");	
				return new DICTATIONRow(builder);
			}

			/// <summary>
			/// Recomputes LOCKED and RESTRICTION for every row from its stored LOCKED_BY_STATE and
			/// the current user, and notifies listeners only where the result differs.
			/// </summary>
			internal void reapplyLockedByStateValues()
			{
				// Select returns a snapshot array, so the loop runs over a fixed set of rows.
				DataRow[] myrows = this.Select();
				if( myrows == null || myrows.Length == 0 )
					return;
				
				DICTATIONRow r = null;

				DSFILELIST myDatasetFILELIST = this.DataSet as DSFILELIST;

				for (int idx=0; idx < myrows.Length; idx++)
				{
					r = null;
					try
					{
						r = myrows[idx] as DICTATIONRow;
					}
					catch(IndexOutOfRangeException)
					{break;}
					catch
					{}

					if( r != null )
					{
						try
						{
							// The old values are captured before the setter below recomputes both
							// columns.
							bool wasLocked = r.LOCKED;
							string restr = r.RESTRICTION;
							// Assigning the value to itself runs the setter's recomputation
							// without changing the stored flag.
							r.LOCKED_BY_STATE = r.LOCKED_BY_STATE;

							//if following signals an update (by locked and restriction)
							if ( wasLocked != r.LOCKED || restr != r.RESTRICTION )
							{
							  	// Only a change in the effective lock or the restriction string
							  	// raises the event.
							  	myDatasetFILELIST.OnDictationDataRowUpdated(r);
							}
						}
						catch
						{}
					}
				}
			}

			/// <summary>
			/// filePath may name the dictation itself or its ".xml" file.
			/// </summary>
			internal void UpdateUploadStateOfRow(string filePath, UploadState uploadState)
			{
                Trace.LogEnter("DICTATIONDataTable", "UpdateUploadStateOfRow", "{0}, {1}", filePath, uploadState);

                string myFullFileSpec = filePath;

                // Case-insensitive check; e.g. "C:\D\a.dss.xml" loses its last 4 characters and
                // becomes "C:\D\a.dss".
                if (String.Compare(".xml", Path.GetExtension(myFullFileSpec), true) == 0)
                { myFullFileSpec = filePath.Substring(0, filePath.Length - 4); }

                DICTATIONRow row = this.FindByFileSpec(myFullFileSpec);
				if (row == null)
				{ return; }

				try
                {
                    row.UPLOAD_STATE = uploadState; 
                    // Commits pending changes for the whole table, not just this row.
                    this.AcceptChanges();
				}
				catch { }
			}
		}

		/// <summary>
		/// Represents strongly named DataRow class.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		public class DICTATIONRow : DataRow
		{
			/// <summary>
			/// Typed table captured at construction so the property accessors can reach its column
			/// objects.
			/// </summary>
			private DICTATIONDataTable tableDICTATION;

			internal DICTATIONRow(DataRowBuilder rb) : base(rb) 
			{
				Trace.LogEnter("DICTATIONRow", "DICTATIONRow" );	
				this.tableDICTATION = (DICTATIONDataTable)this.Table;
			}

			public int INNER_PRIORITY
			{
				// Reads the "Priority" property column, which must exist and hold an int.
				get	{return (int) this["Priority"];}
			}

			public Color INNER_COLOR 
			{
				get
				{ 
					// Fallback colour returned when the priority lookup throws.
					Color returnCol = global::SpeechExec.Core.UI.WinForms.Styling.CommonFileListGridStyleConstants2019.PrioLowForeColor;
					try
					{
						returnCol = DictContWrapper.getPriorityColor(this.INNER_PRIORITY);
					}
					catch(Exception ex)
					{ Trace.LogError(ex); }
					return returnCol;
				}
			}

			public bool INNER_ISURGENT
			{
				get
				{ 
					bool isUrgent = false;
					try
					{
						isUrgent = DictContWrapper.isUrgent(this.INNER_PRIORITY);
					}
					catch(Exception ex)
					{ Trace.LogError(ex); }
					return isUrgent;
				}
			}

			public string INNER_LAST_USER
			{
				get	{return this["LastUserName"] as string;}
			}

			public enDictationState INNER_STATE
			{
				// Status is stored as a string and converted to an int before the enum cast.
				get{return (enDictationState)NumberHelper.innerStringToInt(this["Status"] as string);}
			}

			public string FILESPEC
			{
				get
				{
					// FILEPATH always ends in a backslash through its setter, so plain
					// concatenation gives the full path.
					string fileSpec = this.FILEPATH + this.FILENAME;
					// When only the ".xml" file of a WebDrive dictation exists, the spec of that
					// xml file is returned instead.
					bool isDictationWebDrivenAndOnlyItsXmlExists = (new WebDriveHelper()).IsDictationWebDrivenAndOnlyItsXmlExists(fileSpec);
					if (isDictationWebDrivenAndOnlyItsXmlExists)
					{ 
						return fileSpec + ".xml";
					}
					else
					{
						return fileSpec;
					}
				}
			}

			public string FILENAME
			{
				get{return (string)this[this.tableDICTATION.FILENAMEColumn];}
				set{this[this.tableDICTATION.FILENAMEColumn] = value;}
			}
			

			public string FILEPATH
			{
				get{return (string)this[this.tableDICTATION.FILEPATHColumn];}
				// The backslash is appended so the stored path matches the key form that
				// FindByFilePathFileName searches for.
				set{this[this.tableDICTATION.FILEPATHColumn] = DirectoryHelper.addMissingBackslash(value);}
			}


			public int EXTENSION
			{
				get{return (int)this[this.tableDICTATION.EXTENSIONColumn];}
				set{this[this.tableDICTATION.EXTENSIONColumn] = value;}
			}
			
			
			public string RESTRICTION
			{
				get{return (string)this[this.tableDICTATION.RESTRICTIONColumn];}
				set{this[this.tableDICTATION.RESTRICTIONColumn] = value;}
			}

			public bool ENCRYPTED
			{
				get{ return (bool)this["Encrypted"];}
			}

			public bool INNER_ISDELIVERY
			{
				get{ return (bool)this[this.tableDICTATION.HASDELIVERYINFOColumn]; }
			}

			public bool LOCKED
			{
				// Effective lock: the stored flag, or any upload state other than 0 and
				// NotUploadedAndExistsOnlyLocally; e.g. stored false with state 0 gives false.
				get{ return (bool)this[this.tableDICTATION.LOCKEDColumn] || (((byte)this.UPLOAD_STATE) != 0 && this.UPLOAD_STATE != UploadState.NotUploadedAndExistsOnlyLocally ); }
			}

            public string MAIN_DOCUMENT_EXTENSION
            {
                get { return (string)this[this.tableDICTATION.MAIN_DOCUMENT_EXTENSIONColumn]; }
                set { this[this.tableDICTATION.MAIN_DOCUMENT_EXTENSIONColumn] = value; }
            }

			/// <summary>
			/// A true value is stored as it is; a false one may still become true depending on the
			/// dictation state and last user.
			/// </summary>
			private void setLockedColValue(bool bLockedByState)
			{
				if(!bLockedByState)
				{
					string userName = this["LastUserName"] as string;
					bLockedByState = DictContWrapper.isLockedForCurrentUser(bLockedByState, this.INNER_STATE, userName);
				}
				
				this[this.tableDICTATION.LOCKEDColumn] = bLockedByState;
			}


			private void setRestrictionColValue(bool bLockedByState)
			{
				string userName = this["LastUserName"] as string;
                string theAuthor = this["Author"] as string;
                string theTranscriptionist = this["Transcriptionist"] as string;
				// The comparison name is the author when the current role is author, otherwise the
				// transcriptionist.
				enRestriction restr = DictContWrapper.getRestrictions(bLockedByState, this.INNER_STATE, userName, (RoleInfo.IsAuthor ? theAuthor : theTranscriptionist));
				// Stored as the enum's integer value in string form.
				this[this.tableDICTATION.RESTRICTIONColumn] = ((int)restr).ToString();
			}

			/// <summary>
			/// The setter also writes LOCKED and RESTRICTION, so Status, LastUserName, Author and
			/// Transcriptionist should be filled before it runs.
			/// </summary>
			public bool LOCKED_BY_STATE
			{
				get{ return (bool)this[this.tableDICTATION.LOCKED_BY_STATEColumn]; }
				set
				{ 
					this[this.tableDICTATION.LOCKED_BY_STATEColumn] = value;
					if( this[this.tableDICTATION.LOCKED_BY_STATEColumn]== null )
						this[this.tableDICTATION.LOCKED_BY_STATEColumn] = false;
					
					this.setLockedColValue(this.LOCKED_BY_STATE);
					this.setRestrictionColValue(this.LOCKED_BY_STATE);

				}
			}
			
			public bool HASSPECINSTR
			{
				get{ return (bool)this[this.tableDICTATION.HASSPECINSTRColumn]; }
				set{ this[this.tableDICTATION.HASSPECINSTRColumn] = value;}
			}

			public int DICTLENGTHSECONDS
			{
				get{ return (int)this[this.tableDICTATION.DICTLENGTHSECONDSColumn]; }
				set{ this[this.tableDICTATION.DICTLENGTHSECONDSColumn] = value;}
			}

			//does not exist before the addition of WebDrive
			public UploadState UPLOAD_STATE
			{
				get { return (UploadState)this[this.tableDICTATION.UPLOAD_STATEColumn]; }
				set { this[this.tableDICTATION.UPLOAD_STATEColumn] = value; }
			}
			
		}

		
		/// <summary>
		/// Raised with each row whose data or lock state changed.
		/// </summary>
		internal delegate void DictationDataRowUpdatedEventHandler(DICTATIONRow row);
		internal event DictationDataRowUpdatedEventHandler DictationDataRowUpdated;

		/// <summary>
		/// The dataset's only table, created in initTables and added in initDS.
		/// </summary>
		private DICTATIONDataTable m_tableDICTATION;

		

		/// <summary>
		/// Builds only the fixed table; the derived list datasets use this constructor.
		/// </summary>
		protected DSFILELIST()
		{
			Trace.LogEnter("DSFILELIST","DSFILELIST" );
			this.initDS();
            // Set after the table is added; the table inherits it, so the path-and-name key
            // compares without regard to case.
            this.CaseSensitive= false; //case insensitive
		}
		/// <summary>
		/// Property columns are appended after the fixed ones in array order; a repeated identifier
		/// makes Columns.Add throw.
		/// </summary>
		public DSFILELIST(IDictationPropertyInformation[] arrPropertyInfos) : this()
		{
			Trace.LogEnter("DSFILELIST","DSFILELIST" );
			foreach(IDictationPropertyInformation propInfo in arrPropertyInfos)
			{
				DataColumn col = this.createColumnByPropInfo(propInfo);
				this.applySpecialColumnSettings(propInfo, ref col);
				DICTATION.Columns.Add(col);
			}
			//messy quick fix: 'WL_HASDELIVERYINFO' expression created, in c#, the expression could not be added in InitClass(), because at that time the 'Delivery' column doesn't exists
			DICTATION.CreateColumnByExpression();
		}


		public DICTATIONDataTable DICTATION
		{
			get{ return this.m_tableDICTATION; }
		}

		/// <summary>
		/// Compares values by position, which requires both rows to share one column layout;
		/// LoadDataRow with true overwrites the row with the same key and accepts the change.
		/// </summary>
		private bool updateRow(DICTATIONRow oldRow, DICTATIONRow newRow)		
		{
			bool bResult = false;
                       
			//check if new data was available...
			for( int i=0; i < oldRow.ItemArray.Length; i++ ) 
			{
				// Missing values are DBNull rather than null, so Equals is never called on a null
				// receiver.
				if( !oldRow.ItemArray[i].Equals(newRow.ItemArray[i]) ) 
				{
					bResult = true;
					break;
				}
			}
			
			if( bResult ) 
			{
				DataRow newDataRow = DICTATION.LoadDataRow(newRow.ItemArray, true);
				newRow = newDataRow as DICTATIONRow;
			}
			
			
			return bResult;
		}

		/// <summary>
		/// Returns true only if at least one incoming row was new; changed existing rows are
		/// reported through the event instead.
		/// </summary>
		internal bool MergeNewData(DSFILELIST newDS)
		{
			Trace.LogEnter("DSFILELIST", "MergeNewData" );
			
			DICTATIONRow newRow, oldRow;
			bool hasChanged = false;
			
			bool bResult = false;
			
			
			// Null or empty input changes nothing and returns false.
			if (	newDS == null || 
				newDS.DICTATION == null || 
				newDS.DICTATION.Rows.Count == 0 ) 
			{
				return bResult;
			}
			
			for (int i=0; i < newDS.DICTATION.Rows.Count; i++) 
			{
				newRow = newDS.DICTATION.Rows[i] as DICTATIONRow;
		
				oldRow = this.DICTATION.FindByFilePathFileName(newRow.FILEPATH, newRow.FILENAME);
				
				try
				{
					if( oldRow != null ) 
					{
						//bei existierenden dictations werden lediglich die geänderten daten neu geladen...
						hasChanged = updateRow(oldRow, newRow);
					} 
					else 
					{
						//bei einer dictation, die es in worklist noch nicht gibt, werden die neuen daten 
						//in die worklist-dictation-Tabelle übernommen...
						hasChanged = false;
						// Merges the whole incoming dataset, so later new rows are already present
						// when the loop reaches them and then compare as unchanged.
						this.Merge(newDS);
						bResult = true;
					}
				}
				catch(Exception)
				{}
				finally
				{ 
					// Runs even when the update throws, leaving the table with no pending changes.
					this.DICTATION.AcceptChanges(); //Confirming the changes of each DataRow in the table
				}

				// hasChanged stays false for new rows, so only changed existing rows raise the
				// event.
				if( hasChanged )
					this.OnDictationDataRowUpdated(oldRow);
			}
  
			return bResult;
		}

		private void applySpecialColumnSettings (IDictationPropertyInformation propInfo, ref DataColumn col)
		{
			switch (propInfo.PropertyIdentifier)
			{
				// Both length properties are stored as TimeSpan, whatever type their description
				// declares.
				case "SpecialInstructionsLength": 
				case "DictationLength": 
					col.DataType = typeof( TimeSpan );
					break;
			}
		}

		private DataColumn createColumnByPropInfo(IDictationPropertyInformation propInfo)
		{
			return new DataColumn(propInfo.PropertyIdentifier,  this.getColumnTypeByPropType(propInfo.Type))
					{
						Caption = propInfo.DisplayName,
					};
		}

		/// <summary>
		/// Any other type maps to string; DATE and DATETIME both map to DateTime.
		/// </summary>
		private Type getColumnTypeByPropType(enBasicTypes propType)
		{
			switch (propType)
			{
				case enBasicTypes.BOOLEAN:	return typeof(bool);
				case enBasicTypes.DATETIME:
				case enBasicTypes.DATE:		return typeof(System.DateTime);			
				case enBasicTypes.FLOAT:	return typeof(float);
				case enBasicTypes.INTEGER:		return typeof(int);
			}
			return typeof(String);
		}

		private void initDS()
		{
			Trace.LogEnter("DSFILELIST", "initDS" );
			// The dataset is named after the full type name.
			this.DataSetName = typeof(DSFILELIST).ToString();
			this.initTables();
			this.Tables.Add(m_tableDICTATION);
		}
		
		private void initTables()
		{
			Trace.LogEnter("DSFILELIST", "initTables" );
			m_tableDICTATION = new DICTATIONDataTable();
		}

		/// <summary>
		/// Does nothing when no handler is attached; derived datasets may override it.
		/// </summary>
		protected virtual void OnDictationDataRowUpdated(DICTATIONRow row) 
		{
			if (DictationDataRowUpdated != null)
				DictationDataRowUpdated(row);
		}
	}
}
