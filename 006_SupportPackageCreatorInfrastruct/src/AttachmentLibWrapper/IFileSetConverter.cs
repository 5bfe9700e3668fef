using System.Collections.Generic;
using FileSet = SupportPackageCreator.App.Domain.FileSet;
using AttachmentZipperFileSet = AttachmentPatternParser.SupportPackageFileSetsConverterEngine.FileSet;

namespace SupportPackageCreator.Infrastructure.AttachmentLibWrapper
{
    /// <summary>
    /// Maps domain file sets to the parser library's FileSet type, one at a time or as a sequence.
    /// </summary>
    public interface IFileSetConverter
    {
        AttachmentZipperFileSet ToAttachmentZipperFileSet(FileSet fileSet);
        IEnumerable<AttachmentZipperFileSet> ToAttachmentZipperFileSets(IEnumerable<FileSet> fileSets);
    }
}
