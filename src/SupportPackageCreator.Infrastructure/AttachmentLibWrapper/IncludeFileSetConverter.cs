/*
 * Maps domain include rules into library IncludeFileSet objects by passing limit, maximum file
 * size in bytes, pattern and range positionally to the library constructor. The sequence overload
 * applies the single-item mapping lazily, so nothing is converted until the result is enumerated.
 */
using System.Linq;
using IncludeFileSet = SupportPackageCreator.App.Domain.IncludeFileSet;
using AttachmentPatternParserIncludeFileSet = AttachmentPatternParser.SupportPackageFileSetsConverterEngine.IncludeFileSet;

namespace SupportPackageCreator.Infrastructure.AttachmentLibWrapper
{
    public class IncludeFileSetConverter : IIncludeFileSetConverter
    {
        public IEnumerable<AttachmentPatternParserIncludeFileSet> ToAttachmentPatternParserIncludeFileSet(IEnumerable<IncludeFileSet> includeFileSets)
        {
            return includeFileSets.Select(ToAttachmentPatternParserIncludeFileSet);
        }

        public AttachmentPatternParserIncludeFileSet ToAttachmentPatternParserIncludeFileSet(IncludeFileSet includeFileSet)
        {
            return new AttachmentPatternParserIncludeFileSet(includeFileSet.Limit, includeFileSet.MaxFileSizeInBytes,
                includeFileSet.Pattern, includeFileSet.Range);
        }
    }
}
