/*
 * Tests WavFile through its public surface. One test writes a half-second stereo 440 Hz tone and
 * checks the file byte by byte: the 44-byte RIFF/WAVE header, matching left and right samples, and
 * one sample's value. Another test checks that each setter clamps values outside its range. A
 * third checks that writing into a folder that doesn't exist throws.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace SinWaveMaker
{
    public class WavFileTests
    {
        /// <summary>
        /// The Create job as Button_Click drives it: a stereo 440 Hz tone of half a second at half volume.
        /// </summary>
        [Fact]
        public void WriteFile_WritesStereoSineWav()
        {
            // A fresh temporary folder lets the test delete everything it wrote in one call.
            string folder = Directory.CreateTempSubdirectory().FullName;
            WavFile wavFile = new WavFile();
            wavFile.Filename = Path.Combine(folder, "tone");
            wavFile.Channels = 2;
            wavFile.Frequency = 440;
            wavFile.Duration = 0.5;
            wavFile.VolumePercentage = .5;

            wavFile.WriteFile();

            // The test expects WriteFile to append ".wav" to Filename.
            byte[] bytes = File.ReadAllBytes(wavFile.Filename + ".wav");
            // Deleting before the asserts means a failed assert still leaves no folder behind.
            Directory.Delete(folder, true);
            // 0.5 s at 44100 Hz gives 22050 frames, and each frame is 2 channels × 2 bytes, so the
            // data is 88200 bytes.
            uint dataSize = 22050 * 4;
            Assert.Equal("RIFF", Encoding.ASCII.GetString(bytes, 0, 4));
            // The RIFF size counts every byte after its own 8-byte chunk header: 36 header bytes
            // plus the data.
            Assert.Equal(36 + dataSize, BitConverter.ToUInt32(bytes, 4));
            Assert.Equal("WAVEfmt ", Encoding.ASCII.GetString(bytes, 8, 8));
            Assert.Equal(16u, BitConverter.ToUInt32(bytes, 16));
            Assert.Equal(1, BitConverter.ToUInt16(bytes, 20));
            Assert.Equal(2, BitConverter.ToUInt16(bytes, 22));
            Assert.Equal(44100u, BitConverter.ToUInt32(bytes, 24));
            // The byte rate is 44100 × 4 = 176400, the block align is 4 bytes per frame, and each
            // sample has 16 bits.
            Assert.Equal(176400u, BitConverter.ToUInt32(bytes, 28));
            Assert.Equal(4, BitConverter.ToUInt16(bytes, 32));
            Assert.Equal(16, BitConverter.ToUInt16(bytes, 34));
            Assert.Equal("data", Encoding.ASCII.GetString(bytes, 36, 4));
            Assert.Equal(dataSize, BitConverter.ToUInt32(bytes, 40));
            Assert.Equal(44 + dataSize, (uint)bytes.Length);

            // Each 4-byte frame holds the left sample, then the right, and the two must be equal.
            for (int i = 44; i < bytes.Length; i += 4)
                Assert.Equal(BitConverter.ToInt16(bytes, i), BitConverter.ToInt16(bytes, i + 2));
            // At half volume the peak is 16384, half of 32768. Frame 25 sits at time 25/44100 s.
            // The ±1 range allows for rounding.
            double expected = 16384 * Math.Sin(2 * Math.PI * 440 * 25 / 44100);
            Assert.InRange(BitConverter.ToInt16(bytes, 44 + 25 * 4), expected - 1, expected + 1);
        }

        /// <summary>
        /// Button_Click rejects input whose stored value differs from the parsed one, so each setter
        /// must clamp to its range's ends and keep a value inside it.
        /// </summary>
        [Fact]
        public void Setters_ClampToTheirRanges()
        {
            WavFile wavFile = new WavFile();

            wavFile.Frequency = 0.01;
            Assert.Equal(WavFile.MIN_FREQUENCY, wavFile.Frequency);
            wavFile.Frequency = 30000;
            Assert.Equal(WavFile.MAX_FREQUENCY, wavFile.Frequency);
            wavFile.Frequency = 440;
            Assert.Equal(440, wavFile.Frequency);

            wavFile.Duration = 0;
            Assert.Equal(WavFile.MIN_DURATION, wavFile.Duration);
            wavFile.Duration = 100000;
            Assert.Equal(WavFile.MAX_DURATION, wavFile.Duration);
            wavFile.Duration = 2.5;
            Assert.Equal(2.5, wavFile.Duration);

            // The asserts fix the channel range at 1 to 32.
            wavFile.Channels = 0;
            Assert.Equal(1, wavFile.Channels);
            wavFile.Channels = 40;
            Assert.Equal(32, wavFile.Channels);
            wavFile.Channels = 2;
            Assert.Equal(2, wavFile.Channels);
        }

        /// <summary>
        /// The error path that Button_Click reports: a file that can't be created throws.
        /// </summary>
        [Fact]
        public void WriteFile_ThrowsWhenFolderIsMissing()
        {
            WavFile wavFile = new WavFile();
            // The GUID-named folder does not exist, so the file cannot be created. ThrowsAny also
            // accepts subclasses such as DirectoryNotFoundException.
            wavFile.Filename = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "tone");

            Assert.ThrowsAny<IOException>(() => wavFile.WriteFile());
        }
    } // class WavFileTests
} // namespace SinWaveMaker
