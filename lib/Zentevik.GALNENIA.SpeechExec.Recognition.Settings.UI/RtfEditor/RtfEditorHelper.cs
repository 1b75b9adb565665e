using System;
using System.IO;
using SpeechExec.Recognition.Settings.UI.Exceptions;
using SubSystems.TE;

namespace Zentevik.GALNENIA.SpeechExec.Recognition.Settings.UI.RtfEditor
{
    /// <summary>Editing commands and document checks of the correction editor.</summary>
    public class RtfEditorHelper
    {
        /// <summary>Runs the editor command (cut, copy, paste, ...) when the editor allows it now; true when it ran.</summary>
        public virtual bool ExecuteTernCommand(Tern tern, int commandId)
        {
            return tern.TerMenuEnable2(commandId) && tern.TerCommand(commandId);
        }

        /// <summary>Throws RtfDocumentNotValidException unless the file is an RTF document whose groups are closed.</summary>
        public virtual void ValidateRTFFile(string filePath)
        {
            string text = File.ReadAllText(filePath);
            int depth = 0;
            for (int i = 0; i < text.Length && depth >= 0; i++)
            {
                if (text[i] == '\\')
                    i++;
                else if (text[i] == '{')
                    depth++;
                else if (text[i] == '}')
                    depth--;
            }
            if (!text.TrimStart().StartsWith(@"{\rtf", StringComparison.Ordinal) || depth != 0)
                throw new RtfDocumentNotValidException(filePath);
        }
    }
}
