/*
 * Builds a replacement table for each call from the session and vehicle data and lets
 * ReplacementMapping apply it. "%fin%" or "{fin}" takes the vehicle id, and "%sessionid%" or
 * "{sessionid}" takes the session id.
 */
using AttachmentPatternParser.SupportPackageFileSetsConverterEngine;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Diagnostics.CodeAnalysis;

namespace AttachmentPatternParser.Engine
{
    public class PlaceholderFiller : IPlaceholderFiller
    {
        private readonly ILogger _logger;

        public PlaceholderFiller(ILoggerFactory? loggerFactory)
        {
            _logger = loggerFactory?.CreateLogger<PlaceholderFiller>() ?? new NullLogger<PlaceholderFiller>();
        }

        public string ReplacePlaceholder(string pattern, ReplacementInfos replacementInfos)
        {
            ReplacementMapping replacementMapping = [];

            // With no vehicle id the "fin" key is absent, so "{fin}" becomes "*" and "%fin%" is
            // left for the special-folder and environment-variable pass.
            if (replacementInfos.VehicleId != null)
            {
                replacementMapping.Add("fin", replacementInfos.VehicleId);
            }

            replacementMapping.Add("sessionid", replacementInfos.SessionId);
            string replacedString = replacementMapping.GetAssembledString(pattern);

            // Input and output are logged only when a substitution changed something.
            if (!pattern.Equals(replacedString))
            {
                _logger.LogInformation("input:  '" + pattern + "'.");
                _logger.LogInformation("output: '" + replacedString + "'.");
            }

            return replacedString;
        }
    }
}
