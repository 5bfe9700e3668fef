/*
 * A design-time factory that ignores the client, base path and China flag and returns a fake API
 * built around a fresh fake controller on each call.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using OneClick.Infrastructure.ZalveTia.Fake;

namespace OneClick.Infrastructure.ZalveTia.DesignTime
{
    [ExcludeFromCodeCoverage]
    public class ZalveTiaApiFactoryDesignTime : IZalveTiaApiFactory
    {
        public IZalveTiaApi Create(HttpClient client, string basePath, bool isLocatedInChina)
        {
            return new ZalveTiaApiFake(new ZalveTiaApiFakeController());
        }
    }
}
