/*
 * Tests ticket preparation through an Autofac container registered the way the ticket app
 * registers it. The sign-in factory is initialized against a backend process started on a fixed
 * port, and IRequestBodyCreator and IZalveTiaClient then build request bodies and fetch ticket
 * URLs from it. TicketBackend is a class fixture, so it starts once for these tests and is killed
 * afterwards. Test parallelization is disabled for the assembly. Several tests replace parts of
 * the container: the simulated client, a sign-in that counts token refreshes, or a local
 * HttpListener that answers 401. They then check the reported error code and that tokens are
 * refreshed exactly once.
 */
using System.Diagnostics;
using System.Net;
using Autofac;
using OneClick.Application.Authentication.Interfaces;
using OneClick.Application.Common.Exceptions;
using OneClick.Application.ZalveTia.Interfaces;
using OneClick.CrossCutting;
using OneClick.Domain.Contexts.TicketData;
using OneClick.Infrastructure.Authentication;
using OneClick.Infrastructure.OperatingSystem;
using OneClick.Infrastructure.ZalveTia;
using OneClick.Infrastructure.ZalveTia.Fake;
using OpenIdConnect.Enums;
using OpenIdConnect.Interfaces;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TicketTests;

/// <summary>
/// The ticket backend stand-in, started once for the tests.
/// </summary>
public sealed class TicketBackend : IDisposable
{
    /// <summary>
    /// The same address serves both the sign-in settings and the ticket URLs registered in
    /// Container.
    /// </summary>
    public const string Address = "http://localhost:5097/";
    private readonly Process _process;

    public TicketBackend()
    {
        _process = Process.Start(new ProcessStartInfo("dotnet", $"TicketBackend.dll --urls {Address}")
        {
            WorkingDirectory = AppContext.BaseDirectory,
            UseShellExecute = false,
            RedirectStandardOutput = true
        })!;
        string? line;
        // This blocks until the backend prints a line containing "Now listening", so no test calls
        // it too early. If the output ends first, the line is null and the loop stops anyway.
        while ((line = _process.StandardOutput.ReadLine()) != null && !line.Contains("Now listening"))
        {
        }
        // Standard output keeps draining in the background, so the backend does not block on a
        // full pipe once nothing else reads it.
        Task.Run(() => _process.StandardOutput.ReadToEnd());
    }

    public void Dispose()
    {
        _process.Kill();
        _process.WaitForExit();
    }
}

public class TicketPreparationTests(TicketBackend backend) : IClassFixture<TicketBackend>
{
    /// <summary>
    /// inChina sets the device flag that selects the China endpoint, and each call creates a new
    /// attachment Guid.
    /// </summary>
    private static TicketData Ticket(bool inChina = false) => new()
    {
        MainComponentId = new MainComponentId("ENGINE-CONTROL"),
        Incident = new Incident("P0420", ["Catalyst below threshold", "Sensor 2 slow"]),
        Workshop = new Workshop("OUTLET-4711"),
        UsersInfo = new UsersInfo(new AuthenticatedUser("mechanic01")),
        DiagnosisDeviceData = new DiagnosisDeviceData("SN-1", "HW-1", inChina),
        VehicleData = new VehicleData("WDD1234567890", null),
        AttachmentLink = new AttachmentLink(Guid.NewGuid(), "http://localhost:5096/supportpackages/abc")
    };

