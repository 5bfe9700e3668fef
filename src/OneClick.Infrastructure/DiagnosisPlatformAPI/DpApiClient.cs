/*
 * Queries the diagnosis platform's local HTTP API. Platform and country are plain-text answers
 * fetched by Get, and the hardware id comes from SystemInformationProviderService with the same
 * base URL and key. Transport failures become DpApiException.
 */
using Autofac;
using Microsoft.Extensions.Logging;
using OneClick.Application.Common.Exceptions;
using OneClick.Application.DiagnosisDeviceInformation.Interfaces;
using OneClick.Domain.Contexts.DiagnosisDeviceInformation;
using SystemInformationProvider;

namespace OneClick.Infrastructure.DiagnosisPlatformAPI;

/// <summary>
/// Where the diagnosis platform's local API listens and the key it wants.
/// </summary>
public class EnvironmentSettings(string dpApiBaseUrl, string dpApiKey)
{
    public string DpApiBaseUrl { get; } = dpApiBaseUrl;
    public string DpApiKey { get; } = dpApiKey;
}

/// <summary>
/// Asks the diagnosis platform's local API for the device's platform, country and hardware id.
/// </summary>
public class DpApiClient(EnvironmentSettings settings, ILoggerFactory loggerFactory) : IPlatformIdService, ICountryIsoService, IHardwareIdService
{
    public async Task<Platform> GetPlatform()
    {
        string platform = await Get("api/v4/device/platform");
        // Case-insensitive, so openshell gives OpenShell; text that fails to parse throws rather
        // than falling back to a default.
        return Enum.TryParse(platform, true, out Platform result)
            ? result
            : throw new DpApiException($"The diagnosis platform names an unknown platform '{platform}'.");
    }

    /// <summary>
    /// True only for the answer CN in any letter case; a failed request throws instead of returning
    /// false.
    /// </summary>
    public async Task<bool> IsChinaTheCurrentCountry() => string.Equals(await Get("api/v4/device/country"), "CN", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Builds the provider on the caller's thread, so the returned task is already complete.
    /// </summary>
    public Task<string?> GetHardwareId() =>
        Task.FromResult(new SystemInformationProviderService(settings.DpApiBaseUrl, loggerFactory, settings.DpApiKey).HardwareId);

    private async Task<string> Get(string route)
    {
        try
        {
            using var client = new HttpClient { BaseAddress = new Uri(settings.DpApiBaseUrl.TrimEnd('/') + "/") };
            client.DefaultRequestHeaders.Add(SystemInformationProviderService.ApiKeyHeader, settings.DpApiKey);
            using var response = await client.GetAsync(route);
            // A new client serves each request and is disposed afterwards; a non-success status
            // throws here and is wrapped below.
            response.EnsureSuccessStatusCode();
            // Trimmed so surrounding whitespace or a line break cannot spoil the parse or the
            // comparison.
            return (await response.Content.ReadAsStringAsync()).Trim();
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException or UriFormatException)
        {
            // Only transport, timeout and URI errors are wrapped; other exceptions pass through
            // unchanged.
            throw new DpApiException($"The diagnosis platform API at {settings.DpApiBaseUrl} did not answer {route}.", e);
        }
    }
}

public static class DependencyInjectionExtension
{
    public static void AddInfrastructureDiagnosePlatform(this ContainerBuilder containerBuilder, EnvironmentSettings environmentSettings)
    {
        containerBuilder.RegisterInstance(environmentSettings);
        containerBuilder.AddInfrastructureDiagnosePlatformForDesignTime();
    }

    /// <summary>
    /// Registers the same client; the environment settings must be registered beside it.
    /// </summary>
    public static void AddInfrastructureDiagnosePlatformForDesignTime(this ContainerBuilder containerBuilder)
    {
        // One registration serves all three interfaces with no lifetime given, so each resolve
        // builds a new client.
        containerBuilder.RegisterType<DpApiClient>().As<IPlatformIdService>().As<ICountryIsoService>().As<IHardwareIdService>();
    }

    public static void AddInfrastructureDiagnosePlatformForSimulation(this ContainerBuilder containerBuilder) => containerBuilder.AddInfrastructureDiagnosePlatformForDesignTime();
}
