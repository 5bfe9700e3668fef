/*
 * Contract for turning one placeholder pattern into file names, optionally filtered by age, count
 * and size.
 */
using AttachmentPatternParser.SupportPackageFileSetsConverterEngine;
using System;
using System.Collections.Generic;

namespace AttachmentPatternParser
{
    public interface IPatternToPathsConverter
    {
        IEnumerable<string> GetFileNamesFromPattern(
            string pattern,
            ReplacementInfos replacementInfos,
            TimeSpan? range,
            int? limit,
            long? maxSizeInBytes);
    }
}
