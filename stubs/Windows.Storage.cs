// Stand-in for the Windows Runtime storage API and a cloud files provider, which only Windows has: just
// what src/SmartFile.cs calls, working on real files. A placeholder is a file of one byte or more, all
// zero; its data is the file of the same name in the folder SMARTFILE_CLOUD names.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Windows.Storage
{
    public enum FileAttributes
    {
        LocallyIncomplete = 512
    }

    public enum FileAccessMode
    {
        Read,
        ReadWrite
    }

    public sealed class StorageFile
    {
        private readonly string path;

        private StorageFile(string path)
        {
            this.path = path;
        }

        public FileAttributes Attributes => IsPlaceholder ? FileAttributes.LocallyIncomplete : 0;

        public bool IsAvailable => !IsPlaceholder || File.Exists(CloudPath);

        private bool IsPlaceholder
        {
            get
            {
                var bytes = File.ReadAllBytes(path);

                return bytes.Length > 0 && bytes.All(b => b == 0);
            }
        }

        // Without SMARTFILE_CLOUD there is no cloud, and so no cloud copy.
        private string CloudPath => Environment.GetEnvironmentVariable("SMARTFILE_CLOUD") is string cloud ? Path.Combine(cloud, Path.GetFileName(path)) : null;

        public static Task<StorageFile> GetFileFromPathAsync(string path)
        {
            return Task.Run(() => File.Exists(path) ? new StorageFile(path) : throw new FileNotFoundException(null, path));
        }

        public Task<Stream> OpenAsync(FileAccessMode fileAccessMode)
        {
            return Task.Run<Stream>(() =>
            {
                // Opening a placeholder is what makes the provider download it.
                if (IsPlaceholder && File.Exists(CloudPath))
                {
                    File.Copy(CloudPath, path, true);
                }

                return File.Open(path, FileMode.Open, fileAccessMode == FileAccessMode.Read ? FileAccess.Read : FileAccess.ReadWrite);
            });
        }
    }
}

namespace Windows.Storage.FileProperties
{
}

namespace Windows.Storage.Streams
{
    // The stand-in's operations are a Task and a Stream already, so these hand them on.
    public static class WindowsRuntimeExtensions
    {
        public static Task<T> AsTask<T>(this Task<T> task)
        {
            return task;
        }

        public static Stream AsStream(this Stream stream)
        {
            return stream;
        }
    }
}
