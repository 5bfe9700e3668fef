/*
 * Fills the ticket's device information by running every registered loader in turn.
 */
using MediatR;
using OneClick.Application.DiagnosisDeviceInformation.Commands.LoadDeviceInformation.Loaders;

namespace OneClick.Application.DiagnosisDeviceInformation.Commands.LoadDeviceInformation;

/// <summary>
/// Fills the ticket with what is known about the device.
/// </summary>
public record LoadDeviceInformationCommand : IRequest;

public class LoadDeviceInformationCommandHandler(IEnumerable<IDeviceInformationLoader> loaders) : IRequestHandler<LoadDeviceInformationCommand>
{
    public async Task Handle(LoadDeviceInformationCommand request, CancellationToken cancellationToken)
    {
        foreach (var loader in loaders)
        {
            // Loaders run one after another, so a later one sees what earlier ones set; an
            // exception stops the rest.
            await loader.Load();
        }
    }
}
