namespace SupportToolSystemWrapper.Interfaces
{
    /// <summary>
    /// Wraps System.Diagnostics.Process.
    /// </summary>
    public interface IProcess
    {
        /// <summary>
        /// ProcessWrap accepts only a ProcessStartInfoWrap here; other implementations fail its
        /// cast.
        /// </summary>
        IProcessStartInfo StartInfo { get; set; }
        int ExitCode { get; }
        bool Start();
        void WaitForExit();
    }
}
