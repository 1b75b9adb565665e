namespace SpExec.Common.Profiles.Delivery
{
    /// <summary>An e-mail profile that sends through the MAPI mail client, simple or extended.</summary>
    public class MAPIProfile : EMailProfileBase
    {
        public EMailProtocolTypeEnum EMailProtocolType { get; set; }
    }
}
