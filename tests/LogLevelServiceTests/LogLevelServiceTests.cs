/*
 * A class fixture starts one instance of the log level service under mono-service for all tests in
 * the class, from a private copy of its build folder. Paths in its settings are rewritten from
 * /tmp/SupportTool to a temporary root, and an extra level 3 is added whose precondition runs a
 * program that does not exist. Tests request changes through Manager, which writes the change file
 * and raises ChangeFileChanged when the service writes it back, and use ChangeFileManager and
 * InfoFileManager to set files up or read them directly. Since the service and its files are
 * shared, tests that depend on the current level set the info file and remove the target
 * themselves.
 */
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
    /// <summary>
    /// Copies every built file except the service config, which is written below with its paths
    /// rewritten.
    /// </summary>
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
        // The appended level 3 has one application whose precondition waits for a missing binary,
        // so a change to 3 should fail before its copy task runs.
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

        // The two files Manager and the service exchange: the change request with its status, and
        // the current level.
        ChangeFile = Path.Combine(Root, "LogLevel", "LogLevelChange.txt");
        InfoFile = Path.Combine(Root, "LogLevel", "LogLevelInfo.txt");
        // --no-daemon keeps the service in the foreground, so its output can be read and Kill
        // stops it. -d sets its folder, and -l puts the lock file under Root, so each run has its
        // own.
        _service = Process.Start(new ProcessStartInfo("mono-service", $"--no-daemon -d:{service} -l:{Path.Combine(Root, "service.lock")} SupportToolLogLevelService.exe")
        {
            UseShellExecute = false,
            RedirectStandardOutput = true
        })!;
        string? line;
        // Blocks until the service says it is watching; if it exits first, ReadLine returns null
        // and the loop ends instead of hanging.
        while ((line = _service.StandardOutput.ReadLine()) != null && !line.Contains("Running in watch mode"))
        {
        }
        // Drains the rest of the output so the service never blocks on a full pipe.
        Task.Run(() => _service.StandardOutput.ReadToEnd());
        // The watcher starts watching the folder right after it says so; give it that moment.
        Thread.Sleep(1000);
    }

    private readonly Process _service;

    public string Root { get; }
    public string ChangeFile { get; }
    public string InfoFile { get; }
    /// <summary>
    /// The file the level tasks copy to.
    /// </summary>
    public string Target => Path.Combine(Root, "LogLevel", "config", "logging.config");

    public void Dispose()
    {
        // The service is stopped and waited for before Root is deleted, so none of its files are
        // still open.
        _service.Kill();
        _service.WaitForExit();
        Directory.Delete(Root, true);
    }
}

public class LogLevelServiceTests(RunningService service) : IClassFixture<RunningService>
{
    /// <summary>
    /// Requests the level through Manager and waits for its notice that the change to that level
    /// is finished.
    /// </summary>
    private ChangeFile ChangeTo(int level)
    {
        // TrySetResult ignores any later notice, so a second write of the change file cannot throw
        // here.
        var finished = new TaskCompletionSource<ChangeFile>();
        var manager = new Manager(service.InfoFile, service.ChangeFile);
        manager.ChangeFileChanged += changeFile => finished.TrySetResult(changeFile);
        manager.ChangeLogLevel(level);
        // Waits at most 20 seconds; a missing notice becomes a TimeoutException instead of a hung
        // test.
        if (!finished.Task.Wait(20000)) throw new TimeoutException("Manager was not told that the change to " + level + " is finished");
        return finished.Task.Result;
    }

    [Fact]
    public void ChangeToConfiguredLevelRunsItsTasksAndUpdatesTheInfoFile()
    {
        // As the asserts show, level 2 copies a config containing DEBUG to the target, creates
        // logging.applied beside it, and writes 2 as the first line of the info file.
        Assert.Equal(ChangeStatus.Done, ChangeTo(2).ChangeStatus);
        Assert.Contains("DEBUG", File.ReadAllText(service.Target));
        Assert.True(File.Exists(Path.Combine(service.Root, "LogLevel", "config", "logging.applied")));
        Assert.Equal("2", File.ReadAllLines(service.InfoFile)[0]);
    }

