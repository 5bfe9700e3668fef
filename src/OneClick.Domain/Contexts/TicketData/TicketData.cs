namespace OneClick.Domain.Contexts.TicketData;

/// <summary>
/// The data of the ticket being prepared; filled step by step while the app runs.
/// </summary>
public class TicketData : ITicketData
{
    public MainComponentId MainComponentId { get; set; } = null!;
    public Incident? Incident { get; set; }
    public Workshop? Workshop { get; set; }
    public UsersInfo? UsersInfo { get; set; }
    public DiagnosisDeviceData? DiagnosisDeviceData { get; set; }
    public VehicleData? VehicleData { get; set; }
    public AttachmentLink? AttachmentLink { get; set; }
    public SourceApplication? SourceApplication { get; set; }
}

/// <summary>
/// The component the ticket is about, with its category when known; it becomes the ticket's
/// service id.
/// </summary>
public record MainComponentId(string Id, string? CategoryId = null);

/// <summary>
/// The error the user met: its code and the error texts that came with it.
/// </summary>
public record Incident(string? ErrorCode, List<string>? ErrorData);

public record Workshop(string OutletId);

public record AuthenticatedUser(string UserId);

public record UsersInfo(AuthenticatedUser AuthenticatedUser);

public record DiagnosisDeviceData(string? SystemNumber, string? HardwareId, bool IsLocatedInChina);

public record VehicleData(string? VehicleId, string? ControlUnit);

/// <summary>
/// The link under which the ticket's support package can be fetched; the id names the package
/// at the support package service.
/// </summary>
public record AttachmentLink(Guid DeeplinkId, string Deeplink);

public record SourceApplication(string Label);
