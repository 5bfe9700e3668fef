namespace OneClick.Application.Common.Exceptions;

/// <summary>
/// The diagnosis platform's local API could not be asked or gave no usable answer.
/// </summary>
[Serializable]
public class DpApiException(string message, Exception? innerException = null) : Exception(message, innerException);
