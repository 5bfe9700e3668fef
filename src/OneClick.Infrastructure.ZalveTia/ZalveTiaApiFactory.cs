using System.Net.Http;

namespace OneClick.Infrastructure.ZalveTia;

/// <summary>
/// Production factory; one ZalveTiaApi is built per call with the caller's authenticated client.
/// </summary>
public class ZalveTiaApiFactory : IZalveTiaApiFactory
{
    public IZalveTiaApi Create(HttpClient  client,
                                           string      basePath,
                                           bool        isLocatedInChina)
    {
        return new ZalveTiaApi(client, basePath, isLocatedInChina);
    }
}