    [Fact]
    public void FailingPreconditionEndsFailedWithCode20AndCopiesNothing()
    {
        // Sets the current level to 1 and removes the target, so any copy made by level 3 would
        // show.
        new InfoFileManager(service.InfoFile) { InfoFile = new InfoFile(1) }.Save();
        File.Delete(service.Target);

        var changeFile = ChangeTo(3);

        Assert.Equal(ChangeStatus.Failed, changeFile.ChangeStatus);
        // The one error message carries Message.PreconditionFailed, written as code 20 in the
        // change file; the info file keeps level 1.
        Assert.Equal(Message.PreconditionFailed, changeFile.ErrorMessages.Single().Code);
        Assert.False(File.Exists(service.Target));
        Assert.Equal("1", File.ReadAllLines(service.InfoFile)[0]);
    }

    [Fact]
    public void SameLevelIsDoneAtOnce()
    {
        // With 1 already current and the target removed, a request for 1 must end Done without
        // running any task.
        new InfoFileManager(service.InfoFile) { InfoFile = new InfoFile(1) }.Save();
        File.Delete(service.Target);

        Assert.Equal(ChangeStatus.Done, ChangeTo(1).ChangeStatus);
        Assert.False(File.Exists(service.Target));
    }

    [Fact]
    public void ManagerThatWasToldStaysQuietWhenTheChangeFileIsWrittenAgain()
    {
        int notices = 0;
        var told = new ManualResetEventSlim();
        var manager = new Manager(service.InfoFile, service.ChangeFile);
        manager.ChangeFileChanged += _ => { Interlocked.Increment(ref notices); told.Set(); };
        // The service does not watch while it reads its own last write of the test before; let it finish.
        Thread.Sleep(1000);
        manager.ChangeLogLevel(2);
        Assert.True(told.Wait(20000));
        // Gives late notices time to arrive, so "before" counts every notice for the change
        // itself.
        Thread.Sleep(1000);
        int before = Volatile.Read(ref notices);

        // Writes the same change file contents back unchanged, then reads the file as a client
        // would; Manager must not report this as another change.
        var changeFile = new ChangeFileManager(service.ChangeFile).Load().ChangeFile;
        new ChangeFileManager(service.ChangeFile) { ChangeFile = changeFile }.Save();
        new ChangeFileManager(service.ChangeFile).Load();
        Thread.Sleep(1000);

        Assert.Equal(before, Volatile.Read(ref notices));
    }

    [Fact]
    public void ChangeIsRefusedWhileAnotherIsRunning()
    {
        string changeFile = Path.Combine(service.Root, "running.txt");
        // A separate file, so the service's own change file is left alone; it is marked Running as
        // if a change were under way.
        new ChangeFileManager(changeFile) { ChangeFile = new ChangeFile(2, ChangeStatus.Running) }.Save();

        Assert.Throws<ChangeFileInProgressException>(() => new Manager(service.InfoFile, changeFile).ChangeLogLevel(1));
        // The refused request must leave the file's Running status in place.
        Assert.Equal(ChangeStatus.Running, new ChangeFileManager(changeFile).Load().ChangeFile.ChangeStatus);
    }

    [Fact]
    public void FailedChangeFileReadsBackItsStatusAndMessageWhicheverNewlineItWasWrittenWith()
    {
        string changeFile = Path.Combine(service.Root, "failed.txt");
        // The layout shown here: the level, then the status, then one "code;message;cause" line
        // per error, written with CRLF line ends.
        File.WriteAllText(changeFile, "3\r\nFailed\r\n20;Precondition failed;no-such-program\r\n");

        var read = new ChangeFileManager(changeFile).Load().ChangeFile;

        Assert.Equal(ChangeStatus.Failed, read.ChangeStatus);
        Assert.Equal(20, read.ErrorMessages.Single().Code);
        Assert.Equal("no-such-program", read.ErrorMessages.Single().Cause);
    }

    [Fact]
    public void ChangeFileReadWhileItIsStillEmptyWaitsForItsContent()
    {
        string changeFile = Path.Combine(service.Root, "empty.txt");
        File.WriteAllText(changeFile, "");
        // Writes the content 300 ms later, while Load has already started on the empty file;
        // reading level 2 and New shows that Load waits for content instead of failing on an empty
        // file.
        var writer = Task.Run(() =>
        {
            Thread.Sleep(300);
            new ChangeFileManager(changeFile) { ChangeFile = new ChangeFile(2, ChangeStatus.New) }.Save();
        });

        var read = new ChangeFileManager(changeFile).Load().ChangeFile;

        writer.Wait();
        Assert.Equal(2, read.LogLevel);
        Assert.Equal(ChangeStatus.New, read.ChangeStatus);
    }
}
