/*
 * Runs user preconditions as local processes through ProcessService, in the order given. The
 * factory builds a new service on every call. RunUserServiceExecutors starts each descriptor's
 * executable with its parameters and output redirection path.
 */
using Microsoft.Extensions.Logging;
using SupportPackageCreator.App.Domain.ExecutableDescriptors;
using SupportPackageCreator.App.Interfaces.Executors;
using SupportTool.Cli.Infrastructure.UserService.SupportTool.Helper.Services;

namespace SupportPackageCreator.Infrastructure.Executors;

public class UserExecutorServiceFactory : IUserExecutorServiceFactory
{
    public IUserExecutorService Create(ILoggerFactory loggerFactory) => new UserExecutorService(loggerFactory);
}

/// <summary>
/// Runs the user preconditions one after the other in the caller's context; a failing one is
/// logged and the next still runs.
/// </summary>
public class UserExecutorService : IUserExecutorService
{
    private readonly ILogger<UserExecutorService> _logger;
    private readonly ProcessService _processService;

    public UserExecutorService(ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.CreateLogger<UserExecutorService>();
        _processService = new ProcessService(loggerFactory);
    }

    /// <summary>
    /// All work happens synchronously before the already completed task is returned, so awaiting it
    /// never yields; an empty sequence returns at once.
    /// </summary>
    public Task RunUserServiceExecutors(IEnumerable<UserServiceDescriptor> userServiceDescriptors)
    {
        foreach (var descriptor in userServiceDescriptors)
        {
            if (!_processService.RunApplication(descriptor.PathToExecutable.Path, descriptor.ExecutableParameters.Parameters, descriptor.OutputRedirectionPath))
            {
                // The exit code and error output are read from the process service right after the
                // failed run, before the next descriptor starts.
                _logger.LogError($"Running {descriptor.PathToExecutable.Path} with {descriptor.ExecutableParameters.Parameters} failed with exit code {_processService.GetLastExitCode()}: {_processService.GetErrorOutput()}");
            }
        }

        return Task.CompletedTask;
    }
}
