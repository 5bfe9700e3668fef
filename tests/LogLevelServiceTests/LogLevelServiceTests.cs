using System.Diagnostics;
using SupportTool.LogLevel.Change;
using SupportTool.LogLevel.Change.Exceptions;
using SupportTool.LogLevel.Info;
using SupportTool.LogLevel.Service.Helpers;

namespace LogLevelServiceTests;

/// <summary>
/// Starts the built service with mono-service from a copy of its folder whose settings point at a
/// temporary folder, and requests changes through Manager, as a client does.
/// </summary>
public sealed class RunningService : IDisposable
{
    public RunningService()
    {
        Root = Path.Combine(Path.GetTempPath(), "loglevel-" + Guid.NewGuid().ToString("N"));
        string service = Path.Combine(Root, "service");
        Directory.CreateDirectory(Path.Combine(service, "LogLevels"));
        foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory).Where(f => !Path.GetFileName(f).StartsWith("SupportToolLogLevelService.exe.config")))
        {
            File.Copy(file, Path.Combine(service, Path.GetFileName(file)));
        }
        foreach (var file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LogLevels")))
        {
            File.Copy(file, Path.Combine(service, "LogLevels", Path.GetFileName(file)));
        }

        File.WriteAllText(Path.Combine(service, "SupportToolLogLevelService.exe.config"),
            File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SupportToolLogLevelService.exe.config")).Replace("/tmp/SupportTool", Root));
        File.WriteAllText(Path.Combine(service, "LogLevelConfiguration.xml"),
            File.ReadAllText(Path.Combine(service, "LogLevelConfiguration.xml")).Replace("/tmp/SupportTool", Root).Replace("</LogLevelConfiguration>", $@"
  <loglevel level=""3"">
    <application name=""Broken"">
      <preconditions>
        <execute binary=""{Root}/no-such-program"" wait-for-exit=""true"" />
      </preconditions>
      <tasks>
        <copy source=""LogLevels/debug.config"" target=""{Root}/LogLevel/config/logging.config"" />
      </tasks>
    </application>
  </loglevel>
</LogLevelConfiguration>"));

        ChangeFile = Path.Combine(Root, "LogLevel", "LogLevelChange.txt");
        InfoFile = Path.Combine(Root, "LogLevel", "LogLevelInfo.txt");
        _service = Process.Start(new ProcessStartInfo("mono-service", $"--no-daemon -d:{service} -l:{Path.Combine(Root, "service.lock")} SupportToolLogLevelService.exe")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true
        })!;
        string? line;
        while ((line = _service.StandardOutput.ReadLine()) != null && !line.Contains("Running in watch mode"))
        {
        }
        Task.Run(() => _service.StandardOutput.ReadToEnd());
        // The watcher starts watching the folder right after it says so; give it that moment.
        Thread.Sleep(1000);
    }

    private readonly Process _service;

    public string Root { get; }
    public string ChangeFile { get; }
    public string InfoFile { get; }
    public string Target => Path.Combine(Root, "LogLevel", "config", "logging.config");

    public void Dispose()
    {
        _service.Kill();
        _service.WaitForExit();
        Directory.Delete(Root, true);
    }
}

public class LogLevelServiceTests(RunningService service) : IClassFixture<RunningService>
{
    /// <summary>
    /// Requests the level and waits until the service has written its final status line. The
    /// writer truncates the file before it writes, so a busy machine may let the service read it
    /// empty and finish level 0 instead; the request is then made again, as a client would.
    /// </summary>
    private string[] ChangeTo(int level)
    {
        for (int request = 0; request < 3; request++)
        {
            new Manager(service.InfoFile, service.ChangeFile).ChangeLogLevel(level);
            for (int i = 0; i < 200; i++)
            {
                Thread.Sleep(100);
                var lines = File.ReadAllLines(service.ChangeFile);
                if (lines.Length > 1 && (lines[1] == "Done" || lines[1] == "Failed"))
                {
                    if (lines[0] == level.ToString()) return lines;
                    break;
                }
            }
        }
        throw new TimeoutException("The service did not finish the change to " + level);
    }

    [Fact]
    public void ChangeToConfiguredLevelRunsItsTasksAndUpdatesTheInfoFile()
    {
        var lines = ChangeTo(2);

        Assert.Equal("Done", lines[1]);
        Assert.Contains("DEBUG", File.ReadAllText(service.Target));
        Assert.True(File.Exists(Path.Combine(service.Root, "LogLevel", "config", "logging.applied")));
        Assert.Equal("2", File.ReadAllLines(service.InfoFile)[0]);
    }

    [Fact]
    public void FailingPreconditionEndsFailedWithCode20AndCopiesNothing()
    {
        File.Delete(service.Target);

        var lines = ChangeTo(3);

        Assert.Equal("Failed", lines[1]);
        Assert.StartsWith("20;", lines[2]);
        Assert.False(File.Exists(service.Target));
    }

    [Fact]
    public void SameLevelIsDoneAtOnce()
    {
        new InfoFileManager(service.InfoFile) { InfoFile = new InfoFile(1) }.Save();
        File.Delete(service.Target);

        var lines = ChangeTo(1);

        Assert.Equal("Done", lines[1]);
        Assert.False(File.Exists(service.Target));
    }

    [Fact]
    public void ChangeIsRefusedWhileAnotherIsRunning()
    {
        // The format's lines end in CR LF and the reader splits on each newline character, so the
        // status is the third entry. Here the newline is LF alone: CR is written as LF to give the
        // reader the same entries.
        string changeFile = Path.Combine(service.Root, "running.txt");
        File.WriteAllText(changeFile, "2\r\nRunning".Replace('\r', '\n'));

        Assert.Throws<ChangeFileInProgressException>(() => new Manager(service.InfoFile, changeFile).ChangeLogLevel(1));
        Assert.Equal(ChangeStatus.Running, new ChangeFileManager(changeFile).Load().ChangeFile.ChangeStatus);
    }
}
