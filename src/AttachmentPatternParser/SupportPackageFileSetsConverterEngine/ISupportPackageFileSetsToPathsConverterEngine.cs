/*
 * Engine contract behind the public file-set converter; implementations do the placeholder filling
 * and the directory search.
 */
using SupportToolSystemWrapper.Interfaces;
using System.Collections.Generic;

namespace AttachmentPatternParser.SupportPackageFileSetsConverterEngine
{
    public interface ISupportPackageFileSetsToPathsConverterEngine
    {
        IEnumerable<IFileInfo> GetPaths(IEnumerable<FileSet> supportPackageFileSets, ReplacementInfos replacementInfos);
    }
}
