/*
 * Groups four string settings into an immutable positional record that compares by value.
 */
namespace UploadJobEngineWrapper.Internal {
    
    internal record ApplicationSettings(
        string SupportPackageDistributorToolPath,
        string UploadJobFileNameTemplate,
        string UploadJobTargetFolder,
        string MetaDataFileExtension);
}
