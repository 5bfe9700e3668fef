namespace BackendserverAvailabilityDiagnosis
{
    /// <summary>
    /// State of one backend server URL during and after a check; its name is what the overall
    /// status file holds.
    /// </summary>
    public enum BackendServerStatus
    {
        Unknown,
        Checking,
        Available,
        NotAvailable
    }
}
