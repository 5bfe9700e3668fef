/*
 * Contract for starting package creation asynchronously from parsed arguments.
 */
namespace SupportPackageCreator;

public interface ISupportPackageCreationStarter
{
    Task Start(Arguments arguments);
}
