/*
 * Starts a package run. The arguments are converted by an ArgumentsConverter that this class
 * creates itself rather than receives by injection. The factory's Build result then runs with
 * those properties and the general settings.
 */
using SupportPackageCreator.App.Domain;
using SupportPackageCreator.App.Interfaces;

namespace SupportPackageCreator;

public class SupportPackageCreationStarter
    : ISupportPackageCreationStarter
{
    private readonly IGeneralSettings _applicationProperties;
    private readonly IArgumentsConverter _argumentsConverter;
    private readonly IFactory _factory;    

    public SupportPackageCreationStarter(IFactory factory, IGeneralSettings generalSettings)
    {
        _argumentsConverter = new ArgumentsConverter();
        _factory = factory;
        _applicationProperties = generalSettings;
    }

    public async Task Start(Arguments arguments)
    {      
        ArgumentProperties argumentProperties = _argumentsConverter.Convert(arguments);
        // Build is called on every Start.
        await _factory.Build().Run(argumentProperties, _applicationProperties);
    }
}
