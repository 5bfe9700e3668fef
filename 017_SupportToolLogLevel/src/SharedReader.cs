using System.IO;
using System.Threading;

namespace SupportTool.LogLevel
{
    /// <summary>
    /// Reads files that another process may hold open for writing at the same time.
    /// </summary>
    public static class SharedReader
    {
        /// <summary>
        /// Read a shared file
        /// </summary>
        /// <param name="file">Filename incl path to the file</param>
        /// <returns>Returns the read string</returns>
        public static string Read(string file)
        {
            // A missing file gives null at once instead of waiting through the retries.
            if (!File.Exists(file))
            {
                return null;
            }

            // Up to ten tries 100 ms apart, so about one second at most before giving up with
            // null.
            var attempts = 10;
            while (attempts > 0)
            {
                try
                {
                    string content;
                    // FileShare.ReadWrite lets the read go ahead while a writer still has the file
                    // open.
                    using (var f = new StreamReader(File.Open(file, FileMode.Open,
                        FileAccess.Read, FileShare.ReadWrite)))
                    {
                        content = f.ReadToEnd();
                    }

                    return content;
                }
                catch (IOException)
                {
                    new ManualResetEvent(false).WaitOne(100);
                    attempts--;
                }
            }

            return null;
        }
    }
}
