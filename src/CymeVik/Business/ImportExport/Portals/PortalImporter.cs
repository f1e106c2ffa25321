/*
 * Connects the portal import engine to the generic XML import flow. The constructor builds one
 * PortalImportProcessor with an override value that carries the target portal and project ids.
 * ImportDocument checks the loaded document, runs either analysis or a real import, and packs the
 * processor's changes and errors into a PortalImportResults. IncludeExclude only stores a deferred
 * filter in ApplyOverrides, and that filter does nothing if no document has loaded.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using CymeVik.Business.Portals;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Business.ImportExport.Portals
{
    public class PortalImporter : XmlImporter
    {
        private PortalImportProcessor _importer;

        public PortalImporter(int customerId, int userId, int projectId, int? portalId, PortalImportValue overridePortal)
        {
            // A null override is replaced with an empty one so the ids can be set. A passed-in
            // value is modified in place, so the caller's object receives these ids too.
            overridePortal = overridePortal ?? new PortalImportValue();
            overridePortal.PortalId = portalId;
            overridePortal.ProjectId = projectId;

            InitializeImporter(customerId, userId, overridePortal);
        }


        public void IncludeExclude(string[] pageCodesToInclude, string[] pageCodesToExclude, string[] emailTemplateTypesToInclude, string[] emailTemplateTypesToExclude)
        {
            // The filter is kept as a lambda because the document may not exist yet; a second call
            // replaces the first filter rather than adding to it.
            ApplyOverrides = () =>
                {
                    if (Document == null)
                    {
                        return;
                    }

                    _importer.Include(Document, pageCodesToInclude, emailTemplateTypesToInclude);
                    _importer.Exclude(Document, pageCodesToExclude, emailTemplateTypesToExclude);
                };
        }

        protected override ImportResults ImportDocument()
        {
            // The options received FileName at construction, so it is refreshed here to make
            // errors name the current file.
            _importer.Options.FileName = FileName;

            var errors = ValidateDocument();

            // On validation errors the processor never runs: the results carry a null portal and
            // Changes is left unset.
            if (errors.Count > 0)
            {
                var results = new PortalImportResults(null, this);
                results.Errors.AddRange(errors);
                return results;
            }

            if (AnalyzeOnly)
            {
                _importer.Analyze(Document.DocumentElement);
            }
            else
            {
                _importer.Import(Document.DocumentElement);
            }

            // Analysis reports the processor's ImportedPortal, while a real import reports its
            // PortalChanges.
            var portalResults = new PortalImportResults(AnalyzeOnly ? _importer.ImportedPortal : _importer.PortalChanges, this);

            portalResults.Changes = _importer.Changes;
            portalResults.Errors.AddRange(_importer.Errors);

            return portalResults;
        }

        /// <summary>
        /// Portal files are returned unchanged; no format upgrade is applied.
        /// </summary>
        protected override Stream Upgrade(Stream stream)
        {
            return stream;
        }

        private void InitializeImporter(int customerId, int userId, PortalImportValue overridePortal)
        {
            var options = new PortalImportOptions(userId, customerId, overridePortal, FileName);

            _importer = new PortalImportProcessor(options, new PortalValidator(), new PortalPageValidator(), new List<CymeVikError>());
        }

        private IList<CymeVikError> ValidateDocument()
        {
            var errors = new List<CymeVikError>();

            if (Document == null)
            {
                errors.Add(ErrorDefinition.General.InvalidXmlFile.ToError(FileName, DocumentLoadException.Message));
            }
            else
            {
                XmlElement rootNode = Document.DocumentElement;

                // Either a single "portal" element or a "portals" wrapper directly under the root
                // is accepted.
                if (rootNode["portal"] == null && rootNode["portals"] == null)
                {
                    errors.Add(ErrorDefinition.Portal.FileNotAPortal.ToError(_importer.Options.FileName));
                }
            }

            return errors;
        }
    }
}
