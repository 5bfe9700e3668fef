namespace OneClick.Domain.Contexts.TicketData;

/// <summary>
/// What a ticket is made of; parts that are not known yet are null.
/// </summary>
public interface ITicketData
{
    MainComponentId MainComponentId { get; }
    Incident? Incident { get; }
    Workshop? Workshop { get; }
    UsersInfo? UsersInfo { get; }
    DiagnosisDeviceData? DiagnosisDeviceData { get; }
    VehicleData? VehicleData { get; }
    AttachmentLink? AttachmentLink { get; }
    SourceApplication? SourceApplication { get; }
}
