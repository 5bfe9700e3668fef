/*
 * Entry point of the command-line tool. Main logs a startup banner, reads the "General" settings
 * from a JSON file, builds a host with the validator and the starter registered as singletons,
 * then parses and validates the arguments. A validation failure prints usage help and ends the
 * process with the error's integer code. Otherwise package creation runs to completion, and two
 * known exception types are turned into exit codes. The host is disposed in a finally block.
 */
using System.Runtime.Versioning;
using System.Security.Principal;
using System.Text;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using SupportPackageCreator.Crosscutting.Exceptions;
using SupportPackageCreator.Crosscutting.Logging;
using SupportPackageCreator.DependencyInjection;
using SupportPackageCreator.DependencyInjection.Settings;
using SupportPackageCreator.Crosscutting.Settings;
#pragma warning disable S125

namespace SupportPackageCreator;

internal class Program
{
    /// <summary>
    /// Set first thing in Main, since every helper below logs through it.
    /// </summary>
    private static ILogger _logger = null!;
    
    /// <summary>
    /// The WindowsIdentity call in the startup banner is Windows-only, matching this platform
    /// attribute.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public static void Main(string[] args)
    {
        _logger = LoggerProvider.LoggerFactory.CreateLogger<Program>();

        LogStartupInitiated();

        MainFactory mainFactory = new();
        // The settings file name comes from Environment.GetCommandLineArgs, not from args. Because
        // the "settings" pair has no '=', ArgumentSolver also turns it into two entries whose
        // values are "true".
        AppSettingsReader settingsReader = new(GetSettingsFileNameFromCommandLine());
        GeneralSettings generalSettings = settingsReader.GetApplicationSettingsFromConfigFile<GeneralSettings>("General");
        HostApplicationBuilder builder = mainFactory.CreateHostForCli(generalSettings);

        // Registrations must happen before Build, which creates the service provider from them.
        builder.Services.AddSingleton<ICliArgumentsValidator, CliArgumentsValidator>();
        builder.Services.AddSingleton<ISupportPackageCreationStarter, SupportPackageCreationStarter>();

        IHost host = builder.Build();

        try
        {
            LogStartupFinalized();
            // A repeated argument name throws from Dictionary.Add here, and the program ends with
            // an unhandled exception.
            var arguments = GetArguments(args);
            // On failure this call does not return: Environment.Exit ends the process, and the
            // finally block below is skipped on that path.
            ValidateArgumentsAndExitOnError(host.Services.GetService<ICliArgumentsValidator>()!, arguments, host);
            StartSupportPackageCreation(host.Services.GetService<ISupportPackageCreationStarter>()!, arguments, host);
            host.StopAsync();
        }
        finally
        {
            host?.Dispose();
        }
    }

    private static void ValidateArgumentsAndExitOnError(ICliArgumentsValidator validator, 
        SupportPackageCreator.Arguments arguments, IHost host)
    {
        CliErrorCodes cliErrorCode = validator.ValidateCommandLineArguments(arguments);
        if (!cliErrorCode.Equals(CliErrorCodes.Error_NoError))
        {
            // The enum value becomes the exit code, for example 3 for a missing or relative target
            // file.
            int exitCode = (int)cliErrorCode;
            _logger.LogError($"Program exits with code {exitCode}");
            Console.WriteLine($"Program exits with code {exitCode}");
            ShowHint();
            host.StopAsync();
            Environment.Exit(exitCode);
        }
    }

    private static void StartSupportPackageCreation(ISupportPackageCreationStarter supportPackageCreationStarter,
        SupportPackageCreator.Arguments arguments, IHost host)
    {
        try
        {          
            // Blocks until the asynchronous run ends. GetAwaiter().GetResult() rethrows the
            // original exception instead of an AggregateException, so the catch clauses match the
            // real types.
            supportPackageCreationStarter.Start(arguments).GetAwaiter().GetResult();
        }
        catch (PackageNotFoundException e)
        {
            // These branches print the code and end the process with it as exit status; other
            // exception types propagate and end the process unhandled.
            _logger.LogError(e, $"Program exits with code '{(int)CliErrorCodes.Error_PackageIdUnknown}'.{Environment.NewLine}See log file for more information.");
            Console.WriteLine($"Program exits with code '{(int)CliErrorCodes.Error_PackageIdUnknown}'.{Environment.NewLine}See log file for more information.");
            // ExitCode takes effect only when the process ends, so Main still returns normally and
            // the host is disposed.
            Environment.ExitCode = (int)CliErrorCodes.Error_PackageIdUnknown;
        }
        catch (TargetFolderNotFoundException)
        {
            _logger.LogError($"Program exits with code '{(int)CliErrorCodes.Error_TargetFileInvalid}'.{Environment.NewLine}See log file for more information.");
            Console.WriteLine($"Program exits with code '{(int)CliErrorCodes.Error_TargetFileInvalid}'.{Environment.NewLine}See log file for more information.");
            // Same pattern for a target-file failure, ending with code 3.
            Environment.ExitCode = (int)CliErrorCodes.Error_TargetFileInvalid;
        }
    }

