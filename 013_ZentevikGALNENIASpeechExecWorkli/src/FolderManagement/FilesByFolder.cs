namespace Zentevik.GALNENIA.SpeechExec.Worklist.FolderManagement
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.IO;

    using Zentevik.GALNENIA.SpeechExec.Common;
    using Zentevik.GALNENIA.SpeechExec.Common.Utility;

    /// <summary>
    /// Summary description for FilesInFolder.
    /// </summary>
    internal class FilesByFolder
    {
        // Folder specification - in local terms:
        private string m_sFolderSpec = "";

        // collection of files:
        private StringCollection m_Coll = new StringCollection();




        /// <summary>
        /// Constructor.
        /// </summary>
        internal FilesByFolder(string sFolderSpec)
        {
            Trace.LogEnter("FilesByFolder", "FilesByFolder", "{0}", sFolderSpec);
            m_sFolderSpec = sFolderSpec;
        }




        /// <summary>
        /// Add a file:
        /// </summary>
        internal void Add(string sFileName)
        {
            Trace.LogEnter("FilesByFolder", "Add", "{0}", sFileName);

            m_Coll.Add(sFileName);
        } //eof method




        /// <summary>
        /// Get the folder spec:
        /// </summary>
        internal string FolderSpec
        {
            get
            {
                return m_sFolderSpec;
            }
        } // eof property




        /// <summary>
        /// Get the files:
        /// </summary>
        internal StringCollection Files
        {
            get
            {
                return m_Coll;
            }
        } // eof property




        /// <summary>
        /// Get the files:
        /// </summary>
        internal string[] FilesAsArray
        {
            get
            {
                string[] arr = new string[m_Coll.Count];
                m_Coll.CopyTo(arr, 0);
                return arr;
            }
        } // eof property




    } // eof class









    /// <summary>
    /// Summary description for FoldersWithFiles.
    /// 
    /// This is a collection that contains FilesByFolder objects.
    /// 
    /// Folder is the "key" for each FilesByFolder object.
    /// 
    /// </summary>
    internal class FilesByFolderCollection : DictionaryBase 
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        internal FilesByFolderCollection() 
        {
            Trace.LogEnter("FilesByFolderCollection", "FilesByFolderCollection");
        }



        /// <summary>
        /// Add an item to the collection.
        /// 
        /// Called by server to add multiple files:
        /// Hence must grab the path to the file.
        /// 
        /// </summary>
        /// <param name="sFileSpec">file spec (ie. a file complete with folder name)</param>
        internal virtual void Add(string sFileSpec)
        {
            Trace.LogEnter("FilesByFolderCollection", "Add", "{0}", sFileSpec);

            // we're going to find out it's path...
            lock (SyncObject)
            {
                // remove whitespace:
                sFileSpec = sFileSpec.Trim();

                // file name:
                if (sFileSpec != (""))
                {
                    addToHsh(sFileSpec);
                }
            } // eof lock

        } //eof method




        

        /// <summary>
        /// Get the values
        /// </summary>
        internal ICollection Values
        {
            get { return InnerHashtable.Values; }
        }





        /// <summary>
        /// Get the "keys"
        /// </summary>
        internal ICollection Keys
        {
            get { return InnerHashtable.Keys; }
        }





        /// <summary>
        /// Add an item to the hashtable for directories
        /// </summary>
        /// <param name="sFileSpec">file spec (with folder)</param>
        private void addToHsh(string sFileSpec)
        {
            Trace.LogEnter("FilesByFolderCollection", "addToHsh", "{0}", sFileSpec);
            // lowercase the folder to make comparisons easier:

            var fileInfo = new FileInfo(sFileSpec);

            string sFolderLower = DirectoryHelper.addMissingBackslash(fileInfo.DirectoryName.ToLower());
            
            FilesByFolder oFilesByFolder = getValueFromHsh(sFolderLower);
            if (oFilesByFolder == null)
            {
                oFilesByFolder = new FilesByFolder(sFolderLower);
                InnerHashtable.Add(sFolderLower, oFilesByFolder);
            }
            oFilesByFolder.Add(fileInfo.Name);
        } //eof sub addToHsh




        /// <summary>
        /// Retrieve the appropriate value from the hash table
        /// based on its "key"
        /// </summary>
        /// <param name="sFolderSpec">folder spec</param>
        /// <returns>null if nothing found in the hashtable</returns>
        private FilesByFolder getValueFromHsh(string sFolderSpec)
        {
            Trace.LogEnter("FilesByFolderCollection", "getValueFromHsh", "{0}", sFolderSpec);

            FilesByFolder oFilesByFolder = null;

            // check to see whether there is an item existing for this "Folder"
            if (InnerHashtable.ContainsKey(sFolderSpec))
            {
                oFilesByFolder = InnerHashtable[sFolderSpec] as FilesByFolder;
            }
            return oFilesByFolder;
        } //eof method

        /// <summary>
        /// Always use one hash per instance of FilesByFolderCollection
        /// </summary>
        internal virtual object SyncObject
        {
            get { return InnerHashtable.SyncRoot; } 
        }

    } //eof class
} //eof namespace
