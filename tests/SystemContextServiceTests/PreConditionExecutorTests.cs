/*
 * Starts the built service with dotnet on port 5081, pointing it at a temporary folder and a
 * rewritten package file. The test then posts precondition requests shaped like the CLI's. Post
 * retries until the freshly started process accepts connections, so no separate readiness wait is
 * needed. Dispose kills the service and waits for it to exit before deleting the folder.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;

namespace SystemContextServiceTests;

/// <summary>
/// Starts the built service on its own port with a package file of its own and posts as the CLI
/// does.
/// </summary>
public sealed class PreConditionExecutorTests : IDisposable
{
    private const string Address = "http://localhost:5081/";
    /// <summary>
    /// CreateTempSubdirectory adds a random suffix to the prefix, so each instance gets its own
    /// folder.
    /// </summary>
    private readonly string _root = Directory.CreateTempSubdirectory("service").FullName;
    private readonly Process _service;

    public PreConditionExecutorTests()
    {
        string baseDirectory = AppContext.BaseDirectory;
        string packages = Path.Combine(_root, "supportpackages.xml");
        File.WriteAllText(packages, File.ReadAllText(Path.Combine(baseDirectory, "supportpackages.xml")).Replace("/tmp/SupportTool", _root));
        string settings = Path.Combine(_root, "appsettings.json");
        File.WriteAllText(settings, File.ReadAllText(Path.Combine(baseDirectory, "appsettings.json")).Replace("\"supportpackages.xml\"", "\"" + packages + "\""));
        // The process is not waited on here; Post's retry loop covers the time until the service
        // is listening.
        _service = Process.Start(new ProcessStartInfo("dotnet", $"SupportPackageCreator.SystemContextService.dll --urls {Address} settings {settings}")
        {
            WorkingDirectory = baseDirectory,
            UseShellExecute = false
        })!;
    }

    public void Dispose()
    {
        _service.Kill();
        _service.WaitForExit();
        Directory.Delete(_root, true);
    }

    private static async Task<HttpResponseMessage> Post(string packageId)
    {
        using var client = new HttpClient { BaseAddress = new Uri(Address) };
        // Attempts 0 to 49 that fail to connect are retried after 200 ms, so roughly 10 seconds. A
        // failure on attempt 50 passes the filter and propagates. A response with any status, even
        // an error, is returned at once.
        for (int attempt = 0; ; attempt++)
        {
            try
            {
                return await client.PostAsJsonAsync("api/PreConditionExecutor/ExecutePreconditions", new { PackageId = packageId, SessionId = "S-7" });
            }
            catch (HttpRequestException) when (attempt < 50)
            {
                await Task.Delay(200);
            }
        }
    }

    [Fact]
    public async Task KnownPackageRunsItsSystemPreconditionsAndUnknownOneFails()
    {
        // The known package is posted first, so the unknown one reaches a service that has already
        // answered.
        using var known = await Post("DIAGNOSIS");
        using var unknown = await Post("NOPE");

        Assert.Equal(HttpStatusCode.OK, known.StatusCode);
        // The system precondition is expected to write system.txt under the rewritten root,
        // carrying the posted session id.
        Assert.Contains("session S-7", File.ReadAllText(Path.Combine(_root, "Preconditions", "system.txt")));
        // An unknown package id is expected to surface as status 500.
        Assert.Equal(HttpStatusCode.InternalServerError, unknown.StatusCode);
    }
}
