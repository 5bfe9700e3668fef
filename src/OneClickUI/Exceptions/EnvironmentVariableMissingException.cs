/*
 * Exception raised when a required environment variable is unset. Its message names the variable.
 */
using System;

namespace OneClickUI.Exceptions
{
    public class EnvironmentVariableMissingException : Exception
    {
        public EnvironmentVariableMissingException(string variableName) : base($"Environment variable missing: {variableName}.")
        {
        }
    }
}
