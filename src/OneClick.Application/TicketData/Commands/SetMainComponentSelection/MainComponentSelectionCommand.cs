/*
 * Stores the user's component choice in the shared ticket data.
 */
using MediatR;
using OneClick.Domain.Contexts.TicketData;

namespace OneClick.Application.TicketData.Commands.SetMainComponentSelection;

/// <summary>
/// The component the user selected for the ticket.
/// </summary>
public record MainComponentSelectionCommand(string ComponentId) : IRequest;

public class MainComponentSelectionCommandHandler(Domain.Contexts.TicketData.TicketData ticketData) : IRequestHandler<MainComponentSelectionCommand>
{
    public Task Handle(MainComponentSelectionCommand request, CancellationToken cancellationToken)
    {
        // Replaces any earlier choice; CategoryId keeps its default null because only the
        // component id is passed.
        ticketData.MainComponentId = new MainComponentId(request.ComponentId);
        return Task.CompletedTask;
    }
}
