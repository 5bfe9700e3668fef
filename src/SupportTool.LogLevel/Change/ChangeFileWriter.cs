/*
 * Serialises a ChangeFile as the level, the status name and one Code;Text;Cause line per message,
 * writes it through the retrying WriteContent and logs what was written.
 */
using System.Linq;
using Common.Logging;

namespace SupportTool.LogLevel.Change
{
    class ChangeFileWriter : FileWriter
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ChangeFileWriter));

        public static void Write(ChangeFile changeFile, string filename)
        {
            var content = changeFile.LogLevel.ToString() + System.Environment.NewLine + changeFile.ChangeStatus.ToString();

            // Each message also adds a trailing newline, leaving blank lines that the reader
            // drops.
            content = changeFile.ErrorMessages.Aggregate(content,
                (current, message) => current + System.Environment.NewLine + message.Code + ";" + message.Text + ";" +
                                      message.Cause +
                                      System.Environment.NewLine);

            WriteContent(content, filename);

            Logger.Info("changefile updated with: " + System.Environment.NewLine + content);
        }
    }
}
