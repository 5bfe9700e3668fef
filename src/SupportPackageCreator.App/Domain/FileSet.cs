/*
 * Describes where a package's files are found: a directory and display name with several include
 * rules, each holding a pattern and an optional limit, maximum size in bytes and time range. The
 * values are only stored; IAttachmentPatternParserWrapper turns file sets into files.
 */
using System.Diagnostics.CodeAnalysis;

namespace SupportPackageCreator.App.Domain;

public class FileSet
{
    public FileSet(IEnumerable<IncludeFileSet> includeFileSets, string directory, string displayName)
    {
        IncludeFileSets = includeFileSets;
        Directory = directory;
        DisplayName = displayName;
    }

    public string Directory { get; }

    public string DisplayName { get; }

    public IEnumerable<IncludeFileSet> IncludeFileSets { get; }
}

[ExcludeFromCodeCoverage]
public class IncludeFileSet
{
    public IncludeFileSet(int? limit, long? maxFileSizeInBytes, string pattern, TimeSpan? range)
    {
        Limit = limit;
        MaxFileSizeInBytes = maxFileSizeInBytes;
        Pattern = pattern;
        Range = range;
    }

    public int? Limit { get; }

    public long? MaxFileSizeInBytes { get; }

    public string Pattern { get; }

    public TimeSpan? Range { get; }
}
