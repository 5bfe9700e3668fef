// Stand-in for the host's helper library (SupportTool.Helper).
using System;

namespace SupportTool.Helper.Services.Xml.Exceptions
{
    [Serializable]
    public class DeserializingException : Exception
    {
        public DeserializingException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
