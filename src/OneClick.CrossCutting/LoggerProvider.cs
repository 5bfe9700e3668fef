using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Extensions.Logging;
using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace OneClick.CrossCutting;

/// <summary>
/// The one logger factory of the ticket app; Serilog is configured from the section "Serilog" of
/// appSettings.json beside the program, when there is one.
/// </summary>
public static class LoggerProvider
{
    public static readonly ILoggerFactory LoggerFactory = CreateLoggerFactory();

    public static ILogger GetLogger(Type type) => LoggerFactory.CreateLogger(type);

    private static ILoggerFactory CreateLoggerFactory()
    {
        var configuration = new ConfigurationBuilder()
            .AddJsonFile("appSettings.json", optional: true)
            .Build();
        Log.Logger = new LoggerConfiguration()
            .ReadFrom.Configuration(configuration)
            .CreateLogger();
        return new Microsoft.Extensions.Logging.LoggerFactory([new SerilogLoggerProvider()]);
    }
}
