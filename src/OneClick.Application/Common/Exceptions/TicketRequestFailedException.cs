namespace OneClick.Application.Common.Exceptions;

/// <summary>
/// The ticket backend refused the ticket or could not be asked. ErrorCode is the backend's code
/// (its HTTP status when a refusal cannot be read), -1 when it gave none; Content holds its
/// details, such as the invalid fields.
/// </summary>
[Serializable]
public class TicketRequestFailedException : Exception
{
    public TicketRequestFailedException(int errorCode, string message, string content) : base(message)
    {
        ErrorCode = errorCode;
        Content = content;
    }

    public TicketRequestFailedException(string message, Exception innerException, int errorCode = -1) : base(message, innerException)
    {
        ErrorCode = errorCode;
        Content = string.Empty;
    }

    public int ErrorCode { get; }

    public string Content { get; }
}
