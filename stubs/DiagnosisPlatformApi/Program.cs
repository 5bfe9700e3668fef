// Stand-in for the diagnosis platform's local API, which belongs to another program and is not
// here. It answers what the suite asks from this machine's own data. Start:
//   dotnet DiagnosisPlatformApi.dll --urls http://localhost:5090   (env DPAPI_KEY: the key it demands)

var app = WebApplication.CreateBuilder(args).Build();
string? expectedKey = Environment.GetEnvironmentVariable("DPAPI_KEY");

app.Use(async (context, next) =>
{
    if (!string.IsNullOrEmpty(expectedKey) && context.Request.Headers["X-Api-Key"] != expectedKey)
    {
        context.Response.StatusCode = StatusCodes.Status401Unauthorized;
        return;
    }

    await next();
});

// The device's hardware id: this machine's id, as systemd keeps it.
app.MapGet("/api/v4/device/hardwareid", () =>
    File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim().ToUpperInvariant() : Environment.MachineName);

app.Run();
