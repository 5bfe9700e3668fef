/*
 * Declares mapping domain include-file-set rules into the pattern-parser library's IncludeFileSet
 * type, both as a sequence and one at a time.
 */
using System.Collections.Generic;
using IncludeFileSet = SupportPackageCreator.App.Domain.IncludeFileSet;
using AttachmentPatternParserIncludeFileSet = AttachmentPatternParser.SupportPackageFileSetsConverterEngine.IncludeFileSet;

namespace SupportPackageCreator.Infrastructure.AttachmentLibWrapper
{
    public interface IIncludeFileSetConverter
    {
        IEnumerable<AttachmentPatternParserIncludeFileSet> ToAttachmentPatternParserIncludeFileSet(IEnumerable<IncludeFileSet> includeFileSets);
        AttachmentPatternParserIncludeFileSet ToAttachmentPatternParserIncludeFileSet(IncludeFileSet includeFileSet);
    }
}
