/*
 * Writes an InfoFile as the level and its time in the "u" format through the retrying
 * WriteContent, then logs the text.
 */
using Common.Logging;

namespace SupportTool.LogLevel.Info
{
    class InfoFileWriter : FileWriter
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(InfoFileWriter));

        public static void Write(InfoFile infoFile, string filename)
        {
            if (infoFile == null)
            {
                return;
            }

            // The "u" format appends Z without converting the time, so a local time is written
            // unchanged.
            var content = infoFile.LogLevel.ToString() + System.Environment.NewLine + infoFile.Time.ToString("u");

            WriteContent(content, filename);

            Logger.Info("infofile updated with: " + System.Environment.NewLine + content);
        }
    }
}
