/*
 * Argument names as matched against Arguments keys: case-sensitively and without the leading
 * dashes that ArgumentSolver strips.
 */
namespace SupportPackageCreator;

public class CliParamNames
{
    public const string AdditionalFilesMemoryMappedFileName = "mmfId";
    public const string Fin = "fin";
    public const string SplitFileSize = "split-size";
    public const string SupportPackageId = "package";
    public const string TargetFileFullName = "target-file";
    public const string Timeout = "timeout";
}
