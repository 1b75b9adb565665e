/*
 * Tests hotkeys and proxy credentials stored in a user settings file inside a temp folder that is
 * fresh for each test. The constructor writes a defaults file holding a single hotkey and
 * initializes the environment with it, and Dispose deinitializes the environment before deleting
 * the folder. The hotkey test shows that a saved hotkey list replaces the defaults, is read back
 * with its details, and applies only to the role it was saved for. The proxy test shows that the
 * credentials reach the file only in encrypted form, that they decrypt back, and when a proxy
 * counts as used.
 */
using System;
using System.IO;
using Xunit;
using Zentevik.GALNENIA.SpeechExec.Common.Constants;
using Zentevik.GALNENIA.SpeechExec.Common.Enums;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings;
using Zentevik.GALNENIA.SpeechExec.Common.SystemSettings.SettingItems;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Shared;
using UserSettingsClass = Zentevik.GALNENIA.SpeechExec.Common.UserSettings.UserSettings;

namespace SpeechExec.Tests.Lib
{
    /// <summary>Hotkeys and proxy settings kept in the user settings.</summary>
    [Collection("Lib user folders")]
    public class HotkeyAndProxySettingsTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "se-hk-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The file is not created up front: the first initFromFile starts empty and saveToFile
        /// writes it.
        /// </summary>
        private readonly string m_file;

        public HotkeyAndProxySettingsTests()
        {
            Directory.CreateDirectory(m_dir);
            m_file = Path.Combine(m_dir, "user.sef");
            string defaults = Path.Combine(m_dir, "defaults.xml");
            // The default binds ePlay to key code 116, which is read back below as "F5".
            File.WriteAllText(defaults, "<DSSYSSETT><HOTKEY ROLE='1' FUNC='ePlay' TAB='0' KEY='116' CTRL='false' ALT='false' SHIFT='false' /></DSSYSSETT>");
            SpeechExecEnvironment.initialize(defaults, "", "", "", "tester", "tester");
        }

        public void Dispose()
        {
            SpeechExecEnvironment.deinitialize();
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void Hotkeys_StartFromTheDefaults_AndTheUsersOwnAreSavedPerRole()
        {
            var sett = new UserSettingsClass(true, enWorklistUserRoleEnum.Author, false, false);
            sett.initFromFile(m_file);
            Assert.Equal("F5", sett.getHotkeyItem(new HotkeyableFunctionID(enHotkeyableFunctionIDs.ePlay)).ShortcutString);

            var finish = new HotkeyItem(new HotkeyableFunctionID(enHotkeyableFunctionIDs.B_Finish))
            {
                HotkeyTab = enHotkeyTab.InModuleActionsAndToolbars | enHotkeyTab.eSpeechMikeTab,
                ScanCode = 0x78 /* F9 */, Ctrl = true, Shift = true, IsSpeechMikeItem = true, SpeechMikeCode = 3
            };
            // The list is saved for the Author role only.
            sett.setAllHotkeyItems(new[] { finish }, true, (int)enWorklistUserRoleEnum.Author);
            sett.saveToFile(m_file);

            var reread = new UserSettingsClass(true, enWorklistUserRoleEnum.Author, false, false);
            reread.initFromFile(m_file);
            // Only the saved hotkey is left and the ePlay default is gone, so the user's list
            // replaces the defaults instead of adding to them.
            HotkeyItem item = Assert.Single(reread.getAllHotkeyItems());
            Assert.Equal(enHotkeyableFunctionIDs.B_Finish, item.Function.FuncID);
            // Only the InModuleActionsAndToolbars bit is checked, not the whole combined tab
            // value.
            Assert.Equal(enHotkeyTab.InModuleActionsAndToolbars, item.HotkeyTab & enHotkeyTab.InModuleActionsAndToolbars);
            // Scan code 0x78 with Ctrl and Shift becomes "Ctrl+Shift+F9".
            Assert.Equal("Ctrl+Shift+F9", item.ShortcutString);
            Assert.Equal(3, item.SpeechMikeCode);
            Assert.Null(reread.getHotkeyItem(new HotkeyableFunctionID(enHotkeyableFunctionIDs.ePlay)));
            // Another role reading the same file gets an empty list: neither the Author's saved
            // hotkeys nor the default reach it.
            var transcriptionist = new UserSettingsClass(true, enWorklistUserRoleEnum.Transcriptioninst, false, false);
            transcriptionist.initFromFile(m_file);
            Assert.Empty(transcriptionist.getAllHotkeyItems());
        }

        [Fact]
        public void ProxyCredentials_AreStoredEncrypted_AndReadBack()
        {
            var proxy = new ProxySettings { ProxyMode = ProxyMode.Custom, ProxyServerAddress = "proxy.local", ProxyServerPort = 3128,
                UseCustomProxyAuthentication = true, CustomAuthenticationUserName = "anna", CustomAuthenticationPassword = "s3cret" };
            var sett = new UserSettingsClass(false, enWorklistUserRoleEnum.Author, false, false);
            sett.initFromFile(m_file);
            // Both the user name and the password are stored only through their encrypted getters.
            sett.setItem(SettingIDs.WL_Proxy_Auth_Username, proxy.GetCustomAuthenticationUserNameEncrypted());
            sett.setItem(SettingIDs.WL_Proxy_Auth_Password, proxy.GetCustomAuthenticationPasswordEncrypted());
            sett.saveToFile(m_file);

            Assert.DoesNotContain("s3cret", File.ReadAllText(m_file));
            var reread = new UserSettingsClass(false, enWorklistUserRoleEnum.Author, false, false);
            reread.initFromFile(m_file);
            // The constructor takes the two encrypted strings and decrypts them back into the
            // plain properties.
            var back = new ProxySettings(reread.getItem(SettingIDs.WL_Proxy_Auth_Username).Value, reread.getItem(SettingIDs.WL_Proxy_Auth_Password).Value);
            Assert.Equal("anna", back.CustomAuthenticationUserName);
            Assert.Equal("s3cret", back.CustomAuthenticationPassword);

            Assert.True(proxy.IsProxyServerUsed());
            // An address of only whitespace counts as no proxy server.
            proxy.ProxyServerAddress = " ";
            Assert.False(proxy.IsProxyServerUsed());
        }
    }
}
