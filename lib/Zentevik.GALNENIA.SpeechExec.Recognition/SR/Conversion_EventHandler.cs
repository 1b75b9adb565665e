/*
 * Delegate for the Conversion event; its argument is passed by reference.
 */
namespace Zentevik.GALNENIA.SpeechExec.SR
{
    public delegate void Conversion_EventHandler(ref ConversionEventArg a_oEventArg);
}
