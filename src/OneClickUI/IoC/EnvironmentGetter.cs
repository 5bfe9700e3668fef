/*
 * Reads the DPAPI_PORT environment variable and returns it as an unparsed string. When the
 * variable is not set, it logs an error and throws EnvironmentVariableMissingException.
 */
using Microsoft.Extensions.Logging;
using OneClick.CrossCutting;
using OneClickUI.Exceptions;
using System;
using System.Reflection;

namespace OneClickUI.IoC
{
    public class EnvironmentGetter : IEnvironmentGetter
    {
        private static readonly ILogger Logger = LoggerProvider.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public string GetDpApiPort()
        {
            string dpApiPort = Environment.GetEnvironmentVariable("DPAPI_PORT");
            // Only null counts as missing, so a variable set to empty text passes through
            // unchanged.
            if (dpApiPort is null)
            {
                Logger.LogError("Missing environment variable DPAPI_PORT.");
                throw new EnvironmentVariableMissingException("DPAPI_PORT");
            }

            Logger.LogTrace("DpApi port from environment variable: {dpApiPort}", dpApiPort);
            return dpApiPort;
        }
    }
}
