using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace SupportPackageCreator.Infrastructure.SupportPackage.Legacy;

/// <summary>
/// Element "condition" under "preconditions": a program run before the files are collected,
/// in the system context (through the SystemContextService) or in the user's.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
public class Condition
{
    public const string SystemContext = "system";

    [XmlAttribute("context")] public string Context { get; set; } = string.Empty;

    [XmlAttribute("executable")] public string Executable { get; set; } = string.Empty;

    [XmlAttribute("output")] public string Output { get; set; } = string.Empty;

    /// <summary>
    /// May hold the placeholder %sessionid%.
    /// </summary>
    [XmlAttribute("parameters")] public string Parameters { get; set; } = string.Empty;

    [XmlIgnore] public bool IsSystemContext => SystemContext.Equals(Context, StringComparison.OrdinalIgnoreCase);
}
