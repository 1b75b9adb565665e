namespace SpExec.Common.Profiles.Delivery
{
    /// <summary>An e-mail profile that sends through the Lotus Notes mail client.</summary>
    public class LotusNotesProfile : EMailProfileBase
    {
    }
}
