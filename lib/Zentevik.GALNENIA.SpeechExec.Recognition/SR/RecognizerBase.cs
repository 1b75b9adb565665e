using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.SR
{
    /// <summary>
    /// What the recognizers share: a run asks the host to convert the files (Conversion), hands the converted files to the
    /// engine and reports the end (RecognitionDone). The engines are stand-ins (see stubs/): nothing is recognized.
    /// </summary>
    public abstract class RecognizerBase : IRecognizerEngine
    {
        private const ushort WAVE_FORMAT_PCM = 1;

        protected RecognizerBase(int parentWindowHandle)
        {
            ParentWindowHandle = parentWindowHandle;
        }

        public event Conversion_EventHandler Conversion;
        public event RecognitionDone_EventHandler RecognitionDone;

        /// <summary>The window the engine's dialogs belong to.</summary>
        protected int ParentWindowHandle { get; private set; }

        /// <summary>The engines take PCM audio; other formats become 16-bit mono PCM at the file's sample rate.</summary>
        public void GetAcceptedFormat(WAVEFORMATEX existing, out WAVEFORMATEX accepted, ref SConversionStruct file)
        {
            if (existing.wFormatTag == WAVE_FORMAT_PCM)
            {
                accepted = existing;
                return;
            }
            accepted = WAVEFORMATEX.Empty;
            accepted.wFormatTag = WAVE_FORMAT_PCM;
            accepted.nChannels = 1;
            accepted.nSamplesPerSec = existing.nSamplesPerSec;
            accepted.wBitsPerSample = 16;
            accepted.nBlockAlign = 2;
            accepted.nAvgBytesPerSec = existing.nSamplesPerSec * 2;
        }

        public void Recognize(string author, string[] files)
        {
            var list = new SConversionStruct[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
                list[i].m_sSourceFileName = files[i];
            }
            var args = new ConversionEventArg(this, list);
            Conversion?.Invoke(ref args);
            if (!args.Cancel)
            {
                SendToEngine(author, args.m_oConversionDataList);
            }
            RecognitionDone?.Invoke(new RecognitionDoneEventArg(args.m_oConversionDataList, args.Cancel));
        }

        /// <summary>Hands the converted files to the engine.</summary>
        protected abstract void SendToEngine(string author, SConversionStruct[] files);
    }
}
