using System.Diagnostics;
using SupportToolSystemWrapper.Interfaces;

namespace SupportToolSystemWrapper
{
    public class ProcessStartInfoWrap : IProcessStartInfo
    {
        public ProcessStartInfoWrap(ProcessStartInfo processStartInfo)
        {
            Instance = processStartInfo;
        }

        /// <summary>
        /// Exposed so ProcessWrap can hand it to Process; changes to it show through these getters.
        /// </summary>
        public ProcessStartInfo Instance { get; }
        public string FileName => Instance.FileName;
        public string WorkingDirectory => Instance.WorkingDirectory;
        public string Arguments => Instance.Arguments;
    }
}
