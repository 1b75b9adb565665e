using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SoundCard;
using Zentevik.GALNENIA.SpeechExec.Common.Audio.SupportedFormats;
using Zentevik.GALNENIA.SpeechExec.Shared;

namespace Zentevik.GALNENIA.SpeechExec.AudioManager
{
    /// <summary>
    /// The sound of a dictation file as the engine reads, edits and writes it: a WAV file (RIFF with a "fmt " and a
    /// "data" chunk) or the plain frames of another format, whose byte rate the supported audio formats give for
    /// the file's extension. Index markers and spoken instructions (positions in ms) are kept beside the sound in
    /// &lt;sound&gt;.sin, one per line: "INDEX &lt;ms&gt;" and "SPOKEN &lt;start&gt; &lt;end&gt;".
    /// </summary>
    internal sealed class DictationSound
    {
        private const string MarksExtension = ".sin";

        private byte[] _wavFormat;
        private int _pendingRecordedMilliseconds;

        private DictationSound(int bytesPerSecond, int blockAlign, int channels)
        {
            BytesPerSecond = Math.Max(1, bytesPerSecond);
            BlockAlign = Math.Max(1, blockAlign);
            Channels = (short)Math.Max(1, channels);
        }

        public int BytesPerSecond { get; private set; }

        public int BlockAlign { get; private set; }

        public short Channels { get; private set; }

        /// <summary>The sound's format: a WAV file's header, else the one stored under the file's extension.</summary>
        public WAVEFORMATEX Format { get; private set; }

        public List<byte> Data { get; } = new List<byte>();

        public List<int> IndexMarkers { get; } = new List<int>();

        /// <summary>Start and end (ms) of each spoken instruction, in the order of the sound.</summary>
        public List<int[]> SpokenInstructions { get; } = new List<int[]>();

        public int Length
        {
            get { return ToMilliseconds(Data.Count); }
        }

        /// <summary>An empty sound of the format; a WAV file keeps the format in its header.</summary>
        public static DictationSound Create(string path, WAVEFORMATEX format)
        {
            var sound = new DictationSound((int)format.nAvgBytesPerSec, format.nBlockAlign, format.nChannels) { Format = format };
            if (IsWav(path))
            {
                var fmt = new MemoryStream();
                var writer = new BinaryWriter(fmt);
                writer.Write(format.wFormatTag);
                writer.Write(format.nChannels);
                writer.Write(format.nSamplesPerSec);
                writer.Write(format.nAvgBytesPerSec);
                writer.Write(format.nBlockAlign);
                writer.Write(format.wBitsPerSample);
                if (format.wFormatTag != 1)
                {
                    // formats other than PCM carry the size of their extra format information
                    writer.Write(format.extraInfoSize);
                    writer.Write(new byte[format.extraInfoSize]);
                }
                sound._wavFormat = fmt.ToArray();
            }
            return sound;
        }

        public static DictationSound Load(string path)
        {
            byte[] file = File.ReadAllBytes(path);
            DictationSound sound;
            if (IsWav(path))
            {
                sound = ReadWav(file, path);
            }
            else
            {
                WAVEFORMATEX format = FormatOf(path);
                sound = new DictationSound((int)format.nAvgBytesPerSec, format.nBlockAlign, format.nChannels) { Format = format };
                sound.Data.AddRange(file);
            }
            sound.ReadMarks(MarksFile(path));
            return sound;
        }

        /// <summary>The format of the file's sound, without reading all of it: a WAV file's header stands in its head.</summary>
        public static WAVEFORMATEX ReadFormat(string path)
        {
            if (!IsWav(path))
                return FormatOf(path);
            byte[] head = new byte[64 * 1024];
            using (FileStream file = File.OpenRead(path))
                Array.Resize(ref head, file.Read(head, 0, head.Length));
            return ReadWav(head, path).Format;
        }

        /// <summary>The first supported audio format that is stored under the file's extension.</summary>
        public static WAVEFORMATEX FormatOf(string path)
        {
            string extension = Path.GetExtension(path).TrimStart('.');
            SupportedAudioFormat format = SupportedAudioFormats.All.FirstOrDefault(f => string.Equals(f.Extension, extension, StringComparison.OrdinalIgnoreCase));
            if (format == null)
                throw new InvalidDataException("No supported audio format is stored as " + extension + ": " + path);
            return format.WaveFormatEx;
        }

        public void Save(string path)
        {
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                if (_wavFormat != null)
                {
                    writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                    writer.Write(4 + 8 + _wavFormat.Length + 8 + Data.Count);
                    writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                    writer.Write(_wavFormat.Length);
                    writer.Write(_wavFormat);
                    writer.Write(Encoding.ASCII.GetBytes("data"));
                    writer.Write(Data.Count);
                }
                writer.Write(Data.ToArray());
            }
            string marks = MarksFile(path);
            if (IndexMarkers.Count == 0 && SpokenInstructions.Count == 0)
            {
                if (File.Exists(marks))
                    File.Delete(marks);
                return;
            }
            File.WriteAllLines(marks, IndexMarkers.Select(m => "INDEX " + m.ToString(CultureInfo.InvariantCulture))
                .Concat(SpokenInstructions.Select(i => string.Format(CultureInfo.InvariantCulture, "SPOKEN {0} {1}", i[0], i[1]))));
        }

        public int ToBytes(int milliseconds)
        {
            long bytes = (long)Math.Max(0, milliseconds) * BytesPerSecond / 1000;
            return (int)Math.Min(bytes - bytes % BlockAlign, Data.Count);
        }

