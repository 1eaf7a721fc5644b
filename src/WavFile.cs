using System;
using System.IO;

namespace SinWaveMaker
{
    /// <summary>
    /// Builds a 44.1 kHz 16-bit PCM WAV holding one sine tone, with every channel carrying the same
    /// samples. Setters clamp their inputs, so a stored value is always within its range.
    /// </summary>
    internal class WavFile
    {
        private static readonly char[] CHUNK_ID = "RIFF".ToCharArray();             // The header of the chunk
        private const uint             SUBCHUNK_1_SIZE_PCM = 16;                   //         PCM
        private static readonly char[] FORMAT = "WAVE".ToCharArray();               // The format identifier
        private static readonly char[] SUBCHUNK_1_ID = "fmt ".ToCharArray();        // sub chunk 1 identifier
        private const ushort           AUDIO_FORMAT_PCM = 1;                       //     Pulse Code Modulation
        private ushort                 channels = 1;                                // Number of channels (max 32)
        private const ushort           BYTES_PER_SAMPLE = 2;                       // 16-but audio files = 2 bytes
        private static readonly char[] SUBCHUNK_2_ID = "data".ToCharArray();        // sub chunk 2 identifier
        private const double           MAX_VOLUME = 32768.0;                       // Max volume value for a 16-bit (2 byte) audio sample
        private const uint             SAMPLE_RATE = 44100;                        // Hertz, CD quality
        public const double            MIN_FREQUENCY = 0.1;                        // Infrasonic Hz (Human)
        public const double            MAX_FREQUENCY = 25000.0;                    // Ultrasonic Hz (Human)
        private double                 volumePercentage = 0.0;                     // Should be in form 0.xx where xx is percent(0 - 100%)
        public  string                 Filename { get; set; } = "";
        private double                 frequency = 0.0;
        public  const double           MIN_DURATION = 0.1;                         // Seconds
        public  const double           MAX_DURATION = 86400.0;                     // Seconds in One Day: 60 * 60 * 24 = 86400
        private double                 duration = 0.0;                             // Seconds.  Max Duration
        private const ushort           MAX_CHANNELS = 32;

        public ushort Channels
        {
            get { return channels; }

            // Clamping runs in double and is then cast, so channels always ends up between 1 and
            // 32.
            set { channels = (ushort)Clamp(value, 1, MAX_CHANNELS); }
        }

        public double Frequency
        {
            get { return frequency; }

            set { frequency = Clamp(value, MIN_FREQUENCY, MAX_FREQUENCY); }
        }

        public double Duration
        {
            get { return duration; }

            set { duration = Clamp(value, MIN_DURATION, MAX_DURATION); }
        }

        public double VolumePercentage
        {
            get { return volumePercentage; }

            // Stored as a fraction from 0.0 to 1.0. For example, 0.5 gives a peak of 16384.
            set { volumePercentage = Clamp(value, 0.0, 1.0); }
        }

        public void WriteFile()
        {
            // FileMode.Create overwrites any existing file of that name. The ".wav" extension is
            // always appended, so it must not also be part of Filename.
            using BinaryWriter bw = new BinaryWriter(new FileStream(Filename + ".wav", FileMode.Create));

            // Truncates toward zero. For example, 0.1 s gives 4410 samples and 86400 s gives
            // 3,810,240,000 samples.
            uint numberOfSamples = (uint)(Duration * SAMPLE_RATE);

            bw.Write(CHUNK_ID); // Leave "RIFF" (no Little Endian to Big Endian conversion needed on PC or Android
            // RIFF size is the data size plus the 36 header bytes that follow this field. Sizes are
            // computed in ulong; one beyond 4 GB can't fit its 4 bytes, so it is held at uint.MaxValue.
            bw.Write((uint)Math.Min(36 + ((ulong)numberOfSamples * Channels) * BYTES_PER_SAMPLE, uint.MaxValue)); //  36 + (number of audio samples * (2 bytes per sample * number of channels)) (4 bytes)
            bw.Write(FORMAT);   // Leave "WAVE" (no Little Endian to Big Endian conversion needed on PC or Android)
            bw.Write(SUBCHUNK_1_ID);    // Leave "fmt " (4 bytes)
            bw.Write(SUBCHUNK_1_SIZE_PCM);  // We're using PCM (4 bytes)
            bw.Write(AUDIO_FORMAT_PCM);      // We're using PCM (2 bytes)
            bw.Write(Channels);   // 1 for mono, 2 for stereo (2 bytes)
            bw.Write(SAMPLE_RATE);  // 44.1 kHz CD quality (4 bytes)
            // Byte rate is rate * channels * 2. For example, stereo gives 176400 bytes per second.
            bw.Write(SAMPLE_RATE * Channels * BYTES_PER_SAMPLE);  // 88.2 kHz CD quality (4 bytes)
            bw.Write((ushort)(BYTES_PER_SAMPLE * Channels));        // 16-bit audio is 2 bytes per sample (times 2 for stereo) (2 bytes)
            bw.Write((ushort)16);   // Bits per sample is 16 bit audio (2 bytes)

            bw.Write(SUBCHUNK_2_ID);    // Leave "data" (4 bytes)
            bw.Write((uint)Math.Min((ulong)numberOfSamples * Channels * BYTES_PER_SAMPLE, uint.MaxValue));    // # samples * BYTES_PER_SAMPLE(2) * # of channels - the size of the audio data (4 bytes)

            // The next bit of code loops through the samples bytes, writing the values
            //   to the file for which the value can result in a sin wave at the
            //   desired frequency and level of loudness.  # bytes control the duration
            //   of the sine wave.
            double   sin;
            double   delta = 1.0 / SAMPLE_RATE;       // "SAMPLE_RATE" samples per second
            double   amplitude = MAX_VOLUME * VolumePercentage;
            double   time = 0.0;

            // Time is accumulated by repeated addition of 1/44100, so rounding drift grows over
            // long durations.
            for (uint i = 0; i < numberOfSamples; i++, time += delta)
            {
                // Channels are usually exact duplicates, hence placing this inner loop
                //   inside the outer loop since the audio value is always the same
                for (int j = 0; j < Channels; j++)
                {
                    // The sample value does not depend on j, so all channels get identical values.
                    // A peak of 1.0 * 32768 would overflow the short cast, which is why
                    // VolumePercentage must stay below 1.0.
                    sin = amplitude * Math.Sin(time * 2.0 * Math.PI * frequency);
                    bw.Write((short)sin);   // Two bytes per sample
                }
            }

            // The using declaration also disposes the writer when an exception is thrown earlier.
            bw.Close();
        }

        /// <summary>
        /// Returns min when value is below min, max when above max, and value otherwise.
        /// </summary>
        private double Clamp(double value, double min, double max)
        {
            return (value < min) ? min : (value > max) ? max : value;
        }
    } // class WavFile
} // namespace SinWaveMaker
