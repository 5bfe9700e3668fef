/*
 * Starts a process through the process wrapper, blocks the calling thread until the process exits,
 * then returns its exit code.
 */
using SupportToolSystemWrapper.Interfaces;
using Microsoft.Extensions.Logging;
using System;

namespace SupportPackageCreationWrapper.Internal;

internal class OsHelperService : IOsHelperService
{
    private readonly ILogger _logger;
    /// <summary>
    /// This one instance serves every Execute call, and each call overwrites its StartInfo before
    /// starting.
    /// </summary>
    private readonly IProcess _processInstance;

    public OsHelperService(IProcess processInstance, ILoggerFactory loggerFactory)
    {
        _processInstance = processInstance ?? throw new ArgumentNullException(nameof(processInstance));
        _logger = loggerFactory.CreateLogger<OsHelperService>();
    }

    public int Execute(IProcessStartInfo startInfo)
    {
        _processInstance.StartInfo = startInfo;
        _logger.LogInformation($"Process starts '{_processInstance.StartInfo.FileName}' in working directory '{_processInstance.StartInfo.WorkingDirectory}' with arguments '{_processInstance.StartInfo.Arguments}'");
        _processInstance.Start();
        // SupportPackageCreationService relies on this blocking wait, because it disposes its
        // memory-mapped file right after Execute returns.
        _processInstance.WaitForExit();
        return _processInstance.ExitCode;
    }
}
