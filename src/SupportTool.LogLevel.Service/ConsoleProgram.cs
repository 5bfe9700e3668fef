/*
 * Console entry point that runs the service's static Main.
 */
namespace SupportTool.LogLevel.Service
{
    internal static class ConsoleProgram
    {
        public static void Main(string[] args)
        {
            Program.Main();
        }
    }
}
