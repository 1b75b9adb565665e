/*
 * Implements IWebDriveHelper by asking the WebDriveUtility from ObjectFactory whether a path lies
 * on the web drive. The two dictation checks work out the companion XML path: a path ending in
 * ".xml" (case-insensitive) is taken as the XML itself, and any other path gets ".xml" appended.
 * They then combine the web-drive test with file existence checks.
 */
using Zentevik.GALNENIA.SpeechExec.DictController;
using Zentevik.GALNENIA.SpeechExec.DictController.WebDrive;
using SpExec.WebDrive.Client;
using System;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.Helpers
{
    public class WebDriveHelper : IWebDriveHelper
    {
        public WebDriveHelper()
        {
            Trace.LogEnter("WebDriveHelper", "WebDriveHelper");
        }
        public bool IsWebDrivePath(string path)
        {
            Trace.LogEnter("WebDriveHelper", "IsWebDrivePath", "{0}", path);
            return Core.ObjectFactory.GetInstance<WebDriveUtility>(false).IsWebDrivePath(path);
        }

        public bool IsDictationOnWebDrive(IDictationProperty dictProp)
        {
            Trace.LogEnter("WebDriveHelper", "IsDictationOnWebDrive", "{0}", dictProp.XMLFileName);
            // A dictation's location is judged by its XML file path, not by its sound file.
            return IsWebDrivePath(dictProp.XMLFileName);
        }

        public bool IsDictationWebDrivenAndItsXmlExists(string soundFilePath)
        {
            Trace.LogEnter("WebDriveHelper", "IsDictationWebDrivenAndItsXmlExists", "{0}", soundFilePath);
            string xmlFile = null;
            // For example, "a.dss" gives "a.dss.xml", while "a.dss.XML" is used as given.
            if (soundFilePath.ToLower().EndsWith(".xml")) { xmlFile = soundFilePath;}
            else { xmlFile = soundFilePath + ".xml"; };
            // The web-drive test uses the path as passed, which may be the XML path itself. The
            // existence check goes through IOOperation.
            return (IsWebDrivePath(soundFilePath) && Core.ObjectFactory.GetInstance<Common.Utility.IOOperation>(true).FileExists(xmlFile));
        }
        public bool IsDictationWebDrivenAndOnlyItsXmlExists(string soundFilePath)//If it is in fact less than "not IsDictationWebDrivenAndItsXmlExists()".
        {
            Trace.LogEnter("WebDriveHelper", "IsDictationWebDrivenAndOnlyItsXmlExists", "{0}", soundFilePath);
            string xmlFile = null;
            if (soundFilePath.ToLower().EndsWith(".xml"))
            {
                xmlFile = soundFilePath;
                // For an XML path, the sound path is taken as that path without its extension, so
                // the web-drive test and the absence check target the sound file.
                soundFilePath = Common.Utility.DirectoryHelper.getFullFileNameWithoutExtension(soundFilePath);
            }
            else
            {
                xmlFile = soundFilePath + ".xml";
            };
            var IO = Core.ObjectFactory.GetInstance<Common.Utility.IOOperation>(true);
            // This is true only when the path is on the web drive, the XML exists, and the sound
            // file does not. It uses File.Exists directly.
            return (IsWebDrivePath(soundFilePath) && System.IO.File.Exists(xmlFile) && !System.IO.File.Exists(soundFilePath));
        }
    }
}
