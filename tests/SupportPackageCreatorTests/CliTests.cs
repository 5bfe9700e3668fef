/*
 * Each test gets a fresh temporary folder holding three 30000-byte random log files. It also gets
 * copies of the shipped package file and settings, with their paths rewritten to point into that
 * folder. Run launches the CLI under mono as a child process and returns its exit code and console
 * output, and Entries lists the names inside a produced zip. The constructor must finish first,
 * because Run always passes the rewritten settings path. Dispose removes the folder, along with
 * any archives and precondition output the CLI wrote there.
 */
using System.Diagnostics;
using System.IO.Compression;

namespace SupportPackageCreatorTests;

/// <summary>
/// Runs the CLI as a user does, with mono, on a package of its own in a temporary folder; the
/// settings are the shipped appsettings.json with the package file exchanged.
/// </summary>
public sealed class CliTests : IDisposable
{
    /// <summary>
    /// The GUID in "N" format gives each test instance its own folder, so one test never sees
    /// another test's logs or archives.
    /// </summary>
    private readonly string _root = Path.Combine(Path.GetTempPath(), "cli-" + Guid.NewGuid().ToString("N"));
    private readonly string _settings;

    public CliTests()
    {
        Directory.CreateDirectory(Path.Combine(_root, "Logs"));
        // The fixed seed gives the same bytes on every run, and random bytes barely compress, so
        // each log stays close to 30000 bytes inside an archive.
        var random = new Random(1);
        for (int i = 1; i <= 3; i++)
        {
            var bytes = new byte[30000];
            random.NextBytes(bytes);
            File.WriteAllBytes(Path.Combine(_root, "Logs", $"app{i}.log"), bytes);
        }

        string packages = Path.Combine(_root, "supportpackages.xml");
        // Every path in the package definition that starts with the shipped root now points into
        // this folder, for both collected logs and precondition output.
        File.WriteAllText(packages, File.ReadAllText(Path.Combine(BaseDirectory, "supportpackages.xml")).Replace("/tmp/SupportTool", _root));
        _settings = Path.Combine(_root, "appsettings.json");
        // The package file reference becomes the absolute path of the copy, and the service
        // address moves from port 5080 to port 1.
        File.WriteAllText(_settings, File.ReadAllText(Path.Combine(BaseDirectory, "appsettings.json"))
            .Replace("\"supportpackages.xml\"", "\"" + packages + "\"")
            .Replace("localhost:5080", "localhost:1"));
    }

    private static string BaseDirectory => AppDomain.CurrentDomain.BaseDirectory;

    public void Dispose() => Directory.Delete(_root, true);

    private (int ExitCode, string Output) Run(string arguments)
    {
        // The arguments always end with "settings <path>", and the working directory is the test
        // output folder, where the executable is run from.
        var startInfo = new ProcessStartInfo("mono", $"SupportPackageCreator.exe {arguments} settings {_settings}")
        {
            WorkingDirectory = BaseDirectory,
            UseShellExecute = false,
            RedirectStandardOutput = true
        };
        using var process = Process.Start(startInfo)!;
        // Standard output is read to the end before waiting, so a child that fills the pipe cannot
        // block while the test waits for it to exit.
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return (process.ExitCode, output);
    }

    private static List<string> Entries(string zip)
    {
        using var archive = ZipFile.OpenRead(zip);
        // Only entry names are kept, and they are sorted so that comparisons do not depend on
        // their order inside the archive.
        return archive.Entries.Select(e => e.Name).OrderBy(n => n).ToList();
    }

    [Fact]
    public void PackageBecomesOneArchiveWithUserPreconditionOutput()
    {
        string target = Path.Combine(_root, "out", "sp.zip");

        // A split size of 0 is expected to produce a single archive at the exact target path.
        var (exitCode, _) = Run($"--package=DIAGNOSIS --target-file={target} --split-size=0 --timeout=1");

        Assert.Equal(0, exitCode);
        // The expected five entries are the three logs plus args.txt and user.txt.
        Assert.Equal(new[] { "app1.log", "app2.log", "app3.log", "args.txt", "user.txt" }, Entries(target));
        Assert.Contains("session ", File.ReadAllText(Path.Combine(_root, "Preconditions", "user.txt")));
    }

    [Fact]
    public void PackageIsSplitIntoArchivesOfTheGivenSize()
    {
        string target = Path.Combine(_root, "out", "sp.zip");

        // Under a 40000-byte cap, two logs of about 30000 bytes cannot share one part, so three
        // parts are expected, one per log.
        var (exitCode, _) = Run($"--package=DIAGNOSIS --target-file={target} --split-size=40000 --timeout=1");

        Assert.Equal(0, exitCode);
        var parts = Directory.GetFiles(Path.Combine(_root, "out"), "sp_*.zip");
        Assert.Equal(3, parts.Length);
        Assert.All(parts, part => Assert.True(new FileInfo(part).Length <= 40000));
        // Apart from any supportpackageinfo.xml, the entries across all parts must add up to the
        // five files of the single-archive case.
        Assert.Equal(5, parts.Sum(part => Entries(part).Count(e => e != "supportpackageinfo.xml")));
    }

    /// <summary>
    /// Each row breaks one argument: an unknown package, a relative target file, a non-numeric
    /// split size, or a non-numeric timeout.
    /// </summary>
    [Theory]
    [InlineData("--package=NOPE --target-file=/tmp/x.zip", 1)]
    [InlineData("--package=DIAGNOSIS --target-file=x.zip", 3)]
    [InlineData("--package=DIAGNOSIS --target-file=/tmp/x.zip --split-size=big", 5)]
    [InlineData("--package=DIAGNOSIS --target-file=/tmp/x.zip --timeout=soon", 9)]
    public void BadArgumentsEndWithTheirCodeAndTheHint(string arguments, int expectedExitCode)
    {
        var (exitCode, output) = Run(arguments);

        Assert.Equal(expectedExitCode, exitCode);
        // Whatever the exit code, the usage hint is expected on standard output.
        Assert.Contains("Usage: SupportPackageCreator.exe", output);
    }
}
