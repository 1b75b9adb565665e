// Stand-in for Redemption's ProfMan.ProfilesClass: the MAPI profiles of the current user, 1-based,
// taken from the profile keys under HKCU\Software\Microsoft\Windows NT\CurrentVersion\Windows Messaging Subsystem\Profiles.
// These are plain .NET objects, not COM objects.
using Microsoft.Win32;

namespace ProfMan
{
    public class ProfilesClass
    {
        private const string ProfilesKey = @"Software\Microsoft\Windows NT\CurrentVersion\Windows Messaging Subsystem\Profiles";

        private readonly string[] m_names;

        public ProfilesClass()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ProfilesKey))
            {
                m_names = key == null ? new string[0] : key.GetSubKeyNames();
            }
        }

        public int Count
        {
            get { return m_names.Length; }
        }

        public object this[int index]
        {
            get { return new ProfileClass(m_names[index - 1]); }
        }
    }
}
