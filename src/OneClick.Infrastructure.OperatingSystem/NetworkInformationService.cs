using System.Net;
using System.Net.NetworkInformation;
using OneClick.Application.DiagnosisDeviceInformation.Interfaces;

namespace OneClick.Infrastructure.OperatingSystem;

/// <summary>
/// The network as the operating system sees it.
/// </summary>
public class NetworkInformationService : INetworkInformationService
{
    public bool IsSystemOnline => NetworkInterface.GetIsNetworkAvailable();

    /// <summary>
    /// The system's proxy for the address; null when it goes direct.
    /// </summary>
    public IWebProxy? GetWebProxy(string url)
    {
        var proxy = HttpClient.DefaultProxy;
        var uri = new Uri(url);
        return proxy.IsBypassed(uri) || proxy.GetProxy(uri) is null ? null : proxy;
    }
}
