/*
 * Parses an info file's first line as the log level and its second as a time. A missing file, null
 * content or no lines give level 0; an unparsable level becomes 0; a missing or unparsable time
 * falls back to the current time through the one-argument constructor.
 */
using System;
using System.IO;

namespace SupportTool.LogLevel.Info
{
    class InfoFileReader : FileReader
    {
        private static InfoFile _createInfoFileFromContent(string content)
        {
            if (content == null)
            {
                return new InfoFile();
            }

            // Splitting on CR and LF without the empty entries reads the lines of files written
            // with either newline.
            var lines = content.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            if (lines.Length == 0)
            {
                return new InfoFile();
            }

            DateTime time;
            if (!Int32.TryParse(lines[0], out var logLevel))
            {
                logLevel = 0;
            }

            if (lines.Length == 1)//only loglevel no time set
            {
                return new InfoFile(logLevel);
            }
            // The writer's "u" form ends in Z, so TryParse converts it to local time.
            if (!DateTime.TryParse(lines[1], out time))
            {
                return new InfoFile(logLevel);
            }

            return new InfoFile(logLevel, time);
        }

        public static InfoFile Read(string filename)
        {
            if (!File.Exists(filename))
            {
                return new InfoFile();
            }
            var content = _read(filename);

            return _createInfoFileFromContent(content);
        }
    }
}
