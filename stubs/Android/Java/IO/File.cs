// Stands in for Mono.Android's Java.IO.File: a path on the real file system (its own Java object,
// so the JNI stand-in hands it as it is to the Java classes it plays).
using System.IO;
using System.Linq;
using Android.Runtime;

namespace Java.IO
{
    [Register("java/io/File", DoNotGenerateAcw = true)]
    public class File : Java.Lang.Object
    {
        public File(string pathname)
        {
            Path = pathname;
        }

        public File(File parent, string child)
            : this(parent?.Path, child)
        {
        }

        public File(string parent, string child)
        {
            Path = parent == null ? child : System.IO.Path.Join(parent, child);
        }

        public string Path { get; }

        public bool Exists()
        {
            return System.IO.File.Exists(Path) || Directory.Exists(Path);
        }

        /// <summary>
        /// The names in the directory; null if this is not a directory.
        /// </summary>
        public string[] List()
        {
            if (!Directory.Exists(Path))
                return null;
            return Directory.EnumerateFileSystemEntries(Path).Select(System.IO.Path.GetFileName).ToArray();
        }

        /// <summary>
        /// Deletes the file or empty directory; false if it could not.
        /// </summary>
        public bool Delete()
        {
            try
            {
                if (Directory.Exists(Path))
                    Directory.Delete(Path);
                else if (System.IO.File.Exists(Path))
                    System.IO.File.Delete(Path);
                else
                    return false;
                return true;
            }
            catch (System.Exception e) when (e is System.IO.IOException || e is System.UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Makes the directory and its missing parents; false if it existed or could not be made.
        /// </summary>
        public bool Mkdirs()
        {
            if (Exists())
                return false;
            try
            {
                Directory.CreateDirectory(Path);
                return true;
            }
            catch (System.Exception e) when (e is System.IO.IOException || e is System.UnauthorizedAccessException)
            {
                return false;
            }
        }

        public override string ToString()
        {
            return Path;
        }
    }
}