    /// <summary>
    /// Registers the ZalveTia client and the sign-in as the ticket app's container does.
    /// </summary>
    private static IContainer Container(string supportEntry = "reasonForCallDiagnosis", bool simulation = false, Action<ContainerBuilder>? more = null)
    {
        var builder = new ContainerBuilder();
        builder.AddInfrastructureAuthentication();
        builder.AddInfrastructureOperatingSystem();
        // The simulation registration takes the place of the real client registration, so the fake
        // controller answers instead of the backend.
        if (simulation) builder.AddInfrastructureZalveTiaForSimulation(); else builder.AddInfrastructureZalveTia();
        // The sign-in points at the backend address, so Initialize below needs the fixture's
        // process to be running.
        builder.RegisterInstance<IOpenIdConnectServiceFactorySettings>(new OpenIdConnectServiceFactorySettings(
            TicketBackend.Address, "oneclick", 3600, "authorize", "logout", "revoke", "token", "userinfo",
            new RefreshTokenUserSettingsStore(OpenIdConnectEnvironment.Int)));
        builder.RegisterInstance<IZalveTiaClientSettings>(new ZalveTiaClientSettings(
            TicketBackend.Address, TicketBackend.Address, "http://localhost:5096/supportpackages/", "OneClick/Test", supportEntry, 500, 10000));
        // Extra registrations run after the defaults, and Autofac resolves the last registration
        // of a service, so a test can replace the settings or the sign-in factory.
        more?.Invoke(builder);
        var container = builder.Build();
        // Initialization finishes synchronously before the container is returned, so any client
        // resolved from it already has an initialized sign-in.
        container.Resolve<IOpenIdConnectServiceFactory>().Initialize().GetAwaiter().GetResult();
        return container;
    }

    [Fact]
    public async Task TicketBecomesItsBodyAndComesBackAsUrl()
    {
        using var container = Container();

        // Ticket() builds an equal ticket for each call, so the body and the URL describe the same
        // data.
        var body = await container.Resolve<IRequestBodyCreator>().CreateRequestBody(Ticket());
        var url = await container.Resolve<IZalveTiaClient>().PrepareTicketAsync(Ticket());

        Assert.Equal(("ENGINE-CONTROL", "P0420", "OUTLET-4711", "mechanic01", "OneClick/Test"),
            (body.ServiceId, body.ErrorCode, body.Context.OutletId, body.Context.UserId, body.Context.SourceSystemPath));
        Assert.Contains(" - Sensor 2 slow", body.TechnicalErrorMessage);
        // Five fields in this order; the URL below ends with fields=5, which matches that count.
        Assert.Equal(["supportEntry", "systemNumber", "hardwareId", "vin", "link"], body.Fields.Select(f => f.Id));
        Assert.StartsWith(TicketBackend.Address + "xss/tickets/", url.Url);
        // The query carries the service id from MainComponentId.
        Assert.EndsWith("serviceId=ENGINE-CONTROL&fields=5", url.Url);
    }

    [Fact]
    public async Task TicketOfDeviceInChinaGoesToTheChinaEndpoint()
    {
        using var container = Container();

        var url = await container.Resolve<IZalveTiaClient>().PrepareTicketAsync(Ticket(inChina: true));

        Assert.StartsWith(TicketBackend.Address + "xss/tickets/", url.Url);
    }

    [Fact]
    public async Task RefusedBodyGivesItsCodeAndInvalidFields()
    {
        // An empty support entry is expected to make both endpoints refuse the body with status
        // 400.
        using var container = Container(supportEntry: "");
        var client = container.Resolve<IZalveTiaClient>();

        var refused = await Assert.ThrowsAsync<TicketRequestFailedException>(() => client.PrepareTicketAsync(Ticket()));
        var refusedInChina = await Assert.ThrowsAsync<TicketRequestFailedException>(() => client.PrepareTicketAsync(Ticket(inChina: true)));

        Assert.Equal(400, refused.ErrorCode);
        Assert.Contains("Invalid field: supportEntry/questionReference: reasonForCall. Code: 12.", refused.Content);
        // The China answer has a status code and a message, but no list of invalid fields.
        Assert.Equal(400, refusedInChina.ErrorCode);
        Assert.Contains("The support entry is mandatory.", refusedInChina.Message);
        Assert.Equal(string.Empty, refusedInChina.Content);
    }

    /// <summary>
    /// One object serves as both the factory and the service, and Instance returns itself, so every
    /// refresh requested through the factory goes through the counter. Initialize does nothing,
    /// because CountRefreshes initializes the wrapped factory before wrapping it.
    /// </summary>
    private sealed class CountingSignIn(IOpenIdConnectService signIn) : IOpenIdConnectServiceFactory, IOpenIdConnectService
    {
        public int Refreshes { get; private set; }
        public IOpenIdConnectService Instance => this;
        public Task Initialize() => Task.CompletedTask;
        public Task<RefreshTokenResult> RefreshTokens()
        {
            Refreshes++;
            return signIn.RefreshTokens();
        }
        public Task<HttpClient> GetAuthenticatedHttpClient(HttpClientHandler handler) => signIn.GetAuthenticatedHttpClient(handler);
    }

