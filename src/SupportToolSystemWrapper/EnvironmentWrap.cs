using System;
using SupportToolSystemWrapper.Interfaces;

namespace SupportToolSystemWrapper
{
    public class EnvironmentWrap : IEnvironment
    {
        /// <summary>
        /// Element 0 is the program's own name or path, not a user argument.
        /// </summary>
        public string[] GetCommandLineArgs() => Environment.GetCommandLineArgs();
    }
}
