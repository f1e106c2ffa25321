/*
 * Imports one portal definition from XML into the portal, page and email template services. It can
 * also only analyze, reporting what would change without saving. GetPortalNode finds the portal
 * element and CreatePortalFromNode reads its attributes. QueryPortalAndMerge then builds or loads
 * the Portal and applies override values, falling back to imported ones, while recording each
 * difference. After validation, ProcessPages and ProcessEmailTemplates turn each element into a
 * PortalImportChange and save it when its effective action is Add or Update. All steps append to
 * one caller-owned error list, and Include or Exclude must rewrite importAction attributes before
 * Analyze or Import reads the document.
 */
namespace CymeVik.Business.ImportExport.Portals
{
    using CymeVik.Business.ImportExport.Common;
    using CymeVik.Business.Portals;
    using CymeVik.Business.Services;
    using CymeVik.Business.Batch;
    using CymeVik.Common.Core.Entities;
    using CymeVik.Common.Core.Errors;
    using CymeVik.Common.Core.Utils;
    using CymeVik.Data.Core;
    using CymeVik.Business.Services.Locator;

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml;

    /// <summary>
    /// Holds the state of one import or analysis. Results are read back through Changes, Errors,
    /// ImportedPortal, PortalChanges and PortalId after Analyze or Import returns.
    /// </summary>
    public class PortalImportProcessor
    {
        #region Fields

        /// <summary>
        /// Caller-owned list, also exposed as Errors. Data problems are appended here instead of
        /// thrown, and HasError and the early returns in Analyze and Import read it, so errors
        /// already present when a run starts also stop that run.
        /// </summary>
        private readonly List<CymeVik.Common.Core.Errors.CymeVikError> _errors;
        /// <summary>
        /// Fixed at construction. When true, the run loads the stored portal, matches existing
        /// pages and templates, calls Update instead of the private Import, and skips the
        /// required-template check.
        /// </summary>
        private readonly bool _isUpdate;
        private readonly PortalImportOptions _options;
        private readonly PortalPageValidator _pageValidator;
        private readonly PortalValidator _portalValidator;

        /// <summary>
        /// Accumulates across calls: neither Analyze nor Import clears it, so running both on one
        /// instance yields entries from both runs.
        /// </summary>
        private readonly IList<PortalImportChange> _changes = new List<PortalImportChange>();
        /// <summary>
        /// Maps page code to page id in document order. A parent page must appear earlier in the
        /// file, or already exist in the stored portal during an update, to be resolved.
        /// </summary>
        private readonly IDictionary<string, int> _pageCodeToIdMap = CollectionUtils.CreateCaseInsensitiveDictionary<int>();

        private readonly IPortalPageServices _portalPageServices = ServiceLocator<IPortalPageServices>.Instance;
        private readonly IPortalServices _portalServices = ServiceLocator<IPortalServices>.Instance;

        /// <summary>
        /// Set at the start of Analyze and Import. It gates saving, the applied-to-subject check in
        /// page validation, and whether unsaved ids in the parent map are accepted.
        /// </summary>
        private bool _analyzeOnly;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Options and errors must be non-null, because Analyze and Import read _errors.Count
        /// directly and QueryPortalAndMerge dereferences the override portal.
        /// </summary>
        public PortalImportProcessor(
            PortalImportOptions options,
            PortalValidator portalValidator,
            PortalPageValidator pageValidator,
            List<CymeVik.Common.Core.Errors.CymeVikError> errors)
        {
            _options = options;
            _portalValidator = portalValidator;
            _pageValidator = pageValidator;

            _errors = errors;

            // An override portal without an id still produces a new portal; only a known id
            // switches the processor into update mode and presets PortalId.
            if (_options.OverridePortal != null && _options.OverridePortal.PortalId.HasValue)
            {
                _isUpdate = true;

                PortalId = _options.OverridePortal.PortalId;
            }
        }

        #endregion

        #region Public Properties

        public IList<PortalImportChange> Changes
        {
            get
            {
                return _changes;
            }
        }

        public List<CymeVik.Common.Core.Errors.CymeVikError> Errors
        {
            get
            {
                return _errors;
            }
        }

        /// <summary>
        /// ImportedPortal holds the raw XML values, with null for absent attributes. PortalChanges
        /// holds only the fields that differ from the stored or fresh portal.
        /// </summary>
        public PortalImportValue ImportedPortal { get; private set; }
        public PortalImportValue PortalChanges { get; private set; }

        /// <summary>
        /// Comes from the override portal for updates, or is set by SavePortal once a new portal is
        /// stored. While analyzing a new portal it stays null, so pages and templates get portal id
        /// 0.
        /// </summary>
        public int? PortalId { get; private set; }

