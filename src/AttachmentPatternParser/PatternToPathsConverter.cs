/*
 * Public entry point that forwards pattern lookups to an engine. When no engine is supplied, it
 * builds the default PatternToPathsConverterEngine with the real directory, file-info, clock and
 * path wrappers, and all parts share one logger factory. A missing logger factory becomes a
 * NullLoggerFactory, so nothing is logged.
 */
using AttachmentPatternParser.Engine;
using AttachmentPatternParser.SupportPackageFileSetsConverterEngine;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using SupportToolSystemWrapper;
using System;
using System.Collections.Generic;

namespace AttachmentPatternParser
{
    public class PatternToPathsConverter : IPatternToPathsConverter
    {
        private readonly IPatternToPathsConverter _engine;

        #pragma warning disable CS8618 // Non-nullable field 'engine' must contain field value when exiting constructor'
        public PatternToPathsConverter(IPatternToPathsConverter? engine = null, ILoggerFactory? loggerFactory = null)
        #pragma warning restore CS8618 // Non-nullable field 'engine' must contain value when exiting constructor
        {
            // The logger factory is used only for the default engine; a supplied engine keeps its
            // own logging.
            ILoggerFactory lf = loggerFactory != null ? loggerFactory : new NullLoggerFactory();

            _engine = engine != null ?
                engine
                : new PatternToPathsConverterEngine(
                    new DirectoryWrap(),
                    new FileInfoFactoryWrap(),
                    new DateTimeWrap(),
                    new PatternSeparator(new PathWrap(), lf),
                    new PlaceholderFiller(lf),
                    lf);
        }

        public IEnumerable<string> GetFileNamesFromPattern(
            string pattern,
            ReplacementInfos replacementInfos,
            TimeSpan? range,
            int? limit,
            long? maxSizeInBytes) =>
            _engine.GetFileNamesFromPattern(pattern, replacementInfos, range, limit, maxSizeInBytes);
    }
}
