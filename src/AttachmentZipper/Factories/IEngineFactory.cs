/*
 * Contract for producing a zipping engine that logs through the given logger factory.
 */
using AttachmentZipper.Engine;
using Microsoft.Extensions.Logging;
namespace AttachmentZipper.Factories
{
    public interface IEngineFactory
    {
        IFileZipperEngine GetEngine(ILoggerFactory loggerFactory);
    }
}
