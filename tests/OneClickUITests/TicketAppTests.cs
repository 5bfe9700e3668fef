using System.Diagnostics;
using Autofac;
using OneClick.Application;
using OneClick.Application.DiagnosisDeviceInformation.Interfaces;
using OneClick.Application.Navigation.NavigationPageViewModels.Transfer;
using OneClick.Application.Navigation.NavigationPageViewModels.Transfer.TransferErrorModal;
using OneClick.Application.ZalveTia.Interfaces;
using OneClick.Application.ZalveTia.Submission;
using OneClick.Domain.Contexts.Submission;
using OneClick.Domain.Contexts.TicketData;
using OneClick.Infrastructure.ZalveTia;
using OneClickUI;
using OneClickUI.IoC;
using OneClickUI.Wiring;
using SupportToolSystemWrapper.Interfaces;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OneClickUITests;

/// <summary>
/// The stand-ins the ticket app talks to, at the addresses its shipped settings name: the
/// diagnosis platform API (at DPAPI_PORT) and the ticket backend. The app's settings name the
/// support package tools relative to the repository root, where the tests run.
/// </summary>
public sealed class StandIns : IDisposable
{
    private readonly List<Process> _processes = [];
    /// <summary>
    /// Kept so Dispose can put the process's current directory back.
    /// </summary>
    private readonly string _originalDirectory = Environment.CurrentDirectory;

    public StandIns()
    {
        Environment.SetEnvironmentVariable("DPAPI_PORT", "5098");
        Start("DiagnosisPlatformApi.dll --urls http://localhost:5098");
        Start("TicketBackend.dll --urls http://localhost:5095");
        // Walks up to the folder holding SupportTool.sln, since the app's settings name the
        // support package tools relative to it.
        var directory = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(directory.FullName, "SupportTool.sln"))) directory = directory.Parent!;
        Environment.CurrentDirectory = directory.FullName;
        // The folder the submission writes its upload job files to; SubmitSendsThePackage reads
        // them back from here.
        Directory.CreateDirectory("/tmp/SupportTool/UploadJobs");
    }

    private void Start(string arguments)
    {
        var process = Process.Start(new ProcessStartInfo("dotnet", arguments)
        {
            WorkingDirectory = AppContext.BaseDirectory,
            UseShellExecute = false,
            RedirectStandardOutput = true
        })!;
        string? line;
        while ((line = process.StandardOutput.ReadLine()) != null && !line.Contains("Now listening"))
        {
        }
        Task.Run(() => process.StandardOutput.ReadToEnd());
        _processes.Add(process);
    }

    public void Dispose()
    {
        Environment.CurrentDirectory = _originalDirectory;
        _processes.ForEach(process => process.Kill());
    }
}

public class TicketAppTests(StandIns standIns) : IClassFixture<StandIns>
{
    private sealed class Arguments(params string[] arguments) : IEnvironment
    {
        /// <summary>
        /// The program name comes first, as in Environment.GetCommandLineArgs, so the app's
        /// argument handling sees the test's arguments after it.
        /// </summary>
        public string[] GetCommandLineArgs() => ["OneClickUI.dll", .. arguments];
    }

    private sealed class Browser : ISubmitPreparedTicketService
    {
        public List<string> Opened { get; } = [];
        /// <summary>
        /// Records the ticket URL instead of opening a browser.
        /// </summary>
        public void Submit(XssTicketUrl ticketUrl) => Opened.Add(ticketUrl.Url);
    }

    private sealed class Dialogs : IUiThreadDispatcherService
    {
        public List<TransferErrorModalViewModel> Shown { get; } = [];
        /// <summary>
        /// Records the dialog's view model instead of showing it on a UI thread.
        /// </summary>
        public void ShowTransferErrorDialog(TransferErrorModalViewModel viewModel) => Shown.Add(viewModel);
    }

    private readonly Browser _browser = new();
    private readonly Dialogs _dialogs = new();

