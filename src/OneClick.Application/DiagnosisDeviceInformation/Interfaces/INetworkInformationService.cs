using System.Net;

namespace OneClick.Application.DiagnosisDeviceInformation.Interfaces;

public interface INetworkInformationService
{
    bool IsSystemOnline { get; }

    /// <summary>
    /// The proxy for the address, or null to connect directly.
    /// </summary>
    IWebProxy? GetWebProxy(string url);
}
