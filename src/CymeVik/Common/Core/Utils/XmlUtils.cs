/*
 * Helpers over the System.Xml DOM that build elements, CDATA sections and attributes, and read
 * attributes and child text. Missing attributes and child text come back as empty strings or as
 * caller defaults, not as nulls. Typed attribute readers call GetAttribute and convert its string
 * with TypeConvert.ChangeType. Documents load from strings, files or streams with XmlResolver set
 * to null. File and stream load failures are wrapped in a CymeVikException that carries an
 * InvalidXmlFile error and a validation message naming the file. XSLT helpers compile a stylesheet
 * from a file path, and TransformXmlToDocument parses that output again.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Xsl;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Common.Core.Utils
{
    // ReSharper disable once InconsistentNaming
    public static class XmlUtils
    {
        /// <summary>
        /// The section is created by document but appended to node, so node must belong to the same
        /// document or AppendChild throws.
        /// </summary>
        public static void AddAsCData(XmlDocument document, XmlNode node, string data)
        {
            var cdataElement = document.CreateCDataSection(data);
            node.AppendChild(cdataElement);
        }

        public static XmlElement CreateElement(XmlDocument document, XmlNode parentElement, string name, string value)
        {
            var element = document.CreateElement(name);
            // InnerText escapes markup, so a value of "<b>" is stored as text, not as a child
            // element.
            element.InnerText = value;
            parentElement.AppendChild(element);
            return element;
        }

        public static XmlElement CreateElement(this XmlDocument document, XmlNode parentNode, string elementName)
        {
            var element = document.CreateElement(elementName);
            parentNode.AppendChild(element);
            return element;
        }

        /// <summary>
        /// Produces &lt;elementName&gt;&lt;![CDATA[data]]&gt;&lt;/elementName&gt;, keeping data as
        /// one CDATA node and not as escaped text.
        /// </summary>
        public static XmlElement CreateElementAndAddCData(XmlDocument document, XmlNode parentNode, string elementName, string data)
        {
            var element = CreateElement(document, parentNode, elementName);
            AddAsCData(document, element, data);
            return element;
        }

        public static XmlElement CreateRootElement(XmlDocument document, string elementName)
        {
            // AppendChild throws if the document already has a root element, so call this once per
            // document.
            var rootElement = document.CreateElement(elementName);
            document.AppendChild(rootElement);
            return rootElement;
        }

        public static XmlElement ToElement(this XmlNode node)
        {
            // A direct cast, so a text or attribute node throws InvalidCastException and does not
            // return null.
            return (XmlElement)(node);
        }

        public static string GetAttribute(this XmlNode element, string attributeName)
        {
            // Attributes is null for node kinds that cannot carry attributes, such as text or
            // comments. A missing attribute and an empty-valued one both give "", so callers
            // cannot tell them apart.
            if (element.Attributes != null)
            {
                var attribute = element.Attributes[attributeName];
                return attribute != null ? attribute.Value : "";
            }
            return "";
        }

        public static XmlNode SetAttr<T>(this XmlNode node, string attributeName, T value)
        {
            // Uses value.ToString(), so a null value throws NullReferenceException and numbers
            // follow the current culture.
            return SetAttr(node, attributeName, value.ToString());
        }

        public static XmlNode SetAttr(this XmlNode node, string attributeName, string value)
        {
            // Creates the attribute first when it is missing, so the indexer on the assignment
            // below finds it. The node is returned for chaining, as in node.SetAttr("a",
            // 1).SetAttr("b", 2).
            if (node.Attributes != null && node.Attributes[attributeName] == null && node.OwnerDocument != null)
            {
                node.Attributes.Append(node.OwnerDocument.CreateAttribute(attributeName));

            }
            if (node.Attributes != null)
            {
                node.Attributes[attributeName].Value = value;
            }
            return node;
        }

        public static string GetAttr(this XmlNode element, string attributeName)
        {
            return element.GetAttribute(attributeName);
        }

        public static T GetAttr<T>(this XmlNode element, string attributeName)
        {
            // A missing attribute reaches TypeConvert.ChangeType as an empty string; use the
            // defaultValue overload when absence must be handled.
            var value = element.GetAttribute(attributeName);
            return TypeConvert.ChangeType<T>(value);
        }

        public static string GetAttr(this XmlNode element, string attributeName, string defaultValue)
        {
            var value = element.GetAttribute(attributeName);
            // An empty attribute is treated like a missing one: a="" returns defaultValue.
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }

            return defaultValue;
        }

        public static T GetAttr<T>(this XmlNode element, string attributeName, T defaultValue)
        {
            var value = element.GetAttribute(attributeName);
            // Missing or empty values return defaultValue without conversion; non-empty values are
            // converted, with defaultValue also passed to ChangeType.
            if (!string.IsNullOrEmpty(value))
            {
                return TypeConvert.ChangeType<T>(value, defaultValue);
            }

            return defaultValue;
        }

        public static string GetInnerText(this XmlNode parentNode)
        {
            return (parentNode != null) ? parentNode.InnerText : "";
        }

        public static string GetInnerText(this XmlNode parentNode, string nodeName)
        {
            // nodeName is an XPath expression evaluated from parentNode; only the first match is
            // read.
            var node = parentNode.SelectSingleNode(nodeName);
            return (node != null) ? node.InnerText : "";
        }

        public static string GetXmlOrCdataText(this XmlNode parentNode)
        {
            var data = parentNode.FirstChild;
            if(data == null)
            {
                return "";
            }

            // Only the first child decides. For <a>x<b/></a> the first child is text, so the
            // result is "x". For <a><b>x</b></a> it is an element, so the result is "<b>x</b>"
            // with the markup kept.
            return (data.Name == "#cdata-section" || data.Name == "#text") ? parentNode.InnerText : parentNode.InnerXml;
        }

        /// <summary>
        /// Gets the text or, if the content is markup, the InnerXml of the node with the given node name.
        /// </summary>
        /// <param name="parentNode">The node that contains the child node which has the content in question.</param>
        /// <param name="nodeName">The node name of the child element to get the content of.</param>
        public static string GetXmlOrCdataText(this XmlNode parentNode, string nodeName)
        {
            var node = parentNode.SelectSingleNode(nodeName);
            return node != null ? node.GetXmlOrCdataText() : "";
        }

        /// <summary>
        /// Gets the InnerXml of the node with the given node name.
        /// </summary>
        /// <param name="parentNode">The node that contains the child node which has the InnerXml in question.</param>
        /// <param name="nodeName">The node name of the child element to get the InnerXml of.</param>
        public static string GetInnerXml(this XmlNode parentNode, string nodeName)
        {
            var node = parentNode.SelectSingleNode(nodeName);
            return (node != null) ? node.InnerXml : "";
        }

        public static XmlReader GetSchemaValidatingXmlReader(FileStream xmlDataFileStream, XmlSchemaSet schemaSet,
            ValidationEventHandler validationHandler)
        {
            var settings = new XmlReaderSettings();
            settings.Schemas.Add(schemaSet);
            // A null resolver stops external DTDs and entities from being fetched while reading.
            settings.XmlResolver = null;
            settings.ValidationType = ValidationType.Schema;
            settings.ValidationEventHandler += validationHandler;
            // Validation errors reach validationHandler only as the caller reads through the
            // returned reader; the caller owns and disposes the reader.
            var reader = XmlReader.Create(xmlDataFileStream, settings);

            return reader;
        }

        public static XmlWriter GetXmlWriter(FileStream fileStream)
        {
            var settings = new XmlWriterSettings();
            // Tab indentation with each attribute on its own line; the caller must flush or
            // dispose the writer before the stream holds the full output.
            settings.NewLineOnAttributes = true;
            settings.Indent = true;
            settings.IndentChars = "\t";
            var xmlTextWriter = XmlWriter.Create(fileStream, settings);
            return xmlTextWriter;
        }

        public static void RemoveElement(XmlDocument document, string elementName)
        {
            // Only the first XPath match is removed; when nothing matches, or the node has no
            // parent, nothing happens.
            var element = document.SelectSingleNode(elementName);
            element?.ParentNode?.RemoveChild(element);
        }

        public static string ToXmlString(this XmlDocument document)
        {
            var stringWriter = new StringBuilder();
            // Save writes into the StringBuilder through the writer that StringUtils.GetTextWriter
            // returns.
            var textWriter = StringUtils.GetTextWriter(stringWriter);
            document.Save(textWriter);
            return stringWriter.ToString();
        }

        public static string ToXmlString(this XmlNode node)
        {
            // OuterXml includes the node's own tags, unlike GetInnerXml, which returns only the
            // content.
            return node.OuterXml;
        }

        public static XmlDocument DocumentFromXml(string xml)
        {
            var document = new XmlDocument();
            document.XmlResolver = null;
            // Malformed input throws XmlException unwrapped, unlike the DocumentFromFile
            // overloads.
            document.LoadXml(xml);
            return document;
        }

        public static XmlDocument DocumentFromFile(string filePath)
        {
            var document = new XmlDocument();
            document.XmlResolver = null;
            try
            {
                document.Load(filePath);
            }
            catch (System.Exception e)
            {
                // FileInfo is used only to put the bare file name, without its directory, into the
                // error and message.
                var fileInfo = new FileInfo(filePath);
                var error = ErrorDefinition.General.InvalidXmlFile.ToError(fileInfo.Name, e.Message);
                var message = new ValidationMessage("InvalidXmlFile", fileInfo.Name, e.Message);
                throw new CymeVikException("The file you selected is not in a valid XML format.", error, message, e);
            }
            return document;
        }

        public static XmlDocument DocumentFromFile(Stream stream, string fileName = "")
        {
            // Rewinds so that a stream already read or written loads from its start; the stream
            // must be seekable.
            stream.Seek(0, SeekOrigin.Begin);
            var document = new XmlDocument();
            document.XmlResolver = null;
            // Disposing the StreamReader also closes the caller's stream, so it cannot be used
            // after this returns.
            using (var streamReader = new StreamReader(stream))
            {
                try
                {
                    document.Load(streamReader);
                }
                catch (System.Exception e)
                {
                    // When no fileName is given, the error and message carry an empty name.
                    var error = ErrorDefinition.General.InvalidXmlFile.ToError(fileName, e.Message);
                    var message = new ValidationMessage("InvalidXmlFile", fileName, e.Message);
                    throw new CymeVikException("The file you selected is not in a valid XML format.", error, message, e);
                }
            }
            return document;
        }

        public static Stream ToNewStream(this XmlDocument document)
        {
            var stream = new MemoryStream();
            // After Save the position is at the end of the stream, so callers must seek to 0
            // before reading; the caller disposes the stream.
            document.Save(stream);
            return stream;
        }

        public static XmlDocument ToDocument(string xml)
        {
            // Same steps as DocumentFromXml; the transform helpers parse through this method.
            var document = new XmlDocument();
            document.XmlResolver = null;
            document.LoadXml(xml);
            return document;
        }

        /// <summary>
        /// Transforms the document using the xsl at the given file path.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="xslFilePath">The xsl file path.</param>
        /// <returns>A StringBuilder containing the transformed output.</returns>
        public static StringBuilder TransformXml(this XmlDocument document, string xslFilePath)
        {
            var transform = new XslCompiledTransform();
            var documentElement = document.DocumentElement;
            if(documentElement == null)
            {
                // A document with no root element returns null rather than an empty output.
                return null;
            }

            // read the XML that's going to be transformed
            var documentReader = new XmlNodeReader(documentElement);

            var xsltArgumentList = new XsltArgumentList();

            StringBuilder outputBuilder = new StringBuilder();
            XmlWriter documentWriter = XmlWriter.Create(outputBuilder);

            // The stylesheet is loaded and compiled again on every call.
            transform.Load(xslFilePath);

            // The argument list is empty, so the stylesheet receives no parameters or extension
            // objects.
            transform.Transform(documentReader, xsltArgumentList, documentWriter);
            return outputBuilder;
        }

        /// <summary>
        /// Transforms the document using the xsl at the given file path.
        /// </summary>
        /// <param name="document">The document to transform.</param>
        /// <param name="xslFilePath">The xsl file path.</param>
        /// <returns>An XmlDocument that holds the transformed output.</returns>
        public static XmlDocument TransformXmlToDocument(this XmlDocument document, string xslFilePath)
        {
            // The transform output is parsed again, so the stylesheet must produce well-formed XML
            // with a single root, or LoadXml throws.
            return ToDocument(TransformXml(document, xslFilePath).ToString());
        }

        /// <summary>
        /// Transforms the document using the xsl at the given file path.
        /// </summary>
        /// <param name="xml">The xml to transform.</param>
        /// <param name="xslFilePath">The xsl file path.</param>
        /// <returns>An XmlDocument that holds the transformed output.</returns>
        public static XmlDocument TransformXmlToDocument(string xml, string xslFilePath)
        {
            // Parses the string first, then applies the same transform-and-reparse path as the
            // XmlDocument overload.
            return TransformXmlToDocument(ToDocument(xml), xslFilePath);
        }

    }
}
