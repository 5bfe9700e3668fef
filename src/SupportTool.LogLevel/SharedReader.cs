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
        /// <returns>Returns the read string, or null when the file stays empty or unreadable</returns>
        public static string Read(string file)
        {
            // A missing file gives null at once instead of waiting through the retries.
            if (!File.Exists(file))
            {
                return null;
            }

            // Up to ten tries 100 ms apart, so about one second at most before a file that
            // stays empty or unreadable gives null.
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

                    // An empty read counts as a failed one: the writer may have emptied the file
                    // and not yet written its content.
                    if (content.Length > 0) return content;
                }
                catch (IOException)
                {
                }

                Thread.Sleep(100);
                attempts--;
            }

            return null;
        }
    }
}
