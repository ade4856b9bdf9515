/*
 * Wraps a PocketSphinx recognizer that decodes raw 16-bit audio against a fixed JSGF grammar and
 * returns the best hypothesis plus up to N alternatives. Initialize must run first. It copies the
 * model resources into a folder under the personal directory, then builds the recognizer from
 * those files. GetNbest returns an empty result until initialization succeeds. Dispose shuts the
 * recognizer down and clears the initialized flag.
 */
using System.Reflection;
using Android.Content;
using Android.Util;
using VelroZa.Core.Data;
using Edu.Zalvenix.Pocketsphinx;
using Java.IO;
using VelroZa.Core.SpeechRecognition;
using System;
using VelroZa.Services;
using System.Collections.Generic;
using VelroZa.Core.Diagnostics;
using Microsoft.Extensions.Logging;
using MvvmCross;
using Environment = System.Environment;

namespace PriteBex.Droid.Services
{
    internal class SpeechRecognizerWrapper : ISpeechRecognizerWrapper, IDisposable
    {
        /// <summary>
        /// Resolved lazily from the MvvmCross IoC container on first use, so the display service is
        /// not looked up at construction.
        /// </summary>
        readonly Lazy<IToastDisplayer> toastDisplayer = new Lazy<IToastDisplayer>(() => Mvx.IoCProvider.Resolve<IToastDisplayer>());
        readonly Context context;

        // the recognizer to convert speech to text
        SpeechRecognizer recognizer;

        // Java PocketSphinx exposes hypotheses and scores (but not hypothesisValues) as properties
        PropertyInfo javaPropertyInfoHypstr, javaPropertyInfoScore;

        // The base Sphinx folder to use (copy all Sphinx files here)
        private const string SphinxDestinationFolder = "pritebex";

        private readonly Lazy<IFirebaseAnalyticsService> analyticsService = new Lazy<IFirebaseAnalyticsService>(() => Mvx.IoCProvider.Resolve<IFirebaseAnalyticsService>());

        public SpeechRecognizerWrapper(Context context)
        {
            this.context = context;
        }

        public bool IsInitialized { get; private set; }
        public bool HasCopiedSphinxFiles { get; private set; }

        public void Initialize()
        {
            CopySphinxModelsToDestinationStorage();
            InitializePocketSphinx();
        }

        /// <summary>
        /// Does nothing once initialized. On any Java or .NET failure it logs the messages and
        /// leaves IsInitialized false, so GetNbest returns empty results.
        /// </summary>
        void InitializePocketSphinx()
        {
            if (IsInitialized)
                return;

            string grammarSearchName = "babycrydictionary";
            var errorMessages = new List<string>();

            try
            {
                File baseDir = new File(GetDestinationAbsoluteFolderPath());
                File dictFile = new File(baseDir, "babysounds.dic");

                File grammarFile = new File(baseDir, "babysounds.jsgf");

                // The acoustic model, dictionary and grammar are read from the copied folder, so
                // CopySphinxModelsToDestinationStorage must have run first. The keyword threshold
                // string is parsed as a float.
                recognizer = SpeechRecognizerSetup.DefaultSetup()
                     .SetBoolean("-mmap", false)
                     .SetKeywordThreshold(Single.Parse("1e-40", System.Globalization.NumberStyles.Float))
                     .SetFloat("-lw", 1.0)
                     .SetAcousticModel(baseDir)
                     .SetDictionary(dictFile).Recognizer;
                // Registers the JSGF grammar under grammarSearchName and makes it the active search, so
                // decoding matches only that grammar.
                recognizer.AddGrammarSearch(grammarSearchName, grammarFile);
                recognizer.Decoder.Search = grammarSearchName;

                IsInitialized = true;
            }
            catch (Java.Lang.Exception pocketEx)
            {
                errorMessages.Add(pocketEx.Message);

                IsInitialized = false;
            }
            catch (System.Exception ex)
            {
                errorMessages.Add(ex.Message);

                IsInitialized = false;
            }

            foreach (var message in errorMessages)
            {
                Log.Error("SpeechRecognizerWrapper", message);
            }
        }

