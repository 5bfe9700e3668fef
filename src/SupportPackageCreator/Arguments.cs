/*
 * Dictionary of argument name to text value, with lookups that fall back to a default or null when
 * a name is absent. Keys are matched case-sensitively by the default string comparer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SupportPackageCreator
{
    public class Arguments : Dictionary<string, string> 
    {
        public string Get(string key, string defaultValue = "")
        {
            if (!this.ContainsKey(key)) 
                return defaultValue;

            return this[key];
        }

        /// <summary>
        /// The value given for the key, or null when the key was not given.
        /// </summary>
        public string? GetArgumentOrNull(string key)
        {
            return this.ContainsKey(key) ? this[key] : null;
        }

        /// <summary>
        /// Parses with the exact format and the invariant culture. A missing key or any mismatch
        /// yields null rather than an exception.
        /// </summary>
        public DateTime? GetDateTime(string key, string format)
        {
            if (!this.ContainsKey(key)) 
                return null;

            if(DateTime.TryParseExact(this[key], format, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsedDate))
                return parsedDate;
            else
                return null;

        }

        /// <summary>
        /// Converts a duration to whole seconds. A d, h, m or s suffix in either case scales the
        /// number, so "2h" gives 7200 and "90" gives 90.
        /// </summary>
        public int GetTimespan(string key, int defaultValue = -1)
        {
            if (!this.ContainsKey(key))
                return defaultValue;

            var timespan = this[key];
            
            try
            {
                if(timespan.ToLower().EndsWith("d"))
                    return int.Parse(timespan.Substring(0, timespan.Length - 1)) * 3600 * 24;
                if (timespan.ToLower().EndsWith("h"))
                    return int.Parse(timespan.Substring(0, timespan.Length - 1)) * 3600;
                if (timespan.ToLower().EndsWith("m"))
                    return int.Parse(timespan.Substring(0, timespan.Length - 1)) * 60;
                if (timespan.ToLower().EndsWith("s"))
                    return int.Parse(timespan.Substring(0, timespan.Length - 1));
                else
                    return int.Parse(timespan);
            }
            catch
            {
            }

            // Reached when int.Parse fails or overflows. For example, "10ms" leaves "10m" to
            // parse, which fails.
            return defaultValue;
        }
    }
}
