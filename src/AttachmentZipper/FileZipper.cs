/*
 * Public entry point for zipping files. Each call asks the engine factory for a new engine, wraps
 * the four optional strings into an OptionalData, and hands the work to that engine.
 * CreateSingleZip writes one archive, while CreateZip may split the output and returns the parts
 * as IFileInfo items. When no engine factory is supplied, EngineFactory is used, which reads its
 * settings file again for every call.
 */
using AttachmentZipper.Dto;
using AttachmentZipper.Factories;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using SupportToolSystemWrapper.Interfaces;
namespace AttachmentZipper
{
    public class FileZipper : IFileZipper
    {
        private readonly IEngineFactory _engineFactory;
        private readonly ILoggerFactory _loggerFactory;
        public FileZipper(ILoggerFactory loggerFactory, IEngineFactory? engineFactory = null)
        {
            // A null logger factory becomes NullLoggerFactory, so the engine and its parts always
            // receive a factory whose loggers discard messages instead of a null.
            _loggerFactory = loggerFactory ?? NullLoggerFactory.Instance;
            _engineFactory = engineFactory ?? new EngineFactory();
        }
        public void CreateSingleZip(
            IEnumerable<IFileInfo> sourceFiles,
            string targetFileFullPath,
            string? args = null,
            string? fin = null,
            string? readme = null,
            string? deviceInfoFilePath = null)
        {
            // A new engine is built here on each call, so nothing carries over between calls
            // through this class.
            _engineFactory
                .GetEngine(_loggerFactory)
                .CreateSingleZip(sourceFiles, targetFileFullPath, new OptionalData(args, fin, readme, deviceInfoFilePath));
        }
        /// <summary>
        /// Splits into archives of at most maxSegmentSizeInBytes each; a missing size gives one part.
        /// </summary>
        public IEnumerable<IFileInfo> CreateZip(
            IEnumerable<IFileInfo> sourceFiles,
            string targetFileFullPath,
            int? maxSegmentSizeInBytes,
            string supportPackageId,
            string? args = null,
            string? fin = null,
            string? readme = null,
            string? deviceInfoFilePath = null)
        {
            // long.MaxValue stands for "no limit" when the size is null. A given int, for example
            // 5242880, widens to long unchanged, which caps any requested segment size at
            // int.MaxValue bytes.
            return _engineFactory
                .GetEngine(_loggerFactory)
                .CreateZip(sourceFiles, targetFileFullPath, maxSegmentSizeInBytes ?? long.MaxValue, supportPackageId, new OptionalData(args, fin, readme, deviceInfoFilePath));
        }
    }
}
