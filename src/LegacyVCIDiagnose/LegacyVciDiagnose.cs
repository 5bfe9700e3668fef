/*
 * Runs a self-diagnosis of a legacy VCI device through functions imported from a native library,
 * and reports progress, results and errors as events inherited from AbstractDiagnosis.
 * TestPrecondition shows a modal instruction dialog first. StartDiagnosis stores the report
 * directory and runs the sequence on a background task. The sequence constructs the native
 * runtime, checks the access medium and a flags word, connects, sounds the buzzer and runs the
 * self-test, which writes a text report. Cleanup then disconnects and deconstructs. Dispose
 * detaches the assembly resolver that loads libraries embedded as manifest resources.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Media;
using Common.Logging;
using LegacyVCIDiagnose.Properties;
using SupportTool.Helper;
using SupportTool.Helper.CommonSelfDiagnosis;
using SupportTool.Helper.MessageBoxen;

namespace LegacyVCIDiagnose
{
  /// <summary>
  /// Encapsulating the logic for running the diagnosis for Legacy VCI device where:
  /// 1. The system is not possible to connect to VCI.
  /// 2. The system is show green after the update procedure, ID-12006304.
  /// </summary>
  public class LegacyVCIDiagnose : AbstractDiagnosis, IDisposable
  {
    /// <summary>
    /// Shared by all instances; used for failures that are logged rather than raised as diagnosis
    /// errors.
    /// </summary>
    private static readonly ILog Logger = LogManager.GetLogger(typeof(LegacyVCIDiagnose));

    // Extension for managed libraries.
    private const string DllPostfix = ".dll";

    // Native methods from Vetronix
    [DllImport("LegacyVCINative.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int RunSelfTest();
    /// <summary>
    /// Every import uses the Cdecl convention. For the int-returning ST functions,
    /// RunLegacyVCIDiagnosis treats 0 as success and anything else as failure.
    /// </summary>
    [DllImport("LegacyVCINative.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int STConnect(string args);
    [DllImport("LegacyVCINative.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int STConstruct();
    [DllImport("LegacyVCINative.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int STDeconstruct();
    [DllImport("LegacyVCINative.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int STDisconnect();
    [DllImport("LegacyVCINative.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int STGetAccessMedia(ref int usedAccessMedia);
    [DllImport("LegacyVCINative.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int STGetDwFlags(ref ulong dwFlags);
    /// <summary>
    /// Called twice by GetLastSTError: once to learn the required length, then to fill a buffer of
    /// that size.
    /// </summary>
    [DllImport("LegacyVCINative.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern void STGetLastError(StringBuilder str, ref int len);
    [DllImport("LegacyVCINative.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern bool STIsConnected();
    [DllImport("LegacyVCINative.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern bool STIsConstructed();
    [DllImport("LegacyVCINative.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern int STRunSelfTest(string targetPath);
    [DllImport("LegacyVCINative.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern bool STSetBuzzer(int duration, int frequency);

    private string InputArgs { get; set; }

    /// <summary>
    /// Directory where the self-test writes LegacyVCI.txt. It is set by StartDiagnosis before the
    /// background task starts.
    /// </summary>
    private string ReportPath { get; set; }

    public override bool CheckInputArgs(string inputArgs)
    {
      return true;
    }

    /// <summary>
    /// Detaches LoadMergedLibraries from the current AppDomain. Any exception is logged and not
    /// rethrown.
    /// </summary>
    public void Dispose()
    {
      try
      {
        AppDomain.CurrentDomain.AssemblyResolve -= LoadMergedLibraries;
      }
      catch (Exception ex)
      {
        Logger.Error(ex.Message);
      }
    }

    public override bool NeedInputArgs()
    {
      return false;
    }

    /// <summary>
    /// Returns at once. The caller learns the outcome only through the status, result, error and
    /// finished events raised by the background task.
    /// </summary>
    public override void StartDiagnosis(string reportPath, string inputArgs)
    {
      this.ReportPath = reportPath;
      this.InputArgs = inputArgs;
      Task.Run(() =>
      {
        this.RunLegacyVCIDiagnosis();
      });
    }

    public override void StopDiagnosis()
    {
    }

    /// <summary>
    /// A null return means the precondition is met. If the executing assembly's directory cannot be
    /// determined, no dialog is shown and null is returned.
    /// </summary>
    public override ErrorEventArgs TestPrecondition()
    {
      string location = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

      if (location != null)
      {
        SimpleMessageBoxModel model = new SimpleMessageBoxModel();
        InstructionMessageBoxViewModel viewModel = new InstructionMessageBoxViewModel(model);
        viewModel.MessageBoxType = MessageBoxType.OkCancel;
        viewModel.MessageBoxText = Resources.PreInstructionLabel;
        viewModel.OkButtonText = Resources.PreInstructionButtonText;
        // The instruction image is expected next to this assembly.
        viewModel.ImagePath = System.IO.Path.Combine(location, @"PreInstructions.png");
        viewModel.ImageHeight = 274;
        viewModel.ImageWidth = 981;
        viewModel.ImageStretch = Stretch.Uniform;

        InstructionMessageBoxView windowView = new InstructionMessageBoxView() { DataContext = viewModel };
        windowView.ShowDialog();

        // A null DialogResult (window closed) and a false one (cancel) both fall through to the
        // error below.
        if (windowView.DialogResult.HasValue)
        {
          if (windowView.DialogResult.Value)
          {
            return null;
          }
        }

        return new ErrorEventArgs(Resources.Title, string.Empty, Resources.PreInstructionFailed);
      }

      return null;
    }

    /// <summary>
    /// Two-call length query: the first call with an empty buffer sets len, for example to 42, and
    /// the second call fills a 42-capacity builder.
    /// </summary>
    private string GetLastSTError()
    {
      int len = 0;
      STGetLastError(new StringBuilder(0), ref len);
      StringBuilder str = new StringBuilder(len);
      STGetLastError(str, ref len);
      return str.ToString();
    }

    private System.Reflection.Assembly LoadMergedLibraries(object sender, ResolveEventArgs args)
    {
      Logger.Debug("LoadMergedLibraries triggered.");

      try
      {
        string name = new System.Reflection.AssemblyName(args.Name).Name + DllPostfix;
        string resourceName = Array.Find(this.GetType().Assembly.GetManifestResourceNames(), element => element.EndsWith(name));

        System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
        using (System.IO.Stream stream = executingAssembly.GetManifestResourceStream(resourceName))
        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
        {
          byte[] buffer = new byte[1024];
          // Copies the resource in 1024-byte chunks. A null stream skips the loop, so an empty
          // byte array is loaded.
          for (int bytesRead; stream != null && (bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0;)
          {
            memoryStream.Write(buffer, 0, bytesRead);
          }
          return System.Reflection.Assembly.Load(memoryStream.ToArray());
        }
      }
      catch (Exception ex)
      {
        Logger.Error(ex.Message);
        return System.Reflection.Assembly.Load(new System.IO.MemoryStream().ToArray());
      }
    }

    /// <summary>
    /// Each native step must succeed before the next one runs; the first failure throws and skips
    /// straight to error reporting and cleanup.
    /// </summary>
    private void RunLegacyVCIDiagnosis()
    {
      SupportTool.Helper.Services.DiagnosisLanguageService.InitializeThread();

      try
      {
        this.FireOnStatus(new StatusEventArgs(Resources.StatusVciDiagnosisStarted));
        // Construct
        int resCode = STConstruct();
        // Nonzero codes build a message from a resource text plus the native error text, which is
        // also passed as the error code.
        if (resCode != 0)
        {
          throw new LegacyVciException(
            Resources.ErrorConstructingVetronixRuntime + Environment.NewLine + this.GetLastSTError(),
            this.GetLastSTError());
        }

        // Check that VCI is connected with USB or not.
        int accessMedia = 0;
        resCode = STGetAccessMedia(ref accessMedia);
        if (resCode != 0)
        {
          throw new LegacyVciException(
            Resources.ErrorAccessMedia + Environment.NewLine + this.GetLastSTError(),
            this.GetLastSTError());
        }

        // The code treats medium 4 as the USB connection; any other value aborts before
        // connecting.
        if (accessMedia != 4)
        {
          throw new LegacyVciException(
            Resources.ErrorNoUsbConnection,
            string.Empty);
        }

        // Check if VCI can run application.
        ulong dwFlags = 0;
        resCode = STGetDwFlags(ref dwFlags);
        if (resCode != 0)
        {
          throw new LegacyVciException(
            Resources.ErrorDwFlags + Environment.NewLine + this.GetLastSTError(),
            this.GetLastSTError());
        }

        // Errors may exist in field.
        if ((dwFlags & 0x07000000) > 0)
        {
          // Any of bits 24 to 26 set aborts, e.g. 0x01000000 & 0x07000000 = 0x01000000 > 0. The
          // raw flags value goes into the message.
          throw new LegacyVciException(
            Resources.ErrorDwFlags + " (dwFlags =" + dwFlags.ToString() + ")",
            string.Empty);
        }

        // Clears the status text between the checks and the connection step.
        this.FireOnStatus(new StatusEventArgs(string.Empty));

        // Connect
        resCode = STConnect("Owner=Master");
        if (resCode != 0)
        {
          throw new LegacyVciException(
            Resources.StatusVciDiagnosisConnecting + Environment.NewLine + this.GetLastSTError(),
            this.GetLastSTError());
        }

        // The return value is not checked, so a buzzer failure does not stop the diagnosis.
        STSetBuzzer(1000, 3000);
        this.FireOnStatus(new StatusEventArgs(Resources.StatusVciDiagnosisRunning));

        // Run
        resCode = STRunSelfTest(System.IO.Path.Combine(this.ReportPath, "LegacyVCI.txt"));
        // Zero passes, and so does any code with all of bits 12 to 14 set: 0x7003 & 0x7000 =
        // 0x7000 is accepted, while 0x3000 is rejected.
        if (resCode != 0 && (resCode & 0x7000) != 0x7000)
        {
          throw new LegacyVciException(
            Resources.ErrorSelftestFailed + Environment.NewLine + this.GetLastSTError(),
            this.GetLastSTError());
        }

        // Must match the path given to STRunSelfTest above, since the result event points at that
        // file.
        string reportFile = System.IO.Path.Combine(this.ReportPath, @"LegacyVCI.txt");

        this.FireOnResult(new ResultEventArgs(reportFile, FileTypeEnum.Text, true, true, true));

        // The self-test code is shown even when it was a nonzero but accepted value.
        this.FireOnStatus(new StatusEventArgs(Resources.StatusVciDiagnosisFinished + @" " + resCode));
        this.FireOnFinished();
      }
      catch (LegacyVciException ex)
      {
        // For the access-medium and flags checks, ErrorCode is an empty string.
        this.FireOnError(new ErrorEventArgs(Resources.Title, ex.Message, ex.ErrorCode));
      }
      catch (Exception ex)
      {
        // For unexpected exceptions, the message is used as both the text and the error code.
        ErrorEventArgs errorEventArgs = new ErrorEventArgs(Resources.Title, ex.Message, ex.Message);
        this.FireOnError(errorEventArgs);
      }
      finally
      {
        // Cleanup runs after success and after any failure. Disconnecting comes before
        // deconstructing, and each call is guarded by a state query so a partly completed setup is
        // still released.
        this.FireOnStatus(new StatusEventArgs(Resources.StatusVciDiagnosisCleanUp));

        // Clean up
        try
        {
          // Closing appl.
          if (STIsConnected())
          {
            STDisconnect();
          }

          // Releasing resources.
          if (STIsConstructed())
          {
            STDeconstruct();
          }
        }
        catch (Exception ex)
        {
          // Cleanup failures are only logged, because an error or finished event has already been
          // raised.
          Logger.Error(ex.Message);
        }
      }
    }
  }

  /// <summary>
  /// Carries a user-facing message together with a separate error code string for ErrorEventArgs.
  /// </summary>
  public class LegacyVciException : Exception
  {
    public LegacyVciException(string message, string errorCode) : base(message)
    {
      this.ErrorMessage = message;
      this.ErrorCode = errorCode;
    }

    /// <summary>
    /// Holds the native error text or an empty string, not a numeric code.
    /// </summary>
    public string ErrorCode { get; set; }

    public string ErrorMessage { get; set; }
  }
}
