namespace SupportTool.LogLevel
{
    using System.IO;
    using Common.Logging;
    using System.Threading;

    class FileWriter
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(FileWriter));

        /// <summary>
        /// Reports success as a bool so WriteContent can decide whether to retry; only IOException
        /// is caught, and any other exception reaches the caller.
        /// </summary>
        private static bool Write(string content, string filename)
        {
            try
            {
                SharedWriter.Write(filename, content);
                return true;
            }
            catch (IOException e)
            {
                Logger.Error("exception thrown: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Tries the write up to five times, pausing 100 ms after each failure; setting attempts to
        /// 0 on success ends the loop, and the fifth failure throws an IOException.
        /// </summary>
        protected static void WriteContent(string content, string filename)
        {
            var attempts = 5;
            do
            {
                if (Write(content, filename))
                {
                    attempts = 0;
                }
                else
                {
                    attempts--;
                    if (attempts == 0) throw new IOException("Could not write " + filename);
                    Logger.Debug("do another try in 100ms; " + attempts + " tries left");
                    Thread.Sleep(100);
                }
            } while (attempts > 0);
        }
    }
}
