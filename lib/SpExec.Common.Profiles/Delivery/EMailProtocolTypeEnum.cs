namespace SpExec.Common.Profiles.Delivery
{
    /// <summary>The MAPI flavour of a <see cref="MAPIProfile"/>.</summary>
    public enum EMailProtocolTypeEnum
    {
        eExtendedMAPI,
        eSimpleMAPI
    }
}
