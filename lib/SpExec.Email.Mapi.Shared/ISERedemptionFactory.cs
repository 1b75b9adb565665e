namespace SpExec.Email.Mapi.Shared
{
    /// <summary>
    /// The remoted entry object of the 64-bit mail helper: hands out mail sessions, lists the MAPI profiles
    /// and ends the helper process.
    /// </summary>
    public interface ISERedemptionFactory
    {
        ISERedemptionSession GetNewSession();

        string[] GetProfileNames();

        void ExitHostProcess();
    }
}
