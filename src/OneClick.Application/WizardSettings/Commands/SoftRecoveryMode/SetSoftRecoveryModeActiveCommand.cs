/*
 * Switches the shared wizard settings into soft recovery mode; nothing here turns it back off.
 */
using MediatR;

namespace OneClick.Application.WizardSettings.Commands.SoftRecoveryMode;

public record SetSoftRecoveryModeActiveCommand : IRequest;

public class SetSoftRecoveryModeActiveCommandHandler(IWizardSettings wizardSettings) : IRequestHandler<SetSoftRecoveryModeActiveCommand>
{
    public Task Handle(SetSoftRecoveryModeActiveCommand request, CancellationToken cancellationToken)
    {
        wizardSettings.SoftRecoveryModeActive = true;
        return Task.CompletedTask;
    }
}
