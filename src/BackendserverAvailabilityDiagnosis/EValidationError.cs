namespace BackendserverAvailabilityDiagnosis
{
    /// <summary>
    /// Why XmlValidator refused a file.
    /// </summary>
    public enum EValidationError
    {
        FileNotExists,
        AccessReadError,
        NotWellFormed,
        SchemaCheckError
    }
}
