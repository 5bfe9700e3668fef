/*
 * Creates one support package per call to Run. It builds a session and runs the system context
 * preconditions, retrying until a time span runs out. Then, holding a named semaphore in the
 * Global namespace, it runs the user context programs, resolves and deduplicates the files, zips
 * them into one archive or several, and grants access on each resulting zip. Failures of the
 * system step are logged and the run goes on, while failures after it are rethrown. Zip paths
 * collect in an instance list exposed as ResultingZips.
 */
using Microsoft.Extensions.Logging;
using Polly;
using SupportPackageCreator.App.Domain;
using SupportPackageCreator.App.Interfaces;
using SupportPackageCreator.App.Interfaces.Executors;
using SupportPackageCreator.Crosscutting.Exceptions;
using SupportToolSystemWrapper.Interfaces;

namespace SupportPackageCreator.App.Services;

public class SupportPackageCreationRunner : ISupportPackageCreationRunner
{
    /// <summary>
    /// Without a timeout argument, system preconditions are retried for up to one day.
    /// </summary>
    private const int BifDefaultTimeOutInDays = 1;
    private const int BifRetryWaitTimeInSeconds = 5;
    private const int BifSemaphoreTimeoutInMinutes = 10;

    private readonly IAccessControl _accessControl;
    private readonly IAttachmentPatternParserWrapper _attachmentPatternParserWrapper;
    /// <summary>
    /// Paths of every zip built by this instance. The list is never cleared, so a second Run adds
    /// to the paths of the first, and GrantAccess runs on those again.
    /// </summary>
    private readonly List<string> _resultingZips = new();
    private readonly IAttachmentZipperWrapper _attachmentZipperWrapper;
    private readonly ICliSessionFactory _cliSessionFactory;
    private readonly IDateTime _dateTimeInstance;
    private readonly ILogger<SupportPackageCreationRunner> _logger;
    private readonly ILoggerFactory _loggerFactory;
    private readonly ISystemExecutorServiceWrapperFactory _systemExecutorServiceWrapperFactory;
    private readonly IUserExecutorServiceFactory _userExecutorServiceFactory;

    public SupportPackageCreationRunner(ICliSessionFactory cliSessionFactory, IUserExecutorServiceFactory userExecutorServiceFactory, ISystemExecutorServiceWrapperFactory systemExecutorServiceWrapperFactory, IDateTime dateTimeInstance, IAttachmentZipperWrapper attachmentZipperWrapper, IAttachmentPatternParserWrapper attachmentPatternParserWrapper, IAccessControl accessControl, ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.CreateLogger<SupportPackageCreationRunner>();
        _cliSessionFactory = cliSessionFactory;
        _userExecutorServiceFactory = userExecutorServiceFactory;
        _systemExecutorServiceWrapperFactory = systemExecutorServiceWrapperFactory;
        _dateTimeInstance = dateTimeInstance;
        _attachmentZipperWrapper = attachmentZipperWrapper;
        _attachmentPatternParserWrapper = attachmentPatternParserWrapper;
        _accessControl = accessControl;
        _loggerFactory = loggerFactory;
    }

    /// <summary>
    /// Read-only wrapper over the live list, so it also shows zips added after it was read.
    /// </summary>
    public IReadOnlyList<string> ResultingZips => _resultingZips.AsReadOnly();

    public async Task Run(ArgumentProperties argumentProperties, IGeneralSettings applicationProperties)
    {
        // Created before either step, so both steps work on the same session id and file list.
        var session = _cliSessionFactory.Create(argumentProperties, applicationProperties);

        try
        {
            // Only SystemServiceException is caught here, including the one thrown when retries
            // end, so a timed-out system step still lets the user preconditions and zipping run.
            // Any other exception ends Run.
            await RunSystemContextPreconditions(argumentProperties, applicationProperties, session);
        }
        catch (SystemServiceException ex)
        {
            _logger.LogError(ex, "Got SystemServiceException with the following data. It may be that no or a limited amount of the preconditions have been executed.");
        }

        // Exceptions from here propagate to the caller of Run and skip the success log.
        await RunInSynchronizedContext(session);

        _logger.LogInformation($"Run finished. Support package {argumentProperties.PackageId.Id} created.");
    }

