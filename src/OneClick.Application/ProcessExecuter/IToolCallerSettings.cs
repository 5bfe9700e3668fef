namespace OneClick.Application.ProcessExecuter;

/// <summary>
/// The external tool that marks up screenshots.
/// </summary>
public interface IScreenshotFileEditServiceSettings
{
    string ScreenshotEditorToolPath { get; }
}

/// <summary>
/// The external tool that takes screenshots or videos.
/// </summary>
public interface IScreenshotOrVideoCreationServiceSettings
{
    string ScreenshotOrVideoCreatorToolPath { get; }
}
