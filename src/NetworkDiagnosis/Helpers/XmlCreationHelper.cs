/*
 * Turns objects into XML attributes and whole documents into text for the diagnosis report.
 * AddAttributesFromObjectToXmlElement reads every public property of an object by reflection. It
 * flattens each value to a string and sets it as an attribute named after the property. Beautify
 * serializes a document as tab-indented UTF-8 text.
 */
using Common.Logging;
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace NetworkDiagnosis.Helpers
{
	public static class XmlCreationHelper
	{
		/// <summary>
		/// Matches characters outside the XML character ranges; a character above U+FFFF is a
		/// surrogate pair, so only a lone surrogate matches.
		/// </summary>
		public const string InvalidXmlCharacterPattern = @"[^\x09\x0A\x0D\x20-\uD7FF\uE000-\uFFFD\uD800-\uDFFF]|[\uD800-\uDBFF](?![\uDC00-\uDFFF])|(?<![\uD800-\uDBFF])[\uDC00-\uDFFF]";
		/// <summary>
		/// The separator follows every element, the last one included.
		/// </summary>
		private const string CollectionValueSeparator = ";";

		private static readonly ILog Logger = LogManager.GetLogger(typeof(XmlCreationHelper));

		public static void AddAttributesFromObjectToXmlElement(Object baseObject, XmlElement xmlElement)
		{
			Type objectType = baseObject.GetType();
			foreach (PropertyInfo property in objectType.GetProperties())
			{
				try
				{
					string propertyName = property.Name;
					string propertyValue = ValueToCustomStringRepresentation(property.GetValue(baseObject, null));
					xmlElement.SetAttribute(propertyName, propertyValue);
				}
				catch (Exception exception) when (IsExceptionDocumented(exception))
				{
					Logger.Debug($"Could not convert Property '{property.Name}' to xml element.", exception);
				}
			}
		}

		public static string Beautify(this XmlDocument xmlDocument)
		{
			// CheckCharacters false lets characters outside the XML ranges be written instead of
			// making the writer throw.
			XmlWriterSettings settings = new XmlWriterSettings()
			{
				Indent = true,
				IndentChars = "\t",
				NewLineChars = Environment.NewLine,
				NewLineHandling = NewLineHandling.Replace,
				CheckCharacters = false,
				Encoding = Encoding.UTF8,
			};

			using (var stream = new MemoryStream())
			{
				using (XmlWriter writer = XmlWriter.Create(stream, settings))
				{
					xmlDocument.WriteContentTo(writer);
				}

				// The writer's using block ends first, so its buffered output is flushed into the
				// stream before ToArray reads it.
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		private static bool IsExceptionDocumented(Exception exception)
		{
			bool isExceptionDocumented = false;
			// The three Target exceptions derive from ApplicationException, so they are tested
			// inside this branch. Any other ApplicationException counts as undocumented.
			if (exception is ApplicationException)
			{
				if (exception is TargetException || exception is TargetParameterCountException || exception is TargetInvocationException)
				{
					isExceptionDocumented = true;
				}
			}
			else if (exception is ArgumentException || exception is MethodAccessException || exception is XmlException)
			{
				isExceptionDocumented = true;
			}
			return isExceptionDocumented;
		}

		private static string ValueToCustomStringRepresentation(object baseObject)
		{
			StringBuilder valueStringBuilder = new StringBuilder();
			// Arrays and other collections list each element followed by the separator, so an
			// array {1, 2} gives "1;2;" and an empty one gives "". Null also gives an empty
			// string. A string is not a collection, so it is appended whole.
			if (baseObject is Array)
			{
				foreach (object baseObjectArrayValue in baseObject as Array)
				{
					valueStringBuilder.Append(string.Format("{0}{1}", baseObjectArrayValue, CollectionValueSeparator));
				}
			}
			else if (baseObject is System.Collections.ICollection)
			{
				foreach (object collectionValue in baseObject as System.Collections.ICollection)
				{
					valueStringBuilder.Append(string.Format("{0}{1}", collectionValue, CollectionValueSeparator));
				}
			}
			else if (baseObject != null)
			{
				valueStringBuilder.Append(baseObject);
			}
			return valueStringBuilder.ToString();
		}
	}
}
