namespace SpExec.Common.Profiles.Delivery
{
    /// <summary>An e-mail profile that sends to an SMTP server.</summary>
    public class SMTPProfile : EMailProfileBase
    {
    }
}
