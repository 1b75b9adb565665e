/*
 * Thrown by DictationPropertyConfiguration when the file fails to parse, has another root element,
 * or has a Property without an Identifier. It keeps the path and names the missing part, and holds
 * the XML parse error as its inner exception when there was one.
 */
using System;
using Zentevik.GALNENIA.SpeechExec.Shared.Exceptions;

namespace Zentevik.GALNENIA.SpeechExec.DictController
{
    /// <summary>The dictation property configuration file is corrupt: MissingTags names what it lacks.</summary>
    public class ExInvalidPropertyConfig : ExecBaseException
    {
        public ExInvalidPropertyConfig(string configFile, string missingTags, Exception innerException)
            : base("Invalid dictation property configuration file: " + configFile, innerException)
        {
            CorruptDictPropConfigFileSpec = configFile;
            MissingTags = missingTags;
        }

        public string CorruptDictPropConfigFileSpec { get; private set; }

        public string MissingTags { get; private set; }
    }
}
