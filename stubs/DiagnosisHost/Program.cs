// Stand-in for the diagnosis platform's host application, which is another program: it loads one
// plug-in assembly, creates its AbstractDiagnosis class, calls it in the host's order and prints
// every event. Usage: mono DiagnosisHost.exe <plugin.dll> <report folder> [input arguments]
// Exit code: 0 when the plug-in reported no error, 1 when it did, 2 when it could not run.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using SupportTool.Helper.CommonSelfDiagnosis;

internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.WriteLine("Usage: DiagnosisHost.exe <plugin.dll> <report folder> [input arguments]");
            return 2;
        }

        var pluginType = Assembly.LoadFrom(Path.GetFullPath(args[0])).GetTypes()
            .First(type => typeof(AbstractDiagnosis).IsAssignableFrom(type) && !type.IsAbstract);
        var diagnosis = (AbstractDiagnosis)Activator.CreateInstance(pluginType);
        string reportPath = Path.GetFullPath(args[1]);
        string inputArgs = args.Length > 2 ? args[2] : null;

        bool finished = false, failed = false, resultSeen = false;
        DateTime lastEvent = DateTime.Now;
        diagnosis.OnStatus += (sender, e) => Report("status: " + e.Message);
        diagnosis.OnResult += (sender, e) => Report($"result: {e.FileName} ({e.FileType})", () => resultSeen = true);
        diagnosis.OnError += (sender, e) => Report($"error: {e.Title}: {e.Message} {e.Details}", () => failed = true);
        diagnosis.OnFinished += (sender, e) => Report("finished", () => finished = true);

        TimeSpan QuietFor()
        {
            lock (diagnosis)
            {
                return DateTime.Now - lastEvent;
            }
        }

        void Report(string line, Action mark = null)
        {
            lock (diagnosis)
            {
                Console.WriteLine(line);
                mark?.Invoke();
                lastEvent = DateTime.Now;
            }
        }

        Console.WriteLine("plug-in: " + pluginType.FullName);
        if (diagnosis.NeedInputArgs() && !diagnosis.CheckInputArgs(inputArgs))
        {
            Console.WriteLine("input arguments refused: " + inputArgs);
            return 2;
        }

        SupportTool.Helper.CommonSelfDiagnosis.ErrorEventArgs precondition;
        try
        {
            precondition = diagnosis.TestPrecondition();
        }
        catch (Exception e)
        {
            // LegacyVCIDiagnose's precondition is a WPF dialog, which cannot be shown on this machine.
            Console.WriteLine("precondition could not be tested here, going on: " + e.Message);
            precondition = null;
        }


        if (precondition != null)
        {
            Console.WriteLine($"precondition failed: {precondition.Title}: {precondition.Message} {precondition.Details}");
            return 2;
        }

        diagnosis.StartDiagnosis(reportPath, inputArgs);
        // A plug-in that reports only its result has ended when StartDiagnosis returns; one that
        // works on in the background ends with its finished or error event. Events that follow
        // at once (a result after finished) are still printed.
        var deadline = DateTime.Now.AddMinutes(5);
        while (!(finished || failed || resultSeen) && DateTime.Now < deadline)
        {
            Thread.Sleep(50);
        }
        while (QuietFor() < TimeSpan.FromMilliseconds(300))
        {
            Thread.Sleep(50);
        }

        diagnosis.StopDiagnosis();
        return failed ? 1 : 0;
    }
}
