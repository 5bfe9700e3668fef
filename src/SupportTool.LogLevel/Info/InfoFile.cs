/*
 * Record of a log level and a time, set only by the constructors; those without a time use the
 * local DateTime.Now, and the default level is 0.
 */
using System;

namespace SupportTool.LogLevel.Info
{
    public class InfoFile
    {
        public InfoFile()
        {
            LogLevel = 0;
            Time = DateTime.Now;
        }

        public InfoFile(int logLevel)
        {
            LogLevel = logLevel;
            Time = DateTime.Now;
        }

        public InfoFile(int logLevel, DateTime time)
        {
            LogLevel = logLevel;
            Time = time;
        }

        public int LogLevel { get; private set; }
        public DateTime Time { get; private set; }
    } 
}
