/*
 * Declares mapping domain file sets into the pattern-parser library's FileSet type, either singly
 * or as a sequence.
 */
using System.Collections.Generic;
using FileSet = SupportPackageCreator.App.Domain.FileSet;
using AttachmentPatternParserFileSet = AttachmentPatternParser.SupportPackageFileSetsConverterEngine.FileSet;

namespace SupportPackageCreator.Infrastructure.AttachmentLibWrapper
{
    public interface IFileSetConverter
    {
        AttachmentPatternParserFileSet ToAttachmentPatternParserFileSet(FileSet fileSet);
        IEnumerable<AttachmentPatternParserFileSet> ToAttachmentPatternParserFileSets(IEnumerable<FileSet> fileSets);
    }
}
