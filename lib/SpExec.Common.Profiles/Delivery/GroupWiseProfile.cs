namespace SpExec.Common.Profiles.Delivery
{
    /// <summary>An e-mail profile that sends through the GroupWise mail client.</summary>
    public class GroupWiseProfile : EMailProfileBase
    {
    }
}
