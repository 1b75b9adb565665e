namespace SpExec.Email.Mapi.Shared
{
    /// <summary>
    /// One mail session in the 64-bit helper; closing it ends the helper process.
    /// </summary>
    public interface ISERedemptionSession
    {
        void Close();
    }
}
