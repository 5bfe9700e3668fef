/*
 * Dictionary of placeholder names to values that rewrites a pattern string in three passes. Brace
 * placeholders such as "{fin}" come first, then percent placeholders such as "%fin%" built from
 * its own keys, then special-folder names and environment variables. Brace placeholders with no
 * matching key turn into the "*" wildcard, so the result stays usable as a file search mask.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

#pragma warning disable S3877, RCS1227, CA1065 // Unexpected exits from methods should not be explicitly specified; Validate arguments of public methods; Do not raise exceptions in unexpected locations

namespace AttachmentPatternParser.Engine
{
    public class ReplacementMapping : Dictionary<string, string>
    {
        private const string PlaceholderChar = "%";
        /// <summary>
        /// Group 1 is the whole "{name}" token and group 2 only the letters inside; names with
        /// digits or other characters do not match.
        /// </summary>
        private const string FilterPattern = @"(\{([a-zA-Z]+)\})";

        /// <summary>
        /// Example: with fin=ABC, "log_{fin}_{date}.txt" becomes "log_ABC_*.txt". Repeated tokens
        /// share one table entry, and string.Replace swaps every occurrence. The last step
        /// collapses "**" to "*" in one left-to-right sweep, so "***" still ends as "**".
        /// </summary>
        public string AssembleFilterPattern(string value)
        {
            Regex regex = new(FilterPattern);
            MatchCollection matches = regex.Matches(value);
            if (matches.Count.Equals(0))
            {
                return value;
            }

            Dictionary<string, List<string>> filterReplacementMapping = [];
            string newValue;

            for (int i = 0; i < matches.Count; i++)
            {
                string replacementKey = matches[i].Groups[1].Value;
                string filterKey = matches[i].Groups[2].Value;
                string replacement = GetReplacementValue(filterKey);
                filterReplacementMapping[replacementKey] = new List<string>()
                {
                    replacement
                };
            }

            newValue = value;
            foreach (KeyValuePair<string, List<string>> valuePair in filterReplacementMapping)
            {
                foreach (string replacement in valuePair.Value)
                {
                    newValue = newValue.Replace(valuePair.Key, replacement);
                }
            }

            newValue = newValue.Replace("**", "*");

            return newValue;
        }

        /// <summary>
        /// Only lower-case names are matched, so "%desktop%" becomes the Desktop folder path.
        /// Percent tokens that remain then go to Environment.ExpandEnvironmentVariables, which
        /// leaves unknown names unchanged.
        /// </summary>
        public static string AssembleSpecialFolders(string originalValue)
        {
            if (!originalValue.Contains(PlaceholderChar))
            {
                return originalValue;
            }

            string newValue = originalValue;
            string[] specialFolders = Enum.GetNames(typeof(Environment.SpecialFolder));

            foreach (string specialFolder in specialFolders)
            {
                string folderPath = Environment.GetFolderPath((Environment.SpecialFolder)Enum.Parse(typeof(Environment.SpecialFolder), specialFolder));
                newValue = newValue.Replace(PlaceholderChar + specialFolder.ToLowerInvariant() + PlaceholderChar, folderPath);
            }

            newValue = Environment.ExpandEnvironmentVariables(newValue);
            return newValue;
        }

        /// <summary>
        /// Order matters: braces are resolved first, then this table's percent keys, so a key such
        /// as "sessionid" wins over a special folder or environment variable of the same name.
        /// Example: "%sessionid%\{fin}.log" with sessionid=42 and fin=X gives "%sessionid%\X.log",
        /// then "42\X.log".
        /// </summary>
        public string GetAssembledString(string originalValue)
        {
            string newValue = originalValue;

            if (HasFilterPattern(originalValue))
            {
                newValue = AssembleFilterPattern(newValue);
            }

            if (Count > 0)
            {
                foreach (KeyValuePair<string, string> keyValuePair in this)
                {
                    newValue = newValue.Replace(PlaceholderChar + keyValuePair.Key.ToLowerInvariant() + PlaceholderChar, keyValuePair.Value);
                }
            }

            if (newValue.Contains(PlaceholderChar))
            {
                newValue = AssembleSpecialFolders(newValue);
            }

            return newValue;
        }

        /// <summary>
        /// Maps each lower-cased special-folder name to its path on this machine; a folder with no
        /// path on this machine maps to an empty string.
        /// </summary>
        public static Dictionary<string, string> GetReplacementDictionaryOfSpecialFolders()
        {
            Dictionary<string, string> replacements = [];
            string[] specialFolders = Enum.GetNames(typeof(Environment.SpecialFolder));

            foreach (string specialFolder in specialFolders)
            {
                string folderPath = Environment.GetFolderPath((Environment.SpecialFolder)Enum.Parse(typeof(Environment.SpecialFolder), specialFolder));
                replacements.Add(specialFolder.ToLowerInvariant(), folderPath);
            }

            return replacements;
        }

        /// <summary>
        /// Linear scan that compares each lower-cased key with the token text exactly as written,
        /// so "{Fin}" does not find a "fin" key and falls back to defaultValue.
        /// </summary>
        private string GetReplacementValue(string filterKey, string defaultValue = "*")
        {
            foreach (KeyValuePair<string, string> keyValuePair in this)
            {
                if (keyValuePair.Key.ToLowerInvariant().Equals(filterKey))
                {
                    return keyValuePair.Value;
                }
            }

            return defaultValue;
        }

        public bool HasFilterPattern(string value) => new Regex(FilterPattern).IsMatch(value);
    }
}
