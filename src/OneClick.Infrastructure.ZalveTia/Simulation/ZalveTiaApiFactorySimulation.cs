/*
 * Gives ZalveTiaClient the shared fake controller in place of an HTTP-backed API.
 */
using System.Net.Http;
using OneClick.Infrastructure.ZalveTia.Fake;

namespace OneClick.Infrastructure.ZalveTia.Simulation;

public class ZalveTiaApiFactorySimulation : IZalveTiaApiFactory
{
    private readonly ZalveTiaApiFakeController _zalveTiaApiFakeController;

    public ZalveTiaApiFactorySimulation(ZalveTiaApiFakeController zalveTiaApiFakeController)
    {
        _zalveTiaApiFakeController = zalveTiaApiFakeController;
    }
    
    /// <summary>
    /// All three arguments are ignored, so no request is sent and the base path and region have no
    /// effect. This path also skips ZalveTiaApiFake's logging and delay.
    /// </summary>
    public IZalveTiaApi Create(HttpClient  client,
                                           string      basePath,
                                           bool        isLocatedInChina)
    {
        return _zalveTiaApiFakeController;
    }
}
