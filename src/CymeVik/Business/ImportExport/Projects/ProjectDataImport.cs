/*
 * Builds a project from the project element of an import file and saves it, then, in later calls
 * on the same instance, adds its subject expression and randomization setup. Import runs a fixed
 * sequence of setters over one in-memory Project and saves it once through the project services,
 * returning the new ID. The setters share instance state: SetAttributes records whether
 * randomization is on, which InsertRandomizationConfiguration checks later, and SetSites fills the
 * site-code map that SetSubjectPortalAttributes reads, so sites must be set first. Most problems
 * are collected in Errors, but a few cases throw instead.
 */
using Newtonsoft.Json;
using CymeVik.Business.Batch;
using CymeVik.Business.Data.Dao.VariableGroups;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ImportExport.VariableGroups;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.License;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using VariableGroupImporter = CymeVik.Business.ImportExport.VariableGroups.VariableGroupImporter;

namespace CymeVik.Business.ImportExport.Projects
{
	public class ProjectDataImport
	{ 
        /// <summary>
        /// Supplies the user and customer IDs used for created entities, plus the optional
        /// project-name and license-key overrides read by SetAttributes.
        /// </summary>
        private readonly ProjectImportOptions _options;
        /// <summary>
        /// Set by SetAttributes during Import. InsertRandomizationConfiguration returns without
        /// doing anything while this is false, so it must run on the same instance after Import.
        /// </summary>
        private bool _doesProjectUseRandomization;

        /// <summary>
        /// Collects validation messages from every step. Callers check its count to decide whether
        /// to roll back.
        /// </summary>
        public List<ValidationMessage> Errors => _errors;
        private readonly List<ValidationMessage> _errors = new ();
        /// <summary>
        /// Maps site code to site ID for the sites added by SetSites, comparing codes without
        /// regard to case. Add throws on a repeated key, so codes S1 and s1 in one file stop the
        /// import. SetSubjectPortalAttributes uses this map to resolve the anonymous-entry site.
        /// </summary>
        private readonly IDictionary<string, int> _siteCodeToSiteIdMap = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        public ProjectDataImport(ProjectImportOptions options)
        {
            _options = options;
        }

        /// <summary>
        /// Fills one new Project from the element and saves it with a single Update call, then
        /// reads the ID that the save assigns. variableGroupImporter may be null; in that case
        /// assigned subject variables are added without recording their export IDs.
        /// </summary>
        public int Import(XmlElement projectNode, VariableGroupImporter variableGroupImporter)
        {
            var project = new Project(_options.UserId, _options.CustomerId);
            
            SetAttributes(project, projectNode);
            // Must come before SetSubjectPortalAttributes, which looks up the anonymous-entry site
            // in the map filled here.
            SetSites(project, projectNode);
            SetRewardsAttributes(project, projectNode);
            SetCssAndJavascript(project, projectNode);
            SetSubjectPortalAttributes(project, projectNode);
            SetSubjectIdentifiersAttributes(project, projectNode);
            SetAssignedSubjectVariables(project, projectNode, variableGroupImporter);
            AddEmailTemplates(project, projectNode);

            var projectServices = ServiceLocator<IProjectServices>.Instance;
            // The project is saved here, once, after all setters have run. ProjectId is read only
            // after this call.
            projectServices.Update(_options.UserId, project);

            return project.ProjectId.Value;
        }

        /// <summary>
        /// Adds the project's subject expression once the project exists, and does nothing when the
        /// element has no expression child. Variable aliases are resolved for this project with the
        /// ProjectExpression entity type and an empty entity list. The expression is parsed in the
        /// project-subject variable group category.
        /// </summary>
        internal void InsertProjectExpression(int projectId, XmlElement projectNode)
        {
            var expressionNode = projectNode["expression"];
            if (expressionNode == null)
            {
                return;
            }

            var variableAliasProvider = new VariableAliasProvider(_options.CustomerId, projectId, _options.UserId,
                CalculableEntityType.ProjectExpression, CollectionUtils.EmptyReadonlyIlist);
            var expression = ImportExportUtils.CreateVariableExpressionFromXml(variableAliasProvider,
                VariableGroupCategory.ProjectSubject.ToString(), expressionNode);
            
            // The parsed expression is wrapped in a project-subject group set expression for this
            // project before ProjectManager saves it.
            var variableGroupSetExpression =
                VariableGroupSetExpression.CreateProjectSubjectGroupSetExpression(_options.UserId, _options.CustomerId, projectId);
            variableGroupSetExpression.VariableExpression = expression;
            ProjectManager.UpdateProjectSubjectExpression(variableGroupSetExpression, false);
        }