    private async Task RunInSynchronizedContext(CliSession cliSession)
    {
        _logger.LogDebug("Starting user context precondition execution.");

        // Fixed name shared by every process running this code, so all of them contend for the
        // same semaphore.
        var mutexId = "326DEAB5-C89B-41AB-9484-C902CA377891";

        try
        {
            // On Windows the Global\ prefix puts the name in the machine-wide namespace, so
            // processes in other user sessions see the same object.
            var mutexName = "Global\\{" + mutexId + "}";

            // An initial and maximum count of 1 makes the semaphore act as a lock. If the named
            // semaphore already exists, it is opened and these counts are ignored.
            using var semaphoreObject = new Semaphore(1, 1, mutexName);
            var acquired = false;

            try
            {
                _logger.LogDebug("Acquiring semaphore ... ");
                // After ten minutes the run proceeds even if another holder still has the
                // semaphore; it then does not release what it never acquired.
                acquired = semaphoreObject.WaitOne(TimeSpan.FromMinutes(BifSemaphoreTimeoutInMinutes));
                _logger.LogDebug("...semaphore acquired.");

                await RunSynchronized(cliSession);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "The following unexpected exception occured.");
                throw;
            }
            finally
            {
                _logger.LogDebug("Releasing semaphore.");
                // Releasing without having acquired would push the count above its maximum of 1
                // and throw SemaphoreFullException, which is why the flag guards the release.
                if (acquired) semaphoreObject.Release();
                _logger.LogDebug("Semaphore released.");
            }
        }
        catch (Exception e)
        {
            // Rethrown, so a package that was not built is not reported as created.
            _logger.LogError(e, "Could not acquire semaphore.");
            throw;
        }
    }

    /// <summary>
    /// The user executors' task completes before the files are resolved, the file list is complete
    /// before zipping, and access is granted only to zips already built.
    /// </summary>
    private async Task RunSynchronized(CliSession cliSession)
    {
        _logger.LogInformation("Running user space preconditions.");
        await _userExecutorServiceFactory.Create(_loggerFactory).RunUserServiceExecutors(cliSession.SupportPackage.UserServiceDescriptors);
            
        _logger.LogInformation("Getting list of files for support package.");
        // Fin is passed as the vehicle id argument of the pattern parser.
        cliSession.AttachmentFileList.AddFromSupportPackage(
            cliSession.SupportPackage,
            _attachmentPatternParserWrapper,
            cliSession.SessionId,
            cliSession.ZipParameters.Fin);

        _logger.LogInformation("Zipping distinct list of files for support package.");
        // Null or 0, for example MaxSegmentSize 0, gives one archive and one path. Any other
        // value, for example 50 or a negative number, makes ZipFiles return several paths.
        if (cliSession.ZipParameters.MaxSegmentSize is null or 0)
        {
            _logger.LogInformation("Calling CreateSingleZip() for ATS.");
                
            _resultingZips.Add(
                await _attachmentZipperWrapper.CreateSingleZip(
                    cliSession.AttachmentFileList.AllFilesDistinct(), cliSession.ZipParameters));
        }
        else
        {
            _logger.LogInformation("Calling ZipFiles() for ALOA.");
                
            _resultingZips.AddRange(
                await _attachmentZipperWrapper.ZipFiles(
                    cliSession.AttachmentFileList.AllFilesDistinct(), cliSession.ZipParameters));
        }
            
        _logger.LogInformation("Setting full access rights to all support package files.");
        // An exception from GrantAccess stops the loop, leaves later zips unchanged, and
        // propagates out of the semaphore block.
        _resultingZips.ForEach(_accessControl.GrantAccess);
    }

    private async Task RunSystemContextPreconditions(ArgumentProperties argumentProperties,
        IGeneralSettings applicationProperties, CliSession session)
    {
        _logger.LogDebug("Starting system context precondition execution.");

        // This deadline is checked after each failed attempt. For example, a Timeout of 2 minutes
        // at 10:00 stops retrying at the first failure after 10:02, which is roughly 24 attempts
        // if each one fails at once.
        var endDateTime = _dateTimeInstance.Now.Add(argumentProperties.Timeout ?? TimeSpan.FromDays(BifDefaultTimeOutInDays));

        // The same span also starts the token's timer, which cancels on its own when the span
        // elapses, even during a wait between attempts.
        using var cancellationTokenSource = new CancellationTokenSource(argumentProperties.Timeout ?? TimeSpan.FromDays(BifDefaultTimeOutInDays));

        // Retries forever every five seconds on SystemServiceException; only cancellation ends the
        // loop, and ExecuteAndCaptureAsync returns the outcome instead of throwing. A failed
        // outcome is handed to Run as a SystemServiceException.
        var outcome = await Policy.Handle<SystemServiceException>()
            .WaitAndRetryForeverAsync(
                retryAttempt => TimeSpan.FromSeconds(BifRetryWaitTimeInSeconds),
                (exception, timespan) =>
                {
                    // Cancelling here makes the coming wait end at once, so the loop stops with a
                    // failed outcome instead of sleeping another five seconds.
                    if (endDateTime.CompareTo(_dateTimeInstance.Now) <= 0)
                    {
                        cancellationTokenSource.Cancel();
                        _logger.LogError("Could not reach system context service. Stopping to retry now.");
                    }
                    else
                    {
                        _logger.LogError($"Could not reach system context service. Retrying in {BifRetryWaitTimeInSeconds} seconds.");
                    }
                }).ExecuteAndCaptureAsync(async cancellationToken =>
            {
                // A new wrapper is built from the configured BaseAddress for every attempt. An
                // exception other than SystemServiceException is not retried; it is captured at
                // once as a failure.
                await _systemExecutorServiceWrapperFactory
                    .Create(_loggerFactory, applicationProperties.BaseAddress)
                    .RunSystemServiceExecutors(argumentProperties.PackageId, session.SessionId);
            }, cancellationTokenSource.Token);
        // FinalException becomes the inner exception, so Run's log shows why the attempts ended,
        // for example through cancellation or the last service error.
        if (outcome.Outcome == OutcomeType.Failure)
            throw new SystemServiceException("System context preconditions were not executed.", outcome.FinalException);
    }
}