        public PortalImportOptions Options
        {
            get
            {
                return _options;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Tolerates a null list, unlike the direct _errors.Count checks in Analyze and Import.
        /// </summary>
        private bool HasError
        {
            get
            {
                return _errors != null && _errors.Count > 0;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Marks matching elements with ImportAction.None. GetEffectiveImportAction then yields
        /// None, so those items are still listed in Changes but are neither validated nor saved.
        /// </summary>
        public void Exclude(XmlDocument document, string[] pageCodesToExclude, string[] emailTemplateTypesToExclude)
        {
            OverrideImportAction(document, pageCodesToExclude, emailTemplateTypesToExclude, ImportAction.None);
        }

        /// <summary>
        /// Marks matching elements with AddOrUpdateOverride, which forces IsModified to true, so
        /// items equal to the stored ones are still validated and written.
        /// </summary>
        public void Include(XmlDocument document, string[] pageCodesToInclude, string[] emailTemplateTypesToInclude)
        {
            OverrideImportAction(
                document, pageCodesToInclude, emailTemplateTypesToInclude, ImportAction.AddOrUpdateOverride);
        }

        /// <summary>
        /// Runs the same parsing, merging and validation as Import, but with _analyzeOnly set, so
        /// no service Update or Delete call is made for pages or templates.
        /// </summary>
        public void Analyze(XmlElement cymeVikNode)
        {
            _analyzeOnly = true;

            _pageCodeToIdMap.Clear();

            XmlNode portalNode = GetPortalNode(cymeVikNode);

            // Returns when GetPortalNode reported that the file is not a portal, or when the
            // caller's list already held errors.
            if (_errors.Count > 0)
            {
                return;
            }

            ImportedPortal = CreatePortalFromNode(portalNode);

            Portal queriedPortal = QueryPortalAndMerge(_options.OverridePortal, ImportedPortal);

            // A context is opened only for an update. A C# using statement accepts null and simply
            // skips Dispose, so a new portal is analyzed with a null context.
            SqlContext context = _isUpdate ? new SqlContext() : null;
            using (context)
            {
                ValidatePortal(queriedPortal, context);

                ProcessPages(portalNode, context);

                ProcessEmailTemplates(portalNode, context);
            }

            // The result is ignored here; only the missing-template errors matter. These are added
            // after page and template errors, and none are added for an update.
            VerifyAllEmailTemplateTypesInImport(portalNode);
        }

        /// <summary>
        /// Stops at each stage that reports errors, so the database is touched only after parsing,
        /// the required-template check and portal validation have all passed.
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

            // Runs before any database work, so a new portal lacking a required email template
            // type is rejected with nothing saved.
            if (VerifyAllEmailTemplateTypesInImport(portalNode))
            {
                return;
            }

            Portal queriedPortal = QueryPortalAndMerge(_options.OverridePortal, ImportedPortal);

            // Portal validation here uses no context, unlike Analyze during an update.
            ValidatePortal(queriedPortal, null);
            if (HasError)
            {
                return;
            }

            if (_isUpdate)
            {
                Update(queriedPortal, portalNode);
            }
            else
            {
                // A new portal is created, and then its pages and templates are added under the id
                // returned by SavePortal.
                Import(queriedPortal, portalNode);
            }

            // Copies the final id onto both reported values so callers see the id of a newly
            // created portal. PortalChanges is always set by QueryPortalAndMerge earlier in this
            // method.
            ImportedPortal.PortalId = PortalId;
            PortalChanges.PortalId = PortalId;
        }

        /// <summary>
        /// Deletes only a portal this instance created. During an update the existing portal is
        /// never deleted.
        /// </summary>
        internal void DeleteImportedPortal()
        {
            if (PortalId.HasValue && !_isUpdate)
            {
                _portalServices.Delete(PortalId.Value);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Decides the change type and effective action for one page and records it in Changes. It
        /// validates and saves the page when that action is Add or Update, then records the page id
        /// for parent lookups by later pages.
        /// </summary>
        private void AnalyzeAndProcessPage(PortalPage page, ImportAction importAction, SqlContext sqlContext)
        {
            PortalImportChange.ImportChangeType changeType = PortalImportChange.ImportChangeType.Add;

            PortalPage effectivePage = page;
            // During an update, an existing page with the same code receives the imported values
            // and is then used in place of the parsed page. It keeps its stored id, and the change
            // is reported as Update.
            if (_isUpdate && PortalId.HasValue)
            {
                PortalPage queriedPage = ServiceLocator<IPortalPageServices>.Instance.GetByCode(PortalId.Value, page.Code, false, sqlContext);
                if (queriedPage != null)
                {
                    changeType = PortalImportChange.ImportChangeType.Update;

                    UpdatePageProperties(queriedPage, page);
                    effectivePage = queriedPage;
                }
            }

            // The override forces a write even when nothing differs from the stored page.
            if (importAction == ImportAction.AddOrUpdateOverride)
            {
                effectivePage.IsModified = true;
            }

            // Example: an existing page whose IsModified flag stays false with action AddOrUpdate
            // becomes change None, then effective action None. It is recorded in Changes but not
            // validated or saved.
            changeType = effectivePage.IsModified ? changeType : PortalImportChange.ImportChangeType.None;

            ImportAction effectiveImportAction = GetEffectiveImportAction(changeType, importAction);
            _changes.Add(
                new PortalImportChange(changeType, effectiveImportAction, importAction) { Page = effectivePage });

            if (ShouldProcessEffectiveImportAction(effectiveImportAction))
            {
                // Example: analyzing a new portal gives (!true || false) && false, which is false.
                // Importing after SavePortal gives (true || false) && true, which is true.
                // Analyzing an update gives true because PortalId is preset.
                bool shouldVerifyAppliedToSubject = (!_analyzeOnly || _isUpdate) && PortalId.HasValue;
                IList<CymeVik.Common.Core.Errors.CymeVikError> errors = _pageValidator.ValidatePage(effectivePage, sqlContext, shouldVerifyAppliedToSubject);
                bool isValid = errors.Count == 0;

                if (!isValid)
                {
                    _errors.AddRange(errors);
                }

                // New pages are also written through the service's Update call, within the
                // caller's context.
                if (isValid && !_analyzeOnly)
                {
                    _portalPageServices.Update(effectivePage, sqlContext);
                }
            }

            // Runs even for pages that were skipped or failed validation. For a new unsaved page
            // the id stored is whatever the entity holds; GetParentPageId checks it with
            // EntityIdManager when importing.
            _pageCodeToIdMap[effectivePage.Code] = effectivePage.PortalPageId;
        }

        /// <summary>
        /// PortalId falls back to 0 only while analyzing a new portal. In the import path,
        /// templates are processed after SavePortal has set the id.
        /// </summary>
        private EmailTemplate CreateEmailTemplateFromNode(XmlElement templateNode)
        {
            var template = new EmailTemplate();

            template.PortalId = PortalId.HasValue ? PortalId.Value : 0;

            template.EmailTemplateType = IdConverter.GetEmailTemplateTypeFromText(XmlUtils.GetAttr(templateNode, "type"));

            template.From = XmlUtils.GetAttr(templateNode, "from");

            string name = XmlUtils.GetAttr(templateNode, "name");

            // An absent or empty name falls back to the enum name of the template type.
            template.Name = string.IsNullOrEmpty(name) ? template.EmailTemplateType.ToString() : name;

            template.Subject = XmlUtils.GetAttr(templateNode, "subject");

            template.Body = XmlUtils.GetXmlOrCdataText(templateNode);

            return template;
        }

        /// <summary>
        /// The parent is resolved while the page is built, so a missing parent adds an error here.
        /// The page still goes on to be processed with a null parent id.
        /// </summary>
        private PortalPage CreatePageFromNode(XmlElement pageNode, SqlContext context)
        {
            string code = pageNode.GetAttribute("code");

            var page = new PortalPage();
            page.PortalId = PortalId.HasValue ? PortalId.Value : 0;
            page.Code = code;

            string pageType = XmlUtils.GetAttr(pageNode, "pageType");
            // An absent or empty pageType means Normal; any other text is parsed into
            // PortalPageType by EnumUtils.Parse.
            page.PageType = string.IsNullOrEmpty(pageType) ? 
                PortalPageType.Normal : 
                EnumUtils.Parse<PortalPageType>(pageType, true);

            page.AllowUnverifiedUsers =
                 ImportExportUtils.GetBooleanFromText(XmlUtils.GetAttr(pageNode, "allowUnverifiedUsers"), false);
            
            string authentication = XmlUtils.GetAttr(pageNode, "authentication");
            page.Authentication =
                string.IsNullOrEmpty(authentication)
                    ? PortalPageAuthentication.NotRequired
                    : EnumUtils.Parse<PortalPageAuthentication>(authentication, true);

            // The page code is passed as the fallback for both name and path.
            page.Name = XmlUtils.GetAttr(pageNode, "name", code);
            page.Path = XmlUtils.GetAttr(pageNode, "path", code);

            // XmlElement.GetAttribute returns an empty string, not null, when the attribute is
            // absent, so both description and parent code arrive as empty strings in that case.
            page.Description = pageNode.GetAttribute("description");
            page.ParentPortalPageId = GetParentPageId(code, pageNode.GetAttribute("parent"), context);
            page.Title = XmlUtils.GetAttr(pageNode, "title");
            page.Template = XmlUtils.GetXmlOrCdataText(pageNode);
            return page;
        }

        /// <summary>
        /// Absent attributes stay null, so QueryPortalAndMerge leaves those portal fields
        /// untouched. UserType is the exception because it always receives a value.
        /// </summary>
        private static PortalImportValue CreatePortalFromNode(XmlNode portalNode)
        {
            var portal = new PortalImportValue();
            portal.AllowAnonymousDataEntry = GetBooleanAttribute(portalNode, "allowAnonymousDataEntry");
            portal.AllowRegistration = GetBooleanAttribute(portalNode, "allowRegistration");
            portal.Code = GetAttribute(portalNode, "code");
            portal.IsDefault = GetBooleanAttribute(portalNode, "default");
            portal.Description = GetAttribute(portalNode, "description");
            portal.Fqdn = GetAttribute(portalNode, "fqdn");
            portal.Name = GetAttribute(portalNode, "name");

            string preferredUrlType = GetAttribute(portalNode, "preferredUrlType");
            if (!string.IsNullOrEmpty(preferredUrlType))
            {
                portal.PreferredUrlType = EnumUtils.Parse<PortalUrlType>(preferredUrlType, true);
            }

            portal.SendEncounterDueNotifications = GetBooleanAttribute(
                portalNode, "sendEncounterDueNotifications");

            // UserType defaults to Subject, so it is never null and always takes part in the merge
            // when no override is given.
            portal.UserType = PortalUserType.Subject;
            string userType = GetAttribute(portalNode, "userType");
            if (!string.IsNullOrEmpty(userType))
            {
                portal.UserType = EnumUtils.Parse<PortalUserType>(userType, true);
            }

            return portal;
        }

        /// <summary>
        /// Returns null for a missing node, attribute collection or attribute, so null means "not
        /// supplied" to the merge.
        /// </summary>
        private static string GetAttribute(XmlNode element, string attributeName)
        {
            if (element == null || element.Attributes == null)
            {
                return null;
            }

            XmlAttribute attr = element.Attributes[attributeName];
            return attr == null ? null : attr.Value;
        }

        /// <summary>
        /// Three states: blank or missing text gives null, meaning the merge skips the field. Any
        /// other text is converted by ImportExportUtils with false as the fallback.
        /// </summary>
        private static bool? GetBooleanAttribute(XmlNode element, string attributeName)
        {
            string attrText = GetAttribute(element, attributeName);
            if (string.IsNullOrWhiteSpace(attrText))
            {
                return null;
            }

            return ImportExportUtils.GetBooleanFromText(attrText, false);
        }

        /// <summary>
        /// Combines the observed change with the requested action. Example: change Add with action
        /// Update gives None, because update-only never creates. Change Update with action Add also
        /// gives None. Change None or action None always gives None.
        /// </summary>
        private static ImportAction GetEffectiveImportAction(PortalImportChange.ImportChangeType change, ImportAction importAction)
        {
            if (change == PortalImportChange.ImportChangeType.Add && (importAction == ImportAction.Add || importAction == ImportAction.AddOrUpdate || importAction == ImportAction.AddOrUpdateOverride))
            {
                return ImportAction.Add;
            }
            else if (change == PortalImportChange.ImportChangeType.Update && (importAction == ImportAction.Update || importAction == ImportAction.AddOrUpdate || importAction == ImportAction.AddOrUpdateOverride))
            {
                return ImportAction.Update;
            }

            return ImportAction.None;
        }

        /// <summary>
        /// A missing attribute means AddOrUpdate. Text that Enum.TryParse rejects adds an
        /// InvalidImportAction error and yields None. Templates are read here by both
        /// ProcessEmailTemplates and VerifyAllEmailTemplateTypesInImport, so one bad value can add
        /// an error per read.
        /// </summary>
        private ImportAction GetImportActionFromElement(XmlElement element)
        {
            string importActionAttr = element.GetAttribute("importAction");
            if (string.IsNullOrEmpty(importActionAttr))
            {
                return ImportAction.AddOrUpdate;
            }
            else
            {
                ImportAction importAction;
                if (Enum.TryParse(importActionAttr, true, out importAction))
                {
                    return importAction;
                }
                else
                {
                    _errors.Add(ErrorDefinition.Portal.InvalidImportAction.ToError(importActionAttr));
                    return ImportAction.None;
                }
            }
        }

        /// <summary>
        /// Resolution order is the code-to-id map, then during an update the stored pages, and
        /// otherwise a ParentPageNotFound error with a null parent. Example: importing a new portal
        /// whose page "b" names "a" as parent resolves only if "a" appears earlier in the file and
        /// has been saved.
        /// </summary>
        private int? GetParentPageId(string pageCode, string parentCode, SqlContext sqlContext)
        {
            if (string.IsNullOrEmpty(parentCode))
            {
                return null;
            }

            int id;
            if (_pageCodeToIdMap.TryGetValue(parentCode, out id))
            {
                // While analyzing, nothing is saved, so an id of a page parsed earlier in the same
                // file is accepted as is.
                if (_analyzeOnly)
                {
                    return id;
                }

                // When importing, an id in the map that is not for a persisted entity falls
                // through to the stored lookup or the error.
                if (EntityIdManager.IsIdForPersistedEntity(id))
                {
                    return id;
                }
            }

            if (_isUpdate && PortalId.HasValue)
            {
                PortalPage queriedPage = _portalPageServices.GetByCode(PortalId.Value, parentCode, false, sqlContext);

                if (queriedPage != null)
                {
                    // Caches the stored id so later pages naming the same parent skip the service
                    // call.
                    _pageCodeToIdMap[parentCode] = queriedPage.PortalPageId;
                    return queriedPage.PortalPageId;
                }
            }

            _errors.Add(ErrorDefinition.PortalPage.ParentPageNotFound.ToError(parentCode, pageCode));
            return null;
        }

        /// <summary>
        /// Accepts either a root whose first child is named "portal", or a root with exactly one
        /// "portals" child element, in which case that element's first child is used. More than one
        /// "portals" element throws instead of adding an error.
        /// </summary>
        private XmlNode GetPortalNode(XmlNode cymeVikNode)
        {
            var portalNode = cymeVikNode.FirstChild;

            if (portalNode.Name == "portal")
            {
                return portalNode;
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
        /// Creates a new portal and its pages and templates in one context. If an exception occurs
        /// or errors accumulate, the creation is undone by DeleteImportedPortal rather than through
        /// the context.
        /// </summary>
        private void Import(Portal portalToProcess, XmlNode portalNode)
        {
            using (var context = new SqlContext())
            {
                try
                {
                    SavePortal(portalToProcess, context);

                    ProcessPages(portalNode, context);

                    ProcessEmailTemplates(portalNode, context);
                }
                catch (Exception exception)
                {
                    // PortalId has a value only if SavePortal completed, so a failure inside
                    // SavePortal makes this delete call do nothing before the exception is wrapped
                    // and rethrown.
                    DeleteImportedPortal();
                    throw new Exception("Unexpected exception during portal import", exception);
                }
            }

            // Any error, whether from pages, templates or earlier in the caller's list, deletes
            // the newly created portal after the context has been disposed.
            if (HasError)
            {
                DeleteImportedPortal();
                return;
            }
        }

        /// <summary>
        /// Stored templates are loaded once and matched by template type, first match only, and
        /// only during an update. As with pages, each template yields one change entry and is saved
        /// only when its effective action is Add or Update.
        /// </summary>
        private void ProcessEmailTemplates(XmlNode portalNode, SqlContext sqlContext)
        {
            var emailTemplatesNode = (XmlElement)portalNode["emailTemplates"];
            if (emailTemplatesNode == null)
            {
                return;
            }

            var service = ServiceLocator<IEmailTemplateServices>.Instance;

            // After SavePortal for a new portal, PortalId already has a value, so the stored list
            // is queried even though it is consulted only when _isUpdate is set.
            IList<EmailTemplate> existingTemplates = PortalId.HasValue ? service.GetPortalTemplates(PortalId.Value) : new List<EmailTemplate>();

            XmlNodeList templateNodes = emailTemplatesNode.SelectNodes("emailTemplate");
            if (templateNodes == null)
            {
                return;
            }

            foreach (XmlElement templateNode in templateNodes)
            {
                EmailTemplate template = CreateEmailTemplateFromNode(templateNode);

                ImportAction importAction = GetImportActionFromElement(templateNode);

                PortalImportChange.ImportChangeType changeType = PortalImportChange.ImportChangeType.Add;

                EmailTemplate effectiveTemplate = template;
                if (_isUpdate)
                {
                    EmailTemplate queriedTemplate = existingTemplates.FirstOrDefault(t => t.EmailTemplateType == template.EmailTemplateType);

                    if (queriedTemplate != null)
                    {
                        changeType = PortalImportChange.ImportChangeType.Update;

                        UpdateEmailTemplateProperties(queriedTemplate, template);
                        effectiveTemplate = queriedTemplate;
                    }
                }

                if (importAction == ImportAction.AddOrUpdateOverride)
                {
                    effectiveTemplate.IsModified = true;
                }

                changeType = effectiveTemplate.IsModified ? changeType : PortalImportChange.ImportChangeType.None;

                ImportAction effectiveImportAction = GetEffectiveImportAction(changeType, importAction);
                _changes.Add(
                    new PortalImportChange(changeType, effectiveImportAction, importAction)
                    {
                        EmailTemplate = effectiveTemplate
                    });

                if (ShouldProcessEffectiveImportAction(effectiveImportAction))
                {
                    // Validation runs on the parsed template. A failure returns from the method,
                    // so templates later in the file are neither recorded in Changes nor saved.
                    if (!ValidateEmailTemplate(template))
                    {
                        return;
                    }

                    if (!_analyzeOnly)
                    {
                        service.Update(effectiveTemplate, sqlContext);
                    }
                }
            }
        }

        /// <summary>
        /// Pages are handled in document order, which determines whether a parent code is already
        /// in _pageCodeToIdMap when a child page is built.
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
        /// Page codes are compared with ordinary string equality, and only the first page in the
        /// whole document with that code is changed. Template types must be passed as the enum's
        /// numeric value in invariant culture, such as "2", not as the type's name; every matching
        /// emailTemplate element is changed.
        /// </summary>
        private static void OverrideImportAction(
            XmlDocument document, 
            ICollection<string> pageCode, 
            ICollection<string> emailTemplateTypes, 
            ImportAction newImportAction)
        {
            if (pageCode != null && pageCode.Count > 0)
            {
                foreach (string code in pageCode)
                {
                    XmlElement page = FindPageElement(document, code);

                    XmlUtils.SetAttr(page, "importAction", newImportAction.ToString());
                }
            }

            if (emailTemplateTypes != null && emailTemplateTypes.Count > 0)
            {
                XmlNodeList templateNodes = document.SelectNodes("//emailTemplate");
                if (templateNodes == null)
                {
                    return;
                }

                foreach (string templateType in emailTemplateTypes)
                {
                    foreach (XmlElement templateNode in templateNodes)
                    {
                        EmailTemplateType emailTemplateType = IdConverter.GetEmailTemplateTypeFromText(XmlUtils.GetAttr(templateNode, "type"));
                        if (((int)emailTemplateType).ToString(CultureInfo.InvariantCulture) == templateType)
                        {
                            XmlUtils.SetAttr(templateNode, "importAction", newImportAction.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches every page element in the document and returns the first whose code attribute
        /// equals the given code exactly, or null when none matches.
        /// </summary>
        private static XmlElement FindPageElement(XmlDocument document, string code)
        {
            XmlNodeList pageNodes = document.SelectNodes("//page");
            if (pageNodes == null)
            {
                return null;
            }

            foreach (XmlNode pageNode in pageNodes)
            {
                var pageElement = pageNode as XmlElement;
                if (pageElement != null && pageElement.HasAttribute("code") && pageElement.GetAttribute("code") == code)
                {
                    return pageElement;
                }
            }

            return null;
        }

        /// <summary>
        /// Per field, an override value wins over the imported one, and a field is written only
        /// when it differs from the stored or fresh portal. Example: in an update with no override,
        /// an imported AllowRegistration of true against a stored false sets the portal and
        /// PortalChanges to true; a stored true leaves PortalChanges null.
        /// </summary>
        private Portal QueryPortalAndMerge(PortalImportValue overridePortal, PortalImportValue importedPortal)
        {
            PortalChanges = new PortalImportValue();

            Portal queriedPortal;
            if (!PortalId.HasValue)
            {
                queriedPortal = new Portal();
                // overridePortal is dereferenced here and below without a null check, so callers
                // must supply an OverridePortal even when creating a new portal.
                queriedPortal.ProjectId = overridePortal.ProjectId;
            }
            else
            {
                // Loads the stored portal without a context. A missing portal throws rather than
                // adding an error.
                queriedPortal = _portalServices.Get(PortalId.Value, false, null);
                if (queriedPortal == null)
                {
                    throw new Exception("No portal found with ID: " + PortalId);
                }
            }

            // For a new portal, the non-nullable flags are seeded from the fresh Portal, so
            // PortalChanges reports their values even when the import leaves them unchanged.
            if (!_isUpdate)
            {
                PortalChanges.AllowAnonymousDataEntry = queriedPortal.AllowAnonymousDataEntry;
                PortalChanges.AllowRegistration = queriedPortal.AllowRegistration;
                PortalChanges.IsDefault = queriedPortal.IsDefault;
                PortalChanges.PreferredUrlType = queriedPortal.PreferredUrlType;
                PortalChanges.SendEncounterDueNotifications = queriedPortal.SendEncounterDueNotifications;
                PortalChanges.UserType = queriedPortal.UserType;
            }

            if (overridePortal.AllowAnonymousDataEntry.HasValue)
            {
                if (queriedPortal.AllowAnonymousDataEntry != overridePortal.AllowAnonymousDataEntry.Value)
                {
                    queriedPortal.AllowAnonymousDataEntry = overridePortal.AllowAnonymousDataEntry.Value;
                    PortalChanges.AllowAnonymousDataEntry = overridePortal.AllowAnonymousDataEntry.Value;
                }
            }
            else if (importedPortal.AllowAnonymousDataEntry.HasValue)
            {
                if (queriedPortal.AllowAnonymousDataEntry != importedPortal.AllowAnonymousDataEntry.Value)
                {
                    queriedPortal.AllowAnonymousDataEntry = importedPortal.AllowAnonymousDataEntry.Value;
                    PortalChanges.AllowAnonymousDataEntry = importedPortal.AllowAnonymousDataEntry.Value;
                }
            }

            if (overridePortal.AllowRegistration.HasValue)
            {
                if (queriedPortal.AllowRegistration != overridePortal.AllowRegistration.Value)
                {
                    queriedPortal.AllowRegistration = overridePortal.AllowRegistration.Value;
                    PortalChanges.AllowRegistration = overridePortal.AllowRegistration.Value;
                }
            }
            else if (importedPortal.AllowRegistration.HasValue)
            {
                if (queriedPortal.AllowRegistration != importedPortal.AllowRegistration.Value)
                {
                    queriedPortal.AllowRegistration = importedPortal.AllowRegistration.Value;
                    PortalChanges.AllowRegistration = importedPortal.AllowRegistration.Value;
                }
            }

            // String fields compare through IsStringDifferent. Example: an override Code of ""
            // still blocks the imported "abc", and against a stored "old" it counts as different,
            // so Code becomes "".
            if (overridePortal.Code != null)
            {
                if (IsStringDifferent(queriedPortal.Code, overridePortal.Code))
                {
                    queriedPortal.Code = overridePortal.Code;
                    PortalChanges.Code = overridePortal.Code;
                }
            }
            else if (importedPortal.Code != null)
            {
                if (IsStringDifferent(queriedPortal.Code, importedPortal.Code))
                {
                    queriedPortal.Code = importedPortal.Code;
                    PortalChanges.Code = importedPortal.Code;
                }
            }

            if (overridePortal.IsDefault.HasValue)
            {
                if (queriedPortal.IsDefault != overridePortal.IsDefault.Value)
                {
                    queriedPortal.IsDefault = overridePortal.IsDefault.Value;
                    PortalChanges.IsDefault = overridePortal.IsDefault.Value;
                }
            }
            else if (importedPortal.IsDefault.HasValue)
            {
                if (queriedPortal.IsDefault != importedPortal.IsDefault.Value)
                {
                    queriedPortal.IsDefault = importedPortal.IsDefault.Value;
                    PortalChanges.IsDefault = importedPortal.IsDefault.Value;
                }
            }

            if (overridePortal.Description != null)
            {
                if (IsStringDifferent(queriedPortal.Description, overridePortal.Description))
                {
                    queriedPortal.Description = overridePortal.Description;
                    PortalChanges.Description = overridePortal.Description;
                }
            }
            else if (importedPortal.Description != null)
            {
                if (IsStringDifferent(queriedPortal.Description, importedPortal.Description))
                {
                    queriedPortal.Description = importedPortal.Description;
                    PortalChanges.Description = importedPortal.Description;
                }
            }
            
            if (overridePortal.Fqdn != null)
            {
                if (IsStringDifferent(queriedPortal.Fqdn, overridePortal.Fqdn))
                {
                    queriedPortal.Fqdn = overridePortal.Fqdn;
                    PortalChanges.Fqdn = overridePortal.Fqdn;
                }
            }
            else if (importedPortal.Fqdn != null)
            {
                if (IsStringDifferent(queriedPortal.Fqdn, importedPortal.Fqdn))
                {
                    queriedPortal.Fqdn = importedPortal.Fqdn;
                    PortalChanges.Fqdn = importedPortal.Fqdn;
                }
            }
            
            if (overridePortal.Name != null)
            {
                if (IsStringDifferent(queriedPortal.Name, overridePortal.Name))
                {
                    queriedPortal.Name = overridePortal.Name;
                    PortalChanges.Name = overridePortal.Name;
                }
            }
            else if (importedPortal.Name != null)
            {
                if (IsStringDifferent(queriedPortal.Name, importedPortal.Name))
                {
                    queriedPortal.Name = importedPortal.Name;
                    PortalChanges.Name = importedPortal.Name;
                }
            }

            if (overridePortal.PreferredUrlType.HasValue)
            {
                if (queriedPortal.PreferredUrlType != overridePortal.PreferredUrlType.Value)
                {
                    queriedPortal.PreferredUrlType = overridePortal.PreferredUrlType.Value;
                    PortalChanges.PreferredUrlType = overridePortal.PreferredUrlType.Value;
                }
            }
            else if (importedPortal.PreferredUrlType.HasValue)
            {
                if (queriedPortal.PreferredUrlType != importedPortal.PreferredUrlType.Value)
                {
                    queriedPortal.PreferredUrlType = importedPortal.PreferredUrlType.Value;
                    PortalChanges.PreferredUrlType = importedPortal.PreferredUrlType.Value;
                }
            }

            if (overridePortal.SendEncounterDueNotifications.HasValue)
            {
                if (queriedPortal.SendEncounterDueNotifications != overridePortal.SendEncounterDueNotifications.Value)
                {
                    queriedPortal.SendEncounterDueNotifications = overridePortal.SendEncounterDueNotifications.Value;
                    PortalChanges.SendEncounterDueNotifications = overridePortal.SendEncounterDueNotifications.Value;
                }
            }
            else if (importedPortal.SendEncounterDueNotifications.HasValue)
            {
                if (queriedPortal.SendEncounterDueNotifications != importedPortal.SendEncounterDueNotifications.Value)
                {
                    queriedPortal.SendEncounterDueNotifications = importedPortal.SendEncounterDueNotifications.Value;
                    PortalChanges.SendEncounterDueNotifications = importedPortal.SendEncounterDueNotifications.Value;
                }
            }

            // SiteId has no imported fallback; only the override can change it.
            if (overridePortal.SiteId.HasValue)
            {
                if (queriedPortal.SiteId != overridePortal.SiteId.Value)
                {
                    queriedPortal.SiteId = overridePortal.SiteId.Value;
                    PortalChanges.SiteId = overridePortal.SiteId.Value;
                }
            }

            if (overridePortal.UserType.HasValue)
            {
                if (queriedPortal.UserType != overridePortal.UserType.Value)
                {
                    queriedPortal.UserType = overridePortal.UserType.Value;
                    PortalChanges.UserType = overridePortal.UserType.Value;
                }
            }
            else if (importedPortal.UserType.HasValue)
            {
                if (queriedPortal.UserType != importedPortal.UserType.Value)
                {
                    queriedPortal.UserType = importedPortal.UserType.Value;
                    PortalChanges.UserType = importedPortal.UserType.Value;
                }
            }

            return queriedPortal;
        }

        /// <summary>
        /// The same service Update call creates and updates portals. PortalId is read back from the
        /// entity afterwards, which is how pages and templates of a new portal get its id.
        /// </summary>
        private void SavePortal(Portal portal, SqlContext context)
        {
            _portalServices.Update(portal, false, context);

            PortalId = portal.PortalId;
        }

        /// <summary>
        /// Blank and whitespace-only strings count as null before an ordinal comparison. Example: "
        /// " versus null is not different, while "a" versus "A" is different.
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
        /// Only Add and Update lead to validation and saving; None and every other value are
        /// recorded in Changes only.
        /// </summary>
        private static bool ShouldProcessEffectiveImportAction(ImportAction effectiveImportAction)
        {
            return effectiveImportAction == ImportAction.Add || effectiveImportAction == ImportAction.Update;
        }

        /// <summary>
        /// Saves an existing portal, its pages and its templates in one SqlContext created with
        /// true. Accumulated errors call RollbackIfThisStartedTheTransaction, and exceptions go to
        /// the context's HandleException instead of deleting the portal, since the portal existed
        /// before.
        /// </summary>
        private void Update(Portal portal, XmlNode portalNode)
        {
            using (var context = new SqlContext(true))
            {
                try
                {
                    SavePortal(portal, context);

                    ProcessPages(portalNode, context);

                    ProcessEmailTemplates(portalNode, context);

                    if (HasError)
                    {
                        context.RollbackIfThisStartedTheTransaction();
                    }
                }
                catch (Exception exception)
                {
                    context.HandleException(exception);
                }
            }
        }

        /// <summary>
        /// Copies only the content fields. Type, portal id and identity stay those of the stored
        /// template.
        /// </summary>
        private static void UpdateEmailTemplateProperties(EmailTemplate queriedTemplate, EmailTemplate template)
        {
            queriedTemplate.From = template.From;
            queriedTemplate.Name = template.Name;
            queriedTemplate.Subject = template.Subject;
            queriedTemplate.Body = template.Body;
        }

        /// <summary>
        /// Copies every parsed field except the code, the portal id and the page id, so the stored
        /// page keeps its identity.
        /// </summary>
        private static void UpdatePageProperties(PortalPage queriedPage, PortalPage page)
        {
            queriedPage.PageType = page.PageType;
            queriedPage.AllowUnverifiedUsers = page.AllowUnverifiedUsers;
            queriedPage.Authentication = page.Authentication;
            queriedPage.Name = page.Name;
            queriedPage.Path = page.Path;
            queriedPage.Description = page.Description;
            queriedPage.ParentPortalPageId = page.ParentPortalPageId;
            queriedPage.Title = page.Title;
            queriedPage.Template = page.Template;
        }

        /// <summary>
        /// Body, From and Subject are all checked against the template type into one shared list.
        /// Each entry in that list becomes one HasInvalidTag error, and the template is valid only
        /// when the list stays empty.
        /// </summary>
        private bool ValidateEmailTemplate(EmailTemplate template)
        {
            IList<string> invalidTags = new List<string>();

            EmailTemplateValidator.Validate(template.Body, template.EmailTemplateType, invalidTags);
            EmailTemplateValidator.Validate(template.From, template.EmailTemplateType, invalidTags);
            EmailTemplateValidator.Validate(template.Subject, template.EmailTemplateType, invalidTags);
            foreach (string invalidTag in invalidTags)
            {
                _errors.Add(
                    ErrorDefinition.EmailTemplate.HasInvalidTag.ToError(invalidTag, template.EmailTemplateType.ToString()));
            }

            return invalidTags.Count == 0;
        }

        /// <summary>
        /// Appends validator errors to the shared list; callers decide whether to stop by checking
        /// HasError or _errors.
        /// </summary>
        private void ValidatePortal(Portal portal, SqlContext context)
        {
            var errors = _portalValidator.Validate(portal, context);

            if (errors.Count != 0)
            {
                _errors.AddRange(errors);
            }
        }

        /// <summary>
        /// For a new portal, checks that six required email template types would be added,
        /// reporting every missing type rather than the first. Only templates whose action is Add,
        /// AddOrUpdate or AddOrUpdateOverride count. Example: a file holding only ForgotPassword
        /// and UserConfirm with no importAction gets four errors and returns true.
        /// </summary>
        internal bool VerifyAllEmailTemplateTypesInImport(XmlNode portalNode)
        {
            if (_isUpdate)
            {
                return false;
            }

            var emailTemplatesNode = (XmlElement)portalNode["emailTemplates"];
            XmlNodeList templateNodes = emailTemplatesNode != null ? emailTemplatesNode.SelectNodes("emailTemplate") : null;

            var templateTypes = new HashSet<EmailTemplateType>();
            if (templateNodes != null)
            {
                foreach (XmlElement templateNode in templateNodes)
                {
                    ImportAction importAction = GetImportActionFromElement(templateNode);
                    switch (importAction)
                    {
                        case ImportAction.Add:
                        case ImportAction.AddOrUpdate:
                        case ImportAction.AddOrUpdateOverride:
                            break;
                        default:
                            // A template marked None or Update, or one with an unparsable action,
                            // does not count as present even though its element exists.
                            continue;
                    }

                    EmailTemplateType existingTemplateType = IdConverter.GetEmailTemplateTypeFromText(XmlUtils.GetAttr(templateNode, "type"));
                    templateTypes.Add(existingTemplateType);
                }
            }

            bool missingTemplates = false;
            string portalName = XmlUtils.GetAttribute(portalNode, "name");
            if (!templateTypes.Contains(EmailTemplateType.OpenEpro))
            {
                _errors.Add(ErrorDefinition.Portal.MissingEmailTemplateType.ToError(portalName, EmailTemplateType.OpenEpro.ToString()));
                missingTemplates = true;
            }

            if (!templateTypes.Contains(EmailTemplateType.ForgotPassword))
            {
                _errors.Add(ErrorDefinition.Portal.MissingEmailTemplateType.ToError(portalName, EmailTemplateType.ForgotPassword.ToString()));
                missingTemplates = true;
            }

            if (!templateTypes.Contains(EmailTemplateType.PreIdRegistrationConfirmation))
            {
                _errors.Add(ErrorDefinition.Portal.MissingEmailTemplateType.ToError(portalName, EmailTemplateType.PreIdRegistrationConfirmation.ToString()));
                missingTemplates = true;
            }

            if (!templateTypes.Contains(EmailTemplateType.UserConfirm))
            {
                _errors.Add(ErrorDefinition.Portal.MissingEmailTemplateType.ToError(portalName, EmailTemplateType.UserConfirm.ToString()));
                missingTemplates = true;
            }

            if (!templateTypes.Contains(EmailTemplateType.SendEncounterDueNotifications))
            {
                _errors.Add(ErrorDefinition.Portal.MissingEmailTemplateType.ToError(portalName, EmailTemplateType.SendEncounterDueNotifications.ToString()));
                missingTemplates = true;
            }

            if (!templateTypes.Contains(EmailTemplateType.UserRegistrationConfirmation))
            {
                _errors.Add(ErrorDefinition.Portal.MissingEmailTemplateType.ToError(portalName, EmailTemplateType.UserRegistrationConfirmation.ToString()));
                missingTemplates = true;
            }

            return missingTemplates;
        }

        #endregion
    }
}
