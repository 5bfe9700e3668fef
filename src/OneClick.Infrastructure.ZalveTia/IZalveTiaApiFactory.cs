/*
 * Declares the ticket API seams. A factory builds an API from an HttpClient, base path and China
 * flag; the API sends a prepare-ticket body and returns a PrepareTicketResult; a creator turns
 * ticket data into that body.
 */
using OneClick.Infrastructure.ZalveTia.Core;
using OneClick.Infrastructure.ZalveTia.DataTransferObjects;
using OneClick.Domain.Contexts.TicketData;
using System.Net.Http;
using System.Threading.Tasks;

namespace OneClick.Infrastructure.ZalveTia
{
    public interface IZalveTiaApiFactory
    {
        IZalveTiaApi Create(HttpClient client, string basePath, bool isLocatedInChina);
    }

    public interface IZalveTiaApi
    {
        Task<PrepareTicketResult> PrepareTicketAsync(PrepareTicketDto body);
    }

    public interface IRequestBodyCreator
    {
        Task<PrepareTicketDto> CreateRequestBody(ITicketData ticket);
    }
}
