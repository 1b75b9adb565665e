/*
 * Stores the toolbar layout XML in a user setting chosen by application level, kept as Base64 of
 * the XML-serialized string. Reading falls back to the built-in default layout and saves it;
 * writing serializes the given groups.
 */
using SpExec.Common.Tools;
using SpExec.Functionality.Main.ToolbarXml;
using System.Collections.Generic;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.IDs;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Common.Utility;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
using Zentevik.GALNENIA.SpeechExec.Worklist.Properties;
using SpExec.Common.Environment;
using System;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.FunctionalityManagement
{
  internal class ToolbarSettings
  {
    /// <summary>
    /// Example: on Pro with WL_ToolbarItemsVisibilityPro empty, the default XML is encoded, stored
    /// under that ID, then decoded, so the default XML itself is returned.
    /// </summary>
    internal string GetToolbarSettings()
    {
      Trace.LogEnter(@"ToolbarSettings", @"GetToolbarSettings");

      var s = UserSettController.I.getStringItem(GetAppSpecificSettingID()).Value;

      if (string.IsNullOrEmpty(s))
      {
        s = Base64Helper.ToBase64WithXmlSerializer(AppSpecificResources.DefaultToolbarXml);
        UserSettController.I.setStringItemValue(GetAppSpecificSettingID(), s, false);
      }
      return Base64Helper.FromBase64WithXmlSerializer<string>(s);
    }

    internal void SetToolbarSettings(UserSettings settings, IEnumerable<Group> descriptors)
    {
      Trace.LogEnter(@"ToolbarSettings", @"SetToolbarSettings");

      // Writes into the caller's settings object, not through UserSettController.I, which
      // GetToolbarSettings reads.
      settings.setItem(GetAppSpecificSettingID(), Base64Helper.ToBase64WithXmlSerializer(new ToolbarXml().GetXml(descriptors)));
    }

    /// <summary>
    /// Any other level throws, making both public methods throw as well.
    /// </summary>
    private SettingID GetAppSpecificSettingID()
    {
      Trace.LogEnter(@"ToolbarSettings", @"GetAppSpecificSettingID");

      if (ApplicationInfo.I.Level == ApplicationLevel.Standard)
        return SettingIDs.WL_ToolbarItemsVisibilityStandard;

      if (ApplicationInfo.I.Level == ApplicationLevel.Pro)
        return SettingIDs.WL_ToolbarItemsVisibilityPro;

      if (ApplicationInfo.I.Level == ApplicationLevel.Enterprise)
        return SettingIDs.WL_ToolbarItemsVisibilityEnterprise;

      throw new InvalidOperationException("Unknown application type");
    }
  }
}
