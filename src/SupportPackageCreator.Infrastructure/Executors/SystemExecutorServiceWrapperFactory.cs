/*
 * Sends a package's system preconditions to a separate service over HTTP. The factory creates a
 * new wrapper for a given base address on every call. Each RunSystemServiceExecutors call posts
 * the package and session ids as JSON. A failed answer or an unreachable service becomes a
 * SystemServiceException.
 */
using System.Text;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using SupportPackageCreator.App.Domain;
using SupportPackageCreator.App.Interfaces.Executors;
using SupportPackageCreator.Crosscutting.Exceptions;

namespace SupportPackageCreator.Infrastructure.Executors;

public class SystemExecutorServiceWrapperFactory : ISystemExecutorServiceWrapperFactory
{
    public ISystemExecutorServiceWrapper Create(ILoggerFactory loggerFactory, string baseAddress) =>
        new SystemExecutorServiceWrapper(loggerFactory, baseAddress);
}

/// <summary>
/// Asks the SystemContextService to run the package's system preconditions.
/// </summary>
public class SystemExecutorServiceWrapper : ISystemExecutorServiceWrapper
{
    public const string ExecutePreconditionsRoute = "api/PreConditionExecutor/ExecutePreconditions";

    private readonly string _baseAddress;
    private readonly ILogger<SystemExecutorServiceWrapper> _logger;

    public SystemExecutorServiceWrapper(ILoggerFactory loggerFactory, string baseAddress)
    {
        _logger = loggerFactory.CreateLogger<SystemExecutorServiceWrapper>();
        _baseAddress = baseAddress;
    }

    /// <summary>
    /// Throws SystemServiceException when the service cannot be reached or answers with an error.
    /// </summary>
    public async Task RunSystemServiceExecutors(PackageId packageId, SessionId sessionId)
    {
        // Anonymous-type property names are kept as written, so the body looks like
        // {"PackageId":"P1","SessionId":"S1"}.
        var body = JsonSerializer.Serialize(new { PackageId = packageId.Id, SessionId = sessionId.Id });
        try
        {
            // The route has no leading slash, so it is resolved relative to the base address. A
            // base ending in /svc/ keeps svc before the route, while one ending in /svc without
            // the slash drops it. A malformed base address throws UriFormatException, which the
            // catch below does not convert.
            using var client = new HttpClient { BaseAddress = new Uri(_baseAddress) };
            using var response = await client.PostAsync(ExecutePreconditionsRoute, new StringContent(body, Encoding.UTF8, "application/json"));
            if (!response.IsSuccessStatusCode)
            {
                throw new SystemServiceException($"System context service answered {(int)response.StatusCode} for package {packageId.Id}.");
            }

            _logger.LogInformation($"System preconditions of {packageId.Id} executed.");
        }
        catch (HttpRequestException ex)
        {
            throw new SystemServiceException($"System context service at {_baseAddress} cannot be reached.", ex);
        }
    }
}
