/*
 * Static helpers for building and reading an XmlDocument. They create elements and append them to
 * the document root, to a node found by XPath, or to a given node. They also read the text or
 * inner XML of the first node matching an XPath, turn the document into a string, and remove the
 * first matching node.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace CymeVik.Common.Core.Utils
{
    public static class XmlDomUtils
    {
        public static XmlElement CreateElement(XmlDocument document, XmlNode parentElement, string name,
                                               object value)
        {
            // The value is converted with ToString, so a null value throws here.
            return CreateElement(document, parentElement, name, value.ToString());
        }

        public static XmlElement CreateElement(XmlDocument document, XmlNode parentElement, string name, string value)
        {
            XmlElement element = document.CreateElement(name);
            // Setting InnerText escapes markup characters, so the value is stored as text, not
            // parsed as XML.
            element.InnerText = value;
            parentElement.AppendChild(element);
            return element;
        }

        public static XmlElement CreateRootElement(XmlDocument document, string elementName)
        {
            XmlElement element = document.CreateElement(elementName);
            // A document can hold only one root element, so calling this a second time on the same
            // document throws.
            document.AppendChild(element);
            return element;
        }

        public static XmlElement CreateNewElement(XmlDocument document, string parentName, string elementName)
        {
            // Only the first XPath match is used; if nothing matches, parent is null and
            // AppendChild throws.
            XmlNode parent = document.SelectSingleNode(parentName);
            XmlElement element = document.CreateElement(elementName);
            parent.AppendChild(element);
            return element;
        }

        public static XmlElement CreateNewElement(XmlDocument document, XmlNode parentNode, string elementName)
        {
            XmlElement element = document.CreateElement(elementName);
            parentNode.AppendChild(element);
            return element;
        }

        public static string GetInnerText(XmlNode parentNode, string nodeName)
        {
            XmlNode node = parentNode.SelectSingleNode(nodeName);
            // A missing node and an empty node both return "", so callers cannot tell them apart.
            if (node == null) return "";

            return node.InnerText;
        }

        public static string GetInnerXml(XmlNode parentNode, string nodeName)
        {
            XmlNode node = parentNode.SelectSingleNode(nodeName);
            if (node == null) return "";

            return node.InnerXml;
        }


        public static string GetString(XmlDocument document)
        {
            StringWriter ms = new EncodedStringWriter(Encoding.UTF8);
            document.Save(ms);

            return ms.ToString();
        }

        public static void RemoveElement(XmlDocument document, string elementName)
        {
            XmlNode node = document.SelectSingleNode(elementName);
            // Only the first match is removed; with no match, node is null and this line throws.
            node.ParentNode.RemoveChild(node);
        }
    }
}
