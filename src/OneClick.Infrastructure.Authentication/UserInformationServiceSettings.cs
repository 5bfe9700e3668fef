/*
 * Carries the user information service's base URL, fixed when the settings are built.
 */
using OneClick.Application.Authentication.Interfaces;

namespace OneClick.Infrastructure.Authentication;

public class UserInformationServiceSettings(string userInfoServiceBaseUrl) : IUserInformationServiceSettings
{
    public string UserInfoServiceBaseUrl { get; } = userInfoServiceBaseUrl;
}
