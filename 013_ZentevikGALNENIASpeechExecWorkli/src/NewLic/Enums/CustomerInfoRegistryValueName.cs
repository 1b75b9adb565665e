/*
 * Eight customer-information item names, from FirstName at 0 through AllowAdvertisement at 7.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums
{
    public enum CustomerInfoRegistryValueName
    {
        FirstName,
        LastName,
        CompanyName,
        FieldOfProfession,
        Country,
        EmailAddress,
        MarketingInfoRequested,
        AllowAdvertisement
    }
}
