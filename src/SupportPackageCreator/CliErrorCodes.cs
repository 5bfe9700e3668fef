/*
 * Numeric results of argument checks and package creation. Program uses the integer value as the
 * process exit code, with 0 meaning success.
 */
namespace SupportPackageCreator;

public enum CliErrorCodes : int
{
    Error_NoError = 0,
    Error_PackageIdUnknown = 1,
    Error_ParamListInvalid = 2,
    Error_TargetFileInvalid = 3,
    Error_PlatformUnsupported = 4,
    Error_SplitFileSizeInvalid = 5,
    Error_TransferFolderNotFound = 6,
    Error_SupportPackageCreationFailed = 7,
    Error_PackageIdUnsupported = 8,
    Error_TimeoutInvalid = 9,
    Error_SplitFileSizeDeprecated = 10
}
