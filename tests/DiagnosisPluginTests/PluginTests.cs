using System.Diagnostics;
using System.Net;

namespace DiagnosisPluginTests;

/// <summary>
/// Runs each plug-in through the host stand-in, as its README line does, from the folder the
/// plug-ins and their settings are built into.
/// </summary>
public sealed class PluginTests : IDisposable
{
    /// <summary>
    /// A fresh name for each test instance, so no test reads another's reports.
    /// </summary>
    private readonly string _report = Path.Combine(Path.GetTempPath(), "report-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        if (Directory.Exists(_report)) Directory.Delete(_report, true);
    }

    /// <summary>
    /// Walks up from the build output until it reaches the folder holding SupportTool.sln, and
    /// returns that folder's stubs directory.
    /// </summary>
    private static string Stubs
    {
        get
        {
            var directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(directory.FullName, "SupportTool.sln"))) directory = directory.Parent!;
            return Path.Combine(directory.FullName, "stubs");
        }
    }

    /// <summary>
    /// The host is given an existing report folder, unless the test wants it missing.
    /// </summary>
    private (int ExitCode, string Output) Host(string plugin, string path = null, bool createReportFolder = true)
    {
        if (createReportFolder) Directory.CreateDirectory(_report);
        // The working directory is the build output, so a bare plug-in file name resolves there. A
        // full path, as in the missing-setting test, loads a copy from elsewhere.
        var startInfo = new ProcessStartInfo("mono", $"DiagnosisHost.exe {plugin} {_report}")
        {
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            UseShellExecute = false,
            RedirectStandardOutput = true
        };
        // Prepended with the Unix ":" separator, so a tool in the given folder is found before any
        // other of the same name.
        if (path != null) startInfo.EnvironmentVariables["PATH"] = path + ":" + Environment.GetEnvironmentVariable("PATH");
        // Mono finds the device stand-in libLegacyVCINative.so for the DllImport "LegacyVCINative.dll".
        startInfo.EnvironmentVariables["LD_LIBRARY_PATH"] = Path.Combine(Stubs, "LegacyVCINative", "build");
        using var process = Process.Start(startInfo)!;
        // All output is read before WaitForExit, so the host cannot block on a full pipe while the
        // test waits for it to exit.
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return (process.ExitCode, output);
    }

    [Fact]
    public void BackendServersAreReportedWithTheirStatusAndTheOverallStatus()
    {
        // A local server on 8088 that answers every request with an empty response, so that entry
        // of the server list counts as available.
        using var listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:8088/");
        listener.Start();
        Task.Run(() =>
        {
            while (listener.IsListening)
            {
                // Once the listener is stopped at the end of the test, GetContext throws; these
                // catches let the loop end quietly.
                try { listener.GetContext().Response.Close(); } catch (HttpListenerException) { } catch (ObjectDisposedException) { }
            }
        });

        var (exitCode, output) = Host("BackendserverAvailabilityDiagnosis.dll");

        Assert.Equal(0, exitCode);
        Assert.Contains("finished", output);
        string html = File.ReadAllText(Path.Combine(_report, "BackendserverAvailability.html"));
        // Finds the URL after the first "<table" and returns the text up to the end of its row, so
        // each status image is checked against its own server.
        string Row(string url)
        {
            int start = html.IndexOf(url, html.IndexOf("<table"));
            return html.Substring(start, html.IndexOf("</tr>", start) - start);
        }
        Assert.Contains("imgAvailable", Row("http://localhost:8088/"));
        Assert.Contains("imgNotavailable", Row("ftp://localhost/"));
        // With the ftp entry unavailable, the overall result file in /tmp reads NotAvailable.
        Assert.Equal("NotAvailable", File.ReadAllText("/tmp/BackendservercheckOverallResult.txt"));
    }

    [Fact]
    public void BackendServerCheckWithoutItsServerListSettingReportsNoServers()
    {
        // The plug-in is copied beside a config that lacks the BackendServersConfigPath line,
        // since the plug-in reads the "<dll>.config" next to its own file.
        string plugin = Path.Combine(_report + "-plugin", "BackendserverAvailabilityDiagnosis.dll");
        Directory.CreateDirectory(Path.GetDirectoryName(plugin));
        File.Copy("BackendserverAvailabilityDiagnosis.dll", plugin);
        File.WriteAllLines(plugin + ".config", File.ReadAllLines("BackendserverAvailabilityDiagnosis.dll.config").Where(line => !line.Contains("BackendServersConfigPath")));
        try
        {
            var (exitCode, output) = Host(plugin);

            Assert.Equal(0, exitCode);
            // Even with no server list, the run succeeds and still names the report as its result.
            Assert.Contains("result: " + Path.Combine(_report, "BackendserverAvailability.html"), output);
        }
        finally
        {
            Directory.Delete(Path.GetDirectoryName(plugin), true);
        }
    }

    [Fact]
    public void TooltipHistoryIsTheConfiguredFile()
    {
        var (exitCode, output) = Host("TooltipHistoryDiagnosis.dll");

        Assert.Equal(0, exitCode);
        Assert.Contains("result: /tmp/SupportTool/ToolTip/ToolTipHistory.xml (FILE_TYPE_XML)", output);
    }

    [Fact]
    public void WindowsDiagnosisReportsTheToolsReport()
    {
        var (exitCode, output) = Host("WindowsDiagnosis.dll", Path.Combine(Stubs, "msinfo32"));

        Assert.Equal(0, exitCode);
        string report = Path.Combine(_report, "msinfo.txt");
        Assert.Contains($"result: {report} (TxtFile)", output);
        // The result line must come before "finished".
        Assert.True(output.IndexOf("result:") < output.IndexOf("finished"));
        Assert.Contains("[System Summary]", File.ReadAllText(report));
    }

    [Fact]
    public void WindowsDiagnosisReportsAnErrorWhenTheToolWritesNothing()
    {
        // A shell script named msinfo32.exe that exits with 0 but writes no report; chmod makes it
        // runnable, so the plug-in can start it and must notice the missing file on its own.
        string silentTool = Path.Combine(_report + "-tool", "msinfo32.exe");
        Directory.CreateDirectory(Path.GetDirectoryName(silentTool));
        File.WriteAllText(silentTool, "#!/bin/sh\nexit 0\n");
        Process.Start("chmod", $"+x {silentTool}")!.WaitForExit();
        try
        {
            var (exitCode, output) = Host("WindowsDiagnosis.dll", Path.GetDirectoryName(silentTool));

            Assert.Equal(1, exitCode);
            Assert.Contains("error: Windows system information: The system information report was not created.", output);
        }
        finally
        {
            Directory.Delete(Path.GetDirectoryName(silentTool), true);
        }
    }

    [Fact]
    public void LegacyVciSelfTestReportIsTheResult()
    {
        var (exitCode, output) = Host("LegacyVCIDiagnose.dll");

        Assert.Equal(0, exitCode);
        string report = Path.Combine(_report, "LegacyVCI.txt");
        Assert.Contains($"result: {report} (Text)", output);
        Assert.Contains("Result: passed", File.ReadAllText(report));
    }

    [Fact]
    public void LegacyVciSelfTestThatCannotWriteItsReportIsAnError()
    {
        // Without the report folder the self-test cannot write its report; the host should end
        // with 1 and pass on both the plug-in's error and its cause.
        var (exitCode, output) = Host("LegacyVCIDiagnose.dll", createReportFolder: false);

        Assert.Equal(1, exitCode);
        Assert.Contains("error: Legacy VCI self-test: The VCI self-test failed.", output);
        Assert.Contains("Cannot write the self-test report", output);
    }

    [Fact]
    public void NetworkReportHoldsTheAdaptersAndHasItsStylesheet()
    {
        // Only the output and files are checked here; the exit code is not.
        var (_, output) = Host("NetworkDiagnosis.dll");

        string report = Path.Combine(_report, "networkinfo.xml");
        Assert.Contains($"result: {report} (Html)", output);
        Assert.True(output.IndexOf("result:") < output.IndexOf("finished"));
        Assert.Contains("<NetworkInterfaces>", File.ReadAllText(report));
        // The report names NetworkDiagnosis.xsl, so the stylesheet must be copied beside it.
        Assert.True(File.Exists(Path.Combine(_report, "NetworkDiagnosis.xsl")));
        File.Delete(report);
    }
}
