/*
 * Contract for checking parsed arguments and returning an error code.
 */
namespace SupportPackageCreator;

public interface ICliArgumentsValidator
{
    CliErrorCodes ValidateCommandLineArguments(Arguments arguments);
}
