/*
 * Describes one archive of a support package for XML serialization under a supportpackageinfo root
 * with no namespace. It records the current archive's number and byte size next to the package
 * totals and type.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
namespace AttachmentZipper.Dto;
[XmlRoot("supportpackageinfo", Namespace = "", IsNullable = false)]
[ExcludeFromCodeCoverage]
public class SupportPackageInfo
{
    [XmlElement("currentzipnumber")]
    public int CurrentZipNumber { get; set; }
    [XmlElement("currentzipsizeinbytes")]
    public long CurrentZipSizeInBytes { get; set; }
    [XmlElement("supportpackagetype", IsNullable = false)]
    public required string SupportPackageType { get; set; }
    [XmlElement("totalzipnumber")]
    public int TotalZipNumber { get; set; }
    [XmlElement("totalzipsizeinbytes")]
    public long TotalZipSizeInBytes { get; set; }
}
