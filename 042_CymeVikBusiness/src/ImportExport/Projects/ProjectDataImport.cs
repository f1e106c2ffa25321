/*
 * Builds a new project from the project element of an import XML document, and records missing or
 * invalid data as validation messages instead of throwing. Import reads attributes, subject portal
 * and identifier settings, sites, assigned subject variables and email templates into one unsaved
 * Project, then saves it through the project service and returns its id. InsertProjectExpression
 * and InsertRandomizationConfiguration take that id later, once the project's variables exist. The
 * randomization step reads a flag that SetAttributes stores during Import, so Import must run
 * first on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Batch;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.License;
using CymeVik.Common.Core.Validation;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ImportExport.Projects
{
    public class ProjectDataImport
    {
        /// <summary>
        /// Collects messages from Import and from the two insert methods. Callers read Count after
        /// a step to decide whether to roll back, because these methods record most problems here
        /// rather than throwing.
        /// </summary>
        public List<ValidationMessage> Errors
        {
            get { return _errors; }
        }

        private readonly ProjectImportOptions _options;
        /// <summary>
        /// Set by SetAttributes during Import. While it is false, InsertRandomizationConfiguration
        /// returns at once, so on an instance whose Import never ran no randomization data is read.
        /// </summary>
        private bool _doesProjectUseRandomization;
        private readonly List<ValidationMessage> _errors = new List<ValidationMessage>();

        public ProjectDataImport(ProjectImportOptions options)
        {
            _options = options;
        }

        /// <summary>
        /// The Set and Add helpers only fill the Project in memory, and the Update call at the end
        /// persists it, after which ProjectId is read. Errors recorded during these steps do not
        /// stop the save, so a project with errors is still stored and its id returned.
        /// ProjectImporter then deletes it.
        /// </summary>
        public int Import(System.Xml.XmlElement projectNode)
        {
            Project project = new Project(_options.UserId, _options.CustomerId);

            // SetAttributes must come before InsertRandomizationConfiguration is called, because
            // it records the randomization flag on this instance.
            SetAttributes(project, projectNode);
            SetCssAndJavascript(project, projectNode);
            SetSubjectPortalAttributes(project, projectNode);
            SetSubjectIdentifiersAttributes(project, projectNode);
            SetSites(project, projectNode);
            SetAssignedSubjectVariables(project, projectNode);
            AddEmailTemplates(project, projectNode);
            ServiceLocator<IProjectServices>.Instance.Update(_options.UserId, project, null);

            return project.ProjectId.Value;
        }

        #region Expression

        /// <summary>
        /// ProjectImporter calls this after variable groups and users are imported, using the id
        /// returned by Import. When there is no expression element, this step writes nothing.
        /// </summary>
        internal void InsertProjectExpression(int projectId, System.Xml.XmlElement projectNode)
        {
            System.Xml.XmlElement expressionNode = projectNode["expression"];
            if (expressionNode == null)
                return;

            // The alias provider is scoped to this customer, project and user, with the
            // project-expression entity type and an empty read-only list. The expression is parsed
            // with the Subject category name as its group category.
            VariableAliasProvider aliasProvider = new VariableAliasProvider(_options.CustomerId, projectId, _options.UserId,
                CalculableEntityType.ProjectExpression, CollectionUtils.EmptyReadonlyIlist);

            VariableExpression expression = ImportExportUtils.CreateVariableExpressionFromXml(aliasProvider,
                VariableGroupCategory.Subject.ToString(), expressionNode);

            // The parsed expression is placed in the project's subject group-set expression object
            // and saved with the flag false.
            VariableGroupSetExpression expressionSet = VariableGroupSetExpression.CreateProjectSubjectGroupSetExpression(
                _options.UserId, _options.CustomerId, projectId);
            expressionSet.VariableExpression = expression;
            ProjectManager.UpdateProjectSubjectExpression(expressionSet, false);
        }

        #endregion Expression

        #region Randomization

        /// <summary>
        /// Does nothing unless the randomization attribute was true during Import. A true flag with
        /// no randomization element records RandomizationProjectNotConfigured. Otherwise
        /// attributes, treatment groups and stratification factors are collected on a new
        /// configuration, which is saved by one UpdateData call after all three helpers have run.
        /// </summary>
        internal void InsertRandomizationConfiguration(int projectId, System.Xml.XmlElement projectNode)
        {
            if (!_doesProjectUseRandomization)
                return;

            System.Xml.XmlElement randomizationNode = projectNode["randomization"];

            if (randomizationNode == null)
            {
                ValidationMessage message = new ValidationMessage("RandomizationProjectNotConfigured");
                _errors.Add(message);
                return;
            }

            RandomizationConfiguration configuration = new RandomizationConfiguration(_options.UserId, projectId);
            SetRandomizationAttributes(configuration, randomizationNode);
            SetTreatmentGroups(configuration, randomizationNode);
            AddStratificationFactors(configuration, randomizationNode);
            RandomizationManager.UpdateData(configuration);
		}

        /// <summary>
        /// A missing stratificationFactors element, or one with no stratificationFactor children,
        /// leaves the configuration without factors and records no error. Matching factors are
        /// added in document order.
        /// </summary>
        private void AddStratificationFactors(RandomizationConfiguration configuration, System.Xml.XmlElement randomizationNode)
        {
            System.Xml.XmlElement factorsNode = randomizationNode["stratificationFactors"];
            if (factorsNode == null)
                return;

            System.Xml.XmlNodeList factors = factorsNode.SelectNodes("stratificationFactor");
            if (factors == null || factors.Count == 0)
                return;

            // This is the id that InsertRandomizationConfiguration gave the configuration, which
            // is the one Import returned.
            int projectId = configuration.ProjectId;

            foreach (System.Xml.XmlElement factorElement in factors)
            {
                string exportName = factorElement.GetAttribute("variableCode");
                // Looked up within this project, so the variables must already have been imported.
                // The first match is taken; an unknown code is reported and skipped.
                VariableDataSet dataSet = VariableManager.SelectCurrentByExportName(_options.CustomerId, projectId, exportName, true, true, false);
                if (dataSet.Variable.Count == 0)
                {
                    _errors.Add(new ValidationMessage("VariableNotFound", new[] { exportName }));
                    continue;
                }
                VariableDataSet.VariableRow row = dataSet.Variable[0];

                // CategoryId is cast directly to VariableGroupCategory, so stored category ids
                // must match that enum's values.
                configuration.AddStratificationFactor(row.VariableId, row.VariableName, (VariableGroupCategory)row.CategoryId);
            }
        }

        /// <summary>
        /// Requires at least two treatmentGroup children. With a missing element or fewer than two
        /// children, one TreatmentGroupMustHaveAtLeastTwo message is recorded and no group is
        /// added. For example, a single group in the file is dropped, while three children with
        /// weights 1, 1 and 2 become three groups in document order with those weights.
        /// </summary>
        private void SetTreatmentGroups(RandomizationConfiguration configuration, System.Xml.XmlElement randomizationNode)
        {
            System.Xml.XmlElement treatmentGroupsNode = randomizationNode["treatmentGroups"];

            if (treatmentGroupsNode == null)
            {
                ValidationMessage message = new ValidationMessage("TreatmentGroupMustHaveAtLeastTwo");
                _errors.Add(message);
                return;
            }

            var treatmentGroups = treatmentGroupsNode.SelectNodes("treatmentGroup");

            if (treatmentGroups == null || treatmentGroups.Count < 2)
            {
                var message = new ValidationMessage("TreatmentGroupMustHaveAtLeastTwo");
                _errors.Add(message);
            }
            else
            {
                foreach (System.Xml.XmlElement treatmentGroupNode in treatmentGroups)
                {
                    var treatmentCode = treatmentGroupNode.GetAttribute("treatmentCode");
                    var treatmentName = treatmentGroupNode.GetAttribute("treatmentName");
                    var displayName = treatmentGroupNode.GetAttribute("displayName");
                    var weight = treatmentGroupNode.GetAttr<int>("weight");

                    ITreatmentGroup treatmentGroup = new TreatmentGroupImpl(_options.UserId, treatmentCode, treatmentName, displayName, weight);

                    configuration.AddTreatmentGroup(treatmentGroup);
                }
            }
        }

        /// <summary>
        /// Blinding and randomization methods are converted from text by IdConverter, and
        /// isSiteSpecific falls back to false. The seed is read as int?, so the configuration can
        /// hold no seed. The ID template, prefix list and block size list are copied as raw
        /// strings, with no parsing here.
        /// </summary>
        private static void SetRandomizationAttributes(RandomizationConfiguration randomizationConfiguration,
            System.Xml.XmlElement randomizationNode)
        {
            randomizationConfiguration.BlindingMethod =
                IdConverter.GetBlindingMethodFromText(randomizationNode.GetAttribute("blindingMethod"));
            randomizationConfiguration.RandomizationMethod =
                IdConverter.GetRandomizationMethodFromText(randomizationNode.GetAttribute("method"));
            randomizationConfiguration.IsSiteSpecific =
                randomizationNode.GetAttr("isSiteSpecific").GetBooleanFromText(false);
            randomizationConfiguration.RandomizationSeed = randomizationNode.GetAttr<int?>("seed");
            randomizationConfiguration.RandomizationIdTemplate =
                randomizationNode.GetAttribute("randomizationIdTemplate");
            randomizationConfiguration.TemplatePrefixList = randomizationNode.GetAttribute("templatePrefixList");
            randomizationConfiguration.BlockSizeList = randomizationNode.GetAttribute("blockSizeList");
        }

        #endregion Randomization

        #region Assigned variables

        /// <summary>
        /// Codes are looked up by export name with a null project id, unlike stratification
        /// factors, which are matched inside the project. The first match's id is added to the
        /// project in document order. An unknown code records VariableNotFound, and because this
        /// happens during Import, one unknown code is enough for ProjectImporter to delete the
        /// whole project.
        /// </summary>
        private void SetAssignedSubjectVariables(Project project, System.Xml.XmlElement projectNode)
        {
            System.Xml.XmlElement assignedVariablesNode = projectNode["assignedSubjectVariables"];

            if (assignedVariablesNode == null)
                return;

            System.Xml.XmlNodeList assignedVariables = assignedVariablesNode.SelectNodes("variable");

            // An assignedSubjectVariables element with no variable children adds nothing and
            // records no error.
            if (assignedVariables == null)
                return;

            foreach (System.Xml.XmlElement assignedVariable in assignedVariables)
            {
                string code = assignedVariable.GetAttribute("code");

                VariableDataSet dataSet = VariableManager.SelectCurrentByExportName(_options.CustomerId, null, code, true, false, false);

                if (dataSet.Variable.Count == 0)
                {
                    ValidationMessage message = new ValidationMessage("VariableNotFound", new[] { code });
                    _errors.Add(message);
                    continue;
                }

                project.AddSubjectVariable(dataSet.Variable[0].VariableId);
            }
        }

        #endregion Assigned variables

        #region Project data import methods

        /// <summary>
        /// A project name given in the options overrides the name attribute. Every boolean flag
        /// here falls back to false through GetBooleanFromText, so a file that omits an attribute
        /// turns that feature off.
        /// </summary>
        private void SetAttributes(Project project, System.Xml.XmlElement projectNode)
        {
            project.ProjectName = string.IsNullOrEmpty(_options.ProjectName)
                ? projectNode.GetAttribute("name")
                : _options.ProjectName;
            project.MaxEnrollment = projectNode.GetAttr<int?>("maxEnrollment");
            project.IsAdverseEventInfoShown = projectNode.GetAttr("adverseEvents").GetBooleanFromText(false);
            project.UseChangeReason = projectNode.GetAttr("changeReason").GetBooleanFromText(false);
            project.AllowDoubleDataEntry = projectNode.GetAttr("doubleDataEntry").GetBooleanFromText(false);
            project.DoubleDataEnterAllSubjects = projectNode.GetAttr("doubleDataEnterAllSubjects").GetBooleanFromText(false);
            project.UseElectronicSignatures = projectNode.GetAttr("electronicSignatures").GetBooleanFromText(false);
            project.IsMedicationInfoShown = projectNode.GetAttr("medications").GetBooleanFromText(false);
            bool useRandomization = projectNode.GetAttr("randomization").GetBooleanFromText(false);
            project.UseRandomization = useRandomization;
            project.AreSubjectsScreened = projectNode.GetAttr("screening").GetBooleanFromText(false);
            project.ShowScreeningAndEnrollmentDate = projectNode.GetAttr("showScreeningAndEnrollmentDate").GetBooleanFromText(false);
            project.UseVersioning = projectNode.GetAttr("versioning").GetBooleanFromText(false);

            // Kept on the instance because InsertRandomizationConfiguration runs after the project
            // is saved and reads this flag, not the project.
            _doesProjectUseRandomization = useRandomization;

            // A key in the options always wins. Without one, the customer's cached value is
            // checked, and a key is generated for the project only when the customer has none. A
            // customer that has its own key leaves project.LicenseKey unset here.
            if (string.IsNullOrEmpty(_options.LicenseKey))
            {
                Customers.CustomerValue customerValue = ServiceLocator<ICacheServices>.Instance.GetCustomerValue(_options.CustomerId);

                bool hasLicenseKey = !string.IsNullOrEmpty(customerValue.LicenseKey);
                if (!hasLicenseKey)
                {
                    project.LicenseKey = new LicenseGenerator(false, 1, 1, false, 1048576).GetLicenseKey();
                }
            }
            else
            {
                project.LicenseKey = _options.LicenseKey;
            }
        }

        /// <summary>
        /// Copies the inner text of the css and javaScript child elements into the project's
        /// data-entry style and script.
        /// </summary>
        private static void SetCssAndJavascript(Project project, System.Xml.XmlElement projectNode)
        {
            project.DataEntryCss = XmlUtils.GetInnerText(projectNode, "css");
            project.DataEntryScript = XmlUtils.GetInnerText(projectNode, "javaScript");
        }

        /// <summary>
        /// Only Welcome and EncounterDue templates are imported, and other types are skipped.
        /// Values are written into the template objects the project already holds, not into new
        /// ones, so if a type appears twice, the last element's values remain. A missing
        /// emailTemplates element is allowed, but a null node list throws.
        /// </summary>
        private static void AddEmailTemplates(Project project, System.Xml.XmlElement projectNode)
        {
            System.Xml.XmlElement emailTemplatesNode = projectNode["emailTemplates"];
            if (emailTemplatesNode == null)
                return;

            System.Xml.XmlNodeList emailTemplateNodes = emailTemplatesNode.SelectNodes("emailTemplate");
            if (emailTemplateNodes == null)
                throw new Exception("Import expected to find project templates but did not find any");

            foreach (System.Xml.XmlElement emailTemplateNode in emailTemplateNodes)
            {
                EmailTemplateType emailTemplateType = IdConverter.GetEmailTemplateTypeFromText(emailTemplateNode.GetAttr("type"));
                EmailTemplate template;
                if (emailTemplateType == EmailTemplateType.Welcome)
                {
                    template = project.WelcomeEmailTemplate;
                }
                else if (emailTemplateType == EmailTemplateType.EncounterDue)
                {
                    template = project.EncounterDueEmailTemplate;
                }
                else
                {
                    continue;
                }

                template.Name = emailTemplateNode.GetAttr("name");
                template.EmailTemplateType = emailTemplateType;
                template.From = emailTemplateNode.GetAttr("from");
                template.Subject = emailTemplateNode.GetAttr("subject");
                // The element's entire inner text becomes the body, including the text of any
                // child nodes.
                template.Body = emailTemplateNode.InnerText;
            }
        }

        /// <summary>
        /// Each site is found by code among the customer's sites, so SiteDataImport must already
        /// have created any new sites before Import runs. Sites are added in document order.
        /// UpdateSite runs only when maxEnrollment is present, so an absent limit leaves the site
        /// exactly as AddSite left it.
        /// </summary>
        private void SetSites(Project project, System.Xml.XmlElement projectNode)
        {
            ISiteServices siteServices = ServiceLocator<ISiteServices>.Instance;

            System.Xml.XmlElement sitesNode = projectNode["sites"];

            System.Xml.XmlNodeList siteNodes = sitesNode.SelectNodes("site");

            foreach (System.Xml.XmlElement siteNode in siteNodes)
            {
                string siteCode = siteNode.GetAttr("code");
                int? siteMaxEnrollment = siteNode.GetAttr<int?>("maxEnrollment");

                int siteId = siteServices.GetByCode(_options.CustomerId, siteCode).SiteId;
                project.AddSite(siteId);

                if (siteMaxEnrollment.HasValue)
                {
                    project.UpdateSite(siteId, siteMaxEnrollment);
                }
            }
        }

        /// <summary>
        /// Reads three children of subjectIdentifiers: referenceId, projectId and name. Booleans
        /// fall back to false, and the ID template and prefix list are copied as text.
        /// </summary>
        private static void SetSubjectIdentifiersAttributes(Project project, System.Xml.XmlElement projectNode)
        {
            System.Xml.XmlElement subjectIdentifiersNode = projectNode["subjectIdentifiers"];

            System.Xml.XmlElement referenceIdNode = subjectIdentifiersNode["referenceId"];
            project.IsReferenceIdExportAllowed = referenceIdNode.GetAttr("exportable").GetBooleanFromText(false);

            System.Xml.XmlElement projectIdNode = subjectIdentifiersNode["projectId"];
            project.UseProjectSpecificId = projectIdNode.GetAttr("include").GetBooleanFromText(false);
            project.IsProjectSpecificIdExportAllowed = projectIdNode.GetAttr("exportable").GetBooleanFromText(false);
            project.IsProjectSpecificIdEditAllowed = projectIdNode.GetAttr("editable").GetBooleanFromText(false);
            project.ProjectSpecificIdTemplate = projectIdNode.GetAttr("template");
            project.TemplatePrefixList = projectIdNode.GetAttr("templatePrefixList");
            project.IsSubjectSequenceBySite = projectIdNode.GetAttr("sequenceBySite").GetBooleanFromText(false);

            System.Xml.XmlElement subjectNameNode = subjectIdentifiersNode["name"];
            project.IsSubjectNameShown = subjectNameNode.GetAttr("shown").GetBooleanFromText(false);
            project.IsSubjectNameExportAllowed = subjectNameNode.GetAttr("exportable").GetBooleanFromText(false);
        }

        /// <summary>
        /// The XML names differ from the property names: enableCustom sets EnableSubjectPortals,
        /// enableLegacy sets AllowSubjectsToLogin, and projectName sets NameForSubjectDataEntry.
        /// </summary>
        private static void SetSubjectPortalAttributes(Project project, System.Xml.XmlElement projectNode)
        {
            System.Xml.XmlElement subPortalNode = projectNode["subjectPortal"];
            project.EnableSubjectPortals = subPortalNode.GetAttr("enableCustom").GetBooleanFromText(false);
            project.AllowSubjectsToLogin = subPortalNode.GetAttr("enableLegacy").GetBooleanFromText(false);
            project.AllowSubjectsToTurnOffNotifications = subPortalNode.GetAttr("allowDisableNotifications").GetBooleanFromText(false);
            project.NameForSubjectDataEntry = subPortalNode.GetAttr("projectName");
        }

        #endregion Project data import methods
    }
}
