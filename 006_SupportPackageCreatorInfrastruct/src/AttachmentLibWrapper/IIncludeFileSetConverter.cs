using System.Collections.Generic;
using IncludeFileSet = SupportPackageCreator.App.Domain.IncludeFileSet;
using AttachmentZipperIncludeFileSet = AttachmentPatternParser.SupportPackageFileSetsConverterEngine.IncludeFileSet;

namespace SupportPackageCreator.Infrastructure.AttachmentLibWrapper
{
    /// <summary>
    /// Maps domain include sets to the parser library's IncludeFileSet type, one at a time or as a
    /// sequence.
    /// </summary>
    public interface IIncludeFileSetConverter
    {
        IEnumerable<AttachmentZipperIncludeFileSet> ToAttachmentZipperIncludeFileSet(IEnumerable<IncludeFileSet> includeFileSets);
        AttachmentZipperIncludeFileSet ToAttachmentZipperIncludeFileSet(IncludeFileSet includeFileSet);
    }
}
