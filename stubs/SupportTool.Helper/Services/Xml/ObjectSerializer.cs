// Stand-in for the host's helper library (SupportTool.Helper): XML deserialization.
using System;
using System.IO;
using System.Xml.Serialization;
using SupportTool.Helper.Services.Xml.Exceptions;

namespace SupportTool.Helper.Services.Xml
{
    public static class ObjectSerializer<T>
    {
        /// <summary>
        /// Reads the file with XmlSerializer; any failure becomes a DeserializingException.
        /// </summary>
        public static T Load(string filename)
        {
            try
            {
                using (var reader = new StreamReader(filename))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                throw new DeserializingException("Could not deserialize " + filename + " as " + typeof(T).Name + ".", e);
            }
        }
    }
}
