namespace Zentevik.GALNENIA.SpeechExec.Common.Enums
{
    /// <summary>The licensed product with its edition (the first two letters are its <see cref="ProductType"/>).</summary>
    public enum ProductName
    {
        PDBI,
        PDSR,
        PDCO,
        PDUB,
        PDUS,
        PTBI,
        PTSR,
        PTCO,
        PTUB,
        PTUS,
        SDBI,
        STBI,
        PDDR,
        PTDR
    }
}
