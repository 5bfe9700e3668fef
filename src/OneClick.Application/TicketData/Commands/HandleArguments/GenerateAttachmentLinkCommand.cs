using MediatR;
using OneClick.Application.ZalveTia.Interfaces;
using OneClick.Domain.Contexts.TicketData;

namespace OneClick.Application.TicketData.Commands.HandleArguments;

/// <summary>
/// Gives the ticket the link under which its support package will be found: the support package
/// service's base URL with a new deeplink id.
/// </summary>
public record GenerateAttachmentLinkCommand : IRequest;

public class GenerateAttachmentLinkCommandHandler(Domain.Contexts.TicketData.TicketData ticketData, IZalveTiaClientSettings settings) : IRequestHandler<GenerateAttachmentLinkCommand>
{
    public Task Handle(GenerateAttachmentLinkCommand request, CancellationToken cancellationToken)
    {
        var deeplinkId = Guid.NewGuid();
        ticketData.AttachmentLink = new AttachmentLink(deeplinkId, settings.SupportPackageServiceBaseUrl + deeplinkId);
        return Task.CompletedTask;
    }
}
