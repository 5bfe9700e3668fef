using System.IO;
using System.Text;
using Microsoft.Extensions.Logging;
using OneClick.CrossCutting;

namespace OneClickUI.IoC
{
    /// <summary>
    /// The text writer the container hands out: every line written goes to the app's log.
    /// </summary>
    public class WrappingWriter : TextWriter
    {
        private static readonly ILogger Logger = LoggerProvider.GetLogger(typeof(WrappingWriter));
        private readonly StringBuilder _line = new();

        public override Encoding Encoding => Encoding.UTF8;

        public override void Write(char value)
        {
            if (value == '\n')
            {
                Logger.LogInformation("{line}", _line.ToString().TrimEnd('\r'));
                _line.Clear();
                return;
            }

            _line.Append(value);
        }
    }
}
