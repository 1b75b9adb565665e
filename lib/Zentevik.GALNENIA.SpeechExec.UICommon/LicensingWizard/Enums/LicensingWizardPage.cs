namespace Zentevik.GALNENIA.SpeechExec.UICommon.LicensingWizard.Enums
{
    /// <summary>The page the licensing wizard opens at.</summary>
    public enum LicensingWizardPage
    {
        DefaultPage,
        BasePageDependingOnRegistry,
        EnterLicense,
        ModifyProductKeyPage,
        ChangePasswordPage
    }
}
