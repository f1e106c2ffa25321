/*
 * Runs a portal import from an uploaded XML document, built on XmlImporter. Parsing and change
 * analysis are handed to a PortalImportProcessor created in the constructor. The constructor
 * writes the target portal and project ids onto the override values before the processor is
 * created, so they reach it through its options. ImportDocument checks that the document loaded
 * and has a portal or portals element, then either analyzes or imports. It packs the processor's
 * portal value, changes and errors into PortalImportResults.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Portals;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;


namespace CymeVik.Business.ImportExport.Portals {
	public class PortalImporter : XmlImporter {

		private PortalImportProcessor _importer;

		public PortalImporter(int customerId, int userId, int projectId, int? portalId, PortalImportValue overridePortal) {
			// A null override becomes an empty value so the ids can always be stored on it.
			overridePortal = overridePortal ?? new PortalImportValue();
			overridePortal.PortalId = portalId;
			overridePortal.ProjectId = projectId;
			InitializeImporter(customerId, userId, overridePortal);
		}


		/// <summary>
		/// Only stores a delegate in ApplyOverrides. The filters run on the document when that
		/// delegate is invoked, include before exclude, and do nothing if the document failed to
		/// load.
		/// </summary>
		public void IncludeExclude(string[] pageCodesToInclude, string[] pageCodesToExclude,
			string[] emailTemplateTypesToInclude, string[] emailTemplateTypesToExclude) {
			ApplyOverrides = () => {
				if (Document == null)
					return;

				_importer.Include(Document, pageCodesToInclude, emailTemplateTypesToInclude);
				_importer.Exclude(Document, pageCodesToExclude, emailTemplateTypesToExclude);
			};
		}

		#region Base overrides

		protected override ImportResults ImportDocument() {
			// Set before validation, because the not-a-portal error reads the file name from these
			// options.
			_importer.Options.FileName = UploadedFileName;

			IList<CymeVikError> errors = ValidateDocument();
			if (errors.Count > 0) {
				// On validation errors the results carry no portal and Changes stays unset.
				var errorResults = new PortalImportResults(null, this);
				errorResults.Errors.AddRange(errors);
				return errorResults;
			}

			if (AnalyzeOnly) {
				_importer.Analyze(Document.DocumentElement);
			} else {
				_importer.Import(Document.DocumentElement);
			}
			// Analysis reports the portal as read from the file; a real import reports the
			// processor's PortalChanges.
			PortalImportValue importedPortal = AnalyzeOnly ? _importer.ImportedPortal : _importer.PortalChanges;

			var results = new PortalImportResults(importedPortal, this) {
				Changes = _importer.Changes
			};
			results.Errors.AddRange(_importer.Errors);
			return results;
		}

		protected override Stream Upgrade(Stream stream) {
			return stream;
		}

		#endregion

		#region Private methods

		void InitializeImporter(int customerId, int userId, PortalImportValue overridePortal) {
			var options = new PortalImportOptions(userId, customerId, overridePortal, FileName);
			_importer = new PortalImportProcessor(options, new PortalValidator(), new PortalPageValidator(), new List<CymeVikError>());
		}

		IList<CymeVikError> ValidateDocument() {
			var errors = new List<CymeVikError>();
			if (Document == null) {
				// A document that failed to load is reported with the uploaded file's name and the
				// load exception's message.
				string fileName = FileUtils.GetFileNameFromUploadedFile(FileName);
				errors.Add(ErrorDefinition.General.InvalidXmlFile.ToError(fileName, DocumentLoadException.Message));
			}
			else {
				XmlElement cymeVikNode = Document.DocumentElement;
				if (cymeVikNode["portal"] == null && cymeVikNode["portals"] == null) {
					errors.Add(ErrorDefinition.Portal.FileNotAPortal.ToError(_importer.Options.FileName));
				}
			}

			return errors;
		}

		#endregion

	}
}
