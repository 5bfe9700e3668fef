/*
 * Resolves file-set definitions into concrete files. For each set, the directory's placeholders
 * are filled first. A directory ending in "\*" is searched at its own level and in every
 * subdirectory; any other directory is searched only at its own level. In each of those
 * directories every include rule's pattern is filled, and its files are listed at top level only,
 * newest first, then filtered by size, age and count limit. Errors are logged and swallowed at
 * several levels, so a failing directory or rule yields fewer files instead of an exception.
 */
using AttachmentPatternParser.Engine;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using SupportToolSystemWrapper;
using SupportToolSystemWrapper.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;

namespace AttachmentPatternParser.SupportPackageFileSetsConverterEngine
{
    public class SupportPackageFileSetsToPathsConverterEngine : ISupportPackageFileSetsToPathsConverterEngine
    {
        private readonly IDirectoryInfoFactory _directoryInfoFactory;
        private readonly IDirectory _directoryWrapper;
        private readonly ILogger _logger;
        private readonly IPlaceholderFiller _placeholderFiller;

        public SupportPackageFileSetsToPathsConverterEngine(
            IPlaceholderFiller placeholderFiller,
            IDirectoryInfoFactory directoryInfoFactory,
            IDirectory directoryWrapper,
            ILoggerFactory loggerFactory)
        {
            _placeholderFiller = placeholderFiller;
            _directoryInfoFactory = directoryInfoFactory;
            _directoryWrapper = directoryWrapper;
            // A null logger factory is allowed and falls back to a NullLogger.
            _logger = loggerFactory?.CreateLogger<SupportPackageFileSetsToPathsConverterEngine>() ?? new NullLogger<SupportPackageFileSetsToPathsConverterEngine>();
        }

        public IEnumerable<IFileInfo> GetPaths(IEnumerable<FileSet> supportPackageFileSets, ReplacementInfos replacementInfos)
        {
            // SelectMany is deferred: nothing touches the disk until the caller enumerates, and
            // each enumeration repeats the whole search.
            return supportPackageFileSets.SelectMany(fileSet => GetPaths(fileSet, replacementInfos));
        }

        /// <summary>
        /// The caller passes one clock reading, so every file of a rule is aged against the same
        /// instant.
        /// </summary>
        private IEnumerable<IFileInfo> GetIncludeFiles(string replacedPattern, IncludeFileSet includeFileSet, IDirectoryInfo directory, IDateTime now)
        {
            List<IFileInfo> files = [];
            int filesAdded = 0;
            long? maxSize = includeFileSet.MaxFileSizeInBytes;
            // A null, zero or negative maximum size turns the size check off.
            bool checkMaxSize = maxSize is > 0;

            try
            {
                // Sorting newest first makes the count limit keep the most recent files.
                List<IFileInfo> filesFound = DirectoryPatternHelper.GetFiles(directory, replacedPattern, SearchOption.TopDirectoryOnly, _logger).OrderByDescending(p => p.LastWriteTime.Ticks).ToList();

                foreach (IFileInfo file in filesFound)
                {
                    _logger.LogDebug("Testing file " + file.Name + " on multiple conditions...");

                    if (checkMaxSize)
                    {
                        _logger.LogDebug($"Testing whether file size limit of {maxSize} is reached");

                        if (file.Length > maxSize)
                        {
                            _logger.LogDebug($"File size exceeded, file not added, has {file.Length} bytes");
                            continue;
                        }
                    }

                    if (includeFileSet.Range != null)
                    {
                        _logger.LogDebug($"Testing whether the file is too old. Max. range is {includeFileSet.Range}.");

                        _logger.LogDebug("Result of DateTime.Now - LastAccessTime is " + now.Subtract(file.LastWriteTime));

                        if (now.Subtract(file.LastWriteTime) > includeFileSet.Range)
                        {
                            _logger.LogDebug("Range is exceeded, file not added");
                            continue;
                        }
                    }

                    // The counter grows only for files that passed the size and age checks, so
                    // skipped files do not use up the limit. Example: with Limit 3, the fourth
                    // eligible file makes the count 4 > 3 and ends the loop with three files kept;
                    // Limit 0 keeps none.
                    filesAdded++;

                    if (includeFileSet.Limit != null)
                    {
                        _logger.LogDebug("Testing whether limit of " + includeFileSet.Limit + " is reached");

                        if (filesAdded > includeFileSet.Limit)
                        {
                            _logger.LogDebug("Limit is reached, this file and successive files not added");
                            break;
                        }
                    }

                    files.Add(file);
                    _logger.LogInformation(file.FullName + " added");
                }
            }
            catch (DirectoryNotFoundException ex)
            {
                // A missing directory or denied access ends this rule and keeps any files already
                // added. Other exceptions propagate to ProcessIncludeFileSets.
                _logger.LogError(ex.ToString());
            }
            catch (SecurityException ex)
            {
                _logger.LogError(ex.ToString());
            }

            return files;
        }

