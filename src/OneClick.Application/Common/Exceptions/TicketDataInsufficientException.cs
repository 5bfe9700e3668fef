namespace OneClick.Application.Common.Exceptions;

/// <summary>
/// The ticket lacks data the backend needs, such as its main component.
/// </summary>
[Serializable]
public class TicketDataInsufficientException(string message, Exception innerException) : Exception(message, innerException);
