/*
 * Checks whether a file's content is available and whether it is flagged LocallyIncomplete, and
 * tries to fill in incomplete files by reading them end to end. Each public method first rejects
 * blank or missing paths. Async StorageFile calls are blocked on with Wait. DownloadFile combines
 * both checks around one full read through Open and OpenAsync.
 */
using System;
using System.IO;
using Windows.Storage;
using Windows.Storage.FileProperties;
using Windows.Storage.Streams;

namespace SmartFile
{
    public static class SmartFile
    {
        #region Public Methods

        public static bool IsFileAvailable(string fileName)
        {
            // Returns false before any StorageFile lookup, so GetFileFromPathAsync only sees paths
            // File.Exists found.
            if (string.IsNullOrWhiteSpace(fileName) || !File.Exists(fileName))
            {
                return false;
            }

            using (var task = StorageFile.GetFileFromPathAsync(fileName).AsTask())
            {
                task.Wait();

                return task.Result.IsAvailable;
            }
        }

        public static bool IsFileLocallyIncomplete(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName) || !File.Exists(fileName))
            {
                return false;
            }

            using (var task = StorageFile.GetFileFromPathAsync(fileName).AsTask())
            {
                task.Wait();

                // Other attribute bits set alongside LocallyIncomplete don't change the result.
                return (task.Result.Attributes & Windows.Storage.FileAttributes.LocallyIncomplete) == Windows.Storage.FileAttributes.LocallyIncomplete;
            }
        }

        public static bool DownloadFile(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName) || !File.Exists(fileName))
            {
                return false;
            }

            // A complete file needs no read, so availability isn't checked.
            if (!IsFileLocallyIncomplete(fileName))
            {
                return true;
            }

            if (IsFileAvailable(fileName))
            {
                // The attribute is read again afterwards, so the result reflects the file's new
                // state rather than whether the read finished.
                Open(fileName, FileAccess.Read);

                return !IsFileLocallyIncomplete(fileName);
            }

            // An incomplete file that isn't available is not read.
            return false;
        }

        #endregion

        #region Private Methods

        private static void OpenAsync(string fileName, FileAccessMode fileAccessMode)
        {
            using (var task = StorageFile.GetFileFromPathAsync(fileName).AsTask())
            {
                task.Wait();

                var openTask = task.Result.OpenAsync(fileAccessMode).AsTask();

                openTask.Wait();

                using (var stream = openTask.Result.AsStream())
                {
                    // The buffer's bytes are discarded; only reading the stream to its end
                    // matters.
                    var buffer = new byte[32768];

                    while (stream.Read(buffer, 0, buffer.Length) > 0)
                    {
                    }
                }
            }
        }

        private static void Open(string fileName, FileAccess fileAccess)
        {
            // Stays Read for any FileAccess value the switch doesn't match.
            var fileAccessMode = FileAccessMode.Read;

            switch (fileAccess)
            {
                case FileAccess.Read:

                    fileAccessMode = FileAccessMode.Read;
                    break;

                case FileAccess.ReadWrite:
                // Write is mapped to ReadWrite, since FileAccessMode has no write-only mode.
                case FileAccess.Write:

                    fileAccessMode = FileAccessMode.ReadWrite;
                    break;
            }

            OpenAsync(fileName, fileAccessMode);
        }

        #endregion
    }
}
