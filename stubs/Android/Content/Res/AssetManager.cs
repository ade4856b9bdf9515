// Stands in for Android.Content.Res.AssetManager and AssetFileDescriptor: the files under the
// app's Assets/ folder.
using System;
using System.IO;
using System.Linq;

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
        private readonly string root;

        internal AssetManager(string root)
        {
            this.root = root;
        }

        internal string PathOf(string fileName)
        {
            var path = Path.Combine(root, fileName.TrimStart('/'));
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(fileName, fileName);
            }

            return path;
        }

        public Stream Open(string fileName)
        {
            return File.OpenRead(PathOf(fileName));
        }

        public AssetFileDescriptor OpenFd(string fileName)
        {
            var path = PathOf(fileName);
            return new AssetFileDescriptor(path, new FileInfo(path).Length);
        }
    }

    public class AssetFileDescriptor : Java.Lang.Object
    {
        internal AssetFileDescriptor(string path, long length)
        {
            FilePath = path;
            Length = length;
            FileDescriptor = new Java.IO.FileDescriptor();
        }

        internal string FilePath { get; }

        public Java.IO.FileDescriptor FileDescriptor { get; }

        /// <summary>
        /// This is always 0 here, since each asset is its own file. On Android it is the offset
        /// within the APK.
        /// </summary>
        public long StartOffset => 0;

        public long Length { get; }

        /// <summary>
        /// Closing does nothing here, unlike Android, which closes the descriptor.
        /// </summary>
        public void Close()
        {
        }
    }
}
