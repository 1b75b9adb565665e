/*
 * Holds the edition name, set once by the constructor, which may be empty when no engine is
 * installed.
 */
namespace Zentevik.GALNENIA.SpeechExec.Recognition.Dragon
{
    /// <summary>The installed engine's edition.</summary>
    public class DragonProductInfo
    {
        public DragonProductInfo(string dragonProduct)
        {
            DragonProduct = dragonProduct;
        }

        public string DragonProduct { get; private set; }
    }
}
