/*
 * Stands in for the HTTP-backed IZalveTiaApi during simulation. It ignores the request body and
 * maps a single mutable state value to a fixed PrepareTicketResult. SimulationControllerService
 * writes that state. ZalveTiaApiFactorySimulation returns this object as the API, and
 * ZalveTiaApiFake forwards to it, so a change made through the service shows on the next ticket
 * request. The result is wrapped with Task.FromResult, so the call completes at once and any
 * waiting comes from ZalveTiaApiFake alone.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using OneClick.Infrastructure.ZalveTia.Core;
using OneClick.Infrastructure.ZalveTia.DataTransferObjects;

namespace OneClick.Infrastructure.ZalveTia.Fake;

/// <summary>
/// Returns a canned result chosen by ZalveTiaApiSimulationFakeResult instead of calling the
/// backend. It is registered as a single instance, so the setting is shared by every caller.
/// </summary>
[ExcludeFromCodeCoverage]
public class ZalveTiaApiFakeController : IZalveTiaApi
{
    public ZalveTiaApiFakeController()
    {
        // Starts in Success, so requests yield a ticket URL until SimulationControllerService sets
        // another state.
        ZalveTiaApiSimulationFakeResult = ZalveTiaApiFakeResult.Success;
    }

    /// <summary>
    /// Read on every call rather than captured, so a new value takes effect on the next
    /// PrepareTicketAsync. A result that has already been returned keeps the state it was built
    /// from.
    /// </summary>
    public ZalveTiaApiFakeResult ZalveTiaApiSimulationFakeResult { get; set; }

    /// <summary>
    /// Here is how ZalveTiaClient treats each state. Success has PreparationSucceeded true and a
    /// non-blank URL, so the client returns that URL. SuccessButNoData is marked successful but
    /// carries no URL, so the client still logs an error and throws TicketRequestFailedException,
    /// with the code falling back to -1 when the result leaves ErrorCode null. For 400, 404, 500
    /// and Code0RemoteNotFound the code is neither 401 nor 403, so the exception reaches the caller
    /// without a retry. Here 0 is a code value and is distinct from the -1 fallback.
    /// </summary>
    public Task<PrepareTicketResult> PrepareTicketAsync(PrepareTicketDto body)
    {
        // Failure results carry the HTTP code as ErrorCode. Setting 401 or 403 therefore makes
        // ZalveTiaClient refresh tokens and retry once, and since the state stays the same the
        // retry fails again. A value outside the enum throws NotSupportedException, which
        // ZalveTiaClient logs as unexpected.
        return Task.FromResult(
                               ZalveTiaApiSimulationFakeResult switch
                                   {
                                       ZalveTiaApiFakeResult.Success => new
                                                                                    PrepareTicketResult(
                                                                                                        preparationSucceeded:
                                                                                                        true,
                                                                                                        ticketUrl:
                                                                                                        "http://www.msftconnecttest.com/connecttest.txt"),
                                                                                    ZalveTiaApiFakeResult.SuccessButNoData => new
                                                                                    PrepareTicketResult(
                                                                                                        preparationSucceeded:
                                                                                                        true),
                                                                                    ZalveTiaApiFakeResult.Http400BadRequest => new
                                                                                    PrepareTicketResult(
                                                                                                        false,
                                                                                                        errorCode: 400,
                                                                                                        errorMessage:
                                                                                                        "Backend versteht Ticketaufruf nicht"),
                                                                                    ZalveTiaApiFakeResult.Http401Unauthorized => new
                                                                                    PrepareTicketResult(
                                                                                                        false,
                                                                                                        errorCode: 401,
                                                                                                        errorMessage:
                                                                                                        "Fehlende Authorisierung"),
                                                                                    ZalveTiaApiFakeResult.Http403Forbidden => new
                                                                                    PrepareTicketResult(
                                                                                                        false,
                                                                                                        errorCode: 403,
                                                                                                        errorMessage:
                                                                                                        "Zugriff nicht erlaubt"),
                                                                                    ZalveTiaApiFakeResult.Http404NotFound => new
                                                                                    PrepareTicketResult(
                                                                                                        false,
                                                                                                        errorCode: 404,
                                                                                                        errorMessage:
                                                                                                        "URL nicht gefunden"),
                                                                                    ZalveTiaApiFakeResult.Http500InternalServerError => new
                                                                                    PrepareTicketResult(
                                                                                                        false,
                                                                                                        errorCode: 500,
                                                                                                        errorMessage:
                                                                                                        "Interner Serverfehler"),
                                                                                    ZalveTiaApiFakeResult.Code0RemoteNotFound => new
                                                                                    PrepareTicketResult(
                                                                                                        false,
                                                                                                        errorCode: 0,
                                                                                                        errorMessage:
                                                                                                        "Gegenstelle nicht gefunden"),
                                                                                    _ => throw new System.NotSupportedException()
                                                                                });
    }
}
