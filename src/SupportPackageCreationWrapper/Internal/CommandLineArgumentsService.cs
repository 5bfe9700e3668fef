/*
 * Builds the argument string for the creator tool. Values fixed at construction are used whenever
 * a call supplies none. Every quoted value is escaped so that command-line parsing hands it back
 * unchanged.
 */
using System.Text;

namespace SupportPackageCreationWrapper.Internal;

internal class CommandLineArgumentsService : ICommandLineArgumentsService
{
    private readonly string _fallbackSupportPackageId;
    private readonly int _fallbackSplitSize;
    private readonly int _fallbackTimeout;

    public CommandLineArgumentsService(
        string fallbackSupportPackageId,
        int fallbackSplitSize,
        int fallbackTimeout)
    {
        _fallbackSupportPackageId = fallbackSupportPackageId;
        _fallbackSplitSize = fallbackSplitSize;
        _fallbackTimeout = fallbackTimeout;
    }

    /// <summary>
    /// Example: id "X", path C:\out\a.zip, split size 0, no filter and a null timeout give
    /// --package="X" --target-file="C:\out\a.zip" --split-size=0 --timeout=&lt;fallback&gt;.
    /// </summary>
    public string AssembleArgumentString(string supportPackageId, string archiveBaseFilePath, int? splitFileSize,
        string vehicleFilter, int? timeout)
    {
        var stringBuilder = new StringBuilder();
        stringBuilder.Append(!string.IsNullOrWhiteSpace(supportPackageId)
             ? "--package=\"" + EscapeQuotedValue(supportPackageId) + "\""
             : "--package=\"" + EscapeQuotedValue(_fallbackSupportPackageId) + "\"");

        stringBuilder.Append($" --target-file=\"{EscapeQuotedValue(archiveBaseFilePath)}\"");

        // Option to set SupportPackageSplitSize =0 in application.json to create support packages without split.
        stringBuilder.Append(splitFileSize is > -1 ? $" --split-size={splitFileSize}" : $" --split-size={_fallbackSplitSize}");

        if (!string.IsNullOrWhiteSpace(vehicleFilter))
        {
            stringBuilder.Append($" --fin=\"{EscapeQuotedValue(vehicleFilter)}\"");
        }

        // Unlike split size, where 0 is passed through, a timeout must be above 0. Null, 0 and
        // negative values all use the fallback.
        if (timeout is > 0)
        {
            stringBuilder.Append($" --timeout={timeout}");
        }
        else
        {
            stringBuilder.Append($" --timeout={_fallbackTimeout}");
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Follows the Windows command-line quoting rules. Backslashes directly before a quote are
    /// doubled and the quote gets one more, so a\"b becomes a\\\"b. Trailing backslashes are
    /// doubled because the closing quote follows, so C:\dir\ becomes C:\dir\\.
    /// </summary>
    private static string EscapeQuotedValue(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }

        var builder = new StringBuilder();
        int backslashes = 0;
        foreach (char character in value)
        {
            if (character == '\\')
            {
                backslashes++;
                continue;
            }

            builder.Append('\\', character == '"' ? backslashes * 2 + 1 : backslashes);
            builder.Append(character);
            backslashes = 0;
        }

        builder.Append('\\', backslashes * 2);
        return builder.ToString();
    }
}
