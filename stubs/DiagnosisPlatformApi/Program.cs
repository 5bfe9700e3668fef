// Stand-in for the diagnosis platform's local API, which belongs to another program and is not
// here. It answers what the suite asks from this machine's own data. Start:
//   dotnet DiagnosisPlatformApi.dll --urls http://localhost:5090   (env DPAPI_KEY: the key it demands;
//   env DPAPI_PLATFORM: the platform variant installed, Diagnosis when unset)
using System.Globalization;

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

// The installed platform variant; a machine without the platform has none, so it is a setting here.
app.MapGet("/api/v4/device/platform", () => Environment.GetEnvironmentVariable("DPAPI_PLATFORM") ?? "Diagnosis");

// The device's country: the region of this machine's culture (LANG), US when it names none.
app.MapGet("/api/v4/device/country", () =>
    CultureInfo.CurrentCulture is { IsNeutralCulture: false, Name.Length: > 0 } culture ? new RegionInfo(culture.Name).TwoLetterISORegionName : "US");

app.Run();
