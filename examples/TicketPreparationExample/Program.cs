// Prepares one ticket through ZalveTiaClient, registered as the ticket app's container does,
// and prints the ticket URL. Arguments: the ticket backend's base URL, and "china" for a device
// located in China (the backend's China endpoint).
using Autofac;
using OneClick.Application.Authentication.Interfaces;
using OneClick.Application.ZalveTia.Interfaces;
using OneClick.Domain.Contexts.TicketData;
using OneClick.Infrastructure.Authentication;
using OneClick.Infrastructure.OperatingSystem;
using OneClick.Infrastructure.ZalveTia;
using OpenIdConnect.Enums;

// The default base URL ends with a slash.
string baseUrl = args.Length > 0 ? args[0] : "http://localhost:5095/";
// Only an exact, lower-case "china" marks the device as in China.
bool inChina = args.Length > 1 && args[1] == "china";

var containerBuilder = new ContainerBuilder();
containerBuilder.AddInfrastructureAuthentication();
containerBuilder.AddInfrastructureOperatingSystem();
containerBuilder.AddInfrastructureZalveTia();
// Sign-in uses the same base URL as the ticket backend.
containerBuilder.RegisterInstance<IOpenIdConnectServiceFactorySettings>(new OpenIdConnectServiceFactorySettings(
    baseUrl, "oneclick", 3600, "authorize", "logout", "revoke", "token", "userinfo",
    new RefreshTokenUserSettingsStore(OpenIdConnectEnvironment.Int)));
// The ticket backend's base URL is passed twice.
containerBuilder.RegisterInstance<IZalveTiaClientSettings>(new ZalveTiaClientSettings(
    baseUrl, baseUrl, "http://localhost:5096/supportpackages/", "OneClick/Example", "reasonForCallDiagnosis", 500, 10000));
// Disposing the container at the end also disposes the instances it owns.
using var container = containerBuilder.Build();

// The sign-in's Instance stays null until Initialize has run, so this comes before the ticket is
// prepared.
await container.Resolve<IOpenIdConnectServiceFactory>().Initialize();
// The ticket is filled by hand with fixed sample values.
var ticket = new TicketData
{
    MainComponentId = new MainComponentId("ENGINE-CONTROL"),
    Incident = new Incident("P0420", ["Catalyst system efficiency below threshold"]),
    Workshop = new Workshop("OUTLET-4711"),
    UsersInfo = new UsersInfo(new AuthenticatedUser("mechanic01")),
    DiagnosisDeviceData = new DiagnosisDeviceData("SN-1234", Environment.MachineName, inChina),
    VehicleData = new VehicleData("WDD1234567890", "ECU-7"),
    SourceApplication = new SourceApplication("Example")
};

var ticketUrl = await container.Resolve<IZalveTiaClient>().PrepareTicketAsync(ticket);
Console.WriteLine(ticketUrl.Url);
