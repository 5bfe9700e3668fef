/*
 * Reads the firewall profile that is currently in effect through the COM object registered under
 * the "HNetCfg.FwMgr" ProgID. It records that profile's flags as attributes of a single Rule
 * element inside a FirewallRules element. The entry point runs the detection and uses a when
 * filter so that only the listed exception types are rethrown as DetectConfigurationException,
 * with the original kept as the inner exception. Any other exception, such as
 * UnauthorizedAccessException, propagates unchanged. The FirewallRules element is attached to the
 * caller's configurations element only after every attribute is set, so a failure midway leaves
 * that element as it was.
 */
using System;
using System.Net.Sockets;
using System.Xml;
using NetworkDiagnosis.Exceptions;

namespace NetworkDiagnosis.Helpers.SystemConfigurationSubHelpers
{
    /// <summary>
    /// Static class to handle SupportTool <see cref="DiagnosticID"/>.FirewallRules related operations.
    /// </summary>
    internal static class FirewallRulesHelper
    {
        private const string FirewallRulesElementIdentifier = "FirewallRules";
        private const string RuleElementIdentifier = "Rule";

        /// <summary>
        /// Gets the firewall configuration and adds an XmlElement named FirewallRules to the configurations element.
        /// Exceptions need to be documented - except UnauthorizedAccessException, because the administrator permission is necessary.
        /// </summary>
        /// <param name="resultDocument"></param>
        /// <param name="configurationsElement"></param>
        internal static void TryToDetectFirewallRules(XmlDocument resultDocument, XmlElement configurationsElement)
        {
            try
            {
                DetectFirewallRules(resultDocument, configurationsElement);
            }
            catch (Exception exception) when (IsExceptionDocumented(exception))
            {
                // The original exception is kept as the inner exception so callers can still see
                // the COM or reflection error behind the failure.
                throw new DetectConfigurationException("An exception occured on firewall rules detection.", exception);
            }
        }

        private static void DetectFirewallRules(XmlDocument resultDocument, XmlElement configurationsElement)
        {
            XmlElement firewallRulesElement = resultDocument.CreateElement(FirewallRulesElementIdentifier);
            /* Detect firewall rules */
            Type netFwMgrType = Type.GetTypeFromProgID("HNetCfg.FwMgr");
            // If the ProgID is not registered, GetTypeFromProgID yields null and CreateInstance
            // throws ArgumentNullException, which the filter treats as an ArgumentException and
            // wraps.
            dynamic firewallObject = Activator.CreateInstance(netFwMgrType);
            // Members are resolved at run time through dynamic binding, so every property name
            // below must match the COM interface exactly.
            dynamic firewallProfile = firewallObject.LocalPolicy.CurrentProfile;

            // Only one Rule element is created; it holds the profile's settings rather than one
            // element per firewall rule.
            XmlElement ruleElement = resultDocument.CreateElement(RuleElementIdentifier);
            firewallRulesElement.AppendChild(ruleElement);

            // Each value goes through ToString, so a boolean flag is written as "True" or "False".
            ruleElement.SetAttribute("FirewallEnabled", firewallProfile.FirewallEnabled.ToString());
            ruleElement.SetAttribute("ExceptionsNotAllowed", firewallProfile.ExceptionsNotAllowed.ToString());
            ruleElement.SetAttribute("NotificationsDisabled", firewallProfile.NotificationsDisabled.ToString());
            ruleElement.SetAttribute("UnicastResponsestoMulticastBroadcastDisabled", firewallProfile.UnicastResponsestoMulticastBroadcastDisabled.ToString());
            ruleElement.SetAttribute("RemoteAdminSettings.Enabled", firewallProfile.RemoteAdminSettings.Enabled.ToString());

            // Appending last keeps a partly filled FirewallRules element out of the result when
            // any read above throws.
            configurationsElement.AppendChild(firewallRulesElement);
        }

        private static bool IsExceptionDocumented(Exception exception)
        {
            // An exception type not listed here is not wrapped, so the caller receives it as
            // thrown.
            return exception is ArgumentException
                    || exception is NotSupportedException
                    || exception is System.MemberAccessException
                    || exception is TypeLoadException
                    || exception is InvalidOperationException
                    || exception is System.Reflection.TargetInvocationException
                    || exception is System.Runtime.InteropServices.InvalidComObjectException
                    || exception is System.Runtime.InteropServices.COMException
                    || exception is XmlException;
        }
    }
}
