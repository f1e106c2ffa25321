/*
 * Reads one portal definition from an import XML document and either analyzes it as a dry run or
 * writes the portal record, its pages and its email templates. The constructor fixes the mode: an
 * override portal with an id means updating that portal, and anything else means creating one.
 * QueryPortalAndMerge takes each portal field from the override options, else from the XML, else
 * keeps the stored value. Pages and templates are built from their elements, matched to stored
 * records when updating, logged in Changes, then validated and saved outside analysis. Errors
 * collect in the caller's list, which drives early exits, rollback and deletion of a new portal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using CymeVik.Business.Batch;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Portals;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;

namespace CymeVik.Business.ImportExport.Portals
{
    /// <summary>
    /// One instance carries per-run state (mode flags, PortalId, the page code map, Changes), so
    /// Include or Exclude must touch the document before Analyze or Import reads it, and Analyze
    /// and Import share whatever state the other left behind.
    /// </summary>
    public class PortalImportProcessor
    {
        /// <summary>
        /// Gets one entry for every page and email template processed, including those whose change
        /// ends up as None. Only Add is ever called on it, so calling Analyze and then Import on
        /// the same instance yields entries from both runs.
        /// </summary>
        private readonly IList<PortalImportChange> _changes = new List<PortalImportChange>();
        /// <summary>
        /// The caller's list, used directly by Analyze and Import through Count and Add, so it must
        /// not be null. Nothing here clears it, so errors left from an earlier call also trigger
        /// the early returns.
        /// </summary>
        private readonly List<CymeVikError> _errors;
        /// <summary>
        /// Set only in the constructor. When true, the run edits an existing portal inside a
        /// transaction; when false, a new portal is created and removed again by
        /// DeleteImportedPortal if anything fails.
        /// </summary>
        private readonly bool _isUpdate;
        /// <summary>
        /// Maps page codes, case-insensitively, to page ids so that a later page's parent attribute
        /// can resolve to a page processed earlier in the same file. It is cleared at the start of
        /// each Analyze and Import, so resolution depends on document order or on pages already
        /// stored.
        /// </summary>
        private readonly IDictionary<string, int> _pageCodeToIdMap = CollectionUtils.CreateCaseInsensitiveDictionary<int>();
        private readonly PortalImportOptions _options;
        private readonly IPortalPageServices _portalPageServices = ServiceLocator<IPortalPageServices>.Instance;
        private readonly PortalPageValidator _pageValidator;
        private readonly IPortalServices _portalServices = ServiceLocator<IPortalServices>.Instance;
        private readonly PortalValidator _portalValidator;
        /// <summary>
        /// When true, pages and templates are still matched, logged and validated, but the Update
        /// calls that write them are skipped.
        /// </summary>
        private bool _analyzeOnly;

        /// <summary>
        /// PortalId stays null unless the override portal carries one; for a new portal it is
        /// assigned later by SavePortal.
        /// </summary>
        public PortalImportProcessor(PortalImportOptions options, PortalValidator portalValidator, PortalPageValidator pageValidator, List<CymeVikError> errors)
        {
            _options = options;
            _portalValidator = portalValidator;
            _pageValidator = pageValidator;
            _errors = errors;

            // Only an override portal with a PortalId switches to update mode; that id then drives
            // every lookup of stored pages, templates and the portal itself.
            if (_options.OverridePortal != null)
            {
                if (_options.OverridePortal.PortalId.HasValue)
                {
                    _isUpdate = true;
                    PortalId = _options.OverridePortal.PortalId;
                }
            }
        }

        public IList<PortalImportChange> Changes
        {
            get
            {
                return _changes;
            }
        }

        public List<CymeVikError> Errors
        {
            get { return _errors; }
        }

        public PortalImportOptions Options
        {
            get { return _options; }
        }

        /// <summary>
        /// Holds the raw attribute values read from the portal element, where null means the
        /// attribute was absent; Import stamps the final PortalId onto it.
        /// </summary>
        public PortalImportValue ImportedPortal { get; private set; }
        /// <summary>
        /// Replaced on every QueryPortalAndMerge call; it holds only the fields whose merged value
        /// differs from the stored one, plus the baseline values copied for a new portal.
        /// </summary>
        public PortalImportValue PortalChanges { get; private set; }
        /// <summary>
        /// Comes from the override options in update mode, or is read back from the saved entity by
        /// SavePortal when a new portal is created; null means nothing has been saved or targeted
        /// yet.
        /// </summary>
        public int? PortalId { get; private set; }

        private bool HasError
        {
            get { return _errors != null && _errors.Count > 0; }
        }

        /// <summary>
        /// Marks the listed pages and templates with the None action, which
        /// GetEffectiveImportAction turns into None, so they are still listed in Changes but
        /// neither validated nor saved.
        /// </summary>
        public void Exclude(XmlDocument document, string[] pageCodesToExclude,
            string[] emailTemplateTypesToExclude)
        {
            OverrideImportAction(document, pageCodesToExclude, emailTemplateTypesToExclude, ImportAction.None);
        }

        /// <summary>
        /// Marks the listed pages and templates with AddOrUpdateOverride, which sets IsModified on
        /// them so they are saved even when no property changed.
        /// </summary>
        public void Include(XmlDocument document, string[] pageCodesToInclude,
            string[] emailTemplateTypesToInclude)
        {
            OverrideImportAction(document, pageCodesToInclude, emailTemplateTypesToInclude, ImportAction.AddOrUpdateOverride);
        }

        /// <summary>
        /// Dry run: builds and merges the portal, validates it, and walks pages and templates
        /// recording changes and errors without writing anything. Unlike Import it does not stop
        /// after portal validation errors, so one pass reports as many problems as possible.
        /// </summary>
        public void Analyze(XmlElement cymeVikNode)
        {
            _analyzeOnly = true;
            // Analysis relies on the map holding every page of this file, including unsaved ones,
            // so stale codes from an earlier run must not survive.
            _pageCodeToIdMap.Clear();

            XmlNode portalNode = GetPortalNode(cymeVikNode);

            // Any error already in the list stops the run here, not only the FileNotAPortal error
            // that GetPortalNode adds when it returns null.
            if (_errors.Count > 0)
            {
                return;
            }

            ImportedPortal = CreatePortalFromNode(portalNode);

            Portal portalToProcess = QueryPortalAndMerge(_options.OverridePortal, ImportedPortal);

            // Only an update needs a context for looking up stored pages; for a new portal null is
            // passed through, and a using block over null is legal in C# and disposes nothing.
            SqlContext sqlContext = _isUpdate ? new SqlContext(false) : null;

            using (sqlContext)
            {
                ValidatePortal(portalToProcess, sqlContext);
                ProcessPages(portalNode, sqlContext);
                ProcessEmailTemplates(portalNode, sqlContext);
            }

            // Validates that
            // - all 6 required email template types are included in the import, and
            // - each is imported with the Add or AddOrUpdate import action.
            VerifyAllEmailTemplateTypesInImport(portalNode);
        }

        /// <summary>
        /// Writes the portal in a fixed order: template completeness is checked first, then the
        /// merged portal is validated, and only then is the database touched through Update or the
        /// new-portal Import overload.
        /// </summary>
        public void Import(XmlElement cymeVikNode)
        {
            _analyzeOnly = false;
            _pageCodeToIdMap.Clear();

            XmlNode portalNode = GetPortalNode(cymeVikNode);

            if (_errors.Count > 0)
            {
                return;
            }

            ImportedPortal = CreatePortalFromNode(portalNode);

            // Validates that
            // - all 6 required email template types are included in the import, and
            // - each is imported with the Add or AddOrUpdate import action.
            bool missingEmailTemplateType = VerifyAllEmailTemplateTypesInImport(portalNode);
            // Returning here leaves ImportedPortal set but PortalChanges untouched, and nothing
            // has been written yet.
            if (missingEmailTemplateType)
            {
                return;
            }

            Portal portalToProcess = QueryPortalAndMerge(_options.OverridePortal, ImportedPortal);
            // Validation runs without a context because nothing has been opened yet; any error
            // stops the run before a portal is saved.
            ValidatePortal(portalToProcess, null);

            if (HasError)
            {
                return;
            }

            if (_isUpdate)
            {
                // An existing portal is edited in a transaction that is rolled back if processing
                // adds errors.
                Update(portalToProcess, portalNode);
            }
            else
            {
                // A new portal is saved first so that its id can be stamped onto pages and
                // templates; on failure it is deleted rather than rolled back.
                Import(portalToProcess, portalNode);
            }


            // For a new portal this is the id SavePortal assigned; it is copied onto both values
            // so they refer to the saved portal. This line is not reached if Update or the Import
            // overload throws.
            ImportedPortal.PortalId = PortalId;
            PortalChanges.PortalId = PortalId;
        }

        /// <summary>
        /// Removes only a portal this instance created: in update mode the portal existed before
        /// the run and is left alone, and a null PortalId means no save happened.
        /// </summary>
        internal void DeleteImportedPortal()
        {
            if (PortalId != null && !_isUpdate)
            {
                _portalServices.Delete((int)PortalId);
            }
        }

        /// <summary>
        /// Decides the change for one page, records it, then validates and saves it when its
        /// effective action allows. In update mode a stored page with the same code receives the
        /// imported values, so the saved entity keeps its stored id.
        /// </summary>
        private void AnalyzeAndProcessPage(PortalPage page, ImportAction importAction, SqlContext sqlContext)
        {
            PortalImportChange.ImportChangeType change = PortalImportChange.ImportChangeType.Add;
            PortalPage pageToProcess = page;

            if (_isUpdate)
            {
                if (PortalId != null)
                {
                    PortalPage queriedPage = ServiceLocator<IPortalPageServices>.Instance.GetByCode((int)PortalId, page.Code, false, sqlContext);
                    if (queriedPage != null)
                    {
                        change = PortalImportChange.ImportChangeType.Update;
                        UpdatePageProperties(queriedPage, page);
                        pageToProcess = queriedPage;
                    }
                }
            }

            // IsModified drives the decision a few lines below, so forcing it here turns an
            // unchanged page from None into Add or Update.
            if (importAction == ImportAction.AddOrUpdateOverride)
            {
                // This will trigger an update in the database even if there are no
                // changes.  This is what will save an upgraded page.
                pageToProcess.IsModified = true;
            }

            // A page reporting no modification becomes None, which GetEffectiveImportAction always
            // maps to None, so it is neither validated nor saved.
            change = pageToProcess.IsModified ? change : PortalImportChange.ImportChangeType.None;
            // Example: a stored page with a changed template and importAction Add gives change
            // Update and effective None, because Add never touches existing pages; the same page
            // with AddOrUpdate gives Update.
            ImportAction effectiveImportAction = GetEffectiveImportAction(change, importAction);
            _changes.Add(new PortalImportChange(change, effectiveImportAction, importAction)
                         { Page = pageToProcess });

            if (ShouldProcessEffectiveImportAction(effectiveImportAction))
            {
                // We only want tr check for existing pages when we are in update mode and the PortalId is known.
                bool checkForExistingPage = ((!_analyzeOnly || _isUpdate) && PortalId != null);

                // The existing-page check runs whenever PortalId is known, except in analysis of a
                // new portal: in Import, PortalId is already set by SavePortal, and in analysis of
                // an update it comes from the override.
                IList<CymeVikError> errors = _pageValidator.ValidatePage(pageToProcess, sqlContext, checkForExistingPage);
                bool validated = (errors.Count == 0);

                if (!validated)
                {
                    _errors.AddRange(errors);
                }

                // A failed validation only adds errors here; the caller's later HasError check is
                // what rolls back or deletes.
                if (validated && !_analyzeOnly)
                {
                    _portalPageServices.Update(pageToProcess, sqlContext);
                }
            }

            // Recorded even when the page is not saved, so children can still find it. A new
            // page's id may not be persisted yet; GetParentPageId accepts such ids only in
            // analysis mode.
            _pageCodeToIdMap[pageToProcess.Code] = pageToProcess.PortalPageId;
        }

        /// <summary>
        /// Builds an unsaved template from the element. PortalId becomes 0 when no portal id is
        /// known yet, as in analysis of a new portal, and a missing name falls back to the template
        /// type's name.
        /// </summary>
        private EmailTemplate CreateEmailTemplateFromNode(XmlElement templateNode)
        {
            var result = new EmailTemplate();

            result.PortalId = PortalId == null ? 0 : (int)PortalId;
            result.EmailTemplateType = IdConverter.GetEmailTemplateTypeFromText(XmlUtils.GetAttr(templateNode, "type"));
            result.From = XmlUtils.GetAttr(templateNode, "from");
            var name = XmlUtils.GetAttr(templateNode, "name");
            result.Name = (string.IsNullOrEmpty(name) ? result.EmailTemplateType.ToString() : name);
            result.Subject = XmlUtils.GetAttr(templateNode, "subject");
            result.Body = XmlUtils.GetXmlOrCdataText(templateNode);

            return result;
        }

        /// <summary>
        /// Builds an unsaved page from the element. Code is passed as the fallback argument for
        /// name and path, and the parent is resolved here, so a bad parent adds an error before the
        /// page is even logged.
        /// </summary>
        private PortalPage CreatePageFromNode(XmlElement pageNode, SqlContext context)
        {
            string code = pageNode.GetAttribute("code");

            var result = new PortalPage
                         {
                             PortalId =
                                 (PortalId == null
                                      ? 0
                                      : (int)PortalId),
                             Code = code,
                         };

            var pageType = XmlUtils.GetAttr(pageNode, "pageType");
            // With no pageType attribute the page is Normal; otherwise the text is parsed
            // case-insensitively as a PortalPageType.
            result.PageType = string.IsNullOrEmpty(pageType) ? PortalPageType.Normal : EnumUtils.Parse<PortalPageType>(pageType, true);
            result.Name = XmlUtils.GetAttr(pageNode, "name", code);
            result.Path = XmlUtils.GetAttr(pageNode, "path", code);
            result.Description = pageNode.GetAttribute("description");
            result.ParentPortalPageId = GetParentPageId(code, pageNode.GetAttribute("parent"), context);
            result.Title = XmlUtils.GetAttr(pageNode, "title");
            result.Template = XmlUtils.GetXmlOrCdataText(pageNode);

            return result;
        }

        /// <summary>
        /// Turns portal attributes into nullable values, so an absent attribute stays null and
        /// QueryPortalAndMerge then keeps the stored or override value for that field.
        /// </summary>
        private static PortalImportValue CreatePortalFromNode(XmlNode portalNode)
        {
            var result = new PortalImportValue();

            result.AllowAnonymousDataEntry = GetBooleanAttribute(portalNode, "allowAnonymousDataEntry");
            result.AllowRegistration = GetBooleanAttribute(portalNode, "allowRegistration");
            result.BootstrapThemeUrl = GetAttribute(portalNode, "bootstrapThemeUrl");
            result.Code = GetAttribute(portalNode, "code");
            result.IsDefault = GetBooleanAttribute(portalNode, "default");
            result.Description = GetAttribute(portalNode, "description");
            result.EnableSubjectPortal = GetBooleanAttribute(portalNode, "enableSubjectPortal");
            result.Fqdn = GetAttribute(portalNode, "fqdn");
            result.Name = GetAttribute(portalNode, "name");

            var preferredUrlType = GetAttribute(portalNode, "preferredUrlType");
            if (!string.IsNullOrEmpty(preferredUrlType))
            {
                result.PreferredUrlType = EnumUtils.Parse<PortalUrlType>(preferredUrlType, true);
            }

            result.SendEncounterDueNotifications = GetBooleanAttribute(portalNode, "sendEncounterDueNotifications");
            result.SubjectPortalPath = GetAttribute(portalNode, "subjectPortalPath");

            // Cannot import a Sponsor Portal.
            result.UserType = PortalUserType.Subject;

            // When present, the userType attribute replaces the Subject default, parsed
            // case-insensitively.
            var userType = GetAttribute(portalNode, "userType");
            if (!string.IsNullOrEmpty(userType))
            {
                result.UserType = EnumUtils.Parse<PortalUserType>(userType, true);
            }

            return result;
        }

        /// <summary>
        /// Returns null for a missing node or a missing attribute, but an empty attribute returns
        /// an empty string. QueryPortalAndMerge treats that empty string as a supplied value,
        /// although IsStringDifferent counts blank and null as equal.
        /// </summary>
        private static string GetAttribute(XmlNode element, string attributeName)
        {
            if (element == null || element.Attributes == null)
            {
                return null;
            }

            XmlAttribute attribute = element.Attributes[attributeName];
            return attribute == null ? null : attribute.Value;
        }

        /// <summary>
        /// Blank or whitespace text gives null, meaning not specified; any other text is converted
        /// by ImportExportUtils.GetBooleanFromText with false as its fallback.
        /// </summary>
        private static bool? GetBooleanAttribute(XmlNode element, string attributeName)
        {
            string text = GetAttribute(element, attributeName);
            return string.IsNullOrWhiteSpace(text) ? null : (bool?)ImportExportUtils.GetBooleanFromText(text, false);
        }

        /// <summary>
        /// Combines what would happen with what the element allows. Add passes only for Add,
        /// AddOrUpdate or AddOrUpdateOverride, Update only for Update, AddOrUpdate or
        /// AddOrUpdateOverride, and everything else, including change None, becomes None. Example:
        /// change Add with importAction Update gives None.
        /// </summary>
        private static ImportAction GetEffectiveImportAction(PortalImportChange.ImportChangeType change, ImportAction importAction)
        {
            if (change == PortalImportChange.ImportChangeType.Add
                && (importAction == ImportAction.Add || importAction == ImportAction.AddOrUpdate ||
                    importAction == ImportAction.AddOrUpdateOverride))
            {
                return ImportAction.Add;
            }

            if (change == PortalImportChange.ImportChangeType.Update
                && (importAction == ImportAction.Update || importAction == ImportAction.AddOrUpdate ||
                    importAction == ImportAction.AddOrUpdateOverride))
            {
                return ImportAction.Update;
            }

            return ImportAction.None;
        }

        /// <summary>
        /// A missing importAction attribute means AddOrUpdate. Enum.TryParse ignores case here and,
        /// as in .NET generally, also accepts numeric text. An unparsable value records an error
        /// and returns None, so that element is skipped.
        /// </summary>
        private ImportAction GetImportActionFromElement(XmlElement element)
        {
            string actionText = element.GetAttribute("importAction");
            if (string.IsNullOrEmpty(actionText))
            {
                // Default to Upgrade
                return ImportAction.AddOrUpdate;
            }

            ImportAction action;
            if (Enum.TryParse(actionText, true, out action))
            {
                return action;
            }

            // Invalid value specified
            _errors.Add(ErrorDefinition.Portal.InvalidImportAction.ToError(actionText));
            return ImportAction.None;
        }

        /// <summary>
        /// Resolution order: a blank parent gives null; then the in-file map; then, when updating,
        /// a stored page looked up by code, which is cached in the map; otherwise an error.
        /// Example: in a new-portal import a child listed before its parent finds no map entry,
        /// skips the lookup and gets ParentPageNotFound.
        /// </summary>
        private int? GetParentPageId(string pageCode, string parentCode, SqlContext sqlContext)
        {
            if (string.IsNullOrEmpty(parentCode))
            {
                return null;
            }

            int parentPageId;
            if (_pageCodeToIdMap.TryGetValue(parentCode, out parentPageId))
            {
                if (_analyzeOnly)
                {
                    // In analysis mode, we have all potential 
                    // parent pages in the map that will be saved/updated in import mode
                    return parentPageId;
                }

                // Outside analysis only a persisted id may become a foreign key; an unsaved page's
                // placeholder id falls through to the stored-page lookup or the error.
                if (EntityIdManager.IsIdForPersistedEntity(parentPageId))
                {
                    return parentPageId;
                }
            }

            if (_isUpdate && PortalId != null)
            {
                // Query parent page by code in journal

                PortalPage queriedPage = _portalPageServices.GetByCode((int)PortalId, parentCode, false, sqlContext);
                if (queriedPage != null)
                {
                    _pageCodeToIdMap[parentCode] = queriedPage.PortalPageId;
                    return queriedPage.PortalPageId;
                }
            }

            _errors.Add(ErrorDefinition.PortalPage.ParentPageNotFound.ToError(parentCode, pageCode));
            return null;
        }

        /// <summary>
        /// Accepts either a root whose first child is the portal element, or a root with a portals
        /// element whose first child is taken as the portal. More than one portals element throws
        /// instead of adding an error.
        /// </summary>
        private XmlNode GetPortalNode(XmlNode cymeVikNode)
        {
            XmlNode node = cymeVikNode.FirstChild;
            if (node.Name == "portal")
            {
                return node;
            }

            XmlNodeList portalNodes = cymeVikNode.SelectNodes("portals");
            if (portalNodes == null || portalNodes.Count == 0)
            {
                _errors.Add(ErrorDefinition.Portal.FileNotAPortal.ToError(_options.FileName));
                return null;
            }

            if (portalNodes.Count > 1)
            {
                throw new Exception("Portal Import File cannot contain more than one portal tag");
            }

            return portalNodes[0].FirstChild;
        }

        /// <summary>
        /// Creates a new portal with SqlContext(false) and no rollback here, so cleanup means
        /// deleting the portal through DeleteImportedPortal. An exception triggers deletion and is
        /// rethrown wrapped; errors that do not throw, such as validation errors, trigger deletion
        /// after the context is disposed.
        /// </summary>
        private void Import(Portal portalToProcess, XmlNode portalNode)
        {
            var sqlCtx = new SqlContext(false);

            try
            {
                SavePortal(portalToProcess, sqlCtx);
                ProcessPages(portalNode, sqlCtx);
                ProcessEmailTemplates(portalNode, sqlCtx);
            }
            catch (Exception e)
            {
                DeleteImportedPortal();
                throw new Exception("Unexpected exception during portal import", e);
            }
            finally
            {
                if (sqlCtx != null)
                {
                    sqlCtx.Dispose();
                }
            }

            // If an error occured that didn't cause an exception (like a validation error),
            // delete the portal
            if (HasError)
            {
                DeleteImportedPortal();
            }
        }

        /// <summary>
        /// Stored templates are fetched once and matched to imported ones by type, since the type
        /// identifies a portal's template. With no PortalId, as in analysis of a new portal, the
        /// stored list is empty, so every template counts as Add.
        /// </summary>
        private void ProcessEmailTemplates(XmlNode portalNode, SqlContext sqlContext)
        {
            var templatesNode = portalNode["emailTemplates"];
            if (templatesNode == null)
            {
                return;
            }

            IEmailTemplateServices service = ServiceLocator<IEmailTemplateServices>.Instance;

            IList<EmailTemplate> queriedTemplates = PortalId == null
                                                        ? new List<EmailTemplate>()
                                                        : service.GetPortalTemplates((int)PortalId);

            XmlNodeList templateNodes = templatesNode.SelectNodes("emailTemplate");
            if (templateNodes == null)
            {
                return;
            }

            foreach (XmlElement templateNode in templateNodes)
            {
                EmailTemplate template = CreateEmailTemplateFromNode(templateNode);
                ImportAction importAction = GetImportActionFromElement(templateNode);
                PortalImportChange.ImportChangeType change = PortalImportChange.ImportChangeType.Add;
                EmailTemplate templateToProcess = template;

                if (_isUpdate)
                {
                    // Two imported elements with the same type both match, and both update, the
                    // same stored template.
                    EmailTemplate queriedTemplate = queriedTemplates.FirstOrDefault(t => t.EmailTemplateType == template.EmailTemplateType);

                    if (queriedTemplate != null)
                    {
                        change = PortalImportChange.ImportChangeType.Update;
                        UpdateEmailTemplateProperties(queriedTemplate, template);
                        templateToProcess = queriedTemplate;
                    }
                }

                if (importAction == ImportAction.AddOrUpdateOverride)
                {
                    // This will trigger an update in the database even if there are no
                    // changes.  This is what will save an upgraded portal email template.
                    templateToProcess.IsModified = true;
                }

                // As with pages, an unmodified template becomes None and is skipped;
                // AddOrUpdateOverride above forces it through.
                change = templateToProcess.IsModified ? change : PortalImportChange.ImportChangeType.None;
                ImportAction effectiveImportAction = GetEffectiveImportAction(change, importAction);
                _changes.Add(new PortalImportChange(change, effectiveImportAction, importAction)
                             { EmailTemplate = templateToProcess });

                if (ShouldProcessEffectiveImportAction(effectiveImportAction))
                {
                    // The imported template is validated; From, Subject and Body were copied onto
                    // the stored one, so the texts checked are the texts saved. When a template
                    // fails, the method returns, and templates after it are neither logged nor
                    // saved.
                    if (!ValidateEmailTemplate(template))
                    {
                        return;
                    }

                    if (!_analyzeOnly)
                    {
                        service.Update(templateToProcess, sqlContext);
                    }
                }
            }
        }

        /// <summary>
        /// Pages are processed in document order, which is what lets a child resolve a parent page
        /// defined earlier in the file.
        /// </summary>
        private void ProcessPages(XmlNode portalNode, SqlContext sqlContext)
        {
            XmlNodeList pageNodes = portalNode.SelectNodes("pages/page");
            if (pageNodes == null)
            {
                return;
            }

            foreach (XmlElement pageNode in pageNodes)
            {
                PortalPage page = CreatePageFromNode(pageNode, sqlContext);
                ImportAction importAction = GetImportActionFromElement(pageNode);

                AnalyzeAndProcessPage(page, importAction, sqlContext);
            }
        }

        /// <summary>
        /// Rewrites the importAction attribute in the document itself. A page code selects the
        /// first page element whose code attribute equals it exactly, unlike the case-insensitive
        /// code map. Template types must be given as the numeric enum value in invariant culture,
        /// not as a type name, to match.
        /// </summary>
        private static void OverrideImportAction(XmlDocument document, ICollection<string> pageCode, ICollection<string> emailTemplateTypes, ImportAction newImportAction)
        {
            if (pageCode != null && pageCode.Count > 0)
            {
                foreach (string code in pageCode)
                {
                    var element = (XmlElement)document.SelectSingleNode(string.Format("//{0}[@{1}='{2}']", "page",
                        "code", code));
                    XmlUtils.SetAttr(element, "importAction", newImportAction.ToString());
                }
            }

            if (emailTemplateTypes != null && emailTemplateTypes.Count > 0)
            {
                XmlNodeList emailTempTypes = document.SelectNodes("//emailTemplate");

                if (emailTempTypes == null)
                {
                    return;
                }

                foreach (string type in emailTemplateTypes)
                {
                    foreach (XmlElement xmlElement in emailTempTypes)
                    {
                        if (((int)IdConverter.GetEmailTemplateTypeFromText(XmlUtils.GetAttr(xmlElement, "type"))).ToString(CultureInfo.InvariantCulture) == type)
                        {
                            XmlUtils.SetAttr(xmlElement, "importAction", newImportAction.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the portal to save, field by field: an override value wins, else a value from the
        /// XML, else the stored value, or the default of a new Portal with the override's
        /// ProjectId. Each field that actually changes is also written to PortalChanges. Example:
        /// override AllowRegistration null, XML true, stored false gives true in both result and
        /// PortalChanges.
        /// </summary>
        private Portal QueryPortalAndMerge(PortalImportValue overridePortal, PortalImportValue importedPortal)
        {
            PortalChanges = new PortalImportValue();

            Portal result;
            if (PortalId == null)
            {
                result = new Portal { ProjectId = overridePortal.ProjectId };
            }
            else
            {
                result = _portalServices.Get(
                    (int)PortalId,
                    false,
                    null);
                if (result == null)
                {
                    throw new Exception("No portal found with ID: " + PortalId);
                }
            }

            // NOTE:  PortalChanges values are settable and set in the if statements, but these
            // values are not used, since they are not returned as part of the analyze screen.

            //if we are not in update mode, the process of saving the portal changes will overwrite all available columns, so whatever value we 
            //pass in for the two boolean params becomes the value that gets saved to the database.  thus, we need to record any pre-existing setting
            //for these params in case we want to spit that information out as part of a generated report.

            //if we are in update mode, we've already got all the pre-existing column values recorded in the database, so only fields that
            //are being modified during this import get updated.
            if (!_isUpdate)
            {
                PortalChanges.AllowAnonymousDataEntry = result.AllowAnonymousDataEntry;
                PortalChanges.AllowRegistration = result.AllowRegistration;
                PortalChanges.IsDefault = result.IsDefault;
                PortalChanges.PreferredUrlType = result.PreferredUrlType;
                PortalChanges.SendEncounterDueNotifications = result.SendEncounterDueNotifications;
                PortalChanges.UserType = result.UserType;
            }

            // This partial import wants to override the imported portal
            if (overridePortal.AllowAnonymousDataEntry.HasValue)
            {
                if (result.AllowAnonymousDataEntry != overridePortal.AllowAnonymousDataEntry.Value)
                {
                    result.AllowAnonymousDataEntry = overridePortal.AllowAnonymousDataEntry.Value;
                    PortalChanges.AllowAnonymousDataEntry = overridePortal.AllowAnonymousDataEntry.Value;
                }
            }
            else if (importedPortal.AllowAnonymousDataEntry.HasValue)
            {
                if (result.AllowAnonymousDataEntry != importedPortal.AllowAnonymousDataEntry.Value)
                {
                    result.AllowAnonymousDataEntry = importedPortal.AllowAnonymousDataEntry.Value;
                    PortalChanges.AllowAnonymousDataEntry = importedPortal.AllowAnonymousDataEntry.Value;
                }
            }

            if (overridePortal.AllowRegistration.HasValue)
            {
                if (result.AllowRegistration != overridePortal.AllowRegistration.Value)
                {
                    result.AllowRegistration = overridePortal.AllowRegistration.Value;
                    PortalChanges.AllowRegistration = overridePortal.AllowRegistration.Value;
                }
            }
            else if (importedPortal.AllowRegistration.HasValue)
            {
                if (result.AllowRegistration != importedPortal.AllowRegistration.Value)
                {
                    result.AllowRegistration = importedPortal.AllowRegistration.Value;
                    PortalChanges.AllowRegistration = importedPortal.AllowRegistration.Value;
                }
            }

            // String fields count as supplied when not null, even if empty. Example: XML
            // description "" against a stored null is no change, because IsStringDifferent treats
            // both as null, but "" against "Intro" replaces it with "".
            if (overridePortal.BootstrapThemeUrl != null)
            {
                if (IsStringDifferent(result.BootstrapThemeUrl, overridePortal.BootstrapThemeUrl))
                {
                    result.BootstrapThemeUrl = overridePortal.BootstrapThemeUrl;
                    PortalChanges.BootstrapThemeUrl = overridePortal.BootstrapThemeUrl;
                }
            }
            else if (importedPortal.BootstrapThemeUrl != null)
            {
                if (IsStringDifferent(result.BootstrapThemeUrl, importedPortal.BootstrapThemeUrl))
                {
                    result.BootstrapThemeUrl = importedPortal.BootstrapThemeUrl;
                    PortalChanges.BootstrapThemeUrl = importedPortal.BootstrapThemeUrl;
                }
            }

            if (overridePortal.Code != null)
            {
                if (IsStringDifferent(result.Code, overridePortal.Code))
                {
                    result.Code = overridePortal.Code;
                    PortalChanges.Code = overridePortal.Code;
                }
            }
            else if (importedPortal.Code != null)
            {
                if (IsStringDifferent(result.Code, importedPortal.Code))
                {
                    result.Code = importedPortal.Code;
                    PortalChanges.Code = importedPortal.Code;
                }
            }

            if (overridePortal.IsDefault.HasValue)
            {
                if (result.IsDefault != overridePortal.IsDefault.Value)
                {
                    result.IsDefault = overridePortal.IsDefault.Value;
                    PortalChanges.IsDefault = overridePortal.IsDefault.Value;
                }
            }
            else if (importedPortal.IsDefault.HasValue)
            {
                if (result.IsDefault != importedPortal.IsDefault.Value)
                {
                    result.IsDefault = importedPortal.IsDefault.Value;
                    PortalChanges.IsDefault = importedPortal.IsDefault.Value;
                }
            }

            if (overridePortal.Description != null)
            {
                if (IsStringDifferent(result.Description, overridePortal.Description))
                {
                    result.Description = overridePortal.Description;
                    PortalChanges.Description = overridePortal.Description;
                }
            }
            else if (importedPortal.Description != null)
            {
                if (IsStringDifferent(result.Description, importedPortal.Description))
                {
                    result.Description = importedPortal.Description;
                    PortalChanges.Description = importedPortal.Description;
                }
            }

            if (overridePortal.EnableSubjectPortal.HasValue)
            {
                if (result.EnableSubjectPortal != overridePortal.EnableSubjectPortal.Value)
                {
                    result.EnableSubjectPortal = overridePortal.EnableSubjectPortal.Value;
                    PortalChanges.EnableSubjectPortal = overridePortal.EnableSubjectPortal.Value;
                }
            }
            else if (importedPortal.EnableSubjectPortal.HasValue)
            {
                if (result.EnableSubjectPortal != importedPortal.EnableSubjectPortal.Value)
                {
                    result.EnableSubjectPortal = importedPortal.EnableSubjectPortal.Value;
                    PortalChanges.EnableSubjectPortal = importedPortal.EnableSubjectPortal.Value;
                }
            }

            if (overridePortal.Fqdn != null)
            {
                if (IsStringDifferent(result.Fqdn, overridePortal.Fqdn))
                {
                    result.Fqdn = overridePortal.Fqdn;
                    PortalChanges.Fqdn = overridePortal.Fqdn;
                }
            }
            else if (importedPortal.Fqdn != null)
            {
                if (IsStringDifferent(result.Fqdn, importedPortal.Fqdn))
                {
                    result.Fqdn = importedPortal.Fqdn;
                    PortalChanges.Fqdn = importedPortal.Fqdn;
                }
            }

            if (overridePortal.Name != null)
            {
                if (IsStringDifferent(result.Name, overridePortal.Name))
                {
                    result.Name = overridePortal.Name;
                    PortalChanges.Name = overridePortal.Name;
                }
            }
            else if (importedPortal.Name != null)
            {
                if (IsStringDifferent(result.Name, importedPortal.Name))
                {
                    result.Name = importedPortal.Name;
                    PortalChanges.Name = importedPortal.Name;
                }
            }

            if (overridePortal.PreferredUrlType.HasValue)
            {
                if (result.PreferredUrlType != overridePortal.PreferredUrlType.Value)
                {
                    result.PreferredUrlType = overridePortal.PreferredUrlType.Value;
                    PortalChanges.PreferredUrlType = overridePortal.PreferredUrlType.Value;
                }
            }
            else if (importedPortal.PreferredUrlType.HasValue)
            {
                if (result.PreferredUrlType != importedPortal.PreferredUrlType.Value)
                {
                    result.PreferredUrlType = importedPortal.PreferredUrlType.Value;
                    PortalChanges.PreferredUrlType = importedPortal.PreferredUrlType.Value;
                }
            }

            if (overridePortal.SendEncounterDueNotifications.HasValue)
            {
                if (result.SendEncounterDueNotifications != overridePortal.SendEncounterDueNotifications.Value)
                {
                    result.SendEncounterDueNotifications = overridePortal.SendEncounterDueNotifications.Value;
                    PortalChanges.SendEncounterDueNotifications = overridePortal.SendEncounterDueNotifications.Value;
                }
            }
            else if (importedPortal.SendEncounterDueNotifications.HasValue)
            {
                if (result.SendEncounterDueNotifications != importedPortal.SendEncounterDueNotifications.Value)
                {
                    result.SendEncounterDueNotifications = importedPortal.SendEncounterDueNotifications.Value;
                    PortalChanges.SendEncounterDueNotifications = importedPortal.SendEncounterDueNotifications.Value;
                }
            }

            if (overridePortal.SubjectPortalPath != null)
            {
                if (IsStringDifferent(result.SubjectPortalPath, overridePortal.SubjectPortalPath))
                {
                    result.SubjectPortalPath = overridePortal.SubjectPortalPath;
                    PortalChanges.SubjectPortalPath = overridePortal.SubjectPortalPath;
                }
            }
            else if (importedPortal.SubjectPortalPath != null)
            {
                if (IsStringDifferent(result.SubjectPortalPath, importedPortal.SubjectPortalPath))
                {
                    result.SubjectPortalPath = importedPortal.SubjectPortalPath;
                    PortalChanges.SubjectPortalPath = importedPortal.SubjectPortalPath;
                }
            }

            // SiteId has no XML attribute and comes only from the override options.
            if (overridePortal.SiteId.HasValue)
            {
                if (result.SiteId != overridePortal.SiteId.Value)
                {
                    result.SiteId = overridePortal.SiteId.Value;
                    PortalChanges.SiteId = overridePortal.SiteId.Value;
                }
            }

            if (overridePortal.UserType.HasValue)
            {
                if (result.UserType != overridePortal.UserType.Value)
                {
                    result.UserType = overridePortal.UserType.Value;
                    PortalChanges.UserType = overridePortal.UserType.Value;
                }
            }
            else if (importedPortal.UserType.HasValue)
            {
                if (result.UserType != importedPortal.UserType.Value)
                {
                    result.UserType = importedPortal.UserType.Value;
                    PortalChanges.UserType = importedPortal.UserType.Value;
                }
            }

            return result;
        }

        /// <summary>
        /// The id is read back from the entity after the service call, which is how a newly created
        /// portal gets its PortalId for the pages and templates saved after it.
        /// </summary>
        private void SavePortal(Portal portal, SqlContext context)
        {
            _portalServices.Update(portal, false, context);
            PortalId = portal.PortalId;
        }

        /// <summary>
        /// Blank or whitespace-only strings count as null before comparing, and the comparison is
        /// ordinal and case-sensitive. Examples: "  " and null are equal, and "Abc" and "abc"
        /// differ.
        /// </summary>
        private static bool IsStringDifferent(string value1, string value2)
        {
            if (string.IsNullOrWhiteSpace(value1))
            {
                value1 = null;
            }

            if (string.IsNullOrWhiteSpace(value2))
            {
                value2 = null;
            }

            return value1 != value2;
        }

        /// <summary>
        /// Only Add and Update lead to validation and a save; None, and any other action, only
        /// produces a Changes entry.
        /// </summary>
        private static bool ShouldProcessEffectiveImportAction(ImportAction effectiveImportAction)
        {
            return effectiveImportAction == ImportAction.Add || effectiveImportAction == ImportAction.Update;
        }

        /// <summary>
        /// Updates an existing portal inside one context created with true. Errors without an
        /// exception roll back the portal, page and template writes together, and exceptions go to
        /// the context's HandleException; DeleteImportedPortal is never used here because the
        /// portal existed before.
        /// </summary>
        private void Update(Portal portal, XmlNode portalNode)
        {
            var sqlCtx = new SqlContext(true);

            try
            {
                SavePortal(portal, sqlCtx);
                ProcessPages(portalNode, sqlCtx);
                ProcessEmailTemplates(portalNode, sqlCtx);

                if (HasError)
                {
                    sqlCtx.RollbackTransaction();
                }
            }
            catch (Exception ex)
            {
                sqlCtx.HandleException(ex);
            }
            finally
            {
                if (sqlCtx != null)
                {
                    sqlCtx.Dispose();
                }
            }
        }

        /// <summary>
        /// Copies only the editable text fields. Type and PortalId stay as stored because the
        /// template was matched by type within this portal.
        /// </summary>
        private static void UpdateEmailTemplateProperties(EmailTemplate queriedTemplate, EmailTemplate template)
        {
            queriedTemplate.From = template.From;
            queriedTemplate.Name = template.Name;
            queriedTemplate.Subject = template.Subject;
            queriedTemplate.Body = template.Body;
        }

        /// <summary>
        /// Code and PortalId are not copied because the page was found by that code within this
        /// portal. ParentPortalPageId is copied from the id GetParentPageId resolved.
        /// </summary>
        private static void UpdatePageProperties(PortalPage queriedPage, PortalPage page)
        {
            queriedPage.PageType = page.PageType;
            queriedPage.Name = page.Name;
            queriedPage.Path = page.Path;
            queriedPage.Description = page.Description;
            queriedPage.ParentPortalPageId = page.ParentPortalPageId;
            queriedPage.Title = page.Title;
            queriedPage.Template = page.Template;
        }

        /// <summary>
        /// Body, From and Subject are all checked against the tags allowed for the template's type,
        /// collecting into one list, so each invalid tag occurrence adds its own error; the result
        /// is true only when none was found.
        /// </summary>
        private bool ValidateEmailTemplate(EmailTemplate template)
        {
            IList<string> invalidTags = new List<string>();
            EmailTemplateValidator.Validate(template.Body, template.EmailTemplateType, invalidTags);
            EmailTemplateValidator.Validate(template.From, template.EmailTemplateType, invalidTags);
            EmailTemplateValidator.Validate(template.Subject, template.EmailTemplateType, invalidTags);

            foreach (string invalidTag in invalidTags)
            {
                _errors.Add(ErrorDefinition.EmailTemplate.HasInvalidTag.ToError(invalidTag,
                                                                                template.EmailTemplateType.
                                                                                    ToString()));
            }

            return invalidTags.Count == 0;
        }

        /// <summary>
        /// Adds the validator's errors without stopping; callers decide whether HasError halts the
        /// run.
        /// </summary>
        private void ValidatePortal(Portal portal, SqlContext context)
        {
            IList<CymeVikError> errors = _portalValidator.Validate(portal, context);
            if (errors.Count != 0)
            {
                _errors.AddRange(errors);
            }
        }

        /// <summary>
        ///   This function only runs during initial portal import.  We validate that all 6 required system email templates are included in the import.
        /// </summary>
        /// <param name = "portalNode"></param>
        internal bool VerifyAllEmailTemplateTypesInImport(XmlNode portalNode)
        {
            if (_isUpdate)
            {
                //Portal email templates already in the target database during an update are ok - it's only in the import file
                //that we require the all 6.
                return false;
            }

            // A file with no emailTemplates element has no templates, so every required type is
            // reported missing.
            var templatesNode = portalNode["emailTemplates"];
            XmlNodeList templateNodes = templatesNode != null ? templatesNode.SelectNodes("emailTemplate") : null;

            // Collects each template type that the file would create; a set ignores repeated
            // types.
            var emailNodeTypes = new HashSet<EmailTemplateType>();
            // foreach imported email template
            if (templateNodes != null)
            {
                foreach (XmlElement templateNode in templateNodes)
                {
                    // Only actions that can add a template count. A template marked Update or
                    // None, for example by Exclude, is reported as missing even though its element
                    // is present.
                    ImportAction templateImportAction = GetImportActionFromElement(templateNode);
                    if (templateImportAction == ImportAction.Add || templateImportAction == ImportAction.AddOrUpdate ||
                        templateImportAction == ImportAction.AddOrUpdateOverride)
                    {
                        //then we can consider this to be an imported default.
                        //make a note of it in our list
                        var emailTemplate = IdConverter.GetEmailTemplateTypeFromText(XmlUtils.GetAttr(templateNode, "type"));
                        emailNodeTypes.Add(emailTemplate);
                    }
                }
            }

            // Each required type is checked on its own so every missing type gets its own error,
            // not just the first one found.
            bool emailTemplateErrors = false;
            // Missing templates.
            string portalName = XmlUtils.GetAttribute(portalNode, "name");

            if (!emailNodeTypes.Contains(EmailTemplateType.EncounterDue))
            {
                _errors.Add(ErrorDefinition.Portal.MissingEmailTemplateType.ToError(portalName,
                                                                                    EmailTemplateType.EncounterDue.
                                                                                        ToString()));
                emailTemplateErrors = true;
            }

            if (!emailNodeTypes.Contains(EmailTemplateType.ForgotPassword))
            {
                _errors.Add(ErrorDefinition.Portal.MissingEmailTemplateType.ToError(portalName,
                                                                                    EmailTemplateType.ForgotPassword.
                                                                                        ToString()));
                emailTemplateErrors = true;
            }

            if (!emailNodeTypes.Contains(EmailTemplateType.ForgotUsername))
            {
                _errors.Add(ErrorDefinition.Portal.MissingEmailTemplateType.ToError(portalName,
                                                                                    EmailTemplateType.ForgotUsername.
                                                                                        ToString()));
                emailTemplateErrors = true;
            }

            if (!emailNodeTypes.Contains(EmailTemplateType.UnlockAccount))
            {
                _errors.Add(ErrorDefinition.Portal.MissingEmailTemplateType.ToError(portalName,
                                                                                    EmailTemplateType.UnlockAccount
                                                                                        .ToString()));
                emailTemplateErrors = true;
            }

            if (!emailNodeTypes.Contains(EmailTemplateType.VerifyEmail))
            {
                _errors.Add(ErrorDefinition.Portal.MissingEmailTemplateType.ToError(portalName,
                                                                                    EmailTemplateType.VerifyEmail.
                                                                                        ToString()));
                emailTemplateErrors = true;
            }

            if (!emailNodeTypes.Contains(EmailTemplateType.Welcome))
            {
                _errors.Add(ErrorDefinition.Portal.MissingEmailTemplateType.ToError(portalName,
                                                                                    EmailTemplateType.Welcome.ToString()));
                emailTemplateErrors = true;
            }

            return emailTemplateErrors;
        }
    }
}
