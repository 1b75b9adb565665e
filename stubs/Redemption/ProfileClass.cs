// Stand-in for Redemption's ProfMan.ProfileClass: one MAPI profile by name.
namespace ProfMan
{
    public class ProfileClass : Profile
    {
        public ProfileClass(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
