namespace OneClick.Application.Authentication.Interfaces;

/// <summary>
/// Where the signed-in user's information is read.
/// </summary>
public interface IUserInformationServiceSettings
{
    string UserInfoServiceBaseUrl { get; }
}
