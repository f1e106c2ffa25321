/*
 * Runs the older import path. The options decide an import type, the stream becomes an XML
 * document for XML types, an Upgrader rewrites the data source, and the result is routed to the
 * project or variable-group importer. Problems with the XML root are recorded as ValidationMessage
 * entries in Errors rather than thrown.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ImportExport.Projects;
using CymeVik.Business.ImportExport.Upgrade;
using CymeVik.Business.ImportExport.VariableGroups;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport
{
	public class ImporterLegacy
	{
		private readonly List<ValidationMessage> _errors = new List<ValidationMessage>();
		public List<ValidationMessage> Errors
		{
			get { return _errors; }
        }

		/// <summary>
		/// Returns null when the upgraded data source holds neither an XML document nor a zip file.
		/// </summary>
		public object Import(string applicationPath, ImportOptions options, string fileName, Stream inputStream)
		{
			ImportType importType = ImportExportUtils.GetImportType(options);

			ExportFileDataSource dataSource = GetExportFileDataSource(importType, inputStream);
	
			Upgrader upgrader = new Upgrader(applicationPath);
			dataSource = upgrader.Upgrade(options, dataSource);

			if (dataSource.XmlDocument != null)
			{
				return ImportXml(importType, options, fileName, dataSource.XmlDocument);
			}

			if (dataSource.ZipFile != null)
			{
				return ImportZip(options, dataSource.ZipFile);
			}

			return null;
		}

		private object ImportZip(ImportOptions options, ZipFile zipFile)
		{
			return null;
		}

		private static ExportFileDataSource GetExportFileDataSource(ImportType importType, Stream stream)
		{
			ExportFileDataSource dataSource = new ExportFileDataSource();

			// ProjectRaw leaves the data source empty, and any type not listed here throws.
			switch (importType)
			{
				case ImportType.Portal:
				case ImportType.Project:
				case ImportType.VariableGroup:
					dataSource.XmlDocument = XmlUtils.DocumentFromFile(stream, "");
					break;

				case ImportType.ProjectRaw:
					break;

				default:
					throw new System.Exception("Unexpected import type: " + importType);
			}

			return dataSource;
		}

		private object ImportProject(ProjectImportOptions options, string fileName, XmlDocument document)
		{
			// The importer is handed this class's own error list, so its messages show up in
			// Errors.
			ProjectImporter importer = new ProjectImporter(options, _errors);

			return importer.Import(document.DocumentElement, fileName);
		}
				
		private static object ImportVariableGroups(VariableGroupImportOptions options, XmlDocument document)
		{
			VariableGroupImporter importer = new VariableGroupImporter(options);
			return importer.ImportVariableGroups(document.DocumentElement);
		}
		
		/// <summary>
		/// A missing root, a root not named cymeVik, or a cymeVik root with a type other than
		/// Project or VariableGroup records InvalidXmlImport with the file name and returns null.
		/// </summary>
		private object ImportXml(ImportType importType, ImportOptions options, string fileName, XmlDocument document)
		{
			XmlElement element = document.DocumentElement;

			if (element == null)
			{
				_errors.Add(new ValidationMessage("InvalidXmlImport", fileName));
				return null;
			}

			// Only a root element named "cymeVik" is accepted.
			if (element.Name == "cymeVik")
			{
				if (importType == ImportType.Project)
				{
					// The cast throws InvalidCastException if the options are not
					// ProjectImportOptions.
					return ImportProject((ProjectImportOptions)options, fileName, document);
				}
				if (importType == ImportType.VariableGroup)
				{
					return ImportVariableGroups((VariableGroupImportOptions)options, document);
				}
			}			
			
			_errors.Add(new ValidationMessage("InvalidXmlImport", fileName));
			return null;
		}
	}
}
