// Stand-in for the host's helper library (SupportTool.Helper): the system's proxy for a URL.
using System;
using System.Net;

namespace SupportTool.Helper.Services
{
    public class ProxySettingsReaderService
    {
        /// <summary>
        /// The system proxy, or null when the URL bypasses it or no proxy is set.
        /// </summary>
        public IWebProxy GetCurrentWebProxy(string url)
        {
            var proxy = WebRequest.GetSystemWebProxy();
            var uri = new Uri(url);
            return proxy == null || proxy.IsBypassed(uri) || proxy.GetProxy(uri) == uri ? null : proxy;
        }
    }
}
