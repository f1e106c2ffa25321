/*
 * Shared base for the CDISC ODM writers. It holds one XmlDocument given at construction and offers
 * helpers that build elements and attributes in it, plus helpers that read typed values back from
 * attributes or child-element text. The writers store a null number as an empty string, and the
 * nullable readers turn empty text back into null, so such values survive a write and a read.
 * GetOID builds OIDs as "<type name>.<id>", and GetIdFromOID splits them back to the id. The
 * number, date and boolean readers use the framework Parse methods, so malformed text that is not
 * empty throws instead of falling back to a default.
 */
using CymeVik.Common.Core.Utils;
using System;
using System.CodeDom;
using System.Xml;

namespace CymeVik.Business.ImportExport.Pre33.Imports.Cdisc
{
    public class CdiscBase
    {
        /// <summary>
        /// Every element the helpers create belongs to this document, which is fixed at
        /// construction. Exporters that pass the same Document along therefore all build into one
        /// tree.
        /// </summary>
        private readonly XmlDocument _document;
        public XmlDocument Document
        {
            get
            {
                return _document;
            }
        }

        public CdiscBase(XmlDocument document)
        {
            _document = document;
        }

        /// <summary>
        /// Writes the text as Description/TranslatedText under parentElement. GetDescription reads
        /// back the same nesting, reached through a Protocol element.
        /// </summary>
        protected void CreateDescription(XmlElement parentElement, string description)
        {
            XmlElement descriptionElement = CreateElement(parentElement, "Description");
            CreateElement(descriptionElement, "TranslatedText", description);
        }

        /// <summary>
        /// The path is relative to node, so node must be the parent of Protocol, which is the
        /// MetaDataVersion element in the export layout. A missing path gives an empty string, not
        /// null.
        /// </summary>
        protected string GetDescription(XmlElement node)
        {
            XmlNode translatedTextNode = node.SelectSingleNode("Protocol/Description/TranslatedText");
            if (translatedTextNode != null)
                return translatedTextNode.InnerText;
            return "";
        }

        /// <summary>
        /// Takes the second segment after splitting on '.', e.g. "StudyEvent.7" gives 7. Text with
        /// no dot throws IndexOutOfRangeException, any segments after the second are ignored, and a
        /// non-numeric segment throws FormatException.
        /// </summary>
        protected int GetIdFromOID(string OID)
        {
            string idStr = OID.Split(".".ToCharArray())[1];
            return int.Parse(idStr);
        }

        /// <summary>
        /// Joins the enum member's name and the id with a dot, e.g. Form and 12 give "Form.12".
        /// GetIdFromOID parses that form back to 12.
        /// </summary>
        protected string GetOID(CdiscOIDType type, int id)
        {
            return (String.Format("{0}.{1}", type, id));
        }
        
        protected static DateTime? GetNodeAttributeNullableDateTime(XmlElement node, string name)
        {
            // XmlElement.GetAttribute returns an empty string for a missing attribute, so an
            // absent or empty attribute gives null here. Any other text goes to DateTime.Parse
            // under the current culture.
            string attributeText = node.GetAttribute(name);
            if (StringUtils.IsEmpty(attributeText))
                return null;

            return DateTime.Parse(attributeText);
        }

        protected static string GetNodeAttributeString(XmlElement node, string name)
        {
            string attributeText = node.GetAttribute(name);
            return attributeText;
        }

        /// <summary>
        /// Empty or missing text gives defaultValue. bool.Parse accepts "True" and "False" in any
        /// case, which is what SetAttribute(bool) writes, and throws on anything else, such as "1".
        /// </summary>
        protected static bool GetNodeAttributeBoolean(XmlElement node, string name, bool defaultValue)
        {
            string attributeText = GetNodeAttributeString(node, name);
            if (StringUtils.IsEmpty(attributeText))
                return defaultValue;

            return bool.Parse(attributeText);
        }

        protected static double? GetNodeAttributeNullableDouble(XmlElement node, string name)
        {
            string attributeText = GetNodeAttributeString(node, name);
            if (StringUtils.IsEmpty(attributeText))
                return null;

            return double.Parse(attributeText);
        }

        /// <summary>
        /// Shorthand for the overload below with a null default.
        /// </summary>
        protected static short? GetNodeAttributeNullableShort(XmlElement node, string name)
        {
            return GetNodeAttributeNullableShort(node, name, null);
        }

        protected static short? GetNodeAttributeNullableShort(XmlElement node, string name, short? defaultValue)
        {
            string attributeText = GetNodeAttributeString(node, name);
            if (StringUtils.IsEmpty(attributeText))
                return defaultValue;

            return short.Parse(attributeText);
        }

        /// <summary>
        /// Unlike the other attribute readers, this one and the long reader accept a null element
        /// and return null for it.
        /// </summary>
        protected static int? GetNodeAttributeNullableInt(XmlElement node, string name)
        {
            if (node == null)
                return null;

            string attributeText = GetNodeAttributeString(node, name);
            if (StringUtils.IsEmpty(attributeText))
                return null;

            return int.Parse(attributeText);
        }

