/*
 * One include rule: a search mask, possibly with "|" alternatives and placeholders, plus optional
 * count, size and age limits applied to the matches.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace AttachmentPatternParser.SupportPackageFileSetsConverterEngine
{
    [ExcludeFromCodeCoverage]
    public class IncludeFileSet(int? limit, long? maxFileSizeInBytes, string pattern, TimeSpan? range)
    {
        public int? Limit { get; } = limit;

        public long? MaxFileSizeInBytes { get; } = maxFileSizeInBytes;

        public string Pattern { get; } = pattern;

        public TimeSpan? Range { get; } = range;
    }
}
