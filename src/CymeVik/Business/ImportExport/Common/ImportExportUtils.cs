/*
 * Shared helpers for reading and writing import/export XML. They convert yes/no and date text,
 * write and read expression nodes as a matching pair, and create the cymeVik root element stamped
 * with type, creation time and version. They also work out the import kind from an options object
 * and the export version of a loaded document.
 */
using System;
using System.Xml;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Common
{
    public static class ImportExportUtils
    {
        private const String DateTimeFormat = "yyyy-MM-ddTHH:mm:ss";

        /// <summary>
        /// True when the element has at least one variableGroups/variableGroup descendant along
        /// that path whose enteredBySubject attribute is exactly "yes". The XPath is relative to
        /// intervalNode, and the attribute test is case-sensitive, so "Yes" or "true" do not count.
        /// </summary>
        public static bool DoesIntervalHaveSubjectEnteredVariableGroup(XmlElement intervalNode)
        {
            String xpath = "variableGroups/variableGroup[@enteredBySubject='yes']";

            XmlNodeList xmlNodeList = intervalNode.SelectNodes(xpath);
            return xmlNodeList != null && xmlNodeList.Count > 0;
        }

        #region TRUE/FALSE

        /// <summary>
        /// Extension method producing the "yes"/"no" form that GetBooleanFromText reads back.
        /// </summary>
        public static String GetTextForBoolean(this bool value)
        {
            return value ? "yes" : "no";
        }

        /// <summary>
        /// Null or empty text returns defaultValue. Any other text is lowercased and counts as true
        /// only for "yes", "y", "true" or "1". Example: "YES" gives true, while "no", "0" or " yes"
        /// with a leading space give false whatever defaultValue is.
        /// </summary>
        public static bool GetBooleanFromText(String value, bool defaultValue = false)
        {
            if (String.IsNullOrEmpty(value))
            {
                return defaultValue;
            }

            value = value.ToLower();
            return value == "yes" || value == "y" || value == "true" || value == "1";
        }

        #endregion TRUE/FALSE

        #region Date

        /// <summary>
        /// A null date becomes the empty string, which GetNullableDateTimeFromText turns back into
        /// null.
        /// </summary>
        public static String GetTextForDateTime(DateTime? value)
        {
            String text = "";
            if (value.HasValue)
            {
                text = DateUtils.ToCdiscDateFormat(value.Value);
            }
            return text;
        }

        public static DateTime? GetNullableDateTimeFromText(String value)
        {
            DateTime? dateTime;
            if (String.IsNullOrEmpty(value))
            {
                dateTime = null;
            }
            else
            {
                dateTime = DateUtils.ParseCdiscDateFormat(value);
            }
            return dateTime;
        }

        #endregion Date

        /// <summary>
        /// Writes nothing for a null expression, so an absent child node stands for no expression;
        /// CreateVariableExpressionFromXml returns null in that case. User-defined functions go
        /// into CDATA inside the new element, where the reader collects them through InnerText.
        /// </summary>
        public static void AddExpressionNode(VariableExpression expression, XmlDocument document, XmlElement parentNode, String nameOfNewNode)
        {
            if (expression == null)
            {
                return;
            }

            XmlElement intervalForm = XmlUtils.CreateElement(document, parentNode, nameOfNewNode);
            intervalForm.SetAttribute("expression", expression.Expression);

            if (expression.UserDefinedFunctions != null)
            {
                XmlUtils.AddAsCData(document, intervalForm, expression.UserDefinedFunctions);
            }
        }

        public static VariableExpression CreateVariableExpressionFromXml(VariableAliasProvider provider, String alias, XmlElement expressionNode)
        {
            if (expressionNode == null)
            {
                return null;
            }
            String expression = XmlUtils.GetAttr(expressionNode, "expression");
            String userDefinedFunctions = expressionNode.InnerText;

            return new VariableExpression(provider, alias, expression, userDefinedFunctions);
        }

        /// <summary>
        /// Builds the root element and appends it to the document, so the document must not already
        /// have a root, since XmlDocument allows only one. The created stamp is local time in
        /// DateTimeFormat, and the version is always the current one.
        /// </summary>
        public static XmlElement CreateCymeVikNode(XmlDocument document, ImportExportType type)
        {
            XmlElement root = document.CreateElement("cymeVik");
            root.SetAttribute("type", type.TypeName);
            root.SetAttribute("created", DateTime.Now.ToString(DateTimeFormat));
            SetCurrentVersion(root);
            document.AppendChild(root);

            return root;
        }

        /// <summary>
        /// The checks run in order and the first matching options class wins; an options object of
        /// any other class throws.
        /// </summary>
        public static ImportType GetImportType(ImportOptions options)
        {
            if (options is MedicationImportOptions)
            {
                return ImportType.Medication;
            }
            if (options is Portals.PortalImportOptions)
            {
                return ImportType.Portal;
            }
            if (options is Projects.ProjectImportOptions)
            {
                return ImportType.Project;
            }
            if (options is ProjectRawImportOptions)
            {
                return ImportType.ProjectRaw;
            }
            if (options is SubjectDataImportOptions)
            {
                return ImportType.SubjectData;
            }
            if (options is VariableGroupImportOptions)
            {
                return ImportType.VariableGroup;
            }

            throw new Exception("Unknown Import Type: " + options.GetType());
        }

        /// <summary>
        /// Medication, ProjectRaw and SubjectData imports return ExportVersion.Unknown without
        /// reading the document. For a VariableGroup import whose root element is named
        /// VariableGroupSet, the version comes from the first VariableGroup element anywhere in the
        /// document instead of from the root.
        /// </summary>
        public static ExportVersion GetVersion(ImportType importType, XmlDocument document)
        {
            switch (importType)
            {
                case ImportType.Portal:
                    return GetVersion(document.DocumentElement);
                case ImportType.Project:
                    return GetVersion(document.DocumentElement);
                case ImportType.VariableGroup:
                    if (document.DocumentElement != null && document.DocumentElement.Name == "VariableGroupSet")
                    {
                        return GetVersion(document.SelectSingleNode("//VariableGroup"));
                    }
                    return GetVersion(document.DocumentElement);
                default:
                    return ExportVersion.Unknown;
            }
        }

        /// <summary>
        /// "version" is read first, then the older "CymeVikVersion" attribute. When both are
        /// missing, V240 is assumed.
        /// </summary>
        internal static ExportVersion GetVersion(XmlNode element)
        {
            String stringVersion = XmlUtils.GetAttr(element, "version");
            if (String.IsNullOrEmpty(stringVersion))
            {
                stringVersion = XmlUtils.GetAttr(element, "CymeVikVersion");
            }

            // Initial release of version did not use 'Version'
            if (String.IsNullOrEmpty(stringVersion))
            {
                return ExportVersion.V240;
            }
            return ExportVersion.GetFromString(stringVersion);
        }

        /// <summary>
        /// Versions before V330 use the old attribute name "CymeVikVersion", which matches the
        /// fallback in GetVersion.
        /// </summary>
        public static void SetVersion(XmlElement element, ExportVersion version)
        {
            string attrName = "version";
            if (version.Version < ExportVersion.V330.Version)
            {
                attrName = "CymeVikVersion";
            }
            element.SetAttribute(attrName, version.VersionAsString);
        }

        /// <summary>
        /// Always uses the "version" attribute name, unlike SetVersion, which switches names for
        /// versions before V330.
        /// </summary>
        internal static void SetCurrentVersion(XmlNode element)
        {
            XmlUtils.SetAttr(element, "version", ExportVersion.CurrentVersion.VersionAsString);
        }
    }
}
