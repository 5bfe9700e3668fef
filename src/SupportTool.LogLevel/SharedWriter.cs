using System.IO;

namespace SupportTool.LogLevel
{
    /// <summary>
    /// Writes files that other processes read concurrently.
    /// </summary>
    public static class SharedWriter
    {
        /// <summary>
        /// Write content to a shared file.
        ///     If the file does not exists, it will be created.
        ///     If it exists, the complete content will be removed and content will be put into the file.
        /// </summary>
        /// <param name="file">Filename incl path to the file</param>
        /// <param name="content">Content to be writed</param>
        public static void Write(string file, string content)
        {
            FileStream s;
            try
            {
                // FileMode.Create truncates an existing file; FileShare.Read lets readers open it
                // while it is being written.
                s = File.Open(file, FileMode.Create, FileAccess.Write, FileShare.Read);
            }
            catch (DirectoryNotFoundException)
            {
                // A missing directory is created once and the open repeated; if creating it fails,
                // the original DirectoryNotFoundException is rethrown.
                if (!CreateDirectory(Path.GetDirectoryName(file)))
                    throw;

                s = File.Open(file, FileMode.Create, FileAccess.Write, FileShare.Read);
            }

            // Disposing the writer also closes the stream, which releases the file for other
            // writers.
            using (var f = new StreamWriter(s))
            {
                f.AutoFlush = true;
                f.Write(content);
            }
        }

        /// <summary>
        /// Turns any failure into false so the caller can rethrow its own exception instead.
        /// </summary>
        private static bool CreateDirectory(string directory)
        {
            try
            {
                Directory.CreateDirectory(directory);

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
