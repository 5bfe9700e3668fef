/*
 * Sends one ticket-preparation request over an HttpClient supplied by the caller and turns the
 * backend's reply into a PrepareTicketResult. The region flag fixed at construction picks both the
 * endpoint and the reply DTO. Otherwise the two branches run the same steps: build the relative
 * path, post the body, log the reply, deserialize it, and treat a non-blank Url as success.
 * ZalveTiaApiFactory builds one instance per ZalveTiaClient attempt. The client there is created
 * in a using block, and this class never disposes it.
 */
using OneClick.Application.Common.Exceptions;
using OneClick.CrossCutting;
using OneClick.Infrastructure.ZalveTia.Core;
using OneClick.Infrastructure.ZalveTia.DataTransferObjects;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace OneClick.Infrastructure.ZalveTia;

public class ZalveTiaApi : IZalveTiaApi
{
    /// <summary>
    /// Relative endpoints joined to _basePath; each region has its own path and its own reply
    /// shape.
    /// </summary>
    private const string BifTicketPrepareEndpoint        = "ticket/prepare";
    private const string BifTicketPrepareEndpointInChina = "oneApi/xss/save";
    
    private static readonly ILogger Logger = LoggerProvider.GetLogger(System.Reflection.MethodBase.GetCurrentMethod()
                                                                          .DeclaringType);
    /// <summary>
    /// Prefix joined in front of the endpoint. An empty value leaves only the endpoint, while null
    /// makes Path.Combine throw, which the catch turns into TicketRequestFailedException with code
    /// -1.
    /// </summary>
    private readonly string _basePath;
    
    private readonly HttpClient _httpClient;
    /// <summary>
    /// Fixed per instance; ZalveTiaClient derives it from the ticket's device data and passes it
    /// through the factory.
    /// </summary>
    private readonly bool _isLocatedInChina;

    public ZalveTiaApi(HttpClient client, string basePath, bool isLocatedInChina)
    {
        // A missing client fails here, before any request and outside the method's catch, so it
        // surfaces as ArgumentNullException rather than TicketRequestFailedException.
        _httpClient = client ?? throw new ArgumentNullException("Instance property of HttpClient is null. The http client must be initialized by the application with a factory.");

        _basePath = basePath;
        _isLocatedInChina = isLocatedInChina;
    }
    
    /// <summary>
    /// A missing URL in the reply is returned as a failed result, not thrown. Any exception inside,
    /// including network and JSON errors, is rethrown as TicketRequestFailedException, with the
    /// HTTP status as its code when the backend refused the request.
    /// </summary>
    public async Task<PrepareTicketResult> PrepareTicketAsync(PrepareTicketDto body)
    {
        // Declared outside the try so the catch can read the status of a reply that arrived before
        // a later step failed. It stays null if the failure happens before or during the POST,
        // which gives code -1.
        HttpResponseMessage? response = null;
        try
        {
            // This text is used only for the log line below. The POST serializes body again with
            // its own options, so properties left out here as null may still be sent.
            string serializedBody = JsonSerializer.Serialize(body, new JsonSerializerOptions
                                                                    {
                                                                        WriteIndented = true,
                                                                        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
                                                                    });
            
            Logger.LogInformation($"Request Body: '{serializedBody}'");
            
            if (_isLocatedInChina)
            {
                // Path.Combine inserts the platform separator, a backslash on Windows. A base of
                // 'api/v2' thus becomes 'api/v2\oneApi/xss/save', and the replace turns it into
                // 'api/v2/oneApi/xss/save'.
                var relativePathInChina = Path.Combine(_basePath, BifTicketPrepareEndpointInChina);
                relativePathInChina = relativePathInChina.Replace("\\", "/"); // base path is set on the http client -> no backslashes allowed
                
                Logger.LogInformation($"Request Uri: '{relativePathInChina}'");
                
                response = await _httpClient.PostAsJsonAsync(relativePathInChina, body); // body is automatically serialized (needed because emitDefaultValue is set to false).

                // No status check follows, so a 4xx or 5xx reply that has a JSON body is parsed
                // exactly like a 2xx reply.
                Logger.LogInformation($"Response: '{response}'");
                
                // The content can be read twice because the default send buffers the reply; this
                // string is only logged.
                var contentAsStringInChina = await response.Content.ReadAsStringAsync();
                
                Logger.LogInformation($"Response Content: '{contentAsStringInChina}'");

                // Names match case-insensitively, and public fields are filled as well as
                // properties. A body that is not JSON, such as an empty 401 reply, makes this call
                // throw, and the catch then reports the HTTP status.
                var responseDataInChina = await response.Content
                    .ReadFromJsonAsync<PrepareTicketResponseInChinaDto>(new JsonSerializerOptions
                    {
                        IncludeFields = true,
                        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
                        PropertyNameCaseInsensitive = true
                    });

                // Reached when the body is the JSON literal null.
                if (responseDataInChina == null)
                    return new PrepareTicketResult(
                                                   false,
                                                   null,
                                                   null,
                                                   "Could not deserialize response to target DTO (PrepareTicketResponseInChinaDto.");

                // A reply with no usable Url is a failure whatever its HTTP status. This branch
                // passes the DTO's StatusCode as the error code and, unlike the other branch, no
                // invalid-field text.
                if (string.IsNullOrWhiteSpace(responseDataInChina.Url))
                    return new PrepareTicketResult(
                                                   false,
                                                   null,
                                                   responseDataInChina.StatusCode,
                                                   responseDataInChina.Message);
                
                // Success needs only a non-blank Url; the DTO's other fields are not read.
                return new PrepareTicketResult(true, responseDataInChina.Url);
            }

            // Same path building as the China branch; a base of 'api/v2' gives
            // 'api/v2/ticket/prepare'.
            var relativePath = Path.Combine(_basePath, BifTicketPrepareEndpoint);
            relativePath = relativePath.Replace("\\", "/"); // base path is set on the http client -> no backslashes allowed
            
            Logger.LogInformation($"Request Uri: '{relativePath}'");
            
            response = await _httpClient.PostAsJsonAsync(relativePath, body); // body is automatically serialized (needed because emitDefaultValue is set to false).

            Logger.LogInformation($"Response: '{response}'");
            
            var contentAsString = await response.Content.ReadAsStringAsync();
            
            Logger.LogInformation($"Response Content: '{contentAsString}'");
            
            // Same options as the China branch, applied to the non-China reply shape.
            var responseData = await response.Content.ReadFromJsonAsync<PrepareTicketResponseDto>(new JsonSerializerOptions
                                                                                               {
                                                                                                   IncludeFields = true,
                                                                                                   DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
                                                                                                   PropertyNameCaseInsensitive = true
                                                                                               });

            if (responseData == null)
                return new PrepareTicketResult(
                                               false,
                                               null,
                                               null,
                                               "Could not deserialize response to target DTO (PrepareTicketResponseDto.");

            // ErrorCode from this DTO becomes the code that ZalveTiaClient compares against 401
            // and 403 for its retry.
            if (string.IsNullOrWhiteSpace(responseData.Url))
                return new PrepareTicketResult(
                                               false,
                                               null,
                                               responseData.ErrorCode,
                                               responseData.Message,
                                               responseData.InvalidFieldsAsString());

            return new PrepareTicketResult(true, responseData.Url);
        }
        catch (Exception ex)
        {
            // A refusal whose reply cannot be read keeps its HTTP status as the code, so 401 and
            // 403 still lead to the token refresh.
            throw new TicketRequestFailedException(ex.Message, ex, response is { IsSuccessStatusCode: false } ? (int)response.StatusCode : -1);
        }
    }
}
