namespace SupportPackageCreationWrapper;

/// <summary>
/// The exit codes of the SupportPackageCreator (its CliErrorCodes).
/// </summary>
public enum ResultOfSupportPackageGeneration
{
    Success = 0,
    ErrorPackageIdUnknown = 1,
    ErrorParamListInvalid = 2,
    ErrorTargetFileInvalid = 3,
    ErrorPlatformUnsupported = 4,
    ErrorSplitFileSizeInvalid = 5,
    ErrorTransferFolderNotFound = 6,
    ErrorCreateSupportPackage = 7,
    ErrorPackageIdUnsupported = 8,
    ErrorTimeoutInvalid = 9
}
