using MediatR;
using OneClick.Domain.Contexts.TicketData;

namespace OneClick.Application.Common.Parameter;

/// <summary>
/// The error code the app was started for, from the argument ec.
/// </summary>
public record ErrorCodeParameterCommand(string? ErrorCode) : IRequest;

public class ErrorCodeParameterCommandHandler(Domain.Contexts.TicketData.TicketData ticketData) : IRequestHandler<ErrorCodeParameterCommand>
{
    public Task Handle(ErrorCodeParameterCommand request, CancellationToken cancellationToken)
    {
        if (!string.IsNullOrWhiteSpace(request.ErrorCode))
        {
            ticketData.Incident = new Incident(request.ErrorCode, ticketData.Incident?.ErrorData);
        }

        return Task.CompletedTask;
    }
}
