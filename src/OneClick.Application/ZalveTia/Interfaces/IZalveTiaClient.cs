using OneClick.Domain.Contexts.Submission;
using OneClick.Domain.Contexts.TicketData;

namespace OneClick.Application.ZalveTia.Interfaces;

/// <summary>
/// The ticket backend: prepares a ticket and gives the address where the user completes it.
/// </summary>
public interface IZalveTiaClient
{
    Task<XssTicketUrl> PrepareTicketAsync(ITicketData ticket);
}
