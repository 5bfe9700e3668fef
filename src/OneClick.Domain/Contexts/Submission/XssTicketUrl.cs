namespace OneClick.Domain.Contexts.Submission;

/// <summary>
/// The address under which the prepared ticket is completed in the browser.
/// </summary>
public record XssTicketUrl(string Url);
