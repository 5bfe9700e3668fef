/*
 * Builds a system executor wrapper that talks to the given base address.
 */
using Microsoft.Extensions.Logging;

namespace SupportPackageCreator.App.Interfaces.Executors;

public interface ISystemExecutorServiceWrapperFactory
{
    ISystemExecutorServiceWrapper Create(ILoggerFactory loggerFactory, string baseAddress); 
}
