/*
 * Reads a raw PCM asset completely into memory and adjusts its loudness through NormalizerService.
 * It then turns little-endian byte pairs into 16-bit samples and plays them through an AudioTrack
 * at 16 kHz mono. Playback blocks the calling thread until every sample is written or
 * shouldContinue turns false.
 */
using Android.Content;
using Android.Media;
using Java.Nio;
using System.Collections.Generic;
using System.IO;
using VelroZa.Core.RawAudio;


namespace PriteBex.Droid.Helpers
{
    internal static class Tester
    {
        /// <summary>
        /// Counts calls; only the first call plays with multiplier 1.
        /// </summary>
        private static int testRunCount = 0;

        public static void TestRawFile(Context context)
        {
            testRunCount++;
            // A 16 KB copy buffer; the asset is read in chunks until Read returns 0.
            var someBuffer = new byte[16 * 1024];
            byte[] raw;
            using (var inputstream = context.Assets.Open(@"Audio/UsedByTraining/h5.raw"))
            using (var ms = new MemoryStream())
            {
                int read;
                while ((read = inputstream.Read(someBuffer, 0, someBuffer.Length)) > 0)
                {
                    ms.Write(someBuffer, 0, read);
                }
                raw = ms.ToArray();
            }
            var normalizeTo = 1f;
            // From the second call on, the multiplier comes from CalculateHighestPosibleMultiplier
            // on the loaded data.
            if (testRunCount > 1)
            {
                normalizeTo = NormalizerService.CalculateHighestPosibleMultiplier(raw);
            }
            // Passed by ref, so the array raw refers to afterwards may have been changed or
            // replaced.
            NormalizerService.AdjustAudioLoudness(ref raw, normalizeTo);

            var rms = SampleService.GetRms(raw);

            //Convert raw data to short data
            var shortRaw = new List<short>();
            // Steps two bytes at a time, one little-endian 16-bit sample per pair.
            for (int i = 0; i < raw.Length; i += 2)
            {
                var val = ByteConverter.GetShortFromLittleEndianBytes(raw, i);
                shortRaw.Add(val);
            }


            PlayAudio(shortRaw.ToArray());

        }

        /// <summary>
        /// Streams the samples in fixed-size chunks and releases the track once the loop ends.
        /// </summary>
        static void PlayAudio(short[] shorts)
        {
            // Set true before the loop; clearing it while the loop runs stops playback at the next
            // chunk.
            shouldContinue = true;

            // Create ShortBuffer from short data
            ShortBuffer sBuffer = ShortBuffer.Wrap(shorts);
            int shortBufferSize = shorts.Length;

            // Create AudioTrack object
            int sampleRate = 16000;
            int minBufferSize = AudioTrack.GetMinBufferSize(sampleRate, ChannelOut.Mono, Android.Media.Encoding.Pcm16bit);
            AudioTrack audioTrack = new AudioTrack(
                Android.Media.Stream.Music,
                sampleRate,
                ChannelOut.Mono,
                Android.Media.Encoding.Pcm16bit,
                minBufferSize,
                AudioTrackMode.Stream);

            audioTrack.Play();
            // Write the music buffer to the AudioTrack object
            var shortsToWrite = new short[minBufferSize];
            // Rewind resets the read position to 0 before streaming starts.
            sBuffer.Rewind();
            int idx = 0;


            while (sBuffer.Position() < shortBufferSize && shouldContinue)
            {
                int numShortsToWrite = shortBufferSize - sBuffer.Position();
                int numShortsWritten;
                // A full chunk is copied while enough samples remain. The tail zero-fills the
                // chunk's unused end, but only the real samples are written. With 40000 samples
                // and 1280-short chunks, 31 full chunks (39680 samples) are followed by a
                // 320-sample tail.
                if (numShortsToWrite >= shortsToWrite.Length)
                {
                    sBuffer.Get(shortsToWrite);
                    numShortsWritten = shortsToWrite.Length;
                }
                else
                {
                    for (int i = numShortsToWrite; i < shortsToWrite.Length; i++)
                    {
                        shortsToWrite[i] = 0;
                    }
                    sBuffer.Get(shortsToWrite, 0, numShortsToWrite);
                    numShortsWritten = numShortsToWrite;
                }
                idx += numShortsWritten;

                // In stream mode this call blocks until the data is queued, which paces the loop
                // to playback.
                audioTrack.Write(shortsToWrite, 0, numShortsWritten);
            }
            // Released after a full playback as well as after an early stop.
            audioTrack.Release();

            // Left false after playback, so it reads as not playing until the next call.
            shouldContinue = false;
        }

        /// <summary>
        /// Shared between PlayAudio calls; true only while a playback loop is running.
        /// </summary>
        private static bool shouldContinue = false;


    }

}
