/*
 * Reads values out of and builds elements into one shared XmlDocument for the CDISC ODM import and
 * export classes. There are two families of readers, one for attributes and one for child-element
 * text. Most of them turn an empty or missing value into null or a caller-supplied default before
 * parsing it. The writers mirror them: a null is written as an empty string, so the nullable
 * readers give null back. OIDs are built as the enum member name, a dot and an id, and are parsed
 * back by reading the token after the first dot.
 */
using System;
using System.Xml;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Imports.Cdisc
{
    public class CdiscBase
    {
        /// <summary>
        /// The exporter and importer give this same instance to each helper exporter or importer
        /// they create, so every element and every lookup works on one tree.
        /// </summary>
        private readonly XmlDocument _document;

        public XmlDocument Document
        {
            get { return _document; }
        }

        public CdiscBase(XmlDocument document)
        {
            _document = document;
        }

        /// <summary>
        /// Builds the element pair Description/TranslatedText beneath the parent and puts the text
        /// only in the inner element.
        /// </summary>
        protected void CreateDescription(XmlElement parentElement, string description)
        {
            XmlElement descriptionElement = CreateElement(parentElement, "Description");
            CreateElement(descriptionElement, "TranslatedText", description);
        }

        /// <summary>
        /// The path is evaluated relative to node. A missing step anywhere along it gives an empty
        /// string, not null.
        /// </summary>
        protected string GetDescription(XmlElement node)
        {
            XmlNode descriptionNode = node.SelectSingleNode("Protocol/Description/TranslatedText");

            if (descriptionNode != null)
            {
                return descriptionNode.InnerText;
            }

            return "";
        }

        /// <summary>
        /// Returns the integer after the first dot, so GetOID(CdiscOIDType.Study, 42) gives
        /// "Study.42", which this turns back into 42. An OID with no dot throws
        /// IndexOutOfRangeException, and a non-numeric second token throws FormatException. Any
        /// tokens after the second are ignored.
        /// </summary>
        protected int GetIdFromOID(string OID)
        {
            string[] tokens = OID.Split(".".ToCharArray());

            string idValue = tokens[1];

            return int.Parse(idValue);
        }

        protected string GetOID(CdiscOIDType type, int id)
        {
            // The concatenation calls the enum's ToString, so the prefix is the member name:
            // CdiscOIDType.MetaData with 5 gives "MetaData.5".
            return type + "." + id;
        }

        #region XML Attribute Helpers

        //Nullable
        protected static DateTime? GetNodeAttributeNullableDateTime(XmlElement node, string name)
        {
            // GetAttribute returns an empty string for a missing attribute, so a missing attribute
            // and a blank one both give null. Any other text is parsed with the current culture,
            // and text that does not parse throws FormatException.
            string value = node.GetAttribute(name);

            if (StringUtils.IsEmpty(value))
            {
                return null;
            }

            return DateTime.Parse(value);
        }

        protected static string GetNodeAttributeString(XmlElement node, string name)
        {
            // Gives an empty string, not null, when the attribute is absent. The typed readers
            // below treat that empty string as "no value".
            string value = node.GetAttribute(name);

            return value;
        }

        protected static bool GetNodeAttributeBoolean(XmlElement node, string name, bool defaultValue)
        {
            string value = GetNodeAttributeString(node, name);

            if (StringUtils.IsEmpty(value))
            {
                return defaultValue;
            }

            // bool.Parse accepts "True" or "False" in any case, which matches what
            // SetAttribute(bool) writes. Any other non-empty text throws FormatException.
            return bool.Parse(value);
        }

        protected static double? GetNodeAttributeNullableDouble(XmlElement node, string name)
        {
            string value = GetNodeAttributeString(node, name);

            if (StringUtils.IsEmpty(value))
            {
                return null;
            }

            return double.Parse(value);
        }

        protected static short? GetNodeAttributeNullableShort(XmlElement node, string name)
        {
            // Delegates with a null default, so an empty or missing attribute yields null.
            return GetNodeAttributeNullableShort(node, name, null);
        }

        protected static short? GetNodeAttributeNullableShort(XmlElement node, string name, short? defaultValue)
        {
            string value = GetNodeAttributeString(node, name);

            if (StringUtils.IsEmpty(value))
            {
                return defaultValue;
            }

            return short.Parse(value);
        }

        protected static int? GetNodeAttributeNullableInt(XmlElement node, string name)
        {
            // A null element yields null here. The readers without this check call GetAttribute on
            // it and throw NullReferenceException.
            if (node == null)
            {
                return null;
            }

            string value = GetNodeAttributeString(node, name);

            if (StringUtils.IsEmpty(value))
            {
                return null;
            }

            // Text outside the Int32 range throws OverflowException, not null.
            return int.Parse(value);
        }

        protected static long? GetNodeAttributeNullableLong(XmlElement node, string name)
        {
            if (node == null)
            {
                return null;
            }

            string value = GetNodeAttributeString(node, name);

            if (StringUtils.IsEmpty(value))
            {
                return null;
            }

            return long.Parse(value);
        }

        #endregion

        #region xml Node Text helpers

        protected static string GetNodeTextString(XmlNode parentNode, string name)
        {
            // name is an XPath evaluated relative to parentNode, and only its first match is read.
            // InnerText joins all descendant text, and a missing child yields an empty string.
            XmlNode childNode = parentNode.SelectSingleNode(name);

            if (childNode == null)
            {
                return "";
            }

            string value = childNode.InnerText;

            return value;
        }

        protected static bool GetNodeTextBoolean(XmlNode node, string name, bool defaultValue)
        {
            string value = GetNodeTextString(node, name);

            if (StringUtils.IsEmpty(value))
            {
                return defaultValue;
            }

            return bool.Parse(value);
        }

        protected static short? GetNodeTextNullableShort(XmlNode node, string name)
        {
            string value = GetNodeTextString(node, name);

            if (StringUtils.IsEmpty(value))
            {
                return null;
            }

            return short.Parse(value);
        }

        protected static int GetNodeTextInt(XmlNode node, string name)
        {
            string value = GetNodeTextString(node, name);

            // There is no empty check here, so a missing or blank child reaches int.Parse as an
            // empty string and throws FormatException.
            return int.Parse(value);
        }

        protected static int? GetNodeTextNullableInt(XmlNode node, string name)
        {
            string value = GetNodeTextString(node, name);

            if (StringUtils.IsEmpty(value))
            {
                return null;
            }

            return int.Parse(value);
        }

        protected static long? GetNodeTextNullableLong(XmlNode node, string name)
        {
            string value = GetNodeTextString(node, name);

            if (StringUtils.IsEmpty(value))
            {
                return null;
            }

            return long.Parse(value);
        }

        protected static double? GetNodeTextNullableDouble(XmlNode node, string name)
        {
            string value = GetNodeTextString(node, name);

            if (StringUtils.IsEmpty(value))
            {
                return null;
            }

            return double.Parse(value);
        }

        #endregion

        #region set methods

        protected void SetAttribute(XmlElement node, string name, string value)
        {
            node.SetAttribute(name, value);
        }

        protected void SetAttribute(XmlElement node, string name, int value)
        {
            node.SetAttribute(name, value.ToString());
        }

        /// <summary>
        /// A null is written as an empty attribute, not left out, so GetNodeAttributeNullableInt
        /// reads it back as null.
        /// </summary>
        protected void SetAttribute(XmlElement node, string name, int? value)
        {
            if (value == null)
            {
                node.SetAttribute(name, "");
            }
            else
            {
                node.SetAttribute(name, value.ToString());
            }
        }

        protected void SetAttribute(XmlElement node, string name, long? value)
        {
            if (value == null)
            {
                node.SetAttribute(name, "");
            }
            else
            {
                node.SetAttribute(name, value.ToString());
            }
        }

        protected void SetAttribute(XmlElement node, string name, double? value)
        {
            if (value == null)
            {
                node.SetAttribute(name, "");
            }
            else
            {
                // ToString formats with the current culture, as does the double.Parse in the
                // nullable double readers.
                node.SetAttribute(name, value.ToString());
            }
        }

        protected void SetAttribute(XmlElement node, string name, bool value)
        {
            node.SetAttribute(name, value.ToString());
        }

        #endregion

        #region create node methods

        protected XmlElement CreateElement(XmlElement parentNode, string name)
        {
            // The element is created through XmlUtils with the shared Document and the given
            // parent.
            XmlElement node = XmlUtils.CreateNewElement(Document, parentNode, name);

            return node;
        }

        protected XmlElement CreateElement(XmlElement parentNode, string name, string value)
        {
            XmlElement node = XmlUtils.CreateNewElement(Document, parentNode, name);

            // Assigning InnerText replaces any children with one text node. Markup characters in
            // value are escaped when the document is written.
            node.InnerText = value;

            return node;
        }

        protected XmlElement CreateElement(XmlElement parentNode, string name, bool value)
        {
            return CreateElement(parentNode, name, value.ToString());
        }

        protected XmlElement CreateElement(XmlElement parentNode, string name, int value)
        {
            return CreateElement(parentNode, name, value.ToString());
        }

        protected XmlElement CreateElement(XmlElement parentNode, string name, int? value)
        {
            // A null becomes an empty element, which GetNodeTextNullableInt reads back as null.
            if (value == null)
            {
                return CreateElement(parentNode, name, "");
            }

            return CreateElement(parentNode, name, value.ToString());
        }

        protected XmlElement CreateElement(XmlElement parentNode, string name, long? value)
        {
            if (value == null)
            {
                return CreateElement(parentNode, name, "");
            }

            return CreateElement(parentNode, name, value.ToString());
        }

        protected XmlElement CreateElement(XmlElement parentNode, string name, double? value)
        {
            if (value == null)
            {
                return CreateElement(parentNode, name, "");
            }

            return CreateElement(parentNode, name, value.ToString());
        }

        #endregion
    }
}
