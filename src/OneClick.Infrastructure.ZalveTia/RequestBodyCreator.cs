/*
 * Builds the request body for creating a ticket from ticket data. The public method combines the
 * main component id, a shortened error code, a formatted error message, a caller context and a
 * list of fields into one DTO. Helpers read optional ticket sections through null-conditional
 * access, so a missing section gives null or leaves its field out. Any exception while building is
 * logged and rethrown as an insufficient-data exception.
 */
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Extensions.Logging;
using OneClick.Application.Common.Exceptions;
using OneClick.Application.ZalveTia.Interfaces;
using OneClick.CrossCutting;
using OneClick.Domain.Contexts.TicketData;
using OneClick.Infrastructure.ZalveTia.Core;
using OneClick.Infrastructure.ZalveTia.DataTransferObjects;

namespace OneClick.Infrastructure.ZalveTia;

public class RequestBodyCreator : IRequestBodyCreator
{
    /// <summary>
    /// One static logger is shared by all instances of this class.
    /// </summary>
    private static readonly ILogger Logger = LoggerProvider.GetLogger(MethodBase.GetCurrentMethod()!.DeclaringType);

    private readonly IZalveTiaClientSettings _settings;

    public RequestBodyCreator(IZalveTiaClientSettings settings)
    {
        _settings = settings;
    }

    public async Task<PrepareTicketDto> CreateRequestBody(ITicketData ticket)
    {
        try
        {
            // The work is synchronous and only wrapped in a task, so exceptions from building the
            // DTO are raised inside this try block and caught below.
            return await Task.FromResult(new PrepareTicketDto(
                                             ticket.MainComponentId.Id, DetermineErrorCode(ticket),
                                             DetermineTechnicalErrorMessage(ticket),
                                             new Context(_settings.SourceSystemPath, ticket.Workshop?.OutletId, ticket.UsersInfo?.AuthenticatedUser.UserId),
                                             CreateFieldList(ticket)
                                         )
                                        );
        }
        catch (Exception e)
        {
            Logger.LogError(e, "Could not create data to post new ticket!");
            // The original exception is kept as the inner exception, and its message is reused.
            throw new TicketDataInsufficientException(e.Message, e);
        }
    }

    private static string? DetermineErrorCode(ITicketData ticket)
    {
        var errorCode = ticket.Incident?.ErrorCode;
        // Keeps at most the first 100 characters, so a 150-character code is cut to 100. Blank or
        // whitespace-only codes become null.
        return string.IsNullOrWhiteSpace(errorCode) ? null : new string(errorCode.Take(100).ToArray());
    }

    private static string? DetermineTechnicalErrorMessage(ITicketData ticket)
    {
        var errorData = ticket.Incident?.ErrorData;
        if (errorData is not null && errorData.Any())
        {
            var builder = new StringBuilder();
            builder.AppendLine("Error Message/Error Details:");
            // Each entry is written as " - " plus the entry plus a trailing space, then a line
            // break. For example, two entries give the header line plus two bullet lines.
            errorData.ForEach(e => builder.Append(" - " + e).AppendLine(" "));
            return builder.ToString();
        }

        return null;
    }

    private List<Field> CreateFieldList(ITicketData ticket)
    {
        // The support entry field always comes first and is taken from settings, even when the
        // ticket has no other data.
        var reasonForCallIdField     = new Field(XssFields.SupportEntry.Id, _settings.SupportEntry);
        var fields                   = new List<Field>(1) { reasonForCallIdField };
        // Each later field is added only when its value is not blank, always in this fixed order.
        var systemNumber              = ticket.DiagnosisDeviceData?.SystemNumber;
        if (!string.IsNullOrWhiteSpace(systemNumber))
        {
            fields.Add(new Field(XssFields.SystemNumber.Id, systemNumber));
        }

        var hardwareId = ticket.DiagnosisDeviceData?.HardwareId;
        if (!string.IsNullOrWhiteSpace(hardwareId))
        {
            fields.Add(new Field(XssFields.HardwareId.Id, hardwareId));
        }

        var vin = ticket.VehicleData?.VehicleId;
        if (!string.IsNullOrWhiteSpace(vin))
        {
            fields.Add(new Field(XssFields.Vin.Id, vin));
        }

        var controlUnit = ticket.VehicleData?.ControlUnit;
        if (!string.IsNullOrWhiteSpace(controlUnit))
        {
            fields.Add(new Field(XssFields.ControlUnit.Id, controlUnit));
        }

        var attachment = ticket.AttachmentLink?.Deeplink;
        if (!string.IsNullOrWhiteSpace(attachment))
        {
            fields.Add(new Field(XssFields.Link.Id, attachment));
        }

        var applicationType = ticket.SourceApplication?.Label;
        if (!string.IsNullOrWhiteSpace(applicationType))
        {
            fields.Add(new Field(XssFields.ApplicationType.Id, applicationType));
        }

        return fields;
    }
}
