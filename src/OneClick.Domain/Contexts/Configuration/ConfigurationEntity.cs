namespace OneClick.Domain.Contexts.Configuration;

/// <summary>
/// What the external configuration file says for the device's platform and country: the support
/// package that goes with a ticket and the label of the application the ticket comes from.
/// </summary>
public record ConfigurationEntity(string SupportPackageId, string SourceApplicationLabel);
