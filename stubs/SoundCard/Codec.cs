// Stand-in for the audio codecs of the dictation formats (DSS, DS2, GSM 6.10, PCM): they are not here. The sound
// card stand-in records only silence, so the one thing to encode is silence: whole blocks of zero bytes at the
// format's byte rate, which gives the encoded sound the length it was recorded for.
namespace SoundCard
{
    public static class Codec
    {
        /// <summary>The encoded silence of the given length for a format of that byte rate and block size.</summary>
        public static byte[] EncodeSilence(int milliseconds, int bytesPerSecond, int blockAlign)
        {
            long bytes = (long)milliseconds * bytesPerSecond / 1000;
            if (blockAlign > 1)
                bytes -= bytes % blockAlign;
            return new byte[bytes];
        }
    }
}
