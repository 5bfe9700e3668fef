/*
 * Checks the command-line values before any package is created and returns the first failing
 * CliErrorCodes value, or Error_NoError. ValidateCommandLineArguments copies the raw values into
 * fields and then runs the private checks, which read those fields, so the checks must not be
 * called on their own. The package id counts as valid only when the package configuration parses
 * and contains it. Program registers this class as a singleton, so each call overwrites the fields
 * of the previous one.
 */
using Microsoft.Extensions.Logging;
using SupportPackageCreator.App.Domain;
using SupportPackageCreator.App.Interfaces;
using SupportPackageCreator.Crosscutting.Exceptions;
using SupportPackageCreator.Infrastructure.SupportPackage;
namespace SupportPackageCreator;

public class CliArgumentsValidator
    : ICliArgumentsValidator
{
    private readonly ILogger<CliArgumentsValidator> _logger;
    private readonly ISupportPackagesParser _supportPackagesParser;
    private readonly IGeneralSettings _settings;
    private string? _splitFileSizeCli;
    private string? _supportPackageIdCli;
    private string? _targetFileFullNameCli;
    private string? _timeoutCli;

    public CliArgumentsValidator(IGeneralSettings settings
        , ILoggerFactory loggerFactory
        , ISupportPackagesParser supportPackagesParser)
    {
        _settings = settings;
        _supportPackagesParser = supportPackagesParser;
        _logger = loggerFactory.CreateLogger<CliArgumentsValidator>();
    }

    public CliErrorCodes ValidateCommandLineArguments(Arguments arguments)
    {
        _supportPackageIdCli = arguments.Get(CliParamNames.SupportPackageId, string.Empty);
        // An absent split-size defaults to "0", which passes the numeric check.
        _splitFileSizeCli = arguments.Get(CliParamNames.SplitFileSize, "0");
        _targetFileFullNameCli = arguments.Get(CliParamNames.TargetFileFullName, string.Empty);
        // An absent timeout falls back to the configured default, which is then validated like a
        // given value.
        _timeoutCli = arguments.Get(CliParamNames.Timeout, _settings.DefaultTimeoutInMinutes.ToString() ?? string.Empty);

        // Read only for the debug log; fin is not validated.
        string? finCli = arguments.Get(CliParamNames.Fin, null!);
        
        _logger.LogDebug("_supportPackageIdCli: " + _supportPackageIdCli);
        _logger.LogDebug("_splitFileSizeCli: " + _splitFileSizeCli);
        _logger.LogDebug("_targetFileFullNameCli: " + _targetFileFullNameCli);
        _logger.LogDebug("_finCli: " + finCli);
        _logger.LogDebug("_timeout: " + _timeoutCli);


        // The checks run in a fixed order and stop at the first failure. With an unknown package
        // and no target file, the result is 1, not 3.
        CliErrorCodes result = CheckSupportPackageId();
        if (!result.Equals(CliErrorCodes.Error_NoError))
            return result;

        result = CheckTargetFileFullName();
        if (!result.Equals(CliErrorCodes.Error_NoError))
            return result;

        result = CheckSplitFileSize();
        if (!result.Equals(CliErrorCodes.Error_NoError))
            return result;

        result = CheckTimeout();

        return result;
    }

    private CliErrorCodes CheckSplitFileSize()
    {
        CliErrorCodes result = CliErrorCodes.Error_NoError;
        
        // Any int passes, including negatives. "abc" or "1.5" give code 5.
        if (!int.TryParse(_splitFileSizeCli, out _))
        {
            result = CliErrorCodes.Error_SplitFileSizeInvalid;
        }
      
        return result;
    }

    private CliErrorCodes CheckSupportPackageId()
    {
        CliErrorCodes result = CliErrorCodes.Error_NoError;

        if (string.IsNullOrEmpty(_supportPackageIdCli))
        {
            result = CliErrorCodes.Error_PackageIdUnknown;
            _logger.LogError("No support package id given. Use parameter 'package' to provide a valid support package id.");
        }
        else
        {
            try
            {
                // The returned package is discarded; only a PackageNotFoundException matters. A
                // FileNotFoundException is not caught here and escapes
                // ValidateCommandLineArguments.
                GetSupportPackageById();
            }
            catch (PackageNotFoundException)
            {
                result = CliErrorCodes.Error_PackageIdUnknown;
                _logger.LogError("Given support package id is unknown. (" + _supportPackageIdCli + ")");
            }
        } 
      
        return result;
    }

    private CliErrorCodes CheckTargetFileFullName()
    {
        CliErrorCodes result = CliErrorCodes.Error_NoError;

        if (string.IsNullOrEmpty(_targetFileFullNameCli))
        {
            result = CliErrorCodes.Error_TargetFileInvalid;
            _logger.LogError("No target file name given. Use parameter 'target-file' to provide a valid support package id.");
        }
        else
        {
            try
            {
                // A relative value such as "out.zip" has an empty directory part, which is not
                // rooted, so code 3 follows.
                if (!Path.IsPathRooted(GetTargetPath()))
                {
                    _logger.LogError("The given target-file is not full qualified.");
                    // Checking continues after this, and later steps can only set the same code.
                    result = CliErrorCodes.Error_TargetFileInvalid;
                }
                // The name itself is unused; the call matters only for the
                // TargetFolderNotFoundException it can raise.
                GetTargetFileNameWithoutExtension();
                // A target without an extension, such as C:\data\package, is rejected.
                if (string.IsNullOrEmpty(GetTargetFileExtension()))
                    result = CliErrorCodes.Error_TargetFileInvalid;
            }
            catch (TargetFolderNotFoundException)
            {
                result = CliErrorCodes.Error_TargetFileInvalid;
            }
        }

        return result;
    }

    private CliErrorCodes CheckTimeout()
    {
        // The value is wrapped in a one-entry Arguments so that GetTimespan parses it.
        // int.MinValue is passed as the fallback, so a parse failure can be told apart from a real
        // duration.
        CliErrorCodes result = CliErrorCodes.Error_NoError;

        // Accepts what Arguments.GetTimespan understands: whole numbers with an optional d, h, m
        // or s suffix, such as "5m".
        if (new Arguments { { CliParamNames.Timeout, _timeoutCli! } }.GetTimespan(CliParamNames.Timeout, int.MinValue) == int.MinValue)
        {
            result = CliErrorCodes.Error_TimeoutInvalid;
        }

        return result;
    }

    /// <summary>
    /// Parses the full package configuration on every call and looks the id up in it. A missing
    /// configuration file is logged together with a settings hint and then rethrown unchanged.
    /// </summary>
    private SupportPackageCreator.Infrastructure.SupportPackage.Legacy.SupportPackage GetSupportPackageById()
    {
        try
        {
            var supportPackages = _supportPackagesParser.Parse();
            var supportPackageIdHelper = new SupportPackageCreator.Infrastructure.SupportPackage.Legacy.SupportPackageIdHelper();
            return supportPackageIdHelper.GetSupportPackageById(supportPackages, new PackageId(_supportPackageIdCli));
        }
        catch (FileNotFoundException e)
        {
            _logger.LogError(e.ToString());
            _logger.LogInformation("Please make sure that application settings for SupportPackagesSchema and SupportPackagesConfiguration are valid.");
            throw;
        }
    }

    /// <summary>
    /// This and the two helpers below turn any exception from System.IO.Path into a
    /// TargetFolderNotFoundException, which CheckTargetFileFullName maps to code 3.
    /// </summary>
    private string GetTargetFileExtension()
    {
        try
        {
            return Path.GetExtension(_targetFileFullNameCli!);
        }
        catch (Exception e)
        {
            _logger.LogError(e.ToString());
            throw new TargetFolderNotFoundException("Could not get file extension from target-file parameter value " + _targetFileFullNameCli, e);
        }
    }

    private string GetTargetFileNameWithoutExtension()
    {
        try
        {
            return Path.GetFileNameWithoutExtension(_targetFileFullNameCli!);
        }
        catch (Exception e)
        {
            _logger.LogError(e.ToString());
            throw new TargetFolderNotFoundException("Could not get file name from target-file parameter value " + _targetFileFullNameCli, e);
        }
    }

    private string GetTargetPath()
    {
        try
        {
            return Path.GetDirectoryName(_targetFileFullNameCli!)!;
        }
        catch (Exception e)
        {
            _logger.LogError(e.ToString());
            throw new TargetFolderNotFoundException("Could not get directory name (path) from target-file parameter value " + _targetFileFullNameCli, e);
        }
    }
}
