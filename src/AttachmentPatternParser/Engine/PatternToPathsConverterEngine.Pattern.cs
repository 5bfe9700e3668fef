/*
 * Resolves one attachment pattern into concrete file paths. Placeholders are filled first, the
 * result is split into folder, file mask and depth, and the folders are listed through the
 * injected directory and file info wrappers. The files are then filtered by age and size, ordered
 * and cut to the limit. A pattern that cannot be split, or whose folder is missing, gives an empty
 * list with a warning instead of an error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AttachmentPatternParser.SupportPackageFileSetsConverterEngine;
using Microsoft.Extensions.Logging;

namespace AttachmentPatternParser.Engine
{
    public partial class PatternToPathsConverterEngine
    {
        /// <summary>
        /// Fills the placeholders, splits the pattern (a trailing "-r" searches all subfolders) and
        /// returns the matching files in range, newest first, so the limit keeps the latest.
        /// </summary>
        public IEnumerable<string> GetFileNamesFromPattern(
            string pattern,
            ReplacementInfos replacementInfos,
            TimeSpan? range,
            int? limit,
            long? maxSizeInBytes)
        {
            // Placeholders are filled before the split, so a placeholder inside the folder part
            // resolves too.
            string replacedPattern = _placeholderFiller.ReplacePlaceholder(pattern, replacementInfos);
            SeparatedPattern separatedPattern = _patternSeparator.SeparatePattern(replacedPattern);

            // Both cases return an empty list rather than throwing.
            if (separatedPattern == SeparatedPattern.NoPattern || !_directoryInstance.Exists(separatedPattern.Path))
            {
                _logger.LogWarning("No files for pattern '" + replacedPattern + "'.");
                return [];
            }

            // The pattern's own folder is always searched.
            List<string> directories = [separatedPattern.Path];
            if (separatedPattern.RecursiveOption == SearchOption.AllDirectories)
            {
                // Every descendant folder is added, so files are listed folder by folder.
                directories.AddRange(_directoryInstance.GetDirectories(separatedPattern.Path, "*", SearchOption.AllDirectories));
            }

            // With limit 2 and three matches written at 9:00, 10:00 and 11:00, the 11:00 and 10:00
            // files are returned.
            IEnumerable<string> fileNames = directories
                .SelectMany(directory => _directoryInstance.EnumerateFiles(directory, separatedPattern.FilePattern))
                .Where(fileName => IsFileInRange(fileName, range, maxSizeInBytes))
                .OrderByDescending(fileName => _fileInfoFactoryInstance.Create(fileName).LastWriteTime);

            // ToList reads the folders once, here, instead of on each enumeration.
            return (limit.HasValue ? fileNames.Take(limit.Value) : fileNames).ToList();
        }
    }
}
