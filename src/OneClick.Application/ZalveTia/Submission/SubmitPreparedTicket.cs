using OneClick.Domain.Contexts.Submission;

namespace OneClick.Application.ZalveTia.Submission;

/// <summary>
/// Opens the prepared ticket in the user's browser, where it is completed.
/// </summary>
public interface ISubmitPreparedTicketService
{
    void Submit(XssTicketUrl ticketUrl);
}

public interface ISubmitPreparedTicketSettings
{
    string SupportSystemHomepage { get; }
    string SupportSystemHomepageInChina { get; }
}

public class SubmitPreparedTicketSettings(string supportSystemHomepage, string supportSystemHomepageInChina) : ISubmitPreparedTicketSettings
{
    public string SupportSystemHomepage { get; } = supportSystemHomepage;
    public string SupportSystemHomepageInChina { get; } = supportSystemHomepageInChina;
}
