using System.Linq;
using IncludeFileSet = SupportPackageCreator.App.Domain.IncludeFileSet;
using AttachmentZipperIncludeFileSet = AttachmentPatternParser.SupportPackageFileSetsConverterEngine.IncludeFileSet;

namespace SupportPackageCreator.Infrastructure.AttachmentLibWrapper
{
    public class IncludeFileSetConverter : IIncludeFileSetConverter
    {
        /// <summary>
        /// Deferred: each enumeration converts the whole sequence again.
        /// </summary>
        public IEnumerable<AttachmentZipperIncludeFileSet> ToAttachmentZipperIncludeFileSet(IEnumerable<IncludeFileSet> includeFileSets)
        {
            return includeFileSets.Select(ToAttachmentZipperIncludeFileSet);
        }

        /// <summary>
        /// Passes MaxFileSizeInBytes, so the size must already be in bytes on the domain object.
        /// </summary>
        public AttachmentZipperIncludeFileSet ToAttachmentZipperIncludeFileSet(IncludeFileSet includeFileSet)
        {
            return new AttachmentZipperIncludeFileSet(includeFileSet.Limit, includeFileSet.MaxFileSizeInBytes,
                includeFileSet.Pattern, includeFileSet.Range);
        }
    }
}
