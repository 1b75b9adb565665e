/*
 * Routes file drops and Ctrl+V pastes through one path: drag-over sets Copy when only Alt is held
 * and Move otherwise, and both drop and paste reduce the requested effect to a single Copy or
 * Move, collect the file-drop paths and pass them to doDrop, which writes them to the console. One
 * shared instance is created by the static constructor and read through I. The class also lists
 * the folder node types that may not be dragged from or dropped onto, depending on whether the
 * client is online. It can also filter dictation files, removing those that another dictation
 * names as its special instruction file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec.Common;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controls.Treenodes;
using SpExec.WebDrive.Client.Activation.ClientState;
using SpExec.WebDrive.Client.Folders.Controls.Treenodes;
using DataObject = System.Windows.Forms.DataObject;
using Constants = Zentevik.GALNENIA.SpeechExec.Common.Constants;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Controllers
{
    internal class DragDropController
    {
        /// <summary>
        /// Clipboard format under which a source records its preferred effect;
        /// getSourceClipboardOperation reads the first byte of this data.
        /// </summary>
        internal const string CFSTR_PREFERREDDROPEFFECT = "Preferred DropEffect";
        private static DragDropController m_Instance;

        static DragDropController()
        {
            initialize();
        }

        internal DragDropController()
        {
            Trace.LogEnter("DragDropController", "DragDropController");

        }

        internal static DragDropController I
        {
            get { return m_Instance; }
        }

        private static void initialize()
        {
            if (m_Instance == null)
            {
                m_Instance = new DragDropController();
            }
        }

        /// <summary>
        /// Each call adds the handlers again, so attaching one control twice makes each drop reach
        /// doDrop twice.
        /// </summary>
        internal void attachControl(Control c)
        {
            Trace.LogEnter("DragDropController", "attachControl");

            c.AllowDrop = true;
            c.DragDrop += onControlDragDrop;
            c.DragOver += onControlDragOver;
        }

        internal void attachForm(Form f)
        {
            Trace.LogEnter("DragDropController", "attachForm");

            f.KeyDown += onFormKeyDown;
        }

        private void onControlDragDrop(object sender, DragEventArgs e)
        {
            Trace.LogEnter("DragDropController", "onControlDragDrop");

            // If e.Data is an IDataObject other than DataObject, the cast yields null and
            // getDroppedFileNames returns null.
            doDrop(getSimpleDragOperation(e.Effect), getDroppedFileNames(e.Data as DataObject));
        }

        private void onControlDragOver(object sender, DragEventArgs e)
        {
            Trace.LogEnter("DragDropController", "onControlDragOver");

            Console.WriteLine(e.AllowedEffect);
            // The check is equality, so Alt together with Ctrl or Shift gives Move. AllowedEffect
            // is only printed and is not checked.
            e.Effect = Control.ModifierKeys == Keys.Alt ? DragDropEffects.Copy : DragDropEffects.Move;
        }

        private void onFormKeyDown(object sender, KeyEventArgs e)
        {
            Trace.LogEnter("DragDropController", "onFormKeyDown");

            //handle CTRL-V
            if (e.KeyCode == Keys.V && e.Control) performPaste(sender as Form);
        }

        /// <summary>
        /// Copy takes priority: Copy|Move (3) gives Copy, Move alone (2) gives Move, and Link alone
        /// (4) or None gives None.
        /// </summary>
        private DragDropEffects getSimpleDragOperation(DragDropEffects origOperation)
        {
            Trace.LogEnter("DragDropController", "getSimpleDragOperation");

            var op = DragDropEffects.None;
            if ((origOperation & DragDropEffects.Copy) != 0)
            {
                op = DragDropEffects.Copy;
            }
            else if ((origOperation & DragDropEffects.Move) != 0)
            {
                op = DragDropEffects.Move;
            }
            return op;
        }

        internal static string[] getDroppedFileNames(DataObject dataObj)
        {
            Trace.LogEnter("DragDropController", "getDroppedFileNames");

            string[] files = null;

            // A null dataObj throws here and lands in the empty catch, so the caller gets null
            // just as when no file list is present.
            try
            {
                if (!dataObj.GetDataPresent(DataFormats.FileDrop)) return null;

                files = dataObj.GetData(DataFormats.FileDrop) as string[];
            }
            catch (Exception)
            {
            }
            return files;

        }

        private void doDrop(DragDropEffects dataOperation, string[] files)
        {
            Trace.LogEnter("DragDropController", "doDrop");

            Console.WriteLine("doDrop: " + dataOperation.ToString());
            if (files != null)
                foreach (var file in files)
                    Console.WriteLine(file);

        }

        internal DragDropEffects getSourceClipboardOperation(DataObject dataObj)
        {
            Trace.LogEnter("DragDropController", "getSourceClipboardOperation");

            var op = DragDropEffects.None;
            if (dataObj != null && dataObj.GetDataPresent(CFSTR_PREFERREDDROPEFFECT))
            {
                // Only a MemoryStream payload is read; any other type leaves the result at None.
                var effectStream = dataObj.GetData(CFSTR_PREFERREDDROPEFFECT) as MemoryStream;

                if (effectStream != null)
                {
                    // The position is reset so the byte is read from the start even if the stream
                    // was read before.
                    effectStream.Position = 0;
                    var data = effectStream.ReadByte();
                    if (data != -1)
                    {
                        // Only the first byte becomes the effect; for example, byte 5 (Copy|Link)
                        // maps to Copy through getSimpleDragOperation.
                        var origOperation = (DragDropEffects) data;
                        return getSimpleDragOperation(origOperation);
                    }
                }
            }

            return op;
        }

        internal void performPaste(Form f)
        {
            Trace.LogEnter("DragDropController", "performPaste");

            DataObject dataObj = null;

            try
            {
                // If the clipboard read throws, the error is logged, dataObj stays null and the
                // paste stops at the next check.
                dataObj = Clipboard.GetDataObject() as DataObject;
            }
            catch (Exception e)
            {
                Trace.LogError(Common.Constants.StringConstants.ERR_CLIPBOARD_OPERATION_FAILED);
                Trace.LogError(e);
            }

            if (dataObj == null)
                return;

            doDrop(getSourceClipboardOperation(dataObj), getDroppedFileNames(dataObj));
        }

        internal Type[] GetDisabledDragFolderTypes()
        {
            // Dragging from OutboxFolderNode is never allowed. The client state is read on every
            // call, so the list matches the current mode.
            var lstDisabledForDrag = new List<Type> { typeof(OutboxFolderNode) };
            //allow dragging from remote folders while online
            if (ObjectFactory.GetInstance<ClientStateController>().ClientState != AggregatedClientState.InOnlineMode)
            {
                lstDisabledForDrag.Add(typeof(IOnlineOfflineTreenode));
            }

            return lstDisabledForDrag.ToArray();
        }

        internal Type[] GetDisabledDropFolderTypes()
        {
            // Dropping onto virtual, outbox and sent-items folders is never allowed.
            // Online/offline nodes are added only while not online.
            var lstDisabledForDrop = new List<Type>{ typeof(VirtualFolderNode), typeof(OutboxFolderNode), typeof(SentItemsFolderNode)};
            //allow dropping to remote folders while online
            if (ObjectFactory.GetInstance<ClientStateController>().ClientState != AggregatedClientState.InOnlineMode)
            {
                lstDisabledForDrop.Add(typeof(IOnlineOfflineTreenode));
            }

            return lstDisabledForDrop.ToArray();
        }

        /// <summary>
        /// Paths are sorted with the default comparer, and the filter depends on that order. An
        /// instruction file is skipped only if its dictation sorts before it; if the instruction
        /// file sorts first, it has already been kept. A null filePaths makes AddRange throw.
        /// </summary>
        protected string[] excludeSpecialInstructionFiles(string[] filePaths)
        {
            Trace.LogEnter("DragDropController", "excludeSpecialInstructionFiles");

            var lstSource = new System.Collections.ArrayList();
            lstSource.AddRange(filePaths);
            lstSource.Sort();

            var lstDest = new System.Collections.ArrayList();
            var lstFilesToSkip = new System.Collections.ArrayList();

            foreach (string strFile in lstSource)
            {
                if (!lstFilesToSkip.Contains(strFile))
                {
                    IDictationProperty dictProp = DictContWrapper.getDictationPropertyObject(strFile);

                    // Paths with no dictation property are left out of the result entirely, not
                    // just left unchecked.
                    if (dictProp == null) continue;

                    // Null and empty both mean no instruction file. Contains matches the stored
                    // name exactly and is case-sensitive.
                    if (dictProp.SpecialInstructionFileName != null)
                    {
                        if (dictProp.SpecialInstructionFileName != "")
                        {
                            lstFilesToSkip.Add(dictProp.SpecialInstructionFileName);
                        }
                    }
                    lstDest.Add(strFile);
                }
            }
            // The result is in sorted order, not in the order the paths were given.
            return (string[])lstDest.ToArray(typeof(string));
        }
    }
}
