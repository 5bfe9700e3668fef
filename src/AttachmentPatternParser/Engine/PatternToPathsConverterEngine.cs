/*
 * Decides whether a file passes an optional age limit and an optional size limit, using the
 * injected clock and file-info factory. The constructor also stores the directory wrapper, pattern
 * separator and placeholder filler.
 */
using System;
using System.IO;
using Microsoft.Extensions.Logging;
using SupportToolSystemWrapper;
using SupportToolSystemWrapper.Interfaces;

namespace AttachmentPatternParser.Engine
{
    public partial class PatternToPathsConverterEngine : IPatternToPathsConverter
    {
        private readonly IDateTime _dateTimeInstance;
        private readonly IDirectory _directoryInstance;
        private readonly IFileInfoFactory _fileInfoFactoryInstance;
        private readonly ILogger _logger;
        private readonly IPatternSeparator _patternSeparator;
        private readonly IPlaceholderFiller _placeholderFiller;

        public PatternToPathsConverterEngine(IDirectory directoryInstance, IFileInfoFactory fileInfoFactoryInstance, IDateTime dateTimeInstance, IPatternSeparator patternSeparator, IPlaceholderFiller placeholderFiller, ILoggerFactory loggerFactory)
        {
            _directoryInstance = directoryInstance;
            _fileInfoFactoryInstance = fileInfoFactoryInstance;
            _dateTimeInstance = dateTimeInstance;
            _patternSeparator = patternSeparator;
            _placeholderFiller = placeholderFiller;
            _logger = loggerFactory.CreateLogger<PatternToPathsConverterEngine>();
        }

        /// <summary>
        /// Path overload: builds a file info and delegates to the other overload. If creating the
        /// file info throws, the error is logged and the file counts as in range.
        /// </summary>
        private bool IsFileInRange(string path, TimeSpan? range, long? maxSize)
        {
            try
            {
                IFileInfo fileInfo = _fileInfoFactoryInstance.Create(path);
                return IsFileInRange(fileInfo, range, maxSize);
            }
            catch (Exception ex)
            {
                _logger.LogError("Could not create FileInfo object for given path '" + path + "'!", ex);
                return true;
            }
        }

        /// <summary>
        /// A null limit is skipped. Age is now minus last write time: with a 1-day range, a file
        /// written 2 days ago gives 2 days &gt; 1 day and is rejected, while one written exactly 1
        /// day ago passes. A file whose length equals maxSize also passes.
        /// </summary>
        private bool IsFileInRange(IFileInfo fileInfo, TimeSpan? range, long? maxSize)
        {
            IDateTime now = _dateTimeInstance.Now;

            if (range.HasValue)
            {
                TimeSpan difference = now.Subtract(fileInfo.LastWriteTime);

                if (difference > range)
                {
                    return false;
                }
            }

            if (maxSize.HasValue)
            {
                if (fileInfo.Length > maxSize)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