        /// <summary>
        /// Returns an empty result when not initialized, and null when the decoder produces no
        /// hypothesis, so callers must handle both cases.
        /// </summary>
        public SphinxHypotheses GetNbest(byte[] audioBytes, int maximumNBestIterations)
        {
            if (!IsInitialized)
            {
                return new SphinxHypotheses();
            }

            var result = new SphinxHypotheses();

            Decoder decoder = recognizer.Decoder;

            // Bytes are treated as 16-bit samples. An odd length rounds up, so 5 bytes give 3
            // shorts, with the last short holding only the odd byte.
            int nSamples = (int)Math.Ceiling(audioBytes.Length / (decimal)2);
            var buffer = new short[nSamples];

            Buffer.BlockCopy(audioBytes, 0, buffer, 0, audioBytes.Length);

            try
            {
                // A failed StartUtt is logged to analytics and rethrown. When the message ends in
                // "-1", EndUtt is called before the rethrow.
                decoder.StartUtt();
            }
            catch (System.Exception ex)
            {
                analyticsService.Value.LogError(ex, "StartUtt failed");
                if (ex.Message?.EndsWith("-1") == true)
                {
                    decoder.EndUtt();
                }
                throw;
            }
            // The whole buffer is decoded in one call as a complete utterance, which EndUtt then
            // closes before results are read.
            decoder.ProcessRaw(buffer, nSamples, false, true);
            decoder.EndUtt();

            // Retrieve the result as a single hypothesis
            Hypothesis hypothesis = decoder.Hyp();
            if (hypothesis == null)
                return null;

            result.FinalHypothesis.Hypothesis = hypothesis.Hypstr;

            // Retrieve the result as several hypotheses that are retrieved one by one
            var iterator = decoder.Nbest()?.Iterator();
            if (iterator == null)
                return result;

            // Stops at the requested count or when the iterator runs out. Entries whose text
            // cannot be read are skipped.
            for (var i = 0; i < maximumNBestIterations && iterator.HasNext; i++)
            {
                Java.Lang.Object next = iterator.Next();
                var hyp = ExtractFromNbestJavaObject(next);
                if (hyp != null)
                    result.NBestHypotheses.Add(hyp);
            }

            return result;
        }

        /// <summary>
        /// Reads the Hypstr property by reflection. The PropertyInfo is taken from the first
        /// object's type and cached for all later objects. Any failure yields null.
        /// </summary>
        SphinxHypothesisValuePair ExtractFromNbestJavaObject(Java.Lang.Object nbest)
        {
            SphinxHypothesisValuePair pair;
            try
            {
                if (javaPropertyInfoHypstr == null)
                    javaPropertyInfoHypstr = nbest.GetType().GetProperty("Hypstr");

                var hypothesis = (string)javaPropertyInfoHypstr?.GetValue(nbest, null);

                pair = new SphinxHypothesisValuePair
                {
                    Hypothesis = hypothesis,
                };
            }
            catch (System.Exception)
            {
                pair = null;
            }
            return pair;
        }

        public void Dispose()
        {
            // After this IsInitialized is false, so GetNbest returns empty results until
            // Initialize builds a new recognizer. The model files are not copied again.
            recognizer?.Cancel();
            recognizer?.Shutdown();
            recognizer = null;
            IsInitialized = false;
        }


        string GetDestinationAbsoluteFolderPath()
        {
            var personalFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            return System.IO.Path.Combine(personalFolder, SphinxDestinationFolder);
        }

        // ReSharper disable once UnusedMember.Local
        void ClearSphinxModelsFromStorage()
        {
            // Deletes each file in the model folder and then the folder itself. Subfolders are not
            // descended into.
            string destinationFolderPath = GetDestinationAbsoluteFolderPath();

            File destinationFolder = new File(destinationFolderPath);

            if (destinationFolder.Exists())
            {
                string[] files = destinationFolder.List();

                foreach (string file in files)
                {
                    File deletingFile = new File(destinationFolder, file);
                    
                    deletingFile.Delete();
                }
                destinationFolder.Delete();
            }
        }

        void CopySphinxModelsToDestinationStorage()
        {
            // The flag is set before copying, so a later call on this instance skips copying even
            // if some files failed.
            if (this.HasCopiedSphinxFiles)
            {
                return;
            }
            this.HasCopiedSphinxFiles = true;

            const int bufferSize = 1024 * 30;
            var buff = new byte[bufferSize];

            string destinationFolderPath = GetDestinationAbsoluteFolderPath();
            File destinationFolder = new File(destinationFolderPath);

            if (!destinationFolder.Exists())
            {
                destinationFolder.Mkdirs();
            }

            // Each named model resource is written to a file of the same name in the destination
            // folder, overwriting any earlier copy, through a 30 KB buffer.
            string[] resourceNames = StringResources.GetModelResourcesNames();

            foreach (var fileName in resourceNames)
            {
                System.IO.Stream inputStream = null;
                FileOutputStream outputStream = null;
                try
                {
                    // Copy the files of every perceived name to the destination folder
                    var destinationFile = new File(destinationFolderPath, fileName);
                    outputStream = new FileOutputStream(destinationFile);
                    inputStream = StringResources.GetModelResourceStream(fileName);

                    int len;
                    while ((len = inputStream.Read(buff, 0, buff.Length)) > 0)
                    {
                        outputStream.Write(buff, 0, len);
                    }

                    inputStream.Close();
                    outputStream.Flush();
                    outputStream.Close();
                }
                catch (System.Exception ex)
                {
                    Log.Error("SpeechRecognizerWrapper", "Failed to copy asset file: " + fileName, ex);
                    toastDisplayer.Value.ShowToast("", StringResources.Values["ErrorTransferingPocketsphinxFiles"]);
                }
                finally
                {
                    inputStream?.Dispose();
                    outputStream?.Dispose();
                }
            }
        }
    }
}
