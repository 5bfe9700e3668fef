using Microsoft.Extensions.Logging;

namespace SystemInformationProvider;

/// <summary>
/// Client of the diagnosis platform's local API; every read asks it again.
/// </summary>
public class SystemInformationProviderService : ISystemInformationProvider
{
    public const string ApiKeyHeader = "X-Api-Key";
    public const string HardwareIdRoute = "api/v4/device/hardwareid";

    private readonly string _apiKey;
    private readonly string _dpApiBaseUrl;
    private readonly ILogger _logger;

    public SystemInformationProviderService(string dpApiBaseUrl, ILoggerFactory loggerFactory, string apiKey)
    {
        _dpApiBaseUrl = dpApiBaseUrl.TrimEnd('/') + "/";
        _apiKey = apiKey;
        _logger = loggerFactory.CreateLogger<SystemInformationProviderService>();
    }

    public string? HardwareId
    {
        get
        {
            try
            {
                // A new client for every read; the blocking waits below keep the getter
                // synchronous.
                using var client = new HttpClient { BaseAddress = new Uri(_dpApiBaseUrl) };
                client.DefaultRequestHeaders.Add(ApiKeyHeader, _apiKey);
                using var response = client.GetAsync(HardwareIdRoute).GetAwaiter().GetResult();
                response.EnsureSuccessStatusCode();
                // Surrounding whitespace, such as a trailing newline, is dropped from the id.
                return response.Content.ReadAsStringAsync().GetAwaiter().GetResult().Trim();
            }
            catch (Exception ex)
            {
                // Any failure, a bad URL or a non-success status included, gives null instead of
                // throwing.
                _logger.LogError(ex, $"Could not read the hardware id from the diagnosis platform at {_dpApiBaseUrl}.");
                return null;
            }
        }
    }
}
