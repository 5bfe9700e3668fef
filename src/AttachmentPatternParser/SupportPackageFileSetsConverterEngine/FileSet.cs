/*
 * One file group: a base directory, possibly with placeholders or a trailing "\*" for walking
 * subdirectories, a display name for logging, and its include rules.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace AttachmentPatternParser.SupportPackageFileSetsConverterEngine
{
    [ExcludeFromCodeCoverage]
    public class FileSet(IEnumerable<IncludeFileSet> includeFileSets, string directory, string displayName)
    {
        public string Directory { get; } = directory;

        public string DisplayName { get; } = displayName;

        public IEnumerable<IncludeFileSet> IncludeFileSets { get; } = includeFileSets;
    }
}