        /// <summary>
        /// Builds and saves the randomization setup only when the project turned randomization on.
        /// If the flag is set but the randomization element is missing, one error is recorded and
        /// nothing is saved. Errors from treatment groups or stratification factors are recorded,
        /// but UpdateData still runs with whatever was added.
        /// </summary>
        internal void InsertRandomizationConfiguration(int projectId, XmlElement projectNode)
        {
            if (!_doesProjectUseRandomization)
            {
                return;
            }
            var randomizationNode = projectNode["randomization"];
            if (randomizationNode == null)
            {
                var error = new ValidationMessage("RandomizationProjectNotConfigured");
                _errors.Add(error);
                return;
            }

            var configuration = new RandomizationConfiguration(_options.UserId, projectId);
            SetRandomizationAttributes(configuration, randomizationNode);
            SetTreatmentGroups(configuration, randomizationNode);
            AddStratificationFactors(configuration, randomizationNode);
            RandomizationManager.UpdateData(configuration);
        }

        /// <summary>
        /// Resolves each stratificationFactor by its variableCode against the project's current
        /// variables. It adds the factor with the variable's ID, name and category. A missing
        /// container or an empty list adds nothing.
        /// </summary>
        private void AddStratificationFactors(RandomizationConfiguration configuration, XmlElement randomizationNode)
        {
            var stratificationFactorsNode = randomizationNode["stratificationFactors"];
            if (stratificationFactorsNode == null)
            {
                return;
            }
            var stratificationFactorNodes = stratificationFactorsNode.SelectNodes("stratificationFactor");
            if (stratificationFactorNodes == null || stratificationFactorNodes.Count == 0)
            {
                return;
            }
            var projectId = configuration.ProjectId;
            foreach (XmlElement stratificationFactorNode in stratificationFactorNodes)
            {
                var variableCode = stratificationFactorNode.GetAttribute("variableCode");
                var variableDataSet = VariableManager.SelectCurrentByExportName(_options.CustomerId, projectId, variableCode, true, true, false);
                // Takes the first matching row; a variable code that no longer resolves is
                // recorded as a VariableNotFound error and skipped.
                if (variableDataSet.Variable.Count == 0)
                {
                    _errors.Add(new ValidationMessage("VariableNotFound", variableCode));
                    continue;
                }
                var variableRow = variableDataSet.Variable[0];
                // The row's CategoryId is cast directly to VariableGroupCategory.
                configuration.AddStratificationFactor(variableRow.VariableId, variableRow.VariableName, (VariableGroupCategory)variableRow.CategoryId);
            }
        }

        /// <summary>
        /// Requires at least two treatmentGroup elements. With a missing container or, for example,
        /// a single group, one TreatmentGroupMustHaveAtLeastTwo error is recorded and no group is
        /// added. Otherwise each group's code, names and integer weight become a TreatmentGroupImpl
        /// owned by the importing user.
        /// </summary>
        private void SetTreatmentGroups(RandomizationConfiguration configuration, XmlElement randomizationNode)
        {
            var treatmentGroupsNode = randomizationNode["treatmentGroups"];
            if (treatmentGroupsNode == null)
            {
                var errorMessage = new ValidationMessage("TreatmentGroupMustHaveAtLeastTwo");
                _errors.Add(errorMessage);
                return;
            }
            var treatmentGroupNodes = treatmentGroupsNode.SelectNodes("treatmentGroup");
            if (treatmentGroupNodes == null || treatmentGroupNodes.Count < 2)
            {
                var errorMessage = new ValidationMessage("TreatmentGroupMustHaveAtLeastTwo");
                _errors.Add(errorMessage);
                return;
            }
            foreach (XmlElement treatmentGroupNode in treatmentGroupNodes)
            {
                var treatmentCode = treatmentGroupNode.GetAttribute("treatmentCode");
                var treatmentName = treatmentGroupNode.GetAttribute("treatmentName");
                var displayName = treatmentGroupNode.GetAttribute("displayName");
                var weight = treatmentGroupNode.GetAttr<int>("weight");
                ITreatmentGroup treatmentGroup = new TreatmentGroupImpl(_options.UserId, treatmentCode,
                    treatmentName, displayName, weight);
                configuration.AddTreatmentGroup(treatmentGroup);
            }
        }

