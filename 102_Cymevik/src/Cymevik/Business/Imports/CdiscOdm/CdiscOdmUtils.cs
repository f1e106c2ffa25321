/*
 * Writes one XML attribute at a time, passing its value through XmlWriter.WriteValue, so booleans
 * come out as "true" or "false" and integers as invariant digits. The WithNamespace variants put
 * the attribute in the "st" namespace that the ODM root element declares.
 */
using System.Xml;

namespace CymeVik.Business.Imports.CdiscOdm
{
    public static class CdiscOdmUtils
    {
        public static void WriteBooleanAttributeValueWithNamespace(XmlWriter writer, string name, bool value)
        {
            writer.WriteStartAttribute(ConstantsOdm.CymeVikNamespacePrefix, name, ConstantsOdm.CymeVikNamespaceUrl);
            writer.WriteValue(value);
            writer.WriteEndAttribute();
        }

        public static void WriteIntegerAttributeValue(XmlWriter writer, string name, int value)
        {
            // No prefix, for ODM's own attributes such as OrderNumber.
            writer.WriteStartAttribute(name);
            writer.WriteValue(value);
            writer.WriteEndAttribute();
        }

        public static void WriteIntegerAttributeValueWithNamespace(XmlWriter writer, string name, int value)
        {
            writer.WriteStartAttribute(ConstantsOdm.CymeVikNamespacePrefix, name, ConstantsOdm.CymeVikNamespaceUrl);
            writer.WriteValue(value);
            writer.WriteEndAttribute();
        }
    }
}
