/*
 * Tests of the pattern converters, run against real files in a temporary folder, each file given a
 * size and a last write time. They check which files are kept under count, age and size limits,
 * how the %sessionid% and %fin% placeholders are filled, how recursion is switched on, and that a
 * pattern which cannot be split gives nothing. xUnit makes a new instance for each test, so each
 * test gets its own folder, and Dispose deletes it.
 */
using AttachmentPatternParser;
using AttachmentPatternParser.Engine;
using AttachmentPatternParser.SupportPackageFileSetsConverterEngine;
using Microsoft.Extensions.Logging.Abstractions;
using SupportToolSystemWrapper;

namespace AttachmentTests;

public sealed class PatternParserTests : IDisposable
{
    private readonly string _root = Directory.CreateTempSubdirectory("patterns").FullName;

    public void Dispose() => Directory.Delete(_root, true);

    /// <summary>
    /// Writes a file of size zero bytes and dates its last write time back by age, so the
    /// converters' age filter and newest-first order are predictable; parent folders are created
    /// first so nested paths like "sub/deeper/x" work.
    /// </summary>
    private string Write(string relativePath, int size, TimeSpan age)
    {
        string path = Path.Combine(_root, relativePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllBytes(path, new byte[size]);
        File.SetLastWriteTime(path, DateTime.Now - age);
        return path;
    }

    /// <summary>
    /// Sorts the names so the comparison does not depend on the order the converter returns paths
    /// in.
    /// </summary>
    private static IEnumerable<string> Names(IEnumerable<string> paths) => paths.Select(Path.GetFileName).Order()!;

    [Fact]
    public void FileSetKeepsNewestFilesWithinLimitAgeAndSize()
    {
        Write("a.log", 10, TimeSpan.FromHours(1));
        Write("b.log", 10, TimeSpan.FromHours(2));
        Write("c.log", 10, TimeSpan.FromHours(3));
        Write("big.log", 5000, TimeSpan.FromMinutes(1));
        Write("old.log", 10, TimeSpan.FromDays(3));
        // The test expects old.log (3 days) to fall outside the one-day age, big.log (5000 bytes)
        // to be dropped even though it is the newest, and only the two newest of a, b and c to be
        // kept.
        var fileSet = new FileSet([new IncludeFileSet(2, 1000, "*.log", TimeSpan.FromDays(1))], _root, "logs");

        var files = new SupportPackageFileSetsToPathsConverter().GetPaths([fileSet], new ReplacementInfos("S1", "FIN1"));

        Assert.Equal(["a.log", "b.log"], Names(files.Select(f => f.FullName)));
    }

    [Fact]
    public void RecursiveFileSetFillsSessionAndFinPlaceholders()
    {
        Write("S1_FIN1.txt", 1, TimeSpan.Zero);
        Write("sub/deeper/S1_FIN1.txt", 1, TimeSpan.Zero);
        Write("sub/S2_FIN1.txt", 1, TimeSpan.Zero);
        // The trailing "\*" on the folder makes the set search subfolders, so both S1_FIN1.txt
        // files at different depths are found; the placeholders become "S1_FIN1.txt", so
        // S2_FIN1.txt does not match.
        var fileSet = new FileSet([new IncludeFileSet(null, null, "%sessionid%_%fin%.txt", null)], _root + "\\*", "recursive");

        var files = new SupportPackageFileSetsToPathsConverter().GetPaths([fileSet], new ReplacementInfos("S1", "FIN1"));

        Assert.Equal(2, files.Count(f => f.Name == "S1_FIN1.txt"));
        Assert.DoesNotContain(files, f => f.Name == "S2_FIN1.txt");
    }

    [Fact]
    public void PatternWithRecursionSuffixGivesNewestFilesFirst()
    {
        Write("x1.txt", 1, TimeSpan.FromHours(3));
        Write("sub/x2.txt", 1, TimeSpan.FromHours(1));
        Write("sub/x3.txt", 1, TimeSpan.FromHours(2));
        Write("sub/y.dat", 1, TimeSpan.Zero);

        // The " -r" suffix switches on recursion. With a one-day age and a count of 2, the two
        // newest matches are kept: x2 (1 h) and x3 (2 h). x1 (3 h) is cut by the count, and y.dat
        // does not match "x*.txt".
        var names = new PatternToPathsConverter().GetFileNamesFromPattern(
            Path.Combine(_root, "x*.txt") + " -r", new ReplacementInfos("S1", "FIN1"), TimeSpan.FromDays(1), 2, null);

        // The names are compared unsorted, so this also checks that the newest file comes first.
        Assert.Equal(["x2.txt", "x3.txt"], names.Select(Path.GetFileName));
    }

    [Fact]
    public void PatternThatDoesNotSplitGivesNoFiles()
    {
        // "/" yields the shared NoPattern instance, and the converter then returns an empty list
        // rather than failing.
        Assert.Same(SeparatedPattern.NoPattern, new PatternSeparator(new PathWrap(), NullLoggerFactory.Instance).SeparatePattern("/"));
        Assert.Empty(new PatternToPathsConverter().GetFileNamesFromPattern("/", new ReplacementInfos("S1", "FIN1"), null, null, null));
    }
}