        /// <summary>
        /// Copies the scalar settings from the randomization element. IdConverter maps the blinding
        /// and method text to values, isSiteSpecific defaults to false, and the seed is read as a
        /// nullable int. The ID template, prefix list and block size list are kept as raw text.
        /// </summary>
        private static void SetRandomizationAttributes(RandomizationConfiguration randomizationConfiguration, XmlElement randomizationNode)
        {
            randomizationConfiguration.BlindingMethod = IdConverter.GetBlindingMethodFromText(
                randomizationNode.GetAttribute("blindingMethod"));
            randomizationConfiguration.RandomizationMethod = IdConverter.GetRandomizationMethodFromText(
                randomizationNode.GetAttribute("method"));
            randomizationConfiguration.IsSiteSpecific = ImportExportUtils.GetBooleanFromText(
                randomizationNode.GetAttr("isSiteSpecific"), false);
            randomizationConfiguration.RandomizationSeed = randomizationNode.GetAttr<int?>("seed");
            randomizationConfiguration.RandomizationIdTemplate =
                randomizationNode.GetAttribute("randomizationIdTemplate");
            randomizationConfiguration.TemplatePrefixList = randomizationNode.GetAttribute("templatePrefixList");
            randomizationConfiguration.BlockSizeList = randomizationNode.GetAttribute("blockSizeList");
        }

        /// <summary>
        /// Links existing universal subject variables to the project by code. A missing container
        /// means nothing is added. The customer's universal subject variables are loaded once, and
        /// each code is matched against them in memory.
        /// </summary>
        private void SetAssignedSubjectVariables(Project project, XmlElement projectNode, VariableGroupImporter variableGroupImporter)
        {
            var assignedSubjectVariablesNode = projectNode["assignedSubjectVariables"];
            var variableNodes = assignedSubjectVariablesNode?.SelectNodes("variable");
            if (variableNodes == null)
            {
                return;
            }
            var universalSubjectVariables = VariableDAO.GetUniversalSubjectVariables(project.CustomerId, 0, false);

            foreach (XmlNode variableNode in variableNodes)
            {
                var code = XmlUtils.GetAttribute(variableNode, "code");
                var variableGroupExportId = XmlUtils.GetAttribute(variableNode, "id");

                // SingleOrDefault throws if two universal variables share the code. No match
                // records VariableNotFound and skips the entry.
                var variable = universalSubjectVariables.SingleOrDefault(v => v.Code == code);
                if (variable == null)
                {
                    var errorMessage = new ValidationMessage("VariableNotFound", code);
                    _errors.Add(errorMessage);
                    continue;
                }

                // Records which exported group ID corresponds to the existing variable group. This
                // is skipped when no importer is given or the id attribute is empty.
                if (variableGroupImporter != null && !string.IsNullOrEmpty(variableGroupExportId))
                {
                    variableGroupImporter.CaptureVariableGroupIdToExportId(variable.VariableGroupId, variableGroupExportId);
                }

                project.AddSubjectVariable(variable.VariableId);
            }
        }

