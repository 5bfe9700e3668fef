using System.Diagnostics;
using OneClick.Application.ZalveTia.Submission;
using OneClick.Domain.Contexts.Submission;

namespace OneClick.Infrastructure.OperatingSystem;

/// <summary>
/// Opens the prepared ticket with the system's default browser.
/// </summary>
public class SubmitPreparedTicketService : ISubmitPreparedTicketService
{
    public void Submit(XssTicketUrl ticketUrl) => Process.Start(new ProcessStartInfo(ticketUrl.Url) { UseShellExecute = true });
}
