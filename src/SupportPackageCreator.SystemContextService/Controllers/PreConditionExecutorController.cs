/*
 * Exposes one HTTP POST endpoint that reads a support package by package id and session id, then
 * runs each of its system service descriptors as an external program through a single
 * ProcessService. After each run, the exit code and both outputs are read back from that same
 * ProcessService and logged. Any exception ends the request with status 500, while a failed run is
 * only logged.
 */
using System;
using SupportPackageCreator.App.Domain;
using SupportPackageCreator.App.Domain.ExecutableDescriptors;
using SupportPackageCreator.App.Interfaces;
using SupportPackageCreator.SystemContextService.Models;
using SupportTool.Cli.Infrastructure.UserService.SupportTool.Helper.Services;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace SupportPackageCreator.SystemContextService.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class PreConditionExecutorController : ControllerBase
    {
        private readonly ILogger<PreConditionExecutorController> _logger;
        /// <summary>
        /// Handed to the ProcessService so that it can create its own loggers.
        /// </summary>
        private readonly ILoggerFactory _loggerFactory;
        private readonly ISupportPackageReader _supportPackageReader;


        public PreConditionExecutorController(ILogger<PreConditionExecutorController> logger, ILoggerFactory loggerFactory, ISupportPackageReader supportPackageReader)
        {
            _logger = logger;
            _loggerFactory = loggerFactory;
            _supportPackageReader = supportPackageReader;
        }

        /// <summary>
        /// The controller route and this template together give the path
        /// api/PreConditionExecutor/ExecutePreconditions.
        /// </summary>
        [HttpPost("ExecutePreconditions")]
        public IActionResult ExecutePreconditions([FromBody] PreConditionRequest request)
        {
            _logger.LogInformation($"Entering ExecutePreconditions with params packageId: {request.PackageId}, session id: {request.SessionId}.");
            try
            {
                SupportPackage supportPackage = _supportPackageReader.Read(new PackageId(request.PackageId), new SessionId(request.SessionId));
                // One instance is reused for every descriptor, so its exit code and outputs must
                // be read before the next RunApplication call overwrites them.
                var processService = new ProcessService(_loggerFactory);
                _logger.LogDebug("Will execute all preconditions for user 'system'...");
                foreach (SystemServiceDescriptor aConditionDescriptor in supportPackage.SystemServiceDescriptors)
                {
                    // A false result is logged, but the loop still runs later descriptors and the
                    // response stays 200.
                    if (!processService.RunApplication(aConditionDescriptor.PathToExecutable.Path, aConditionDescriptor.ExecutableParameters.Parameters, aConditionDescriptor.OutputRedirectionPath))
                    {
                        _logger.LogError($"Running {aConditionDescriptor.PathToExecutable.Path} with {aConditionDescriptor.ExecutableParameters.Parameters} failed.");
                    }
                    _logger.LogInformation($"Result:");
                    _logger.LogInformation($"Exit Code: {processService.GetLastExitCode()}");
                    _logger.LogInformation($"Output: {processService.GetOutput()}");
                    _logger.LogInformation($"Error Output: {processService.GetErrorOutput()}");
                }
                _logger.LogDebug("...done.");
                return Ok("Preconditions executed successfully.");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Error while processing packageId: {request.PackageId} with session id: {request.SessionId}.");
                // Exception details go only to the log, and the caller gets a generic message.
                return StatusCode(500, "An error occurred while executing preconditions.");
            }
        }
    }

}