        /// <summary>
        /// Copies the project-level flags, each defaulting to false when its attribute is absent,
        /// and picks the license key. A non-empty ProjectName option overrides the file's name
        /// attribute.
        /// </summary>
        private void SetAttributes(Project project, XmlElement projectNode)
        {
            project.ProjectName = string.IsNullOrEmpty(_options.ProjectName)
                ? projectNode.GetAttribute("name")
                : _options.ProjectName;
            project.MaxEnrollment = projectNode.GetAttr<int?>("maxEnrollment");
            project.IsAdverseEventInfoShown =
                ImportExportUtils.GetBooleanFromText(projectNode.GetAttr("adverseEvents"), false);
            project.UseChangeReason = ImportExportUtils.GetBooleanFromText(projectNode.GetAttr("changeReason"), false);
            project.AllowDoubleDataEntry =
                ImportExportUtils.GetBooleanFromText(projectNode.GetAttr("doubleDataEntry"), false);
            project.DoubleDataEnterAllSubjects =
                ImportExportUtils.GetBooleanFromText(projectNode.GetAttr("doubleDataEnterAllSubjects"), false);
            project.UseCustomEntities = ImportExportUtils.GetBooleanFromText(projectNode.GetAttr("customEntities"), false);
            project.UseElectronicSignatures = ImportExportUtils.GetBooleanFromText(projectNode.GetAttr("electronicSignatures"), false);
            project.IsMedicationInfoShown =
                ImportExportUtils.GetBooleanFromText(projectNode.GetAttr("medications"), false);
            
            var useRandomization = ImportExportUtils.GetBooleanFromText(projectNode.GetAttr("randomization"), false);
            project.UseRandomization = useRandomization;
            project.UseRewards = ImportExportUtils.GetBooleanFromText(projectNode.GetAttr("rewards"), false);
            project.AllowRewardRedemption = ImportExportUtils.GetBooleanFromText(projectNode.GetAttr("allowRewardRedemption"), false);
            project.AreSubjectsScreened = ImportExportUtils.GetBooleanFromText(projectNode.GetAttr("screening"), false);
            project.ShowScreeningAndEnrollmentDate = ImportExportUtils.GetBooleanFromText(projectNode.GetAttr("showScreeningAndEnrollmentDate"), false);
            project.UseVersioning = ImportExportUtils.GetBooleanFromText(projectNode.GetAttr("versioning"), false);

            // Kept for InsertRandomizationConfiguration, which runs after the project is saved.
            _doesProjectUseRandomization = useRandomization;

            // if null, use what's in the DB
            if (string.IsNullOrEmpty(_options.LicenseKey))
            {
                // There are three outcomes. A non-empty LicenseKey option is copied to the
                // project. Otherwise, if the customer's cached value already holds a key, this
                // method does not assign one. A key is generated here only when both are empty.
                var cacheServices = ServiceLocator<ICacheServices>.Instance;
                var customerCacheValue = cacheServices.GetCustomerValue(_options.CustomerId);
                if (string.IsNullOrEmpty(customerCacheValue.LicenseKey))
                {
                    // Make a license key for an earlier date. It is too disruptive to users if their license key got set all the sudden
                    // after do an import. Instead, we have scripts to grandfather in licenses.
                    var licenseGenerator = new LicenseGenerator(false,1,1,false, 1048576);
                    project.LicenseKey = licenseGenerator.GetLicenseKey();
                }
            }
            else
            {
                project.LicenseKey = _options.LicenseKey;
            }
        }

        /// <summary>
        /// Takes the inner text of the css and javaScript child elements as the data-entry
        /// stylesheet and script.
        /// </summary>
        private static void SetCssAndJavascript(Project project, XmlElement projectNode)
        {
            project.DataEntryCss = XmlUtils.GetInnerText(projectNode, "css");
            project.DataEntryScript = XmlUtils.GetInnerText(projectNode, "javaScript");
        }

