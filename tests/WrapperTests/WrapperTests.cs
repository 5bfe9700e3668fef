/*
 * Runs the wrapper libraries from the repository root, because their shipped settings give the
 * launcher and distributor paths relative to it. The constructor walks up from the output folder
 * to the directory holding SupportTool.sln and makes it the current directory, and Dispose
 * restores the previous one. Parallelization is disabled because the current directory is shared
 * by the whole process. The package test starts a DiagnosisPlatformApi process and checks the
 * archive parts CreateSupportPackageEngine returns. The upload tests read back the job and meta
 * files UploadJobEngine writes, and check whether the distributor starts or its absence is logged
 * as an error.
 */
using System.Diagnostics;
using System.Text;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using SupportPackageCreationWrapper;
using SupportPackagesShared.DataTypes;
using UploadJobEngineWrapper;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WrapperTests;

/// <summary>
/// The libraries' shipped settings name the launcher and the distributor relative to the
/// repository root, as their examples are run; the tests run from there too.
/// </summary>
public sealed class WrapperTests : IDisposable
{
    private const string DpApi = "http://localhost:5091";
    private readonly string _originalDirectory = Environment.CurrentDirectory;
    private readonly string _repositoryRoot;

    public WrapperTests()
    {
        var directory = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(directory.FullName, "SupportTool.sln")))
        {
            directory = directory.Parent!;
        }

        _repositoryRoot = directory.FullName;
        Environment.CurrentDirectory = _repositoryRoot;
    }

    public void Dispose() => Environment.CurrentDirectory = _originalDirectory;

    private static Process StartDiagnosisPlatformApi()
    {
        var process = Process.Start(new ProcessStartInfo("dotnet", $"DiagnosisPlatformApi.dll --urls {DpApi}")
        {
            WorkingDirectory = AppContext.BaseDirectory,
            UseShellExecute = false
        })!;
        using var client = new HttpClient();
        // This polls up to 50 times, 200 ms apart. Any HTTP response, even an error status, counts
        // as the API being up. After 50 failures the process is returned anyway.
        for (int attempt = 0; attempt < 50; attempt++)
        {
            try
            {
                client.GetAsync(DpApi).GetAwaiter().GetResult();
                break;
            }
            catch (HttpRequestException)
            {
                Thread.Sleep(200);
            }
        }

        return process;
    }

    [Fact]
    public async Task PackageIsBuiltByTheCliAndEveryPartIsReturned()
    {
        // The logs go into the shared log folder under a "wrapper-test-" prefix and are deleted in
        // the finally block.
        string logs = Directory.CreateDirectory("/tmp/SupportTool/Logs").FullName;
        var random = new Random(2);
        var logFiles = Enumerable.Range(1, 2).Select(i => Path.Combine(logs, $"wrapper-test-{i}.log")).ToList();
        // Seed 2 gives two 30000-byte logs of nearly incompressible bytes, so a 40000-byte split
        // needs at least two parts.
        logFiles.ForEach(file => File.WriteAllBytes(file, Enumerable.Range(0, 30000).Select(_ => (byte)random.Next()).ToArray()));
        using var dpApi = StartDiagnosisPlatformApi();
        try
        {
            var engine = new CreateSupportPackageEngine(NullLoggerFactory.Instance, DpApi, string.Empty);

            // The arguments are a 40000-byte split size, a timeout of 1, and a null target, so the
            // engine picks the file name under the SupportPackages folder.
            var parts = await engine.CreateSupportPackage("DIAGNOSIS", null, [], 40000, 1, null);

            // The hardware id in the file names is expected to be the machine id, trimmed and
            // uppercased.
            string hardwareId = File.ReadAllText("/etc/machine-id").Trim().ToUpperInvariant();
            Assert.True(parts.Count >= 2);
            Assert.All(parts, part => Assert.StartsWith($"/tmp/SupportTool/SupportPackages/F_{hardwareId}_", part.Path));
            // The template only measures length. For an id of L characters the base name is 2 + L
            // + 1 + 15 characters, covering the prefix and the timestamp, so every part of this
            // run shares it.
            string baseName = Path.GetFileName(parts[0].Path).Substring(0, $"F_{hardwareId}_yyyyMMdd_HHmmss".Length);
            // Every zip in the folder with that base name must be among the returned parts, and
            // the two lists must match exactly.
            Assert.Equal(Directory.GetFiles("/tmp/SupportTool/SupportPackages", baseName + "*.zip").Order(), parts.Select(p => p.Path).Order());
        }
        finally
        {
            dpApi.Kill();
            logFiles.ForEach(File.Delete);
        }
    }

    [Fact]
    public async Task FailingToolRunIsReported()
    {
        var engine = new CreateSupportPackageEngine(NullLoggerFactory.Instance, DpApi, string.Empty);

        // An unknown package is expected to end in SupportPackageWasNotBuiltException rather than
        // an empty list.
        await Assert.ThrowsAsync<SupportPackageWasNotBuiltException>(() => engine.CreateSupportPackage("NOPE", null, [], 0, 1, "/tmp/SupportTool/SupportPackages/nope.zip"));
    }

    /// <summary>
    /// Each call uses a new deeplink id, so the decoded meta can be matched to its own call.
    /// </summary>
    private static Meta Meta() => new(1, new Payload(Guid.NewGuid(), "SupportPackage", "test", "HW1", "WDD1", "2026-12-13", new Dictionary<string, string> { ["k"] = "v" }));

    private static (string Job, string Meta) NewestJob()
    {
        // The two newest files are taken as this upload's pair; Single throws unless they are one
        // .job and one .meta.
        var files = new DirectoryInfo("/tmp/SupportTool/UploadJobs").GetFiles().OrderBy(f => f.LastWriteTimeUtc).TakeLast(2).Select(f => f.FullName).ToList();
        return (files.Single(f => f.EndsWith(".job")), files.Single(f => f.EndsWith(".meta")));
    }

    [Fact]
    public void UploadWritesJobAndBase64MetaAndStartsTheDistributor()
    {
        Directory.CreateDirectory("/tmp/SupportTool/UploadJobs");
        // The marker file is deleted first, so only a distributor started by this call can make it
        // appear.
        string started = Path.Combine(Path.GetTempPath(), "SupportPackageDistributor.started");
        File.Delete(started);
        var meta = Meta();

        bool result = new UploadJobEngine(NullLoggerFactory.Instance).UploadInBackground(new SupportPackageFile("/tmp/sp_1.zip"), meta);

        Assert.True(result);
        var (job, metaFile) = NewestJob();
        Assert.Equal("/tmp/sp_1.zip", File.ReadAllText(job));
        // The meta file holds UTF-8 JSON encoded as base64, and it is decoded back here before
        // comparing.
        var decoded = JsonSerializer.Deserialize<Meta>(Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(metaFile))))!;
        Assert.Equal((meta.V, meta.Payload.DeeplinkId, "v"), (decoded.V, decoded.Payload.DeeplinkId, decoded.Payload.Data["k"]));
        // The test waits up to 50 times 100 ms for the distributor to create the marker.
        for (int i = 0; i < 50 && !File.Exists(started); i++)
        {
            Thread.Sleep(100);
        }
        Assert.True(File.Exists(started));
    }

    /// <summary>
    /// Acts as both provider and logger, and keeps the formatted text of Error entries only.
    /// </summary>
    private sealed class Recorder : ILoggerProvider, ILogger
    {
        public List<string> Errors { get; } = [];
        public ILogger CreateLogger(string categoryName) => this;
        public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;
        public bool IsEnabled(LogLevel logLevel) => true;
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
        {
            if (logLevel == LogLevel.Error) Errors.Add(formatter(state, exception));
        }
        public void Dispose() { }
    }

    [Fact]
    public void MissingDistributorStillWritesTheFilesAndIsReported()
    {
        Directory.CreateDirectory("/tmp/SupportTool/UploadJobs");
        var recorder = new Recorder();
        var engine = new UploadJobEngine(new LoggerFactory([recorder]));
        // Moving the current directory to the temp folder before the upload means the relative
        // distributor path no longer resolves; Dispose restores the directory.
        Environment.CurrentDirectory = Path.GetTempPath();

        bool result = engine.UploadInBackground(new SupportPackageFile("/tmp/sp_2.zip"), Meta());

        Assert.True(result);
        Assert.Equal("/tmp/sp_2.zip", File.ReadAllText(NewestJob().Job));
        // The logged error is expected to name the setting that holds the distributor path.
        Assert.Contains(recorder.Errors, e => e.Contains("SupportPackageDistributorToolPath"));
    }
}
