namespace OneClick.Application.Common.Exceptions;

/// <summary>
/// The user's sign-in could not be renewed; the message names the sign-in's answer.
/// </summary>
[Serializable]
public class LoginFailedException(string message) : Exception(message);
