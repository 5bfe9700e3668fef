/*
 * Contract for splitting a file pattern into directory, file mask and recursion option.
 */
namespace AttachmentPatternParser.Engine
{
    public interface IPatternSeparator
    {
        SeparatedPattern SeparatePattern(string pattern);
    }
}
