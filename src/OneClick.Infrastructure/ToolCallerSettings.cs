/*
 * Three settings holders pass a screenshot tool path, a marking editor path or a list of simulated
 * output folders from their constructor to a get-only property.
 */
using OneClick.Application.ProcessExecuter;

namespace OneClick.Infrastructure.Screenshot
{
    public class ScreenshotToolCallerServiceSettings(string screenshotOrVideoCreatorToolPath) : IScreenshotOrVideoCreationServiceSettings
    {
        public string ScreenshotOrVideoCreatorToolPath { get; } = screenshotOrVideoCreatorToolPath;
    }
}

namespace OneClick.Infrastructure.Screenshot.Simulation
{
    /// <summary>
    /// The folders a simulated screenshot tool writes into.
    /// </summary>
    public interface IScreenshotOrVideoCreationServiceSimulationSettings
    {
        List<string> OutputFolderPaths { get; }
    }

    public class ScreenshotOrVideoCreationServiceSimulationSettings(List<string> outputFolderPaths) : IScreenshotOrVideoCreationServiceSimulationSettings
    {
        /// <summary>
        /// The list passed in is kept as the same instance, so later changes made to it by its
        /// owner show through this property.
        /// </summary>
        public List<string> OutputFolderPaths { get; } = outputFolderPaths;
    }
}

namespace OneClick.Infrastructure.ScreenshotMarking
{
    public class AddMarkingToolCallerServiceSettings(string screenshotEditorToolPath) : IScreenshotFileEditServiceSettings
    {
        public string ScreenshotEditorToolPath { get; } = screenshotEditorToolPath;
    }
}
