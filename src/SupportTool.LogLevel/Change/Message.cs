/*
 * One error entry with a numeric code, text and cause, plus the codes for the stages of a change
 * and a parser for the Code;Text;Cause line form.
 */
using System;

namespace SupportTool.LogLevel.Change
{
    /// <summary>
    /// Register a errors which occur in any stage of transaction
    ///</summary>
    public class Message
    {
        public const int PreconditionFailed = 20;
        public const int TaskRunFailed = 30;
        public const int PostconditionFailed = 40;
        public const int LoglevelAlreadySet = 10;
        public const string Separator = ";";

        public string Cause;
        public int Code;
        public string Text;

        /// <summary>
        /// Returns false with a null message for a line without the separator or when an exception
        /// is thrown, e.g. for null text. "30;copy failed;access denied" gives Code 30, Text "copy
        /// failed", Cause "access denied"; "x;y" gives Code 0, Text "y", empty Cause.
        /// </summary>
        internal static bool TryParse(string text, out Message message)
        {
            try
            {
                if (!text.Contains(Separator))
                {
                    message = null;
                    return false;
                }

                var member = text.Split(new[] { Separator }, StringSplitOptions.None);

                if (!Int32.TryParse(member[0], out var code))
                {
                    code = 0;
                }

                var messageText = member.Length >= 2 ? member[1] : "";
                // With more than three fields Cause stays empty.
                var messageCause = member.Length == 3 ? member[2] : "";

                message = new Message()
                {
                    Code = code,
                    Text = messageText,
                    Cause = messageCause
                };

                return true;
            }
            catch (Exception)
            {
                message = null;
            }

            return false;
        }
    }
}
