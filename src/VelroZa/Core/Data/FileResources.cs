/*
 * Reads resources embedded in the executing assembly. Text resources are looked up by file name
 * under a per-language folder, and fall back to English when the requested language gives nothing
 * readable. Model resources are listed and opened by their name below the model folder. Full names
 * join the assembly name, folder path, language and file name with dots. The list of all resource
 * names is fetched once and cached.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace VelroZa.Core.Data
{
    internal class FileResources
    {
        /// <summary>
        /// Dot-separated folder paths that are appended to the assembly name to form embedded
        /// resource names.
        /// </summary>
        private readonly string ModelResourcesNamespacePath = "Data.Model";
        private readonly string TextResourcesNamespacePath = "Data.TextResources";
        private readonly string assemblyNameSpace;
        private readonly Assembly assembly;
        private string[] manifestResourceNames;

        public const string DefaultLanguage = "en";

        public FileResources()
        {
            assembly = System.Reflection.Assembly.GetExecutingAssembly();
            assemblyNameSpace = assembly.GetName().Name;
        }

        /// <summary>
        /// An empty language code means English. Null or whitespace-only text from the requested
        /// language triggers one retry in English, whose result is returned as is, possibly null.
        /// </summary>
        public string GetTextResourceFromFile(string filename, string languageCode)
        {
            if (String.IsNullOrEmpty(languageCode))
            {
                languageCode = DefaultLanguage;
            }

            var text = TryReadEmbeddedFile(GetFullTextResourceName(filename, languageCode));

            if (string.IsNullOrWhiteSpace(text))
            {
                text = TryReadEmbeddedFile(GetFullTextResourceName(filename, DefaultLanguage));
            }
            return text;
        }

        public string[] GetModelResourcesNames()
        {
            var resourceNames = GetResourceNames();
            var modelResourcesNamespacePath = this.assemblyNameSpace + "." + this.ModelResourcesNamespacePath;

            var modelResourceNames = resourceNames.Where(r => r.StartsWith(modelResourcesNamespacePath));
            // The extra one skips the dot after the folder path, so "<assembly>.Data.Model.a.bin"
            // becomes "a.bin".
            int modelResourcesNamespacePathLength = modelResourcesNamespacePath.Length + 1;
            var resNames = modelResourceNames.Select(x => x.Remove(0, modelResourcesNamespacePathLength));
            return resNames.ToArray();
        }

        public Stream GetModelResourceStream(string sourceModelResourceName)
        {
            var resourcePath = assemblyNameSpace + "." + ModelResourcesNamespacePath + "." + sourceModelResourceName;
            // Returns null when no resource has that name.
            return assembly.GetManifestResourceStream(resourcePath);
        }

        private string GetFullTextResourceName(string filename, string languageCode)
        {
            if (string.IsNullOrEmpty(languageCode) || string.IsNullOrEmpty(filename))
            {
                return null;
            }

            return assemblyNameSpace + "." + this.TextResourcesNamespacePath + "." + languageCode + "." + filename;
        }

        /// <summary>
        /// Returns null for an empty name, a resource that is not found, or any read failure. The
        /// stream and reader are closed on every path.
        /// </summary>
        private string TryReadEmbeddedFile(string fileName)
        {
            string textContent = null;

            if (String.IsNullOrEmpty(fileName))
            {
                Console.WriteLine("TryReadEmbeddedFile : empty");
                return null;
            }

            try
            {
                using (var stream = assembly.GetManifestResourceStream(fileName))
                {
                    if (stream == null)
                    {
                        Console.WriteLine("TryReadEmbeddedFile : not found (" + fileName + ")");
                        return null;
                    }

                    using (var textReader = new StreamReader(stream))
                    {
                        textContent = textReader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
            }


            return textContent;
        }

        /// <summary>
        /// Compares the full text-resource name against the cached list. An empty file name or
        /// language gives a null name, which matches no entry.
        /// </summary>
        public bool DoesResourceExists(string filename, string languageCode)
        {
            var resourceNames = this.GetResourceNames();
            string resource = GetFullTextResourceName(filename, languageCode);
            return resourceNames.Contains(resource);
        }

        private string[] GetResourceNames()
        {
            if (this.manifestResourceNames == null)
            {
                this.manifestResourceNames = this.assembly.GetManifestResourceNames();
            }

            return this.manifestResourceNames;
        }
    }
}
