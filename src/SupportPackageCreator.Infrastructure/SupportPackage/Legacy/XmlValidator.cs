/*
 * Validates an XML file against a schema file, reporting the result as a boolean and logging each
 * problem. The schema path is checked once at construction, but the schema is read again on every
 * IsValid call. Parse errors, schema errors and any other exception during the read are logged and
 * make the result false, while a missing XML file throws instead.
 */
using Microsoft.Extensions.Logging;
using System.Xml;
using System.Xml.Schema;

namespace SupportPackageCreator.Infrastructure.SupportPackage.Legacy;

public class XmlValidator
{
    private readonly ILogger<XmlValidator> _logger;

    protected string Xsd;

    public XmlValidator(ILoggerFactory loggerFactory, string xmlSchemaDefinitionFile)
    {
        _logger = loggerFactory.CreateLogger<XmlValidator>();
        if (!File.Exists(xmlSchemaDefinitionFile))
        {
            throw new FileNotFoundException("File " + xmlSchemaDefinitionFile + " not found");
        }

        Xsd = xmlSchemaDefinitionFile;
    }

    public bool IsValid(string xmlFileToValidate)
    {
        var isValid = true;

        if (!File.Exists(xmlFileToValidate))
        {
            throw new FileNotFoundException("File " + xmlFileToValidate + " not found");
        }

        // Declared outside the try so the finally block can close it however the read ends.
        XmlReader? vr = null;

        try
        {
            using var schemaReader = new StreamReader(Xsd);
            XmlSchema schema = XmlSchema.Read(schemaReader, null);

            var settings = new XmlReaderSettings
            {
                ValidationType = ValidationType.Schema
            };
            settings.Schemas.Add(schema);
            // The handler logs schema problems and rethrows errors, so the catches below return
            // false for them.
            settings.ValidationEventHandler += ValidationEventHandler;

            vr = XmlReader.Create(new XmlTextReader(xmlFileToValidate), settings);
            // Validation happens as nodes are read, so the file must be read to its end.
            while (vr.Read()) { }
        }

        // NOTE: it's a bogus inspection in this case, since catch statements don't overlap
        // noinspection UnreachableCatch
        catch (XmlSchemaException smErr)
        {
            _logger.LogError(smErr.ToString());
            isValid = false;
        }
        catch (XmlException err)
        {
            _logger.LogError(err.ToString());
            isValid = false;
        }
        catch (Exception e)
        {
            _logger.LogError(e.ToString());
            isValid = false;
        }
        finally
        {
            vr?.Close();
        }

        return isValid;
    }

    /// <summary>
    /// Warnings are only logged and leave the file valid. An error's exception is an
    /// XmlSchemaException, so it leaves the read loop and lands in the first catch.
    /// </summary>
    private void ValidationEventHandler(object? sender, ValidationEventArgs e)
    {
        _logger.LogError($"Validation error - severity: {e.Severity}, message: {e.Message}");
        _logger.LogError(e.ToString());
        if (e.Severity == XmlSeverityType.Error) throw e.Exception;
    }
}
