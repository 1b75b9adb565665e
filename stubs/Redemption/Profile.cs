// Stand-in for Redemption's ProfMan.Profile interface: one MAPI profile.
namespace ProfMan
{
    public interface Profile
    {
        string Name { get; }
    }
}
