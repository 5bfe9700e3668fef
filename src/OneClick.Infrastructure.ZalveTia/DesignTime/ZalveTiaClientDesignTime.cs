/*
 * A design-time client that sends no request. PrepareTicketAsync ignores the ticket and completes
 * with a fixed placeholder URL wrapped in an XssTicketUrl.
 */
using System.Threading.Tasks;
using OneClick.Application.ZalveTia.Interfaces;
using OneClick.Domain.Contexts.Submission;
using OneClick.Domain.Contexts.TicketData;

namespace OneClick.Infrastructure.ZalveTia.DesignTime
{
    public class ZalveTiaClientDesignTime : IZalveTiaClient
    {
        public async Task<XssTicketUrl> PrepareTicketAsync(ITicketData ticket)
        {
            return await Task.FromResult(new XssTicketUrl("https://the-success-response-fake-url-from-prepare-ticket-for-design-time/"));
        }
    }
}
