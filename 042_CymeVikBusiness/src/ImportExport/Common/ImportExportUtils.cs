using System;
using System.Globalization;
using System.Xml;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Business.VariablesNS;
using CymeVik.Common.Core.Resources;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.License;
using CymeVik.Data.Rest;

namespace CymeVik.Business.ImportExport.Common
{
	public static class ImportExportUtils
	{
		private const string DateTimeFormat = "yyyy-MM-ddTHH:mm:ss";
		internal const ExportVersion CurrentVersion = ExportVersion.V343;

		public static bool DoesIntervalHaveSubjectEnteredVariableGroup(XmlElement intervalNode)
		{
			// Builds "variableGroups/variableGroup[@enteredBySubject='yes']", relative to the
			// interval node.
			var variableGroupXPath = string.Format("{0}/{1}[@{2}='yes']", "variableGroups",
				"variableGroup", "enteredBySubject");
			XmlNodeList variableGroupNodes =intervalNode.SelectNodes(variableGroupXPath);
			return variableGroupNodes != null && variableGroupNodes.Count > 0;
		}

		public static string GetTextForBoolean(bool value)
		{
			return value ? "yes" : "no";
		}
        
        public static bool GetBooleanFromText(string value, bool defaultValue = false)
        {
            // Null or empty text gives the caller's default; any other unrecognised text gives
            // false.
            if(String.IsNullOrEmpty(value)) return defaultValue;

            // Lowercasing makes the match case-insensitive, so "YES", "Y" and "True" all read as
            // true.
            value = value.ToLower();
            return value == "yes" || value == "y" || value == "true" || value == "1";
        }

        public static void AddExpressionNode(VariableExpression expression, XmlDocument document, XmlElement parentNode,
			string nameOfNewNode)
		{
			if (expression == null) return;
		    
			XmlElement elem = XmlUtils.CreateNewElement(document, parentNode, nameOfNewNode);
			elem.SetAttribute("expression", expression.Expression);
            if(expression.UserDefinedFunctions != null)
                XmlUtils.AddAsCData(document, elem, expression.UserDefinedFunctions);
		}

        public static VariableExpression CreateVariableExpressionFromXml(VariableAliasProvider provider,
			string alias, XmlElement expressionNode)
		{
			if (expressionNode == null) return null;
			string expressionExpr = XmlUtils.GetAttr(expressionNode, "expression");
            // InnerText is empty, not null, when no CDATA child was written.
            string userFunctions = expressionNode.InnerText;

            var newExpression = new VariableExpression(provider, alias, expressionExpr, userFunctions);

            return newExpression;
		}

		public static XmlElement CreateCymeVikNode(XmlDocument document, ImportExportType type)
		{
			XmlElement cymeVikElement = document.CreateElement("cymeVik");
			cymeVikElement.SetAttribute("type", type.TypeName);
			// Local time without an offset, in the form 2024-01-31T13:05:00.
			cymeVikElement.SetAttribute("created", DateTime.Now.ToString(DateTimeFormat));

			SetCurrentVersion(cymeVikElement);

			//Append it
			document.AppendChild(cymeVikElement);
			return cymeVikElement;
		}

		/// <summary>
		/// Converts the options to their corresponding ImportType.  Currently throws
		/// an exception if the type is unknown.  This may not be ideal, but it stops us from
		/// silently ignoring potentially bad input.
		/// </summary>
		/// <param name="options"></param>
		/// <returns></returns>
		public static ImportType GetImportType(ImportOptions options)
		{
            if (options is MedicationImportOptions) return ImportType.Medication;
            if (options is Portals.PortalImportOptions) return ImportType.Portal;
            if (options is Projects.ProjectImportOptions) return ImportType.Project;
            if (options is ProjectRawImportOptions) return ImportType.ProjectRaw;
            if (options is SubjectDataImportOptions) return ImportType.SubjectData;
            if (options is VariableGroupImportOptions) return ImportType.VariableGroup;
			// Options of a type not listed above are rejected rather than mapped to a default.
			throw new Exception("Unknown Import Type: " + options.GetType());
		}

		/// <summary>
		/// Reads the export version from the document for the given import type.
		/// </summary>
		/// <param name="importType"></param>
		/// <param name="document"></param>
		/// <returns></returns>
		public static ExportVersion GetVersion(ImportType importType, XmlDocument document)
		{
			switch (importType)
			{
				case ImportType.Portal:
					return GetVersion(document.DocumentElement);
				case ImportType.Project:
					return GetVersion(document.DocumentElement);
				case ImportType.VariableGroup:
					if (document.DocumentElement.Name == "VariableGroupSet")
					{
						// A VariableGroupSet root carries the version on its first VariableGroup
						// element, not on the root.
						return GetVersion(document.SelectSingleNode("//VariableGroup"));
					}
					return GetVersion(document.DocumentElement);
			}

			// Medication, ProjectRaw and SubjectData imports get Unknown here rather than a
			// version read from the file.
			return ExportVersion.Unknown;
		}

		internal static ExportVersion GetVersion(XmlNode element)
		{
			string versionStr = XmlUtils.GetAttr(element, "version");
			if (String.IsNullOrEmpty(versionStr))
			{
				versionStr = XmlUtils.GetAttr(element, "CymeVikVersion");
			}
			//It doesn't have any version information, so we pretend it is from version 240 
			//version 240 didn't have a version property AND had a document root
			//element other than cymeVik for variable exports.
			if (String.IsNullOrEmpty(versionStr))
			{
				return ExportVersion.V240;
			}
			// A missing or empty attribute never reaches this parse; a non-numeric value throws
			// here, and an unlisted number still casts without error.
			var vers =(ExportVersion) int.Parse(versionStr);
			return vers;
		}

		public static void SetVersion(XmlElement element, ExportVersion version)
		{
			//We are back to using "version" to be consistent with the other
			//attributes in the cymeVik element
			string propertyName = "version";
			// Versions before 330 expect the older "CymeVikVersion" attribute name, so a file
			// written for them keeps that name.
			if (version < ExportVersion.V330)
			{
				propertyName = "CymeVikVersion";
			}
			element.SetAttribute(propertyName,((int) version).ToString(CultureInfo.InvariantCulture));
		}

		internal static void SetCurrentVersion(XmlNode element)
		{
			// Always writes "version", since the current version is not below 330.
			XmlUtils.SetAttr(element, "version", ((int) CurrentVersion).ToString(CultureInfo.InvariantCulture));
		}
	}
}