    /// <summary>
    /// Registers the sign-in behind a counter of its token refreshes.
    /// </summary>
    private static void CountRefreshes(ContainerBuilder builder, Action<CountingSignIn> created) => builder.Register(c =>
    {
        // A real factory is built from the registered settings and initialized synchronously
        // inside the registration.
        var factory = new OpenIdConnectServiceFactory(c.Resolve<IOpenIdConnectServiceFactorySettings>());
        factory.Initialize().Wait();
        var signIn = new CountingSignIn(factory.Instance!);
        // The callback hands this instance to the test. SingleInstance below means the client uses
        // the same counter the test reads.
        created(signIn);
        return signIn;
    }).As<IOpenIdConnectServiceFactory>().SingleInstance();

    [Fact]
    public async Task SimulatedUnauthorizedAnswerRefreshesTheTokensOnceThenFails()
    {
        // GeneralDelay is static, so setting it to 0 also stays in effect for later tests in this
        // process.
        SimulationSettings.GeneralDelay = 0;
        CountingSignIn? signIn = null;
        using var container = Container(simulation: true, more: builder => CountRefreshes(builder, created => signIn = created));
        // Running the selection command sets the fake controller to answer with its 401 result.
        var selection = new ZalveTiaApiFakeResultViewModel("401", ZalveTiaApiFakeResult.Http401Unauthorized, container.Resolve<ZalveTiaApiFakeController>());
        selection.SelectResponseCommand.Execute(null);

        var failure = await Assert.ThrowsAsync<TicketRequestFailedException>(() => container.Resolve<IZalveTiaClient>().PrepareTicketAsync(Ticket()));

        Assert.Equal(401, failure.ErrorCode);
        // Exactly one refresh is expected before the 401 is reported, not repeated refreshes.
        Assert.Equal(1, signIn!.Refreshes);
    }

    [Fact]
    public async Task UnauthorizedAnswerWithoutBodyRefreshesTheTokensOnceThenFails()
    {
        const string refusing = "http://localhost:5094/";
        // The listener answers every request with 401 and an empty body. Its loop ends once the
        // listener stops, and exceptions are swallowed only after listening has ended.
        using var listener = new HttpListener();
        listener.Prefixes.Add(refusing);
        listener.Start();
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                try
                {
                    var context = await listener.GetContextAsync();
                    context.Response.StatusCode = 401;
                    context.Response.Close();
                }
                catch (Exception) when (!listener.IsListening) { }
            }
        });
        CountingSignIn? signIn = null;
        using var container = Container(more: builder =>
        {
            CountRefreshes(builder, created => signIn = created);
            // This settings registration comes after the default one, so both ticket URLs point at
            // the listener.
            builder.RegisterInstance<IZalveTiaClientSettings>(new ZalveTiaClientSettings(
                refusing, refusing, "http://localhost:5096/supportpackages/", "OneClick/Test", "reasonForCallDiagnosis", 500, 10000));
        });

        var failure = await Assert.ThrowsAsync<TicketRequestFailedException>(() => container.Resolve<IZalveTiaClient>().PrepareTicketAsync(Ticket()));

        Assert.Equal(401, failure.ErrorCode);
        Assert.Equal(1, signIn!.Refreshes);
    }

    [Fact]
    public async Task TicketWithoutMainComponentIsInsufficient()
    {
        using var container = Container();
        var ticket = Ticket();
        // The null-forgiving operator lets the test remove the main component despite the
        // non-nullable type.
        ticket.MainComponentId = null!;

        await Assert.ThrowsAsync<TicketDataInsufficientException>(() => container.Resolve<IZalveTiaClient>().PrepareTicketAsync(ticket));
    }
}
