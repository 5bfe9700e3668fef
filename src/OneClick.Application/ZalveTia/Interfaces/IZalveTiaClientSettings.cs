/*
 * Settings the ticket backend client is built from.
 */
namespace OneClick.Application.ZalveTia.Interfaces;

public interface IZalveTiaClientSettings
{
    string BaseUrl { get; }
    string BaseUrlInChina { get; }
    /// <summary>
    /// GenerateAttachmentLinkCommandHandler appends the deeplink id to this text directly.
    /// </summary>
    string SupportPackageServiceBaseUrl { get; }
    int OverallTimeForXsfIdRetrieval { get; }
    int DelayTimeForXsfIdRetrievalBetweenRetries { get; }
    string SourceSystemPath { get; }
    string SupportEntry { get; }
}
