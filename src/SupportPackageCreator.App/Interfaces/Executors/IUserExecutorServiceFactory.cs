/*
 * Builds a user executor service that logs through the given factory.
 */
using Microsoft.Extensions.Logging;

namespace SupportPackageCreator.App.Interfaces.Executors;

public interface IUserExecutorServiceFactory
{
    IUserExecutorService Create(ILoggerFactory loggerFactory); 
}
