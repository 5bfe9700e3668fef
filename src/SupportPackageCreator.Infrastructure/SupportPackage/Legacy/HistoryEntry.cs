using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace SupportPackageCreator.Infrastructure.SupportPackage.Legacy;

/// <summary>
/// Element "history" under "historylist": one change of the configuration file.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
public class HistoryEntry
{
    [XmlAttribute("date")] public string Date { get; set; } = string.Empty;

    [XmlAttribute("version")] public string Version { get; set; } = string.Empty;

    [XmlText] public string Description { get; set; } = string.Empty;
}
