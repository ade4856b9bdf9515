/*
 * Checks listening end to end and in parts. Three tests drive the host process through HostSession
 * and read the printed screens. Environment settings give them a microphone file, a refused
 * permission or a first start two days back. Two tests instead build the word hypothesizer and the
 * audio sample provider in this process after TestApp.Reset, with a scripted decoder or recorder
 * registered in the MvvmCross IoC container. The cry file is built with espeak-ng and sox, and Run
 * fails the test if either tool does not exit with 0.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using MvvmCross;
using VelroZa.Core.Diagnostics;
using VelroZa.Core.Recorder;
using VelroZa.Core.SpeechRecognition;
using VelroZa.Core.WordRecognition;
using VelroZa.Services;
using Xunit;
using static VelroZa.Tests.HostSession;

namespace VelroZa.Tests
{
    /// <summary>
    /// Listening to a cry: the microphone plays a file of spoken cry sounds made with espeak-ng and
    /// sox, the app cuts it into words, the decoder names them and the bars follow.
    /// </summary>
    public class ListenJobTests
    {
        /// <summary>
        /// Standard error is read to its end before waiting, so a tool that writes much to it
        /// cannot block on a full pipe while the test waits for it to exit.
        /// </summary>
        private static void Run(string folder, string tool, string arguments)
        {
            using var process = Process.Start(new ProcessStartInfo(tool, arguments) { WorkingDirectory = folder, RedirectStandardError = true });
            process.StandardError.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
        }

        /// <summary>
        /// A steady 4 s hum for the loudness calibration, four "neh", 7.5 s of quiet, four "heh"
        /// and quiet, over low room noise: 16 kHz mono 16-bit.
        /// </summary>
        private static string CryFile(string folder)
        {
            // Every part is written as 16 kHz mono 16-bit so the last step can join them into one
            // file.
            const string format = "-R -r 16000 -c 1 -b 16";
            // espeak-ng writes each word in its own format; the two sox calls below convert it to
            // the common one and normalize its peak to -1 dB.
            Run(folder, "espeak-ng", "-w neh22.wav neh");
            Run(folder, "espeak-ng", "-w heh22.wav hehh");
            Run(folder, "sox", $"neh22.wav {format} neh.wav gain -n -1");
            Run(folder, "sox", $"heh22.wav {format} heh.wav gain -n -1");
            // The 4 s, 400 Hz hum is what the app calibrates loudness on before any word is heard.
            Run(folder, "sox", $"-n {format} hum.wav synth 4 sine 400 vol 0.3");
            Run(folder, "sox", $"-n {format} quiet.wav synth 1 whitenoise vol 0.003");
            Run(folder, "sox", $"-n {format} pause.wav synth 7.5 whitenoise vol 0.003");
            var neh = string.Concat(Enumerable.Repeat("neh.wav quiet.wav ", 4));
            var heh = string.Concat(Enumerable.Repeat("heh.wav quiet.wav ", 4));
            // Joined in order: hum and 1 s quiet (5 s), four neh each with 1 s quiet, the 7.5 s
            // pause, four heh each with quiet, then 2 s of quiet.
            Run(folder, "sox", $"-R hum.wav quiet.wav {neh}pause.wav {heh}quiet.wav quiet.wav cry.wav");
            return Path.Combine(folder, "cry.wav");
        }

        /// <summary>
        /// Maps each mood in a screen dump to its score. The invariant culture reads the decimal
        /// point the same on any machine. A mood printed twice makes ToDictionary throw.
        /// </summary>
        private static Dictionary<string, double> Scores(string screen) => Regex.Matches(screen, @"\{MoodData=(\w+), Score=([\d.]+)")
            .ToDictionary(m => m.Groups[1].Value, m => double.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture));

        /// <summary>
        /// With no match the group is empty and int.Parse throws, failing the test.
        /// </summary>
        private static int Volume(string screen) => int.Parse(Regex.Match(screen, @"#micButton \[\w+\] \{Checked=\w+, Volume=(\d+)").Groups[1].Value);

        /// <summary>
        /// Moods not listed are not checked, and a listed mood missing from the screen throws.
        /// </summary>
        private static void OnlyRaised(string screen, string mood, params string[] others)
        {
            var scores = Scores(screen);
            Assert.True(scores[mood] > 0, screen);
            Assert.All(others, other => Assert.Equal(0, scores[other]));
        }

        [Fact]
        public void TheBarsFollowTheCrySoundsWhileTheMicrophoneListens()
        {
            var session = HostSession.Answered();
            // ANDROID_MIC makes the host's microphone play the cry file from the session's data
            // folder.
            session.Settings["ANDROID_MIC"] = CryFile(session.DataFolder);

            // Times from the tap: screens[0] at about 3 s, inside the hum; screens[1] at about 15
            // s, in the pause after the neh group; screens[2] at about 25 s, after the heh group;
            // screens[3] just after the second tap stops listening.
            var screens = Screens(session.Start(null, "tap micButton", "wait 3000", "screen", "wait 12000", "screen", "wait 10000", "screen", "tap micButton", "wait 300", "screen"));

            // Listening, calibrated on the hum, nothing heard yet; the screen is kept on.
            Assert.Contains("#micButton [checked]", screens[0]);
            Assert.True(Volume(screens[0]) > 0, screens[0]);
            Assert.Contains("\"NOTHING RECOGNIZED YET\"", screens[0]);
            Assert.Contains("flags=KeepScreenOn", screens[0]);
            OnlyRaised(screens[1], "Hungry", "Windy", "Burpy", "Sleepy", "Irritated");
            Assert.Contains("\"CRY RECOGNIZED\"", screens[1]);
            // Hungry stays raised from the first group, so it is left out of the moods that must
            // still be 0.
            OnlyRaised(screens[2], "Irritated", "Windy", "Burpy", "Sleepy");

            Assert.Contains("#micButton [unchecked]", screens[3]);
            Assert.Equal(0, Volume(screens[3]));
            Assert.Contains("\"STOPPED\"", screens[3]);
            Assert.DoesNotContain("KeepScreenOn", screens[3]);
            // The wide range leaves room for the host's timing, which differs between runs.
            Assert.InRange(int.Parse(session.Preferences()["TrialToolUsageCounter"]), 20, 60);
        }

        [Fact]
        public void ADayAfterTheFirstStartTheMicrophoneIsLockedAndOpensTheTrialDialog()
        {
            // The member starts with a comma, as Answered expects, and puts the first start two
            // days back.
            var session = HostSession.Answered($",\"FirstStartupUtcTimeInTicks\":\"{DateTime.UtcNow.AddDays(-2).Ticks}\"");

            var output = session.Start(null, "tap micButton", "wait 500", "screen");

            Assert.Contains("IsMicBtnLocked=True", output);
            Assert.Contains("[toast] Your free trial time is used up.", output);
            Assert.Contains("Button #android:id/button3 \"Extend trial\"", output);
            Assert.DoesNotContain("KeepScreenOn", output);
        }

        [Fact]
        public void ARefusedMicrophoneGivesThePermissionMessages()
        {
            var session = HostSession.Answered();
            // ANDROID_DENY makes the host refuse the record-audio permission when the app asks for
            // it.
            session.Settings["ANDROID_DENY"] = "android.permission.RECORD_AUDIO";

            // The positive button answers the permission explanation; the refusal then shows its
            // toast.
            var output = session.Start(null, "tap micButton", "wait 300", "screen", "button positive", "wait 1000", "screen");

            Assert.Contains("#android:id/message \"The app needs the microphone to hear your baby.", output);
            Assert.Contains("[toast] Without the microphone the app cannot hear your baby.", output);
            Assert.Contains("\"TAP THE MICROPHONE TO START\"", output.Split("activity: ").Last());
            Assert.DoesNotContain("KeepScreenOn", output);
        }

        /// <summary>
        /// Each GetNbest call takes the next delay from the queue, sleeps that long and returns the
        /// hypothesis "n". The lock guards the queue against calls from several threads. An empty
        /// queue makes Dequeue throw.
        /// </summary>
        private sealed class Recognizer : ISpeechRecognizerWrapper
        {
            public readonly Queue<int> Delays = new Queue<int>();

            public bool IsInitialized => true;

            public void Initialize()
            {
            }

            public SphinxHypotheses GetNbest(byte[] audioBytes, int maximumNBestIterations)
            {
                int delay;
                lock (Delays)
                {
                    delay = Delays.Dequeue();
                }

                Thread.Sleep(delay);
                return new SphinxHypotheses { FinalHypothesis = { Hypothesis = "n" } };
            }

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// A decode slower than 0.9 s is tried once more; after two slow tries the user is told and
        /// the word goes on without hypotheses.
        /// </summary>
        [Fact]
        public void ASlowDecodeIsRetriedOnceThenTheWordGoesOnWithoutHypotheses()
        {
            TestApp.Reset();
            var recognizer = new Recognizer();
            Mvx.IoCProvider.RegisterSingleton<ISpeechRecognizerWrapper>(recognizer);
            var hypothesizer = new WordHypothesizer();
            var words = new List<(WordContainer Word, string Hypothesis)>();
            // The list is locked because the event may be raised off the test thread. A word
            // without hypotheses is recorded with a null text.
            hypothesizer.WordHypothesized += (s, e) => { lock (words) words.Add((e.WordContainer, e.WordContainer.Hypotheses?.FinalHypothesis.Hypothesis)); };

            // The delays are used per call in order. The first word's first try takes 1.5 s, over
            // the 0.9 s limit, and its retry takes 0 s and yields "n". The second word's try and
            // retry both take 2.5 s, so that word goes on without hypotheses.
            foreach (var delay in new[] { 1500, 0, 2500, 2500 })
            {
                recognizer.Delays.Enqueue(delay);
            }

            var first = new WordContainer(0);
            var second = new WordContainer(0);
            hypothesizer.Enqueue(first);
            hypothesizer.Enqueue(second);
            // Gives both words time to pass through the hypothesizer before the checks.
            Thread.Sleep(5000);

            Assert.Equal(new[] { (first, "n"), (second, (string)null) }, words);
            // Each retry logs one event whose second argument holds "nbest-retry": successful for
            // the first word, failed for the second.
            var analytics = TestApp.Get<IFirebaseAnalyticsService>().Calls.Where(c => c.Name == "LogEvent").Select(c => ((Dictionary<string, string>)c.Args[1])["nbest-retry"]);
            Assert.Equal(new[] { "successful", "failed" }, analytics);
            // Only the second word's failure shows a toast, with the decoding-error text.
            var toast = Assert.Single(TestApp.Get<IToastDisplayer>().Calls);
            Assert.Equal(VelroZa.Core.Data.StringResources.Values["ErrorSphinxDecodingSound"], toast.Args[1]);
        }

        /// <summary>
        /// Hear raises BufferReady with bytes valued position / 100, so a byte tells where in the
        /// stream it came from; byte 6400 holds 64.
        /// </summary>
        private sealed class Recorder : IAudioRecorder
        {
            public event EventHandler<AudioBufferEventArgs> BufferReady;

            public System.Threading.Tasks.Task StartRecording() => System.Threading.Tasks.Task.CompletedTask;

            public void StopRecording()
            {
            }

            public bool IsEnabled() => true;

            public void Hear(int from, int count) => BufferReady?.Invoke(this, new AudioBufferEventArgs(Enumerable.Range(from, count).Select(i => (byte)(i / 100)).ToArray()));
        }

        /// <summary>
        /// The recorder's buffers are cut into 0.1 s blocks of 3200 bytes in order, a last whole
        /// block included; the rest waits for the next buffer.
        /// </summary>
        [Fact]
        public void RecordedAudioIsCutIntoTenthSecondBlocksInOrder()
        {
            TestApp.Reset();
            var recorder = new Recorder();
            Mvx.IoCProvider.RegisterSingleton<IAudioRecorder>(recorder);
            var provider = new AudioSampleProvider();
            var events = new List<List<byte[]>>();
            provider.AudioSampleReady += (s, e) => events.Add(e.AudioBlocks);

            // Traced: 7000 bytes give two blocks and leave 600; the empty buffer raises nothing;
            // 600 + 5800 = 6400 give two more and leave none; the single byte waits. Hence two
            // events of two blocks each.
            recorder.Hear(0, 7000);
            recorder.Hear(7000, 0);
            recorder.Hear(7000, 5800);
            recorder.Hear(12800, 1);

            Assert.Equal(new[] { 2, 2 }, events.Select(e => e.Count));
            var blocks = events.SelectMany(e => e).ToArray();
            Assert.All(blocks, block => Assert.Equal(3200, block.Length));
            // Each block starts where the one before ended: bytes 0, 3200, 6400 and 9600.
            Assert.Equal(new byte[] { 0, 32, 64, 96 }, blocks.Select(b => b[0]));
        }
    }
}
