/*
 * Immutable result of splitting a pattern: search directory, file mask and depth. NoPattern, with
 * an empty directory and mask, marks a failed split.
 */
using System.IO;

namespace AttachmentPatternParser.Engine
{
    public class SeparatedPattern(string path, string filePattern, SearchOption recursiveOption)
    {
        public string FilePattern { get; } = filePattern;

        public string Path { get; } = path;

        public SearchOption RecursiveOption { get; } = recursiveOption;

        public static readonly SeparatedPattern NoPattern = new(string.Empty, string.Empty, SearchOption.AllDirectories);
    }
}
