/*
 * Root of the legacy support package XML. History entries sit inside a historylist wrapper, while
 * supportpackage elements appear directly under the root. Both go into untyped ArrayLists, which
 * the serializer fills with the types named in the item attributes.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace SupportPackageCreator.Infrastructure.SupportPackage.Legacy;

[Serializable]
[ExcludeFromCodeCoverage]
[XmlRoot("supportpackages", Namespace = "", IsNullable = false)]
public class SupportPackages
{
    [XmlArray("historylist")]
    [XmlArrayItem("history", typeof(HistoryEntry))]
    public ArrayList HistoryList = [];

    [XmlElement("supportpackage", typeof(SupportPackage), IsNullable = false)]
    public ArrayList SupportPackageList = [];

    [XmlAttribute(AttributeName = "noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
    public string? SchemaFile { get; set; }

    [XmlAttribute(AttributeName = "xsi", Namespace = "http://www.w3.org/2000/xmlns/")]
    public string? Xsi { get; set; }
}
