/*
 * Contract for substituting session and vehicle placeholders into a pattern string.
 */
using AttachmentPatternParser.SupportPackageFileSetsConverterEngine;

namespace AttachmentPatternParser.Engine
{
    public interface IPlaceholderFiller
    {
        string ReplacePlaceholder(string pattern, ReplacementInfos replacementInfos);
    }
}
