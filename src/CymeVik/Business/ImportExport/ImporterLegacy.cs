/*
 * Older import path driven by an options object. The import type is derived from the options, the
 * stream is parsed into an export-file data source, and the Upgrader runs on that source. The
 * result then goes to the XML or zip handler. Validation messages, including those added by the
 * project importer, collect in one list on the instance. Returns null when the upgraded source has
 * neither an XML document nor a zip file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ImportExport.Projects;
using CymeVik.Business.ImportExport.Upgrade;
using CymeVik.Business.ImportExport.VariableGroups;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.ImportExport
{
    public class ImporterLegacy
    {
        /// <summary>
        /// This class never clears the list, so messages accumulate across Import calls on the same
        /// instance.
        /// </summary>
        private readonly List<ValidationMessage> _errors = new List<ValidationMessage>();

        public List<ValidationMessage> Errors
        {
            get { return _errors ; }
        }

        public object Import(ImportOptions options, string fileName, Stream inputStream)
        {
            var importType = ImportExportUtils.GetImportType(options);
            var exportFileDataSource = GetExportFileDataSource(importType, inputStream);
            // The upgraded source replaces the parsed one, so the XML or zip checked below is
            // whatever the Upgrader returns.
            exportFileDataSource = new Upgrader().Upgrade(options, exportFileDataSource);
            // XML takes precedence when the source carries both an XML document and a zip file.
            if (exportFileDataSource.XmlDocument != null)
            {
                return ImportXml(importType, options, fileName, exportFileDataSource.XmlDocument);
            }
            if (exportFileDataSource.ZipFile != null)
            {
                return ImportZip(options, exportFileDataSource.ZipFile);
            }
            return null;
        }

        private object ImportZip(ImportOptions options, ZipFile zipFile)
        {
            return null;
        }

        private static ExportFileDataSource GetExportFileDataSource(ImportType importType, Stream stream)
        {
            var exportFileDataSource = new ExportFileDataSource();

            // Project, VariableGroup and Portal inputs are parsed as XML. ProjectRaw leaves the
            // source empty at this point, and any other type throws.
            switch (importType)
            {
                case ImportType.Portal:
                case ImportType.Project:
                case ImportType.VariableGroup:
                    exportFileDataSource.XmlDocument = XmlUtils.DocumentFromFile(stream, "");
                    break;
                case ImportType.ProjectRaw:
                    break;
                default:
                    throw new Exception("Unexpected import type: " + importType);
            }
            return exportFileDataSource;
        }

        private object ImportProject(ProjectImportOptions options, string fileName, XmlDocument document)
        {
            // Passing _errors lets the project importer add its messages straight into this
            // instance's Errors list.
            var projectImporter = new ProjectImporter(options, _errors);
            return projectImporter.Import(document.DocumentElement, fileName);
        }
	    
        private static object ImportVariableGroups(VariableGroupImportOptions options, XmlDocument document)
        {
            var variableGroupImporter = new VariableGroupImporter(options);
            return variableGroupImporter.ImportVariableGroups(document.DocumentElement);
        }

        /// <summary>
        /// Accepts only a root element named "cymeVik" with a Project or VariableGroup import
        /// type; anything else adds an InvalidXmlImport error and returns null.
        /// </summary>
        private object ImportXml(ImportType importType, ImportOptions options, string fileName, XmlDocument document)
        {
	        var documentElement = document.DocumentElement;
            if (documentElement == null)
            {
                Errors.Add(new ValidationMessage("InvalidXmlImport", fileName));
                return null;
            }
            if (documentElement.Name == "cymeVik")
            {
                // The options are cast to the subclass that matches the import type, so a
                // mismatched options object throws InvalidCastException. A Portal import matches
                // neither branch and falls through to the error below.
                if (importType == ImportType.Project)
                {
                    return ImportProject((ProjectImportOptions) options, fileName, document);
                }
                if (importType == ImportType.VariableGroup)
                {
                    return ImportVariableGroups((VariableGroupImportOptions) options, document);
                }
            }
            Errors.Add(new ValidationMessage("InvalidXmlImport", fileName));
            return null;
        }
    }
}
