using MediatR;
using OneClick.Domain.Contexts.TicketData;

namespace OneClick.Application.Common.Parameter;

/// <summary>
/// The component (and its category) the app was started for, from the arguments cid and catid.
/// </summary>
public record ComponentParameterCommand(string? ComponentId, string? CategoryId) : IRequest;

public class ComponentParameterCommandHandler(Domain.Contexts.TicketData.TicketData ticketData) : IRequestHandler<ComponentParameterCommand>
{
    /// <summary>
    /// Without a component id the ticket keeps the main component it has.
    /// </summary>
    public Task Handle(ComponentParameterCommand request, CancellationToken cancellationToken)
    {
        if (!string.IsNullOrWhiteSpace(request.ComponentId))
        {
            ticketData.MainComponentId = new MainComponentId(request.ComponentId, request.CategoryId);
        }

        return Task.CompletedTask;
    }
}