        /// <summary>
        /// Overwrites the project's existing welcome and encounter-due templates in place from
        /// emailTemplate elements, and skips any other template type. A missing container leaves
        /// the templates unchanged. When two elements have the same type, the later one wins.
        /// </summary>
        private static void AddEmailTemplates(Project project, XmlElement projectNode)
        {
            var emailTemplatesNode = projectNode["emailTemplates"];
            if (emailTemplatesNode == null)
            {
                return;
            }
            var emailTemplateNodes = emailTemplatesNode.SelectNodes("emailTemplate");
            if (emailTemplateNodes == null)
            {
                throw new Exception("Import expected to find project templates but did not find any");
            }
            foreach (XmlElement emailTemplateNode in emailTemplateNodes)
            {
                var emailTemplateType = IdConverter.GetEmailTemplateTypeFromText(emailTemplateNode.GetAttr("type"));
                EmailTemplate emailTemplateToUpdate;
                if (emailTemplateType == EmailTemplateType.Welcome)
                {
                    emailTemplateToUpdate = project.WelcomeEmailTemplate;
                }
                else if (emailTemplateType == EmailTemplateType.EncounterDue)
                {
                    emailTemplateToUpdate = project.EncounterDueEmailTemplate;
                }
                else
                {
                    continue;
                }
                emailTemplateToUpdate.Name = emailTemplateNode.GetAttr("name");
                emailTemplateToUpdate.EmailTemplateType = emailTemplateType;
                emailTemplateToUpdate.From = emailTemplateNode.GetAttr("from");
                emailTemplateToUpdate.Subject = emailTemplateNode.GetAttr("subject");
                // The element's whole inner text becomes the body.
                emailTemplateToUpdate.Body = emailTemplateNode.InnerText;
            }
        }

        /// <summary>
        /// Looks up each site element's code among the customer's sites, adds the site to the
        /// project and records its ID in the code map. A maxEnrollment attribute, when present, is
        /// applied to that site afterwards. Expects a sites element; in ProjectImporter, the sites
        /// from the file are imported before this runs.
        /// </summary>
        private void SetSites(Project project, XmlElement projectNode)
        {
            var siteServices = ServiceLocator<ISiteServices>.Instance;
            var sitesNode = projectNode["sites"];
            var siteNodes = sitesNode.SelectNodes("site");
            foreach (XmlElement siteNode in siteNodes)
            {
                var siteCode = siteNode.GetAttr("code");
                var maxEnrollment = siteNode.GetAttr<int?>("maxEnrollment");
                var site = siteServices.GetByCode(_options.CustomerId, siteCode);
                var siteId = site.SiteId;
                _siteCodeToSiteIdMap.Add(siteCode, siteId);
                project.AddSite(siteId, siteCode, "");
                if (maxEnrollment.HasValue)
                {
                    project.UpdateSite(siteId, maxEnrollment);
                }
            }
        }

        /// <summary>
        /// Reads reward settings only when a rewards element exists. The balance-alert threshold
        /// and alert email are always assigned from whatever the attributes return. Points per
        /// dollar and the test account and group IDs are assigned only when present, so the
        /// project's earlier values stay otherwise.
        /// </summary>
        private static void SetRewardsAttributes(Project project, XmlElement projectNode)
        {
            var rewardsNode = projectNode["rewards"];
            if (rewardsNode == null)
            {
                return;
            }
            project.TangoBalanceAlertThreshold = rewardsNode.GetAttr<int?>("tangoBalanceAlertThreshold");
            project.TangoAlertEmailAddress = rewardsNode.GetAttr("tangoAlertEmailAddress");

            var rewardPointsPerDollar = rewardsNode.GetAttr<int?>("rewardPointsPerDollar");
            if (rewardPointsPerDollar.HasValue)
            {
                project.RewardPointsPerDollar = rewardPointsPerDollar;
            }
            var tangoTestAccountId = rewardsNode.GetAttr("tangoTestAccountId");
            if (!string.IsNullOrEmpty(tangoTestAccountId))
            {
                project.TangoTestAccountId = tangoTestAccountId;
            }
            var tangoTestGroupId = rewardsNode.GetAttr("tangoTestGroupId");
            if (!string.IsNullOrEmpty(tangoTestGroupId))
            {
                project.TangoTestGroupId = tangoTestGroupId;
            }
        }

