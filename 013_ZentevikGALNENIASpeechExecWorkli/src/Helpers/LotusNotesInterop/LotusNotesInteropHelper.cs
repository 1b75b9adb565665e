/*
 * Finds and loads the Lotus Notes interop assembly at runtime from a "LotusNotesDLLs" folder
 * beside the executable. loadLotusNotesInterop asks getLotusNotesInteropDLLNameFromDS for a
 * manually chosen DLL name, which comes from the first MODE row of LotusDLL.xml read by loadDS.
 * When that name is empty, the default interop file in the same folder is used. A failure to read
 * the XML or to load the assembly is logged and leads to a null assembly.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers.LotusNotesInterop
{
    sealed internal class LotusNotesInteropHelper
    {
        static LotusNotesInteropHelper()
        {
            // The folder is resolved once from the executable's location, and every later path in
            // this class is built from it.
            DSSubDirFullSpec = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), DS_SUB_DIR_NAME);
        }

        const string DS_SUB_DIR_NAME = "LotusNotesDLLs";
        const string DS_FILENAME = "LotusDLL.xml";
        const string DEFAULT_LOTUS_INTEROP_FILE_NAME = "Interop.LotusNotes.default.dll";
		
        static readonly string DSSubDirFullSpec;
        
        internal static Assembly loadLotusNotesInterop()
        {
            // Get the file name
            string Filename = "";
            Filename = getLotusNotesInteropDLLNameFromDS();
            // An empty name means there is no XML file, no MODE row, or no manual DLL name.
            if (Filename == "")
                Filename = Path.Combine(DSSubDirFullSpec, DEFAULT_LOTUS_INTEROP_FILE_NAME);

            // Try to load it
            Assembly LotusNotesInterop = null;
            // If the chosen file is missing, null is returned without logging.
            if (DirectoryHelper.CommonFastFileExists(Filename))
            {
                try
                {
                    LotusNotesInterop = Assembly.LoadFile(Filename);
                }
                catch (Exception Exception) // can be: BadImageFormatException, ArgumentException, PathTooLongException, even FileNotFoundException
                {
                    Trace.LogError(string.Format("Failed to load LotusNotes Interop from {0}", Filename));
                    Trace.LogError(Exception.Message);
                }
            }
            return LotusNotesInterop;
        }

        /// <summary>
        /// Only the first MODE row is read, and any failure along the way leaves the result empty.
        /// A manual name "custom.dll" becomes "&lt;DSSubDirFullSpec&gt;\custom.dll", while an
        /// absolute name is returned unchanged by Path.Combine.
        /// </summary>
        static string getLotusNotesInteropDLLNameFromDS()
        {
            string Demanded = "";
            DSLOTUSDLL DS = null;
            try
            {
                DS = loadDS();
            }
            catch
            {
                DS = null;
            }

            if (DS != null)
            {
                DSLOTUSDLL.MODERow ModeRecord = null;
                if (DS.MODE.Rows.Count > 0)
                {
                    try
                    {
                        ModeRecord = DS.MODE.Rows[0] as DSLOTUSDLL.MODERow;
                    }
                    catch
                    {
                    }
                }

                if (ModeRecord != null)
                {
                    string CurDemanded = "";
                    // The null test comes first because reading a null column of a typed row
                    // throws.
                    if (ModeRecord.IsM_MANUAL_DLL_NAMENull() == false)
                    {
                        try
                        {
                            CurDemanded = ModeRecord.M_MANUAL_DLL_NAME;
                        }
                        catch
                        {
                        }
                    }

                    if (CurDemanded != "")
                        Demanded = Path.Combine(DSSubDirFullSpec, CurDemanded);
                }
            }
            return Demanded;
        }

		/// <summary>
		/// Load data relevant for finding proper version of LotusNotes to use.
		/// </summary>
		static DSLOTUSDLL loadDS()
        {
            string DSFilename = Path.Combine(DSSubDirFullSpec, DS_FILENAME);
            // A missing XML file is treated as normal and returns null without logging.
            if (!DirectoryHelper.CommonFastFileExists(DSFilename))
                return null;

            DSLOTUSDLL DS = new DSLOTUSDLL();
            try
            {
                DS.ReadXml(DSFilename);
            }
            catch (Exception Exception)
            {
                Trace.LogError(string.Format("Error when loading XML describing LotusNotes Interop DLLs {0}", DSFilename));
                Trace.LogError(Exception.Message);
                return null;
            }
            return DS;
        }
    }
}
