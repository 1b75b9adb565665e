namespace SpExec.Common.Profiles.Delivery
{
    /// <summary>A profile that uploads to an FTP server.</summary>
    public class FTPProfile : DeliveryProfileBase
    {
    }
}