        /// <summary>
        /// Copies subject identifier settings from the referenceId, projectId and name children of
        /// subjectIdentifiers. It expects that element and all three children to be present. Flags
        /// default to false, and the ID template and prefix list are kept as text.
        /// </summary>
        private static void SetSubjectIdentifiersAttributes(Project project, XmlElement projectNode)
        {
            var subjectIdentifiersNode = projectNode["subjectIdentifiers"];
            var referenceIdNode = subjectIdentifiersNode["referenceId"];
            project.IsReferenceIdExportAllowed = ImportExportUtils.GetBooleanFromText(
                referenceIdNode.GetAttr("exportable"), false);
            var projectIdNode = subjectIdentifiersNode["projectId"];
            project.UseProjectSpecificId = ImportExportUtils.GetBooleanFromText(
                projectIdNode.GetAttr("include"), false);
            project.IsProjectSpecificIdExportAllowed = ImportExportUtils.GetBooleanFromText(
                projectIdNode.GetAttr("exportable"), false);
            project.IsProjectSpecificIdEditAllowed = ImportExportUtils.GetBooleanFromText(
                projectIdNode.GetAttr("editable"), false);
            project.ProjectSpecificIdTemplate = projectIdNode.GetAttr("template");
            project.TemplatePrefixList = projectIdNode.GetAttr("templatePrefixList");
            project.IsSubjectSequenceBySite = ImportExportUtils.GetBooleanFromText(
                projectIdNode.GetAttr("sequenceBySite"), false);
            var nameNode = subjectIdentifiersNode["name"];
            project.IsSubjectNameShown = ImportExportUtils.GetBooleanFromText(
                nameNode.GetAttr("shown"), false);
            project.IsSubjectNameExportAllowed = ImportExportUtils.GetBooleanFromText(
                nameNode.GetAttr("exportable"), false);
        }

        /// <summary>
        /// Copies subject portal settings and expects a subjectPortal element. When anonymous data
        /// entry is on, the anonymous site is chosen from the sites added by SetSites.
        /// </summary>
        private void SetSubjectPortalAttributes(Project project, XmlElement projectNode)
        {
            var subjectPortalNode = projectNode["subjectPortal"];

            project.SubjectAccessible = ImportExportUtils.GetBooleanFromText(
                subjectPortalNode.GetAttr("subjectAccessible"), false);
            project.AnonymousDataEntry = ImportExportUtils.GetBooleanFromText(
                subjectPortalNode.GetAttr("anonymousDataEntry"), false);
            if (project.AnonymousDataEntry)
            {
                var anonymousSiteCode = subjectPortalNode.GetAttr("anonymousSiteCode");
                // A missing code becomes an empty string, because a dictionary lookup with a null
                // key throws. Example: with sites S1 and S2 and anonymousSiteCode s2, S2 is
                // picked, since case is ignored. With no code and only S1, S1 is used. With no
                // code and two sites, the import throws.
                if (_siteCodeToSiteIdMap.TryGetValue(anonymousSiteCode??"", out var anonymousSiteId))
                {
                    project.SetSiteForAnonymousDataEntry(anonymousSiteId);
                }
                else if (_siteCodeToSiteIdMap.Count == 1)
                {
                    var onlySiteId = _siteCodeToSiteIdMap.First().Value;
                    project.SetSiteForAnonymousDataEntry(onlySiteId);
                }
                else
                {
                    throw new Exception("If anonymous data entry is turned on, the import file must an attribute " +
                                        "'anonymousSiteCode' with a valid site code");
                }
            }
            project.Registration = ImportExportUtils.GetBooleanFromText(
                subjectPortalNode.GetAttr("registration"), false);
            project.NameForSubjectDataEntry = subjectPortalNode.GetAttr("projectName");
            
            // An imported portal code is made unique within the customer. The predicate passed to
            // MakeValueUnique is true when the customer's projects do not already use the
            // candidate code, and the returned value is stored on the project.
            var code = subjectPortalNode.GetAttr("code");
            if (!string.IsNullOrEmpty(code))
            {
                var customerId = project.CustomerId;
                code = code.MakeValueUnique(true, codeValue => 
                    !ServiceLocator<IProjectServices>.Instance.IsCodeUsed(customerId, codeValue));
                project.Code = code;
            }

            project.ProjectVariablesHeadingForSubjects =
                subjectPortalNode.GetAttr("projectVariablesHeadingForSubjects");
            project.AdePassMessage = subjectPortalNode.GetAttr("adePassMessage");
            project.AdeFailMessage = subjectPortalNode.GetAttr("adeFailMessage");
        }
    }
}