        /// <summary>
        /// An empty rule list returns at once, without filling placeholders or touching the disk.
        /// </summary>
        private IEnumerable<IFileInfo> GetPaths(FileSet fileSet, ReplacementInfos replacementInfos)
        {
            List<IFileInfo> paths = [];

            if (!fileSet.IncludeFileSets.Any())
            {
                return paths;
            }

            string directory = ProcessDirectory(fileSet.Directory, replacementInfos);

            // A missing start directory ends the walk silently, and other failures are logged.
            // Either way, files gathered before the failure are still returned.
            try
            {
                if (directory.EndsWith("\\*"))
                {
                    // Trims all trailing '*' and '\' characters, e.g. "C:\Logs\*" becomes
                    // "C:\Logs"; a drive root such as "C:\*" keeps its separator.
                    string startPath = directory.TrimEnd('*', '\\');
                    if (startPath.EndsWith(":")) startPath += "\\";
                    paths.AddRange(ProcessIncludeFileSets(startPath, fileSet.IncludeFileSets, replacementInfos));

                    // Every descendant directory at any depth is searched with the same rules,
                    // each at top level only, so the start directory and its subtree are each
                    // covered once.
                    foreach (string innerDirectory in _directoryWrapper.GetDirectories(startPath, "*", SearchOption.AllDirectories))
                    {
                        paths.AddRange(ProcessIncludeFileSets(innerDirectory, fileSet.IncludeFileSets, replacementInfos));
                    }
                }
                else
                {
                    paths.AddRange(ProcessIncludeFileSets(directory, fileSet.IncludeFileSets, replacementInfos));
                }
            }
            // ReSharper disable once EmptyGeneralCatchClause
            catch (DirectoryNotFoundException)
            {
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Unknown error.");
            }

            _logger.LogDebug($"Got {paths.Count} files for fileset with displayname {fileSet.DisplayName}");
            return paths;
        }

        /// <summary>
        /// Only fills placeholders; the result may still end in "\*", which GetPaths handles.
        /// </summary>
        private string ProcessDirectory(string directory, ReplacementInfos replacementInfos)
        {
            return _placeholderFiller.ReplacePlaceholder(directory, replacementInfos);
        }

        /// <summary>
        /// Runs every rule against one directory and concatenates the results in rule order. The
        /// pattern is filled again for each directory, and a fresh clock reading and directory info
        /// are taken for each rule. An exception in one rule stops the remaining rules for this
        /// directory but keeps what earlier rules found.
        /// </summary>
        private IEnumerable<IFileInfo> ProcessIncludeFileSets(string directory, IEnumerable<IncludeFileSet> includeFileSets, ReplacementInfos replacementInfos)
        {
            _logger.LogDebug("Process IncludeFileSets in directory " + directory);
            List<IFileInfo> paths = [];

            try
            {
                foreach (IncludeFileSet includeFileSet in includeFileSets)
                {
                    string pattern = _placeholderFiller.ReplacePlaceholder(includeFileSet.Pattern, replacementInfos);
                    _logger.LogDebug($"Adding files with pattern '{pattern}', range: '{includeFileSet.Range}' and limit: '{includeFileSet.Limit}' ...");

                    int fileCountOnDirectory = 0;
                    DateTimeWrap now = new();
                    foreach (IFileInfo file in GetIncludeFiles(pattern, includeFileSet, _directoryInfoFactory.Create(directory), now.Now))
                    {
                        paths.Add(file);
                        _logger.LogDebug("... file " + file.FullName + " added");
                        fileCountOnDirectory++;
                    }

                    _logger.LogInformation($"... {fileCountOnDirectory} files added from directory {directory}");
                }
            }
            catch (DirectoryNotFoundException ex)
            {
                _logger.LogWarning("Directory not found.", ex);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Unknown error.");
            }

            return paths;
        }
    }
}
