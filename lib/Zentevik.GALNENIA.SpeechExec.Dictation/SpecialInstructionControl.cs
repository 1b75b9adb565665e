using SpExec.Recorder.Types.Audio;

namespace Zentevik.GALNENIA.SpeechExec.Dictation
{
    /// <summary>The special instruction of the open dictation; it hands on to the audio engine.</summary>
    public class SpecialInstructionControl
    {
        private readonly AudioManager.SpecialInstruction m_instruction;

        internal SpecialInstructionControl(AudioManager.SpecialInstruction instruction)
        {
            m_instruction = instruction;
            m_instruction.AudioStateChanged += s => State = s == AudioState.SpecialInstructionRecording ? enAudioState.SPEC_INST_RECORDING : enAudioState.STOP;
        }

        public enAudioState State { get; private set; } = enAudioState.STOP;

        public string FileName
        {
            get { return m_instruction.FileName; }
            set { m_instruction.FileName = value; }
        }

        /// <summary>The length (ms) of the instruction.</summary>
        public int FileLength
        {
            get { return m_instruction.FileLength; }
        }

        /// <summary>Whether an instruction was recorded since the last save.</summary>
        public bool FileModified { get; private set; }

        public void Record()
        {
            m_instruction.Record();
            FileModified = true;
        }

        public void Save()
        {
            m_instruction.Save();
            FileModified = false;
        }

        public void Stop() => m_instruction.Stop();
    }
}
