namespace Zentevik.GALNENIA.SpeechExec.SR
{
    /// <summary>Asks the host to convert the files into formats the engine accepts (m_sConvertedFileName); Cancel stops the recognition.</summary>
    public class ConversionEventArg
    {
        public ConversionEventArg(IRecognizerEngine recognizerEngine, SConversionStruct[] conversionDataList)
        {
            RecognizerEngine = recognizerEngine;
            m_oConversionDataList = conversionDataList;
        }

        public SConversionStruct[] m_oConversionDataList;

        public bool Cancel { get; set; }

        public IRecognizerEngine RecognizerEngine { get; private set; }
    }
}
