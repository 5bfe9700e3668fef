using System.Threading;
using Common.Logging;

namespace SupportTool.LogLevel
{
    using System.IO;
    
    internal class FileReader
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(FileReader));

        /// <summary>
        /// Returns whatever SharedReader.Read returns; after five tries that each throw an
        /// IOException, 100ms apart, it returns null, which callers treat as an empty record.
        /// </summary>
        protected static string _read(string filename)
        {
            var attempts = 5;
            do
            {
                try
                {
                    return SharedReader.Read(filename);
                }
                catch (IOException e)
                {
                    // The count logged is the value before this failed try is subtracted.
                    Logger.Debug("exception thrown: " + e.Message + ", so do another try in 100ms; " + attempts + " tries left");
                    attempts--;
                    Thread.Sleep(100);
                }
            } while (attempts > 0);
            return null;
        }
    }

}
