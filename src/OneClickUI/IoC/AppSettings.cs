/*
 * Holds the ApplicationSettings values as plain settable properties with no checks. Strings start
 * empty, numbers at zero and flags at false, so a key missing from the file leaves that starting
 * value rather than null. Several values come in variants marked Int, InChina, IntInChina or Prod;
 * this class keeps all of them side by side and does no choosing between them.
 */
namespace OneClickUI.IoC
{
    /// <summary>
    /// Section "ApplicationSettings" of appSettings.json.
    /// </summary>
    public class AppSettings
    {
        /// <summary>
        /// The name carries no unit; a missing key leaves 0, and nothing here keeps the value
        /// positive.
        /// </summary>
        public int DelayTimeForXsfIdRetrievalBetweenRetries { get; set; }
        public string DeviceInfoFilePath { get; set; } = string.Empty;
        public string DiagnosisPlatformApiKey { get; set; } = string.Empty;
        public string ExternalConfigurationPathForDefaultMode { get; set; } = string.Empty;
        public string ExternalConfigurationPathForDefaultModeInChina { get; set; } = string.Empty;
        public string ExternalConfigurationPathForSoftRecoveryMode { get; set; } = string.Empty;
        public string ExternalConfigurationPathForSoftRecoveryModeInChina { get; set; } = string.Empty;
        public string GarritecSupportSystemHomepage { get; set; } = string.Empty;
        public string GarritecSupportSystemHomepageInChina { get; set; } = string.Empty;
        public string GasOidcServiceBaseUrl { get; set; } = string.Empty;
        public string GasOidcServiceBaseUrlInt { get; set; } = string.Empty;
        /// <summary>
        /// Seconds, as the name says; 0 when the key is absent.
        /// </summary>
        public int OpenIdConnectAccessTokenDefaultExpirationInSeconds { get; set; }
        public string OpenIdConnectAuthorizationEndpointPath { get; set; } = string.Empty;
        public string OpenIdConnectClientIdInt { get; set; } = string.Empty;
        public string OpenIdConnectClientIdProd { get; set; } = string.Empty;
        public string OpenIdConnectLogoutEndpointPath { get; set; } = string.Empty;
        public string OpenIdConnectRevokeTokenEndpointPath { get; set; } = string.Empty;
        public string OpenIdConnectTokenEndpointPath { get; set; } = string.Empty;
        public string OpenIdConnectUserInfoEndpointPath { get; set; } = string.Empty;
        /// <summary>
        /// Like the delay above, an int with no unit in its name that stays 0 when absent.
        /// </summary>
        public int OverallTimeForXsfIdRetrieval { get; set; }
        public string ScreenshotEditorToolPath { get; set; } = string.Empty;
        public string ScreenshotOrVideoCreatorToolPath { get; set; } = string.Empty;
        public string ScreenshotToolOutputPath { get; set; } = string.Empty;
        /// <summary>
        /// This flag and UseIntegrationSettings below both stay false when the file omits them.
        /// </summary>
        public bool SoftRecoveryModeActive { get; set; }
        public string SourceSystemPath { get; set; } = string.Empty;
        public string SupportEntry { get; set; } = string.Empty;
        /// <summary>
        /// The support package creation wrapper has a property of the same name in its own settings
        /// class, filled from its own file; nothing here keeps the two in step.
        /// </summary>
        public string SupportPackageResultFolderPath { get; set; } = string.Empty;
        public string SupportPackageServiceBaseUrl { get; set; } = string.Empty;
        public string SupportPackageServiceBaseUrlInt { get; set; } = string.Empty;
        public bool UseIntegrationSettings { get; set; }
        public string UserInfoServiceBaseUrl { get; set; } = string.Empty;
        public string UserInfoServiceBaseUrlInt { get; set; } = string.Empty;
        public string ZalveTiaBaseUrl { get; set; } = string.Empty;
        public string ZalveTiaBaseUrlInChina { get; set; } = string.Empty;
        public string ZalveTiaBaseUrlInt { get; set; } = string.Empty;
        public string ZalveTiaBaseUrlIntInChina { get; set; } = string.Empty;
    }
}
