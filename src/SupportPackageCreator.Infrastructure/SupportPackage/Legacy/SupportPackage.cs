/*
 * XML-serializable model of one legacy support package element. It maps attributes for id, display
 * name, platforms and the searchable and visible flags, repeated fileset child elements, and a
 * preconditions wrapper holding condition elements. Private fields marked XmlIgnore hold the state
 * and set the defaults: empty lists, an empty display name and visible true.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace SupportPackageCreator.Infrastructure.SupportPackage.Legacy;

[Serializable]
[ExcludeFromCodeCoverage]
public class SupportPackage
{
    [XmlIgnore] private string _displayName = string.Empty;

    [XmlIgnore] private List<FileSet> _fileSets = [];

    [XmlIgnore] private string? _id;

    [XmlIgnore] private List<string> _platforms = [];

    [XmlIgnore] private List<Condition> _preConditions = [];

    [XmlIgnore] private bool _searchable;

    [XmlIgnore] private bool _visible = true;

    [XmlAttribute("displayname")]
    public string DisplayName
    {
        get => _displayName;
        set => _displayName = value;
    }

    [XmlElement("fileset", IsNullable = true)]
    public List<FileSet> Filesets
    {
        get => _fileSets;
        set => _fileSets = value;
    }

    [XmlAttribute("id")]
    public string Id
    {
        get => _id!;
        set => _id = value;
    }

    [XmlAttribute("platforms")]
    public string Platforms
    {
        get => string.Join(",", _platforms.ToArray()).ToLowerInvariant();

        // The setter lowercases the value, splits it on commas and adds the pieces to the existing
        // list. For example, "Win,Linux" yields win and linux, which the getter joins back as
        // "win,linux".
        set => _platforms.AddRange(value.ToLowerInvariant().Split(','));
    }

    [XmlArray("preconditions")]
    [XmlArrayItem("condition", typeof(Condition))]
    public List<Condition> PreConditions
    {
        get => _preConditions;
        set => _preConditions = value;
    }

    [XmlAttribute("searchable")]
    public bool Searchable
    {
        get => _searchable;
        set => _searchable = value;
    }

    [XmlAttribute("visible")]
    public bool Visible
    {
        get => _visible;
        set => _visible = value;
    }
}