    /// <summary>
    /// Looks for a bare "settings" argument followed by a file name. If "settings" is the last
    /// argument, no file name follows and the default is used.
    /// </summary>
    internal static string GetSettingsFileNameFromCommandLine()
    {
        // Element 0 of GetCommandLineArgs is the program path, so "tool.exe settings my.json"
        // finds index 1 and returns "my.json". The match is exact, so "--settings" is not
        // recognized.
        int index = Environment.GetCommandLineArgs().ToList().FindIndex(arg => arg.Equals("settings"));
        if(index < 0 || index + 1 >= Environment.GetCommandLineArgs().Length)
            return "appsettings.json";

        return Environment.GetCommandLineArgs()[index + 1];
    }

    /// <summary>
    /// Each raw argument is logged before parsing, so the values appear in the log even when Solve
    /// throws on a repeated name.
    /// </summary>
    private static SupportPackageCreator.Arguments GetArguments(string[] args)
    {
        foreach (var arg in args)
        {
            _logger.LogInformation("Given command line param: " + arg);
        }

        ArgumentSolver argumentSolver = new ArgumentSolver();
        return argumentSolver.Solve(args);
    }

    /// <summary>
    /// Prints usage and the full code table to the console and the log. Each enum member is listed
    /// by hand, so a new code needs its own line here.
    /// </summary>
    internal static void ShowHint()
    {
        StringBuilder sb = new();
        sb.AppendLine("Usage: SupportPackageCreator.exe --package=DIAGNOSIS --split-size=0 --target-file=\"C:\\myfolder\\myfile.zip\" --fin=WDD123456789 --mmfId=my-memory-mapped-file-id --timeout=10");
        sb.AppendLine();
        sb.AppendLine();
        sb.AppendLine("Params");
        sb.AppendLine($"  --package        ***     Support Package ID (see supportpackages.xml). This is mandatory.");
        sb.AppendLine($"  --split-size     ***     Max size of a zip file (containing support package data) in bytes. This is optional. 0 means: no splitting.");
        sb.AppendLine($"  --target-file    ***     Target folder and file name of created support package zip files. This is mandatory.");
        sb.AppendLine($"  --fin            ***     FIN - to limit number of certain log files. This is optional.");
        sb.AppendLine($"  --mmfId          ***     MemoryMappedFileName - for the list of additional files with full qualified path. This is optional.");
        sb.AppendLine($"  --timeout        ***     Timeout in minutes - to reduce the amount of time to wait for the service start of the Precondition Executor. This is optional.");
        sb.AppendLine();
        sb.AppendLine();
        sb.AppendLine($"ErrorCodes");
        sb.AppendLine($"  {(int)CliErrorCodes.Error_NoError}: {CliErrorCodes.Error_NoError}");
        sb.AppendLine($"  {(int)CliErrorCodes.Error_PackageIdUnknown}: {CliErrorCodes.Error_PackageIdUnknown}");
        sb.AppendLine($"  {(int)CliErrorCodes.Error_ParamListInvalid}: {CliErrorCodes.Error_ParamListInvalid}");
        sb.AppendLine($"  {(int)CliErrorCodes.Error_TargetFileInvalid}: {CliErrorCodes.Error_TargetFileInvalid}");
        sb.AppendLine($"  {(int)CliErrorCodes.Error_PlatformUnsupported}: {CliErrorCodes.Error_PlatformUnsupported}");
        sb.AppendLine($"  {(int)CliErrorCodes.Error_SplitFileSizeInvalid}: {CliErrorCodes.Error_SplitFileSizeInvalid}");
        sb.AppendLine($"  {(int)CliErrorCodes.Error_TransferFolderNotFound}: {CliErrorCodes.Error_TransferFolderNotFound}");
        sb.AppendLine($"  {(int)CliErrorCodes.Error_SupportPackageCreationFailed}: {CliErrorCodes.Error_SupportPackageCreationFailed}");
        sb.AppendLine($"  {(int)CliErrorCodes.Error_PackageIdUnsupported}: {CliErrorCodes.Error_PackageIdUnsupported}");
        sb.AppendLine($"  {(int)CliErrorCodes.Error_TimeoutInvalid}: {CliErrorCodes.Error_TimeoutInvalid}");
        sb.AppendLine($"  {(int)CliErrorCodes.Error_SplitFileSizeDeprecated}: {CliErrorCodes.Error_SplitFileSizeDeprecated}");
        Console.WriteLine(sb.ToString());
        _logger.LogInformation(sb.ToString());
    }

    /// <summary>
    /// Closing line of the startup banner, written after the host is built.
    /// </summary>
    private static void LogStartupFinalized()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("  ...started.");
        sb.AppendLine("**********************************************************************************************");
        Console.WriteLine(sb.ToString());
        _logger.LogInformation(sb.ToString());
    }

    private static void LogStartupInitiated()
    {
        // The version is null when the assembly has none set, and the banner then shows nothing in
        // its place.
        Version? asmVersion = typeof(Program).Assembly.GetName().Version;
        StringBuilder sb = new StringBuilder();
        sb.AppendLine();
        sb.AppendLine("**********************************************************************************************");
        sb.Append("  Support Tool - Support Package Creator CLI - Version ");
        sb.Append(asmVersion);
        sb.Append(" (RELEASE)");
        sb.AppendLine(" starts...");
        sb.AppendLine();
        sb.AppendLine($"  Running under context user {WindowsIdentity.GetCurrent().Name}");
        // The logging directory is fixed text, not read from the settings.
        sb.AppendLine("  Logging Directory: 'C:\\ProgramData\\ExampleVendor\\userdata\\logs\\SupportTool'.");
        Console.WriteLine(sb.ToString());
        _logger.LogInformation(sb.ToString());
    }
}
