/*
 * Collects a package's files from two sources, explicitly passed paths and paths resolved from the
 * package's file sets, and hands them out with duplicates by full path removed.
 */
using SupportPackageCreator.App.Interfaces;
using SupportToolSystemWrapper.Interfaces;

namespace SupportPackageCreator.App.Domain;

public class AttachmentFileList
{
    private readonly List<IFileInfo> _filePaths = new();

    public void AddAdditionalFilePaths(IEnumerable<IFileInfo> additionalFilePaths)
    {
        _filePaths.AddRange(additionalFilePaths);
    }

    public void AddFromSupportPackage(SupportPackage supportPackage,
        IAttachmentPatternParserWrapper filePathsFromSupportPackageService,
        SessionId sessionId,
        string vehicleId)
    {
        try 
        {
            var filePaths =
                filePathsFromSupportPackageService.ConvertFileSetsToPaths(supportPackage.FileSets, sessionId, vehicleId);

            _filePaths.AddRange(filePaths);
        } 
        catch (Exception e) 
        {
            Console.WriteLine(e);
            throw;
        }
    }

    /// <summary>
    /// Keeps the first entry for each FullName, in order of first appearance, using case-sensitive
    /// string equality, so C:\a.log and C:\A.log both stay. The query is deferred and sees entries
    /// added after it is taken.
    /// </summary>
    public IEnumerable<IFileInfo> AllFilesDistinct()
    {
        return _filePaths
            .GroupBy(fp => fp.FullName)
            .Select(groupedFp => groupedFp.First());
    }
}