    /// <summary>
    /// The app's container, started as App does (and, as there, never disposed: it owns the
    /// app's one logger factory), with the command line, the browser and the UI
    /// thread of a test.
    /// </summary>
    private async Task<IContainer> StartedApp(string[] arguments, Action<ContainerBuilder>? more = null)
    {
        var builder = new ContainerBuilderFactory(new EnvironmentGetter()).CreateContainerBuilder();
        // Registered after the app's own services, these fakes are what Autofac resolves, because
        // its last registration wins by default.
        builder.RegisterInstance<IEnvironment>(new Arguments(arguments));
        builder.RegisterInstance<ISubmitPreparedTicketService>(_browser);
        builder.RegisterInstance<IUiThreadDispatcherService>(_dialogs);
        // Lets a test swap further services the same way, as the refused-ticket test does with the
        // client settings.
        more?.Invoke(builder);
        var container = builder.Build();
        // Platform and country are found first, because both configuration steps below need them.
        var platform = await container.Resolve<IPlatformIdService>().GetPlatform();
        bool inChina = await container.Resolve<ICountryIsoService>().IsChinaTheCurrentCountry();
        new CreateConfigurationHelper().AddConfigurationEntityToConfigurationService(container, platform, inChina);
        new CreateConfigurationHelper().SetPlatformInfoToWizardSettings(container, platform);
        return container;
    }

    /// <summary>
    /// Runs the app's preparation, requires that it shows no error, and returns the first page,
    /// which must be the transfer page.
    /// </summary>
    private static async Task<TransferPageViewModel> PreparedFirstPage(IContainer container)
    {
        var preparer = container.Resolve<ApplicationPrepareService>();
        await preparer.Prepare();
        Assert.Null(preparer.ErrorMessageToDisplay);
        return Assert.IsType<TransferPageViewModel>(preparer.FirstPageNavigationViewModel!.CurrentPage);
    }

    [Fact]
    public async Task PrepareFillsTheTicketFromTheArgumentsAndYieldsTheSubmitPage()
    {
        // --cid and --catid become the main component id, and --ec the incident's error code.
        var container = await StartedApp(["--cid=ENGINE-CONTROL", "--catid=POWERTRAIN", "--ec=P0420"]);

        await PreparedFirstPage(container);

        var ticket = container.Resolve<ITicketData>();
        Assert.Equal(new MainComponentId("ENGINE-CONTROL", "POWERTRAIN"), ticket.MainComponentId);
        Assert.Equal("P0420", ticket.Incident!.ErrorCode);
        // The deeplink is the configured support package address followed by the deeplink id.
        Assert.Equal("http://localhost:5096/supportpackages/" + ticket.AttachmentLink!.DeeplinkId, ticket.AttachmentLink.Deeplink);
        // On this platform the hardware id is /etc/machine-id, trimmed and upper-cased.
        Assert.Equal(File.ReadAllText("/etc/machine-id").Trim().ToUpperInvariant(), ticket.DiagnosisDeviceData!.HardwareId);
        Assert.Equal("Diagnosis", ticket.SourceApplication!.Label);
    }

    [Fact]
    public async Task SubmitSendsThePackagePreparesTheTicketAndOpensIt()
    {
        var container = await StartedApp(["--cid=ENGINE-CONTROL", "--ec=P0420"]);
        var page = await PreparedFirstPage(container);

        await page.SubmitCommand.ExecuteAsync(null);

        Assert.Equal(SpinnerState.Success, page.SpinnerState);
        Assert.StartsWith("http://localhost:5095/xss/tickets/", page.TicketUrl);
        // The ticket URL is opened exactly once.
        Assert.Equal([page.TicketUrl!], _browser.Opened);
        var deeplinkId = container.Resolve<ITicketData>().AttachmentLink!.DeeplinkId;
        var jobs = Directory.GetFiles("/tmp/SupportTool/UploadJobs", "*.job").Select(File.ReadAllText);
        // Some job file must start with the package path, which is named after the ticket's
        // deeplink id.
        Assert.Contains(jobs, job => job.StartsWith($"/tmp/SupportTool/SupportPackages/OneClick_{deeplinkId}"));
    }

    [Fact]
    public async Task RefusedTicketEndsInErrorAndShowsTheTransferErrorDialog()
    {
        var container = await StartedApp(["--cid=ENGINE-CONTROL"], builder => builder.RegisterInstance<IZalveTiaClientSettings>(
            new ZalveTiaClientSettings("http://localhost:5095/", "http://localhost:5095/", "http://localhost:5096/supportpackages/", "OneClick", "", 500, 10000)));
        var page = await PreparedFirstPage(container);

        await page.SubmitCommand.ExecuteAsync(null);

        Assert.Equal(SpinnerState.Error, page.SpinnerState);
        Assert.Empty(_browser.Opened);
        // The dialog shown once must be the very view model the page exposes.
        Assert.Same(page.TransferErrorModalViewModel, Assert.Single(_dialogs.Shown));
        Assert.Equal("Ticket data invalid", page.TransferErrorModalViewModel!.ErrorMessage);
    }
}
