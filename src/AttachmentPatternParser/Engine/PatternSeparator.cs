/*
 * Splits a file pattern into a directory part, a file-name mask and a search depth for later
 * directory listing. A trailing "-r" flag, in any letter case, selects a recursive search and is
 * cut off before the path is split; without it only the top directory is searched. The directory
 * and mask come from the injected path wrapper. Any failure, including a pattern with no directory
 * part, is logged and yields SeparatedPattern.NoPattern instead of an exception.
 */
using System;
using System.IO;
using Microsoft.Extensions.Logging;
using SupportToolSystemWrapper.Interfaces;

namespace AttachmentPatternParser.Engine
{
    public class PatternSeparator : IPatternSeparator
    {
        private readonly ILogger _logger;
        private readonly IPath _pathInstance;

        public PatternSeparator(IPath pathInstance, ILoggerFactory loggerFactory)
        {
            _pathInstance = pathInstance;
            _logger = loggerFactory.CreateLogger<PatternSeparator>();
        }

        public SeparatedPattern SeparatePattern(string pattern)
        {
            try
            {
                string preparedPattern;
                SearchOption searchOption;

                if (pattern.Trim().EndsWith("-r", StringComparison.OrdinalIgnoreCase))
                {
                    // Example: "C:\Logs\*.txt -r" is trimmed, loses its last two characters and is
                    // trimmed again, giving "C:\Logs\*.txt".
                    preparedPattern = pattern.Trim().Remove(pattern.Trim().Length - 2).Trim();
                    searchOption = SearchOption.AllDirectories;
                }
                else
                {
                    // Without the flag the pattern is used untrimmed.
                    preparedPattern = pattern;
                    searchOption = SearchOption.TopDirectoryOnly;
                }

                string? directoryName = _pathInstance.GetDirectoryName(preparedPattern);
                if (string.IsNullOrEmpty(directoryName))
                {
                    _logger.LogError("Path of pattern does not lead to a directory.");
                    return SeparatedPattern.NoPattern;
                }

                _logger.LogDebug("Path for pattern: " + directoryName);

                string fileName = _pathInstance.GetFileName(preparedPattern);
                _logger.LogDebug("SearchPattern for pattern: " + fileName);

                return new SeparatedPattern(directoryName, fileName, searchOption);
            }
            catch (Exception ex)
            {
                _logger.LogError("Could not get path or searchPattern from given input pattern (file string): '" + pattern + "'!");
                _logger.LogError(ex.Message);
                return SeparatedPattern.NoPattern;
            }
        }
    }
}
