// Builds one DIAGNOSIS support package through CreateSupportPackageEngine and prints its
// parts. Run it from the repository root: the shipped settings name the CLI's launcher relative to
// it. Arguments: the diagnosis platform API's base URL, the package id and the split size in bytes.
using Microsoft.Extensions.Logging.Abstractions;
using SupportPackageCreationWrapper;

string dpApiBaseUrl = args.Length > 0 ? args[0] : "http://localhost:5090";
string packageId = args.Length > 1 ? args[1] : "DIAGNOSIS";
int splitSize = args.Length > 2 ? int.Parse(args[2]) : 0;

var engine = new CreateSupportPackageEngine(NullLoggerFactory.Instance, dpApiBaseUrl, string.Empty);
var parts = await engine.CreateSupportPackage(packageId, null, [], splitSize, 2, null);

foreach (var part in parts)
{
    Console.WriteLine($"{part.Path} ({new FileInfo(part.Path).Length} bytes)");
}
