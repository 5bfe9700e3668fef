/*
 * Maps arguments to ArgumentProperties and throws when the package id or the target file is
 * missing or empty. Optional values become null when absent, because Get is given null as its
 * default.
 */
using SupportPackageCreator.App.Domain;
using SupportPackageCreator.Crosscutting.Exceptions;

namespace SupportPackageCreator;

public class ArgumentsConverter
    : IArgumentsConverter
{
    public ArgumentProperties Convert(Arguments arguments)
    {
        string? supportPackageId = arguments.Get(CliParamNames.SupportPackageId, null!);
        if (string.IsNullOrEmpty(supportPackageId))
            throw new PackageNotFoundException("No support package id given, but expected.");

        string? targetFileFullName = arguments.Get(CliParamNames.TargetFileFullName, null!);
        if (string.IsNullOrEmpty(targetFileFullName))
            throw new TargetFolderNotFoundException("No target folder and file name given, but expected.");

        // int.Parse throws FormatException for non-numeric text such as "10MB".
        int? splitFileSize = arguments.Get(CliParamNames.SplitFileSize, null!) == null ? null : int.Parse(arguments.Get(CliParamNames.SplitFileSize));

        string? fin = arguments.Get(CliParamNames.Fin, null!);
        // GetTimespan returns seconds, so "5m" becomes a 300-second TimeSpan. Text it cannot parse
        // gives -1, which means minus one second.
        TimeSpan? timeout = arguments.Get(CliParamNames.Timeout, null!) == null ? null : TimeSpan.FromSeconds(arguments.GetTimespan(CliParamNames.Timeout));
        string? mmfId = arguments.Get(CliParamNames.AdditionalFilesMemoryMappedFileName, null!);
        PackageId packageId = new PackageId(supportPackageId);

        return new ArgumentProperties(packageId, splitFileSize, targetFileFullName, fin, timeout, mmfId);
    }
}
