/*
 * Builds the ConnectionCheck section of the diagnosis XML. One new element is passed, in a fixed
 * order, to seven connection-check helpers, and each also gets the result document to create nodes
 * with. The element is attached under the root only after the last helper returns.
 */
using NetworkDiagnosis.Helpers.CheckConnectionSubHelpers;
using System.Xml;

namespace NetworkDiagnosis.Helpers
{
	static class ConnectionCheckHelper
	{
		private const string ConnectionCheckSectionIdentifier = "ConnectionCheck";

		internal static void CheckConnections(XmlDocument resultDocument, XmlElement rootElement)
		{
			var connectionCheckXmlElement = resultDocument.CreateElement(ConnectionCheckSectionIdentifier);

			LocalHostHelper.TryToDetectLocalHost(resultDocument, connectionCheckXmlElement);
			SystemGatewayHelper.TryToDetectSystemGateway(resultDocument, connectionCheckXmlElement);
			NameResolutionHelper.TryToDetectNameResolution(resultDocument, connectionCheckXmlElement);
			ProxyConnectionHelper.TryToDetectProxyConnection(resultDocument, connectionCheckXmlElement);
			EvlelixBackendRequestHelper.TryToDetectEvlelixBackendRequest(resultDocument, connectionCheckXmlElement);
			EvlelixBackendTracertHelper.TryToDetectEvlelixBackendTracert(resultDocument, connectionCheckXmlElement);
			RouteHelper.TryToDetectRoute(resultDocument, connectionCheckXmlElement);

			// This line is reached only if no helper throws. An exception leaves the section, and
			// anything the helpers put into it, out of the document.
			rootElement.AppendChild(connectionCheckXmlElement);
		}
	}
}
