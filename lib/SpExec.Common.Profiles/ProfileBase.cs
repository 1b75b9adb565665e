namespace SpExec.Common.Profiles
{
    /// <summary>A stored profile; <see cref="Key"/> identifies it in a <see cref="ProfileCollection"/>.</summary>
    public abstract class ProfileBase
    {
        public abstract string Key { get; }
    }
}
