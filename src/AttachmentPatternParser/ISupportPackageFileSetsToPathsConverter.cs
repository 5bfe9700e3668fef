/*
 * Contract for resolving a collection of file-set definitions into the matching files after
 * placeholder substitution.
 */
using AttachmentPatternParser.SupportPackageFileSetsConverterEngine;
using SupportToolSystemWrapper.Interfaces;
using System.Collections.Generic;

namespace AttachmentPatternParser
{
    public interface ISupportPackageFileSetsToPathsConverter
    {
        IEnumerable<IFileInfo> GetPaths(IEnumerable<FileSet> supportPackageFileSets, ReplacementInfos replacementInfos);
    }
}
