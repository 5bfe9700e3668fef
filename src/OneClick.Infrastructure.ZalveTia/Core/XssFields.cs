/*
 * Names the form field ids used in ticket data, each wrapped in a small value type around its id
 * string.
 */
namespace OneClick.Infrastructure.ZalveTia.Core
{
    public static class XssFields
    {
        /// <summary>
        /// Each getter builds a new XssField on every read, and two reads compare equal because
        /// struct equality compares the Id field.
        /// </summary>
        public static XssField AdditionalContextData => new XssField("additionalContextData");
        public static XssField ApplicationType => new XssField("applicationType");
        public static XssField ControlUnit => new XssField("controlUnit");
        public static XssField HardwareId => new XssField("hardwareId");
        public static XssField Link => new XssField("link");
        public static XssField SupportEntry => new XssField("supportEntry");
        public static XssField SystemNumber => new XssField("systemNumber");
        public static XssField Vin => new XssField("vin");
    }

    /// <summary>
    /// A default XssField has a null Id, since only the constructor sets it.
    /// </summary>
    public readonly struct XssField
    {
        public XssField(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }
}
