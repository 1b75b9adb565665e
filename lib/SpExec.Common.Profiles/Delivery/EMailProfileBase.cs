namespace SpExec.Common.Profiles.Delivery
{
    /// <summary>A profile that delivers by e-mail.</summary>
    public abstract class EMailProfileBase : DeliveryProfileBase
    {
    }
}
