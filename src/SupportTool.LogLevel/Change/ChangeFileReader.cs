/*
 * Turns a change file's text into a ChangeFile: first line the log level, second the status name,
 * each later line a message. A missing file, null content or no lines give a default record; an
 * unparsable level becomes 0 and a missing or unknown status None.
 */
using System;
using System.IO;

namespace SupportTool.LogLevel.Change
{
    class ChangeFileReader : FileReader
    {
        private static ChangeFile _createChangeFileFromContent(string content)
        {
            if (content == null)
            {
                return new ChangeFile();
            }

            // Splitting on CR and LF without the empty entries reads the lines of files written
            // with either newline.
            var lines = content.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            if (lines.Length == 0)
            {
                return new ChangeFile();
            }

            ChangeStatus status;
            if (!Int32.TryParse(lines[0], out var loglevel))
            {
                loglevel = 0;
            }

            // Enum.TryParse also accepts a number, so a second line of 3 gives Done.
            if (lines.Length < 2 || !Enum.TryParse(lines[1], out status))
            {
                status = ChangeStatus.None;
            }

            var changeFile = new ChangeFile(loglevel, status);

            if (lines.Length > 2)
            {
                for (var i = 2; i < lines.Length; i++)
                {
                    // Lines without a semicolon are skipped; each parsed message sets the status
                    // to Failed through AddMessage, overriding the second line.
                    if (Message.TryParse(lines[i], out var message))
                    {
                        changeFile.AddMessage(message);
                    }
                }
            }

            return changeFile;
        }

        public static ChangeFile Read(string filename)
        {
            if (!File.Exists(filename))
            {
                return new ChangeFile();
            }
            var content = _read(filename);

            return _createChangeFileFromContent(content);
        }
    }
}
