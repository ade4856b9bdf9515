// Stands in for Mono.Android's Java.IO.FileOutputStream (a file written through a FileStream),
// FileDescriptor, IOException and FileNotFoundException.
using System.IO;

namespace Java.IO
{
    public class FileOutputStream : Java.Lang.Object
    {
        FileStream stream;

        public FileOutputStream(File file)
        {
            try
            {
                stream = new FileStream(file.Path, FileMode.Create, FileAccess.Write);
            }
            catch (System.Exception e) when (e is System.IO.IOException || e is System.UnauthorizedAccessException)
            {
                throw new FileNotFoundException($"{file.Path}: open failed: {e.Message}");
            }
        }

        public void Write(byte[] buffer, int byteOffset, int byteCount)
        {
            Stream.Write(buffer, byteOffset, byteCount);
        }

        public void Flush()
        {
            Stream.Flush();
        }

        public void Close()
        {
            stream?.Dispose();
            stream = null;
        }

        FileStream Stream => stream ?? throw new IOException("Stream Closed");

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// An open file, such as an asset's: the path of the file it is open on.
    /// </summary>
    public sealed class FileDescriptor : Java.Lang.Object
    {
        /// <summary>
        /// This stub's FileDescriptor holds no descriptor or path at all, unlike Java's, whose
        /// valid() and sync() work on an open file.
        /// </summary>
        public FileDescriptor()
        {
        }
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException(string message)
            : base(message)
        {
        }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message)
            : base(message)
        {
        }
    }
}
