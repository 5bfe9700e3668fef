/*
 * Checks that an XML file exists, can be read, is well formed and matches an XSD schema. Each
 * failure becomes a ValidationException with its own error kind. The checks run in that order, so
 * a missing file is reported before any read or parse problem.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

using Common.Logging;

namespace BackendserverAvailabilityDiagnosis
{
    public class XmlValidator
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(XmlValidator));

        public static XDocument Validate(string filePath, string schemaPath)
        {
            Logger.Debug("Attempting to validate: " + filePath);

            // Validate file and scheme existence
            CheckFileExistence(filePath);
            CheckFileExistence(schemaPath);

            // Validate if file can be read.
            CheckFileCanBeOpened(filePath);

            // Load schema
            XmlSchemaSet schemaSet = new XmlSchemaSet();
            // Problems in the schema file itself are not wrapped and surface as the schema set's
            // own exception.
            schemaSet.Add(string.Empty, schemaPath);

            XDocument xDocument;

            // Validate xml well formed
            try
            {
                xDocument = XDocument.Load(filePath);
            }
            catch (XmlException ex)
            {
                throw new ValidationException("File " + filePath + " is not  well formed. Cause: " + ex.Message, ex.InnerException, EValidationError.NotWellFormed);
            }

            // Validate xml scheme
            xDocument.Validate(schemaSet, (o, e) =>
            {
                string message = "File " + filePath + " is not valid. Cause: " + e.Message;
                Logger.Error(message);
                throw new ValidationException(message, e.Exception, EValidationError.SchemaCheckError);
            });

            // Returned for callers that want the parsed tree; the config loader ignores it and
            // deserializes the file again.
            return xDocument;
        }

        private static void CheckFileCanBeOpened(string filePath)
        {
            try
            {
                using (var fs = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    byte[] b = new byte[10];
                    // Reading one byte shows the file can be read; an empty file reads nothing and
                    // still passes.
                    fs.Read(b, 0, 1);
                }
            }
            catch (Exception ex)
            {
                throw new ValidationException("File " + filePath + " could not be opened for read operation. Cause: " + ex.Message, EValidationError.AccessReadError);
            }
        }

        private static void CheckFileExistence(string filePath)
        {
            if (!File.Exists(filePath))
            {
                string message = "Cannot validate file " + filePath + " because it not exists.";
                Logger.Error(message);
                throw new ValidationException(message, EValidationError.FileNotExists);
            }
        }
    }
}