        /// <summary>The loudest sample between the positions (ms), 0..100; 8- and 16-bit PCM, else 0.</summary>
        public int PeakLevel(int from, int to)
        {
            int bytesPerSample = BlockAlign / Math.Max((int)Channels, 1), peak = 0;
            int start = ToBytes(Math.Min(from, to)), end = ToBytes(Math.Max(from, to));
            for (int i = start; i + bytesPerSample <= end; i += bytesPerSample)
            {
                if (bytesPerSample == 2)
                    peak = Math.Max(peak, Math.Abs((int)(short)(Data[i] | Data[i + 1] << 8)) * 100 / 32768);
                else if (bytesPerSample == 1)
                    peak = Math.Max(peak, Math.Abs(Data[i] - 128) * 100 / 128);
            }
            return peak;
        }

        public int ToMilliseconds(int bytes)
        {
            return (int)((long)bytes * 1000 / BytesPerSecond);
        }

        /// <summary>
        /// Puts what the sound card recorded in the time (encoded by the codec) at the position, inserted or over
        /// what lies there; returns its length in ms. Time shorter than a block waits for the next call.
        /// </summary>
        public int Record(int position, int milliseconds, bool overwrite)
        {
            _pendingRecordedMilliseconds += milliseconds;
            byte[] recorded = Codec.EncodeSilence(_pendingRecordedMilliseconds, BytesPerSecond, BlockAlign);
            int length = ToMilliseconds(recorded.Length);
            _pendingRecordedMilliseconds -= length;
            if (overwrite)
                Overwrite(position, recorded);
            else
                Insert(position, recorded);
            return length;
        }

        /// <summary>Inserts the sound at the position; what lies behind it moves back by its length.</summary>
        public void Insert(int position, byte[] sound)
        {
            int at = ToBytes(position);
            Data.InsertRange(at, sound);
            Shift(ToMilliseconds(at), ToMilliseconds(sound.Length));
        }

        /// <summary>Writes the sound over what lies at the position; the sound grows where it runs past the end.</summary>
        public void Overwrite(int position, byte[] sound)
        {
            int at = ToBytes(position);
            Data.RemoveRange(at, Math.Min(sound.Length, Data.Count - at));
            Data.InsertRange(at, sound);
        }

        /// <summary>Removes the part between the positions; markers inside it go, those behind it move forward.</summary>
        public byte[] Cut(int from, int to)
        {
            int start = ToBytes(from);
            int count = ToBytes(to) - start;
            byte[] removed = Data.GetRange(start, count).ToArray();
            Data.RemoveRange(start, count);
            int startMs = ToMilliseconds(start), endMs = ToMilliseconds(start + count);
            IndexMarkers.RemoveAll(m => m >= startMs && m < endMs);
            SpokenInstructions.RemoveAll(i => i[0] >= startMs && i[1] <= endMs);
            Shift(endMs, startMs - endMs);
            return removed;
        }

        private void Shift(int from, int by)
        {
            for (int n = 0; n < IndexMarkers.Count; n++)
                if (IndexMarkers[n] >= from)
                    IndexMarkers[n] += by;
            foreach (int[] instruction in SpokenInstructions)
                for (int n = 0; n < 2; n++)
                    if (instruction[n] >= from)
                        instruction[n] += by;
        }

        private static bool IsWav(string path)
        {
            return string.Equals(Path.GetExtension(path), ".wav", StringComparison.OrdinalIgnoreCase);
        }

        private static string MarksFile(string path)
        {
            return Path.ChangeExtension(path, MarksExtension);
        }

        private static DictationSound ReadWav(byte[] file, string path)
        {
            if (file.Length < 12 || Encoding.ASCII.GetString(file, 0, 4) != "RIFF" || Encoding.ASCII.GetString(file, 8, 4) != "WAVE")
                throw new InvalidDataException("Not a WAV file: " + path);
            byte[] format = null;
            int offset = 12;
            while (offset + 8 <= file.Length)
            {
                string id = Encoding.ASCII.GetString(file, offset, 4);
                int size = Math.Min(BitConverter.ToInt32(file, offset + 4), file.Length - offset - 8);
                if (id == "fmt ")
                {
                    format = new byte[size];
                    Array.Copy(file, offset + 8, format, 0, size);
                }
                else if (id == "data" && format != null)
                {
                    var sound = new DictationSound(BitConverter.ToInt32(format, 8), BitConverter.ToInt16(format, 12), BitConverter.ToInt16(format, 2));
                    sound._wavFormat = format;
                    sound.Format = new WAVEFORMATEX { wFormatTag = BitConverter.ToUInt16(format, 0), nChannels = BitConverter.ToUInt16(format, 2),
                        nSamplesPerSec = BitConverter.ToUInt32(format, 4), nAvgBytesPerSec = BitConverter.ToUInt32(format, 8), nBlockAlign = BitConverter.ToUInt16(format, 12),
                        wBitsPerSample = BitConverter.ToUInt16(format, 14), extraInfoSize = format.Length >= 18 ? BitConverter.ToUInt16(format, 16) : (ushort)0 };
                    sound.Data.AddRange(new ArraySegment<byte>(file, offset + 8, size));
                    return sound;
                }
                offset += 8 + size + (size & 1);
            }
            throw new InvalidDataException("The WAV file has no sound: " + path);
        }

        private void ReadMarks(string marksFile)
        {
            if (!File.Exists(marksFile))
                return;
            foreach (string line in File.ReadAllLines(marksFile))
            {
                int[] values = line.Split(' ').Skip(1).Select(v => int.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                if (line.StartsWith("INDEX "))
                    IndexMarkers.Add(values[0]);
                else if (line.StartsWith("SPOKEN "))
                    SpokenInstructions.Add(values);
            }
        }
    }
}
