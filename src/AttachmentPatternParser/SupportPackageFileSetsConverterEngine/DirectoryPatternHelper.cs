/*
 * Lists files in one directory for a search mask that may hold several alternatives joined by a
 * separator character.
 */
using Microsoft.Extensions.Logging;
using SupportToolSystemWrapper.Interfaces;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace AttachmentPatternParser.SupportPackageFileSetsConverterEngine
{
    internal static class DirectoryPatternHelper
    {
        /// <summary>
        /// Example: "*.log|*.txt" runs two separate searches and concatenates their results.
        /// </summary>
        public static List<IFileInfo> GetFiles(IDirectoryInfo directory, string searchPattern, SearchOption searchOption, ILogger logger, char separator = '|')
        {
            string[] searchPatterns = searchPattern.Split(separator);
            return GetFiles(directory, searchPatterns, searchOption, logger);
        }

        /// <summary>
        /// Results are concatenated in pattern order without removing duplicates, so a file matched
        /// by two patterns appears twice. A DirectoryNotFoundException skips only the current
        /// pattern; other exceptions reach the caller.
        /// </summary>
        public static List<IFileInfo> GetFiles(IDirectoryInfo directory, string[] searchPatterns, SearchOption searchOption, ILogger logger)
        {
            List<IFileInfo> result = [];

            foreach (string searchPattern in searchPatterns)
            {
                IFileInfo[] filesFound;

                try
                {
                    filesFound = directory.GetFiles(searchPattern, searchOption);
                }
                catch (DirectoryNotFoundException)
                {
                    continue;
                }

                result.AddRange(filesFound.ToList());

                if (logger != null)
                {
                    // The logged count is the running total over all patterns so far, not the
                    // count for this pattern.
                    logger.LogDebug("Number of files found for pattern " + searchPattern + ": " + result.Count);
                }
            }

            return result;
        }
    }
}
