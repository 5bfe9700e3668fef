// Stand-in for the host's helper library (SupportTool.Helper): the host's language for plug-in
// threads.
using System.Globalization;
using System.Threading;

namespace SupportTool.Helper.Services
{
    public static class DiagnosisLanguageService
    {
        /// <summary>
        /// The host's UI language, taken when first asked; English when the process has none.
        /// </summary>
        private static readonly CultureInfo Language =
            CultureInfo.CurrentUICulture.Equals(CultureInfo.InvariantCulture) ? new CultureInfo("en") : CultureInfo.CurrentUICulture;

        /// <summary>
        /// Gives the calling thread the host's language, so resources are read in it.
        /// </summary>
        public static void InitializeThread()
        {
            Thread.CurrentThread.CurrentUICulture = Language;
            Thread.CurrentThread.CurrentCulture = Language;
        }

        public static string GetLanguageIso() => Language.TwoLetterISOLanguageName;
    }
}
