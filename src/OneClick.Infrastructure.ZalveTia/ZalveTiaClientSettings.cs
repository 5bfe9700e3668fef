/*
 * Immutable holder for backend URLs, paths and retrieval timings given at construction; no value
 * is checked or defaulted.
 */
using OneClick.Application.ZalveTia.Interfaces;

namespace OneClick.Infrastructure.ZalveTia;

public class ZalveTiaClientSettings : IZalveTiaClientSettings
{
    public string BaseUrl { get; }
    /// <summary>
    /// ZalveTiaClient uses this instead of BaseUrl when the device data reports a location in
    /// China.
    /// </summary>
    public string BaseUrlInChina { get; }
    public string SupportPackageServiceBaseUrl { get; }

    public int OverallTimeForXsfIdRetrieval { get; }
    public int DelayTimeForXsfIdRetrievalBetweenRetries { get; }

    public string SourceSystemPath { get; }
    public string SupportEntry { get; }

    /// <summary>
    /// The delay parameter comes before the overall time, the reverse of the property order, so
    /// positional callers must pass them in that order.
    /// </summary>
    public ZalveTiaClientSettings(string baseUrl,
                                              string baseUrlInChina,
                                              string attachmentDeeplinkUrl,
                                              string sourceSystemPath,
                                              string supportEntry,
                                              int delayTimeForXsfIdRetrievalBetweenRetries,
                                              int overallTimeForXsfIdRetrieval)
    {
        BaseUrl = baseUrl;
        BaseUrlInChina = baseUrlInChina;
        DelayTimeForXsfIdRetrievalBetweenRetries = delayTimeForXsfIdRetrievalBetweenRetries;
        OverallTimeForXsfIdRetrieval = overallTimeForXsfIdRetrieval;
        SourceSystemPath = sourceSystemPath;
        SupportEntry = supportEntry;
        // The attachmentDeeplinkUrl argument is exposed under this property name.
        SupportPackageServiceBaseUrl = attachmentDeeplinkUrl;
    }
}
