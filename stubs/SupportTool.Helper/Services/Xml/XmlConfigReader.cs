// Stand-in for the host's helper library (SupportTool.Helper): reads a plug-in's own
// "<dll>.config" appSettings.
using System.Linq;
using System.Xml.Linq;

namespace SupportTool.Helper.Services.Xml
{
    public class XmlConfigReader
    {
        private readonly XDocument _document;

        public XmlConfigReader(string path)
        {
            _document = XDocument.Load(path);
        }

        /// <summary>
        /// The value of appSettings' entry for the key, or null when there is none.
        /// </summary>
        public object GetValueFromKey(string key) =>
            _document.Root?.Element("appSettings")?.Elements("add").FirstOrDefault(e => (string)e.Attribute("key") == key)?.Attribute("value")?.Value;
    }
}