        protected static long? GetNodeAttributeNullableLong(XmlElement node, string name)
        {
            if (node == null)
                return null;

            string attributeText = GetNodeAttributeString(node, name);
            if (StringUtils.IsEmpty(attributeText))
                return null;

            return long.Parse(attributeText);
        }

        /// <summary>
        /// name is an XPath expression evaluated against parentNode, and only the first match is
        /// used. No match gives an empty string, so the typed readers built on this treat a missing
        /// element like empty text.
        /// </summary>
        protected static string GetNodeTextString(XmlNode parentNode, string name)
        {
            XmlNode node = parentNode.SelectSingleNode(name);
            if (node == null)
                return "";

            string text = node.InnerText;
            return text;
        }
        protected static bool GetNodeTextBoolean(XmlNode node, string name, bool defaultValue)
        {
            string textString = GetNodeTextString(node, name);
            if (StringUtils.IsEmpty(textString))
                return defaultValue;

            return bool.Parse(textString);
        }

        protected static short? GetNodeTextNullableShort(XmlNode node, string name)
        {
            string textString = GetNodeTextString(node, name);
            if (StringUtils.IsEmpty(textString))
                return null;

            return short.Parse(textString);
        }
        /// <summary>
        /// There is no empty check here: a missing or empty element reaches int.Parse as "" and
        /// throws FormatException, so the element must be present.
        /// </summary>
        protected static int GetNodeTextInt(XmlNode node, string name)
        {
            string textString = GetNodeTextString(node, name);
            return int.Parse(textString);
        }
        protected static int? GetNodeTextNullableInt(XmlNode node, string name)
        {
            string textString = GetNodeTextString(node, name);
            if (StringUtils.IsEmpty(textString))
                return null;

            return int.Parse(textString);
        }

        protected static long? GetNodeTextNullableLong(XmlNode node, string name)
        {
            string textString = GetNodeTextString(node, name);
            if (StringUtils.IsEmpty(textString))
                return null;

            return long.Parse(textString);
        }

        protected static double? GetNodeTextNullableDouble(XmlNode node, string name)
        {
            string textString = GetNodeTextString(node, name);
            if (StringUtils.IsEmpty(textString))
                return null;

            return double.Parse(textString);
        }

        protected void SetAttribute(XmlElement node, string name, string value)
        {
            node.SetAttribute(name, value);
        }
        protected void SetAttribute(XmlElement node, string name, int value)
        {
            node.SetAttribute(name, value.ToString());
        }
        /// <summary>
        /// Null is written as an empty attribute rather than left out, and the nullable readers
        /// turn it back into null. E.g. null gives name="" while 5 gives name="5".
        /// </summary>
        protected void SetAttribute(XmlElement node, string name, int? value)
        {
            if (!value.HasValue)
                node.SetAttribute(name, "");
            else
                node.SetAttribute(name, value.ToString());
        }
        protected void SetAttribute(XmlElement node, string name, long? value)
        {
            if (!value.HasValue)
                node.SetAttribute(name, "");
            else
                node.SetAttribute(name, value.ToString());
        }
        /// <summary>
        /// value.ToString() formats with the current culture, the same culture double.Parse uses in
        /// the readers.
        /// </summary>
        protected void SetAttribute(XmlElement node, string name, double? value)
        {
            if (!value.HasValue)
                node.SetAttribute(name, "");
            else
                node.SetAttribute(name, value.ToString());
        }

        protected void SetAttribute(XmlElement node, string name, bool value)
        {
            node.SetAttribute(name, value.ToString());
        }

        /// <summary>
        /// New elements are made through XmlUtils.CreateNewElement for Document under parentNode.
        /// The typed overloads below all route through the string overload.
        /// </summary>
        protected XmlElement CreateElement(XmlElement parentNode, string name)
        {
            XmlElement newElement = XmlUtils.CreateNewElement(Document, parentNode, name);
            return newElement;
        }

        protected XmlElement CreateElement(XmlElement parentNode, string name, string value)
        {
            XmlElement newElement = XmlUtils.CreateNewElement(Document, parentNode, name);
            newElement.InnerText = value;
            return newElement;
        }
        protected XmlElement CreateElement(XmlElement parentNode, string name, bool value)
        {
            return CreateElement(parentNode, name, value.ToString());
        }
        protected XmlElement CreateElement(XmlElement parentNode, string name, int value)
        {
            return CreateElement(parentNode, name, value.ToString());
        }
        /// <summary>
        /// A null value produces an element with empty text, which the nullable GetNodeText readers
        /// read back as null.
        /// </summary>
        protected XmlElement CreateElement(XmlElement parentNode, string name, int? value)
        {
            if (!value.HasValue)
                return CreateElement(parentNode, name, "");
            else
                return CreateElement(parentNode, name, value.ToString());
        }
        protected XmlElement CreateElement(XmlElement parentNode, string name, long? value)
        {
            if (!value.HasValue)
                return CreateElement(parentNode, name, "");
            else
                return CreateElement(parentNode, name, value.ToString());
        }
        protected XmlElement CreateElement(XmlElement parentNode, string name, double? value)
        {
            if (!value.HasValue)
                return CreateElement(parentNode, name, "");
            else
                return CreateElement(parentNode, name, value.ToString());
        }
    }
}
