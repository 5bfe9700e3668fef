/*
 * Maps domain file sets one by one into the pattern-parser library's FileSet. It copies the
 * directory and display name and hands the include rules to the injected include-file-set
 * converter.
 */
using System.Linq;
using FileSet = SupportPackageCreator.App.Domain.FileSet;

namespace SupportPackageCreator.Infrastructure.AttachmentLibWrapper
{
    public class FileSetConverter : IFileSetConverter
    {
        private readonly IIncludeFileSetConverter _includeFileSetConverter;

        public FileSetConverter(IIncludeFileSetConverter includeFileSetConverter)
        {
            _includeFileSetConverter = includeFileSetConverter;
        }
        public AttachmentPatternParser.SupportPackageFileSetsConverterEngine.FileSet ToAttachmentPatternParserFileSet(FileSet fileSet)
        {
            return new AttachmentPatternParser.SupportPackageFileSetsConverterEngine.FileSet(
                _includeFileSetConverter.ToAttachmentPatternParserIncludeFileSet(fileSet.IncludeFileSets),
                fileSet.Directory, fileSet.DisplayName);
        }

        public IEnumerable<AttachmentPatternParser.SupportPackageFileSetsConverterEngine.FileSet> ToAttachmentPatternParserFileSets(IEnumerable<FileSet> fileSets)
        {
            // Select is deferred: no set is converted until the result is enumerated, and each
            // enumeration converts them again.
            return fileSets.Select(ToAttachmentPatternParserFileSet);
        }
    }
}
