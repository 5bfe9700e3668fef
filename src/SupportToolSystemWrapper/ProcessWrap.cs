using System.Diagnostics;
using SupportToolSystemWrapper.Interfaces;

namespace SupportToolSystemWrapper
{
    public class ProcessWrap : IProcess
    {
        private readonly Process _process = new Process();
        private IProcessStartInfo _startInfo;

        public IProcessStartInfo StartInfo
        {
            get => _startInfo;
            set
            {
                _startInfo = value;
                // Only a ProcessStartInfoWrap works: another IProcessStartInfo throws
                // InvalidCastException, and null throws NullReferenceException.
                _process.StartInfo = ((ProcessStartInfoWrap)value).Instance;
            }
        }

        /// <summary>
        /// Process.ExitCode throws until the process has exited.
        /// </summary>
        public int ExitCode => _process.ExitCode;
        public bool Start() => _process.Start();
        public void WaitForExit() => _process.WaitForExit();
    }
}
