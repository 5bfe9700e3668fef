// Hands one support package file to the distributor through UploadJobEngine and prints the
// job and meta files it wrote. Run it from the repository root: the shipped settings name the
// distributor relative to it. Argument: the package file.
using Microsoft.Extensions.Logging.Abstractions;
using SupportPackagesShared.DataTypes;
using UploadJobEngineWrapper;

string packageFile = Path.GetFullPath(args[0]);
// The job folder (UploadJobTargetFolder in the settings) is the distributor's and exists where it
// is installed; the engine does not create it.
const string JobFolder = "/tmp/SupportTool/UploadJobs";
Directory.CreateDirectory(JobFolder);
var meta = new Meta(1, new Payload(Guid.NewGuid(), "SupportPackage", "example", Environment.MachineName, "WDD123456789",
    DateTime.UtcNow.ToString("O"), new Dictionary<string, string> { ["file"] = Path.GetFileName(packageFile) }));

bool handedOver = new UploadJobEngine(NullLoggerFactory.Instance).UploadInBackground(new SupportPackageFile(packageFile), meta);

Console.WriteLine($"Handed over: {handedOver}");
foreach (var file in new DirectoryInfo(JobFolder).GetFiles().OrderBy(f => f.LastWriteTime).TakeLast(2))
{
    Console.WriteLine($"{file.FullName}: {File.ReadAllText(file.FullName)}");
}
