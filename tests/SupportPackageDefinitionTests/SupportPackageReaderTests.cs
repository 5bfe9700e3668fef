/*
 * Builds the reader the way the application composes it: a parser over a settings record, and a
 * converter whose condition converter shares a single SessionIdInfuser. It then reads the shipped
 * package file from the test output folder. The tests check that the session id reaches the
 * precondition parameters and the system descriptor, that file-set limits are read, and that an
 * unknown package id and a file breaking the schema raise their own exceptions.
 */
using Microsoft.Extensions.Logging.Abstractions;
using SupportPackageCreator.App.Domain;
using SupportPackageCreator.App.Interfaces;
using SupportPackageCreator.Crosscutting.Exceptions;
using SupportPackageCreator.Infrastructure.SupportPackage;

namespace SupportPackageDefinitionTests;

public class SupportPackageReaderTests
{
    /// <summary>
    /// Only the two file paths vary between tests; the schema path defaults to a file name resolved
    /// against the working directory.
    /// </summary>
    private sealed record Settings(string SupportPackagesConfiguration, string SupportPackagesConfigurationSchema = "supportpackages.xsd") : IGeneralSettings
    {
        public string BaseAddress => "http://localhost:5000/";
        public int DefaultTimeoutInMinutes => 1;
        public string DeviceInfoFilePath => string.Empty;
    }

    private static SupportPackageReader Reader(string configuration = "supportpackages.xml")
    {
        // The same infuser instance goes to both converters.
        var infuser = new SessionIdInfuser();
        return new SupportPackageReader(
            new SupportPackagesParser(new Settings(configuration), NullLoggerFactory.Instance),
            new SupportPackageConverter(new ConditionConverter(infuser), infuser));
    }

    [Fact]
    public void ShippedPackageComesWithFileSetsAndPreconditionsForTheSession()
    {
        // The lowercase id still finds the package that the other tests request as "DIAGNOSIS", so
        // the lookup is expected to ignore case.
        var package = Reader().Read(new PackageId("diagnosis"), new SessionId("S-42"));

        var system = Assert.Single(package.SystemServiceDescriptors);
        var user = Assert.Single(package.UserServiceDescriptors);
        Assert.Contains("S-42", system.ExecutableParameters.Parameters);
        Assert.Equal("S-42", system.SessionId.Id);
        Assert.Contains("S-42", user.ExecutableParameters.Parameters);
        // The path keeps the shipped root, because this test reads the file without rewriting it.
        Assert.Equal("/tmp/SupportTool/Preconditions/user.txt", user.OutputRedirectionPath);
        var logs = package.FileSets.First().IncludeFileSets.Single();
        Assert.Equal((20, 104857600L, TimeSpan.FromDays(30)), (logs.Limit!.Value, logs.MaxFileSizeInBytes!.Value, logs.Range!.Value));
        // The last file set's include entry has no count limit, so Limit stays null.
        Assert.Null(package.FileSets.Last().IncludeFileSets.Single().Limit);
    }

    [Fact]
    public void UnknownPackageIsNotFound()
    {
        Assert.Throws<PackageNotFoundException>(() => Reader().Read(new PackageId("NOPE"), new SessionId()));
    }

    [Fact]
    public void FileBreakingTheSchemaIsInvalid()
    {
        string file = Path.GetTempFileName();
        // The copy differs only in the user context value, which the schema is expected to reject;
        // the finally block deletes the copy even when the assertion fails.
        File.WriteAllText(file, File.ReadAllText("supportpackages.xml").Replace("context=\"user\"", "context=\"admin\""));
        try
        {
            Assert.Throws<ValidationFailedException>(() => Reader(file).Read(new PackageId("DIAGNOSIS"), new SessionId()));
        }
        finally
        {
            File.Delete(file);
        }
    }
}
