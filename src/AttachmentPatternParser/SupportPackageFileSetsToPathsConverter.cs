/*
 * Public entry point for resolving file sets that forwards every call to an engine. Without a
 * supplied engine, it builds SupportPackageFileSetsToPathsConverterEngine with a PlaceholderFiller
 * and the real directory wrappers. The logger factory may be null, and the filler and engine then
 * each fall back to a NullLogger.
 */
using System.Diagnostics.CodeAnalysis;
using AttachmentPatternParser.Engine;
using AttachmentPatternParser.SupportPackageFileSetsConverterEngine;
using Microsoft.Extensions.Logging;
using SupportToolSystemWrapper;
using SupportToolSystemWrapper.Interfaces;
using System.Collections.Generic;

namespace AttachmentPatternParser
{
    [ExcludeFromCodeCoverage]
    public class SupportPackageFileSetsToPathsConverter : ISupportPackageFileSetsToPathsConverter
    {
        private readonly ISupportPackageFileSetsToPathsConverterEngine _engine;

        #pragma warning disable CS8618
        /// <summary>
        /// A supplied engine is used as is, and the logger factory is then ignored.
        /// </summary>
        public SupportPackageFileSetsToPathsConverter(
            ISupportPackageFileSetsToPathsConverterEngine? engine = null,
            ILoggerFactory? loggerFactory = null)
        #pragma warning restore CS8618
        {
            _engine = engine != null ?
                engine
                : new SupportPackageFileSetsToPathsConverterEngine(
                    new PlaceholderFiller(loggerFactory),
                    new DirectoryInfoFactoryWrap(),
                    new DirectoryWrap(),
                    loggerFactory);
        }

        public IEnumerable<IFileInfo> GetPaths(IEnumerable<FileSet> supportPackageFileSets, ReplacementInfos replacementInfos)
        {
            return _engine.GetPaths(supportPackageFileSets, replacementInfos);
        }
    }
}
