/*
 * Virtual, logged wrapper around File.Exists, which returns false rather than throwing for null,
 * empty or invalid paths.
 */
using System;
using Zentevik.GALNENIA.SpeechExec;

namespace SELive.ActivationStarter.Utility
{
    public class CoreIOOperation
    {
        public virtual bool FileExists(String fileSpec)
        {
            Trace.LogEnter("CoreIOOperation", "FileExists", "{0}", fileSpec);

            return System.IO.File.Exists(fileSpec);
        }
    }
}
