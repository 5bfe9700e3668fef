using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace SupportPackageCreator.Infrastructure.SupportPackage.Legacy;

/// <summary>
/// Element "fileset": a directory and the include rules applied in it.
/// </summary>
[Serializable]
[ExcludeFromCodeCoverage]
public class FileSet
{
    [XmlAttribute("directory")] public string Directory { get; set; } = string.Empty;

    [XmlAttribute("displayname")] public string DisplayName { get; set; } = string.Empty;

    [XmlElement("include")] public List<IncludeFileSet> IncludeFileSets { get; set; } = [];
}
