/*
 * Builds one shared logger factory the first time LoggerProvider is used: Serilog's global logger
 * is configured from appsettings.json and exposed through a Microsoft.Extensions.Logging factory,
 * and setup failures are printed and rethrown.
 */
using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Extensions.Logging;
using SupportPackageCreator.Crosscutting.Settings;

namespace SupportPackageCreator.Crosscutting.Logging;

public class LoggerProvider
{
    /// <summary>
    /// Set by the static initializer, so a setup error rethrown below reaches callers as a
    /// TypeInitializationException on first access.
    /// </summary>
    public static readonly ILoggerFactory LoggerFactory = GetLoggerFactory();

    private static Microsoft.Extensions.Logging.ILogger GetLogger(Type type)
    {
        return LoggerFactory.CreateLogger(type);
    }

    private static ILoggerFactory GetLoggerFactory()
    {
        // Created before the try, so a missing or unreadable settings file is not printed by the
        // catch below.
        var appSettingsReader = new AppSettingsReader("appsettings.json");

        try
        {
            Log.Logger = new LoggerConfiguration()
                .ReadFrom.Configuration(appSettingsReader.Configuration)
                .CreateBootstrapLogger();

            // A SerilogLoggerProvider given no logger writes to the static Log.Logger, which is
            // why that is assigned first.
            return new LoggerFactory(
                new[] { new SerilogLoggerProvider() }
            );
        }
        catch (Exception ex)
        {
            Console.WriteLine("Error while creating logger.");
            Console.WriteLine(ex);
            throw;
        }
    }
}
