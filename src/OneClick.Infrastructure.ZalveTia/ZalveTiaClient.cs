using System;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using OneClick.Application.Common.Exceptions;
using OneClick.Application.DiagnosisDeviceInformation.Interfaces;
using OneClick.Application.Authentication.Interfaces;
using OneClick.Application.ZalveTia.Interfaces;
using OneClick.CrossCutting;
using OneClick.Domain.Contexts.Submission;
using OneClick.Domain.Contexts.TicketData;
using OpenIdConnect.Exceptions;
using Polly;
using OpenIdConnect.Interfaces;

namespace OneClick.Infrastructure.ZalveTia;

/// <summary>
/// Builds the request body, calls the backend and turns the reply into a ticket URL, retrying once
/// after a token refresh on authorization errors.
/// </summary>
public class ZalveTiaClient : IZalveTiaClient
{
    private static readonly ILogger Logger = LoggerProvider.GetLogger(System.Reflection.MethodBase.GetCurrentMethod()
                                                                          .DeclaringType);
    private readonly IZalveTiaApiFactory _zalveTiaApiFactory;
    private readonly INetworkInformationService _networkInformationService;
    private readonly IOpenIdConnectService _openIdConnectService;
    private readonly IRequestBodyCreator _requestBodyCreator;
    private readonly IZalveTiaClientSettings _settings;

    public ZalveTiaClient(IOpenIdConnectServiceFactory openIdConnectServiceFactory,
                                      IZalveTiaApiFactory zalveTiaApiFactory,
                                      INetworkInformationService networkInformationService,
                                      IZalveTiaClientSettings settings,
                                      IRequestBodyCreator requestBodyCreator)
    {
        _openIdConnectService = openIdConnectServiceFactory.Instance ??
                                throw new ArgumentException(
                                                            "Instance property of IOpenIdConnectServiceFactory is null. The factory must be initialized by the application.");
        
        _zalveTiaApiFactory = zalveTiaApiFactory;
        _networkInformationService = networkInformationService;
        _settings = settings;
        _requestBodyCreator = requestBodyCreator;
    }
    
    /// <summary>
    /// CA Workflow:
    /// 1. The Controller calls the backend (Service API) of the information message tool to 
    ///    request the next step in the ticket flow via a REST call. 
    ///    It sends a JSON body against a known URL for this purpose. 
    ///    The JSON body contains the necessary information for the ticket. 
    /// 2. The backend (Service API) evaluates the values for the ticket and 
    ///    generates the URL for the following step according to the backend specification 
    ///    (deeplink from the service support: with mandatory fields, prefills, flags and values). 
    ///    Any mandatory fields available are checked for completeness. All fields are subsequently checked. 
    ///    If the data in the incoming JSON body is incomplete or incorrect, 
    ///    the backend returns a specific error response (shortcoming response).
    ///    4xx response codes are caught. 
    /// 3. The backend generates the URL and sends the response to the controller.
    ///    If an error occurs, the backend returns a defined error response.
    /// 4. The controller receives the URL and redirects the user to it. 
    ///    The browser page is displayed for the next step in the ticket flow. 
    /// </summary>
    public async Task<XssTicketUrl> PrepareTicketAsync(ITicketData ticket)
    {
        try
        {
            // Only these codes trigger the retry; other failures go straight to the caller.
            var httpRetryCodes = new System.Collections.Generic.List<int> { 401, 403 };
            
            return new XssTicketUrl(await Policy
                                       .Handle<TicketRequestFailedException>(httpResultException =>
                                            {
                                                // An authorization error requires new authentication before retrying.
                                                return httpRetryCodes.Contains(httpResultException.ErrorCode);
                                            })
                                       .RetryAsync(1, onRetryAsync: async (result, retryCount, context) =>
                                                                    {
                                                                        // If refreshing fails the retry is abandoned and
                                                                        // TokenRefreshException reaches the caller instead
                                                                        // of the original error.
                                                                        var refreshTokenResult = await _openIdConnectService.RefreshTokens();

                                                                        if (refreshTokenResult != OpenIdConnect.Enums.RefreshTokenResult.Successful)
                                                                            throw new TokenRefreshException(refreshTokenResult);
                                                                    })
                                       .ExecuteAsync(async () =>
                                             {
                                                 // Tickets without device data are treated as outside
                                                 // China and use the default base URL.
                                                 bool isLocatedInChina = ticket.DiagnosisDeviceData?.IsLocatedInChina ?? false;
                                                 
                                                 string basePath = isLocatedInChina
                                                                       ? _settings.BaseUrlInChina
                                                                       : _settings.BaseUrl;
                                                 
                                                 // Created inside the retried delegate so the second
                                                 // attempt gets a fresh handler and client with the
                                                 // refreshed tokens.
                                                 using var httpClientHandler = new HttpClientHandler();
                    
                                                 // The proxy is chosen per base URL, so the China
                                                 // endpoint may use a different proxy.
                                                 httpClientHandler.Proxy = _networkInformationService.GetWebProxy(basePath);

                                                 using var httpClient = await _openIdConnectService.GetAuthenticatedHttpClient(httpClientHandler);
                    
                                                 IZalveTiaApi bifTicketCreationApi = _zalveTiaApiFactory.Create(httpClient, basePath, isLocatedInChina);

                                                 // The body is rebuilt on each attempt.
                                                 var requestBody = await _requestBodyCreator.CreateRequestBody(ticket);
                                                 
                                                 var response = await bifTicketCreationApi.PrepareTicketAsync(requestBody);

                                                 if (response.PreparationSucceeded && !string.IsNullOrWhiteSpace(response.TicketUrl))
                                                     return response.TicketUrl;
                                                 
                                                 Logger.LogError("Could not prepare new ticket! Response is null -> No URL given for next step: submission of ticket in browser.");
                    
                                                 // -1 marks a failure without a backend code; it is
                                                 // not in the retry list, so such failures are not
                                                 // retried.
                                                 int errorCode = response.ErrorCode ?? -1;
                                                 string errorMessage = response.ErrorMessage ?? string.Empty;
                                                 string errorContent = response.ErrorContent ?? string.Empty;
                    
                                                 throw new TicketRequestFailedException(errorCode, errorMessage, errorContent);
                                             }));
        }
        catch (TicketRequestFailedException)
        {
            throw;
        }
        catch (TicketDataInsufficientException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Logger.LogError(ex, "Could not prepare new ticket! An unexpected exception occurred.");
            throw;
        }
    }
}
