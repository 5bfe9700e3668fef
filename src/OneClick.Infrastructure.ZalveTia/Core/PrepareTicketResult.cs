/*
 * Holds the outcome of one prepare-ticket call as a read-only value. It carries a success flag
 * plus either the ticket URL or the error code, message and raw content, and the constructor sets
 * each of them once.
 */
namespace OneClick.Infrastructure.ZalveTia.Core
{
    public class PrepareTicketResult
    {
        public PrepareTicketResult(bool preparationSucceeded, string ticketUrl = null, int? errorCode = null, string errorMessage = null, string errorContent = null)
        {
            PreparationSucceeded = preparationSucceeded;
            TicketUrl = ticketUrl;
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
            ErrorContent = errorContent;
        }

        public bool PreparationSucceeded { get; }
        public string TicketUrl { get; }
        public int? ErrorCode { get; }
        public string ErrorMessage { get; }
        public string ErrorContent { get; }
    }
}
