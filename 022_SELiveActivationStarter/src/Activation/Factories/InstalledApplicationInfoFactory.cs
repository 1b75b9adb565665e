/*
 * Turns registry records of installed applications into info objects that also carry the full path
 * of each application's executable. The path is found by looking up the executable file name for
 * the application type in a static table and joining it to the installation folder. CreateList
 * calls Create once per record.
 */
using System.Collections.Generic;
using System.IO;
using SELive.ActivationStarter.Enums;
using SELive.ActivationStarter.Model;

namespace SELive.ActivationStarter.Activation.Factories
{
	public class InstalledApplicationInfoFactory
	{
		 public static readonly Dictionary<SEAppType, string> SE_EXENAMES_BY_APPTYPE = new Dictionary<SEAppType, string>();
        
		static InstalledApplicationInfoFactory()
        {
            SE_EXENAMES_BY_APPTYPE.Add(SEAppType.Dictate, "SEDict.exe");
            SE_EXENAMES_BY_APPTYPE.Add(SEAppType.Transcribe, "SETrans.exe");
            SE_EXENAMES_BY_APPTYPE.Add(SEAppType.ProDictate, "SEPDict.exe");
            SE_EXENAMES_BY_APPTYPE.Add(SEAppType.ProTranscribe, "SEPTrans.exe");
        }
		
		
        public InstalledApplicationInfo Create(InstalledApplicationRegistryInfo regInfo)
		{
			Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("InstalledApplicationInfoFactory", "Create");
			InstalledApplicationInfo _retVal = new InstalledApplicationInfo{ApplicationType = regInfo.ApplicationType,InstallationFolder = regInfo.InstallationFolder};
			// An application type missing from the table throws KeyNotFoundException; for folder
			// C:\Apps and Dictate the path becomes C:\Apps\SEDict.exe.
			_retVal.ExecutableInstallationPath = Path.Combine(_retVal.InstallationFolder,SE_EXENAMES_BY_APPTYPE[_retVal.ApplicationType]);
			
			return _retVal;
		}
		
		public virtual List<InstalledApplicationInfo> CreateList(List<InstalledApplicationRegistryInfo> regInfoList)
		{
			Zentevik.GALNENIA.SpeechExec.Trace.LogEnter("InstalledApplicationInfoFactory", "CreateList");
			List<InstalledApplicationInfo> _retVal = new List<InstalledApplicationInfo>();
			// The output keeps the input order, with one entry per record.
			regInfoList.ForEach(i=> _retVal.Add(Create(i)));
			return _retVal;
		}
	}
}
