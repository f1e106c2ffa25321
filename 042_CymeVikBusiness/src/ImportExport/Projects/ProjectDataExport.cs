/*
 * Writes a project's settings as a project element under the given parent node. Project flags
 * become attributes, followed by child elements for subject identifiers, subject portal, sites,
 * assigned subject variables, randomization, CSS and script, the subject expression and email
 * templates. ExportData loads the project, its subject expression and, when subjects may log in,
 * its email templates, then passes them to ExportProject. ExportProject can also be called
 * directly with data already loaded, though the randomization lookup still uses the ids held by
 * the instance. Variables are written by their current data export name, and email templates get
 * sequential ETID export ids from a counter kept on the instance.
 */
#region

using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using CymeVik.Business.Batch;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;

#endregion

namespace CymeVik.Business.ImportExport.Projects {
    public class ProjectDataExport {
        private readonly int _customerId;
        private readonly int _projectId;
        private readonly int _userId;
        /// <summary>
        /// The email template export id counter starts at 1 and is never reset, so exporting twice
        /// with the same instance continues the numbering.
        /// </summary>
        private int _nextExportId = 1;

        /// <summary>
        /// Leaves the user, customer and project ids at zero. Those are the values ExportData and
        /// the randomization lookup in ExportProject then use.
        /// </summary>
        public ProjectDataExport() {
        }

        public ProjectDataExport(int userId, int customerId, int projectId) {
            _userId = userId;
            _customerId = customerId;
            _projectId = projectId;
        }

        public XmlElement ExportData(XmlDocument document, XmlElement cymeVikNode) {
            var project = ProjectManager.SelectData(_userId, _customerId, _projectId);

            var projectExpression = ProjectManager.SelectProjectSubjectExpression(_userId, _customerId, _projectId);

            // Stays null when subjects cannot log in, which makes AddEmailTemplatesNode write no
            // emailTemplates element at all. An empty list would still write an empty one.
            IList<EmailTemplate> emailTemplates = null;
            if (project.AllowSubjectsToLogin) {
                emailTemplates = ServiceLocator<IEmailTemplateServices>.Instance.GetProjectTemplates(project.ProjectId.Value);
            }

            return ExportProject(document, cymeVikNode, project, projectExpression, emailTemplates);
        }

        public XmlElement ExportProject(XmlDocument document, XmlElement cymeVikNode, Project project, VariableGroupSetExpression expressionSet, IList<EmailTemplate> emailTemplates) {
            // Each helper below adds its elements under projectNode in the order of these calls,
            // and some write nothing when their data is absent.
            var projectNode = document.CreateNewElement(cymeVikNode, "project");


            SetAttributes(project, projectNode);
            AddSubjectIdentifiersNode(project, document, projectNode);
            AddSubjectPortalNode(project, document, projectNode);
            AddSitesNode(project, document, projectNode);
            AddAssignedSubjectVariablesNode(project, document, projectNode);
            AddRandomizationNode(project, document, projectNode);
            AddCssAndJavascriptNode(project, document, projectNode);
            AddProjectExpressionNode(document, projectNode, expressionSet);
            AddEmailTemplatesNode(project, document, projectNode, emailTemplates);

            return projectNode;
        }

        private static void AddAssignedSubjectVariablesNode(Project project, XmlDocument document, XmlElement projectNode) {
            // A project with no assigned subject variables gets no assignedSubjectVariables
            // element.
            if (project.SubjectVariableInProject.Count == 0) {
                return;
            }

            var node = document.CreateNewElement(projectNode, "assignedSubjectVariables");
            foreach (var subjectVariableInProjectRow in project.SubjectVariableInProject) {
                var variableNode = document.CreateNewElement(node, "variable");
                // Each variable is written as code by its current data export name rather than its
                // database id, with one lookup per row.
                var variableCode = VariableManager.GetVariablesCurrentDataExportName(subjectVariableInProjectRow.VariableId);
                variableNode.SetAttribute("code", variableCode);
            }
        }

        private static void AddCssAndJavascriptNode(Project project, XmlDocument document, XmlElement projectNode) {
            // css and javaScript are only written when set. Their content goes into CDATA, so
            // markup and script characters need no escaping.
            if (project.DataEntryCss != null) {
                document.CreateElementAndAddCData(projectNode, "css", project.DataEntryCss);
            }

            if (project.DataEntryScript != null) {
                document.CreateElementAndAddCData(projectNode, "javaScript", project.DataEntryScript);
            }
        }

        /// <summary>
        /// Returns an empty string for a template without an id and leaves the counter alone in
        /// that case. For example, templates with ids 7, null and 12 get ETID-1, an empty string
        /// and ETID-2. Numbering is per instance, not per template id.
        /// </summary>
        private string GetNextExportId(int? emailTemplateId) {
            if (emailTemplateId == null) {
                return "";
            }

            string exportId = "ETID-" + _nextExportId++;
            return exportId;
        }

        private void AddEmailTemplatesNode(Project project, XmlDocument document, XmlElement projectNode, IList<EmailTemplate> emailTemplates) {
            if (emailTemplates == null) {
                return;
            }

            var node = document.CreateNewElement(projectNode, "emailTemplates");
            foreach (var emailTemplate in emailTemplates) {
                // The template body is the CDATA content of the element; every other field is
                // written as an attribute.
                var templateNode = document.CreateElementAndAddCData(node, "emailTemplate", emailTemplate.Body);

                string emailTemplateExportId = GetNextExportId(emailTemplate.EmailTemplateId);
                templateNode.SetAttribute("emailTemplateId", emailTemplateExportId);
                templateNode.SetAttribute("name", emailTemplate.Name);
                templateNode.SetAttribute("type", IdConverter.GetEmailTemplateTypeText(emailTemplate.EmailTemplateType));
                templateNode.SetAttribute("from", emailTemplate.From);
                templateNode.SetAttribute("subject", emailTemplate.Subject);
            }
        }

        /// <summary>
        /// Writes nothing when the project has no subject expression. Otherwise the set's variable
        /// expression is written under an element named expression.
        /// </summary>
        private void AddProjectExpressionNode(XmlDocument document, XmlElement projectNode, VariableGroupSetExpression expressionSet) {
            if (expressionSet == null) {
                return;
            }

            var expression = expressionSet.VariableExpression;

            ImportExportUtils.AddExpressionNode(expression, document, projectNode, "expression");
        }

        private void AddRandomizationNode(Project project, XmlDocument document, XmlElement projectNode) {
            if (!project.UseRandomization) {
                return;
            }

            // Only randomized projects reach this lookup. It uses the project's own id when that
            // id is set, and otherwise the id given at construction.
            var randomizationConfiguration = RandomizationManager.SelectData(_userId, project.ProjectId ?? _projectId);

            var node = document.CreateNewElement(projectNode, "randomization");

            // The randomization element gets its attributes first, then treatmentGroups, then
            // stratificationFactors.
            SetRandomizationAttributes(randomizationConfiguration, node);
            AddTreatmentGroups(randomizationConfiguration, document, node);
            AddStratificationFactors(randomizationConfiguration, document, node);
        }

        private static void AddSitesNode(Project project, XmlDocument document, XmlElement projectNode) {
            // The sites element is always written, even with no assigned sites.
            var sitesNode = document.CreateNewElement(projectNode, "sites");

            // We OUTPUT only the sites the project is using not all the sites in the DB.
            foreach (SiteDataSet.SiteTableRow siteRow in project.AssignedSitesTable) {
                var siteNode = document.CreateNewElement(sitesNode, "site");

                siteNode.SetAttribute("code", siteRow.SiteCode);
                if (!siteRow.IsMaxEnrollmentNull()) {
                    // maxEnrollment is only written when set, and it is formatted with the
                    // invariant culture so the text does not depend on the machine's locale.
                    siteNode.SetAttribute("maxEnrollment", siteRow.MaxEnrollment.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        private static void AddStratificationFactors(RandomizationConfiguration randomizationConfiguration, XmlDocument document, XmlElement randomizationNode) {
            var stratificationFactorRows = randomizationConfiguration.StratificationFactors;

            // An empty factor list means no stratificationFactors element.
            if (stratificationFactorRows.Count == 0) {
                return;
            }

            var stratificationFactorsNode = document.CreateNewElement(randomizationNode, "stratificationFactors");

            // We OUTPUT only the stratification factors the project is using not all the variables in the DB that are linked to the project.
            foreach (var stratificationFactorRow in stratificationFactorRows) {
                // Rows are read through their VariableId column and cast to int. Each one is then
                // written as that variable's current data export name.
                var variableId = (int)stratificationFactorRow["VariableId"];

                var variableCode = VariableManager.GetVariablesCurrentDataExportName(variableId);

                var stratificationFactorNode = document.CreateNewElement(stratificationFactorsNode, "stratificationFactor");
                stratificationFactorNode.SetAttribute("variableCode", variableCode);
            }
        }

        /// <summary>
        /// Always writes subjectIdentifiers with referenceId, projectId and name children. Booleans
        /// become text through GetTextForBoolean, and template strings are copied as they are.
        /// </summary>
        private static void AddSubjectIdentifiersNode(Project project, XmlDocument document, XmlElement projectNode) {
            var node = document.CreateNewElement(projectNode, "subjectIdentifiers");

            var referenceIdNode = document.CreateNewElement(node, "referenceId");

            referenceIdNode.SetAttribute("exportable", ImportExportUtils.GetTextForBoolean(project.IsReferenceIdExportAllowed));

            var projectIdNode = document.CreateNewElement(node, "projectId");
            projectIdNode.SetAttribute("include", ImportExportUtils.GetTextForBoolean(project.UseProjectSpecificId));
            projectIdNode.SetAttribute("exportable", ImportExportUtils.GetTextForBoolean(project.IsProjectSpecificIdExportAllowed));
            projectIdNode.SetAttribute("editable", ImportExportUtils.GetTextForBoolean(project.IsProjectSpecificIdEditAllowed));
            projectIdNode.SetAttribute("template", project.ProjectSpecificIdTemplate);
            projectIdNode.SetAttribute("templatePrefixList", project.TemplatePrefixList);
            projectIdNode.SetAttribute("sequenceBySite", ImportExportUtils.GetTextForBoolean(project.IsSubjectSequenceBySite));

            var subjectNameNode = document.CreateNewElement(node, "name");

            subjectNameNode.SetAttribute("shown", ImportExportUtils.GetTextForBoolean(project.IsSubjectNameShown));
            subjectNameNode.SetAttribute("exportable", ImportExportUtils.GetTextForBoolean(project.IsSubjectNameExportAllowed));
        }

        private static void AddSubjectPortalNode(Project project, XmlDocument document, XmlElement projectNode) {
            var node = document.CreateNewElement(projectNode, "subjectPortal");
            node.SetAttribute("enableCustom", ImportExportUtils.GetTextForBoolean(project.EnableSubjectPortals));
            // enableLegacy comes from AllowSubjectsToLogin, the same flag that decides in
            // ExportData whether email templates are loaded.
            node.SetAttribute("enableLegacy", ImportExportUtils.GetTextForBoolean(project.AllowSubjectsToLogin));
            node.SetAttribute("allowDisableNotifications", ImportExportUtils.GetTextForBoolean(project.AllowSubjectsToTurnOffNotifications));
            node.SetAttribute("projectName", project.NameForSubjectDataEntry);
        }

        private static void AddTreatmentGroups(RandomizationConfiguration randomizationConfiguration, XmlDocument document, XmlElement randomizationNode) {
            var treatmentGroups = randomizationConfiguration.TreatmentGroups;

            // A configuration with no treatment groups gets no treatmentGroups element.
            if (treatmentGroups.Count == 0) {
                return;
            }

            var treatmentGroupsNode = document.CreateNewElement(randomizationNode, "treatmentGroups");
            foreach (var treatmentGroup in treatmentGroups) {
                var treatmentGroupNode = document.CreateNewElement(treatmentGroupsNode, "treatmentGroup");
                treatmentGroupNode.SetAttribute("treatmentCode", treatmentGroup.TreatmentCode);
                treatmentGroupNode.SetAttribute("displayName", treatmentGroup.DisplayName);
                treatmentGroupNode.SetAttribute("treatmentName", treatmentGroup.TreatmentName);
                // The weight is formatted with the invariant culture, like every number in this
                // export.
                treatmentGroupNode.SetAttribute("weight", treatmentGroup.TreatmentWeight.ToString(CultureInfo.InvariantCulture));
            }
        }

        private static void SetAttributes(Project project, XmlElement projectNode) {
            projectNode.SetAttribute("name", project.ProjectName);
            // When MaxEnrollment is null, an empty string is written, so the attribute is always
            // present.
            projectNode.SetAttribute("maxEnrollment", project.MaxEnrollment == null ? "" : project.MaxEnrollment.Value.ToString(CultureInfo.InvariantCulture));
            projectNode.SetAttribute("adverseEvents", ImportExportUtils.GetTextForBoolean(project.IsAdverseEventInfoShown));
            projectNode.SetAttribute("changeReason", ImportExportUtils.GetTextForBoolean(project.UseChangeReason));
            projectNode.SetAttribute("doubleDataEntry", ImportExportUtils.GetTextForBoolean(project.AllowDoubleDataEntry));
            projectNode.SetAttribute("doubleDataEnterAllSubjects", ImportExportUtils.GetTextForBoolean(project.DoubleDataEnterAllSubjects));
            projectNode.SetAttribute("electronicSignatures", ImportExportUtils.GetTextForBoolean(project.UseElectronicSignatures));
            projectNode.SetAttribute("medications", ImportExportUtils.GetTextForBoolean(project.IsMedicationInfoShown));
            projectNode.SetAttribute("randomization", ImportExportUtils.GetTextForBoolean(project.UseRandomization));
            projectNode.SetAttribute("screening", ImportExportUtils.GetTextForBoolean(project.AreSubjectsScreened));
            projectNode.SetAttribute("showScreeningAndEnrollmentDate", ImportExportUtils.GetTextForBoolean(project.ShowScreeningAndEnrollmentDate));
            projectNode.SetAttribute("versioning", ImportExportUtils.GetTextForBoolean(project.UseVersioning));
        }

        private static void SetRandomizationAttributes(RandomizationConfiguration randomizationConfiguration, XmlElement randomizationNode) {
            randomizationNode.SetAttribute("blindingMethod", IdConverter.GetBlindingMethodText(randomizationConfiguration.BlindingMethod));
            randomizationNode.SetAttribute("method", IdConverter.GetRandomizationMethodText(randomizationConfiguration.RandomizationMethod));
            randomizationNode.SetAttribute("isSiteSpecific", ImportExportUtils.GetTextForBoolean(randomizationConfiguration.IsSiteSpecific));
            // As with maxEnrollment, a null seed is written as an empty string rather than leaving
            // the attribute out.
            randomizationNode.SetAttribute("seed", randomizationConfiguration.RandomizationSeed == null ? "" : randomizationConfiguration.RandomizationSeed.Value.ToString(CultureInfo.InvariantCulture));
            randomizationNode.SetAttribute("randomizationIdTemplate", randomizationConfiguration.RandomizationIdTemplate);
            randomizationNode.SetAttribute("templatePrefixList", randomizationConfiguration.TemplatePrefixList);
            randomizationNode.SetAttribute("blockSizeList", randomizationConfiguration.BlockSizeList);
        }

        /// <summary>
        /// Returns null for a null site id. Otherwise it returns the code of the first assigned
        /// site whose id matches.
        /// </summary>
        private static string GetSiteCode(int? siteId, Project project) {
            if (siteId == null) {
                return null;
            }

            var row = project.AssignedSitesTable.FirstOrDefault(s => s.SiteId == siteId.Value);

            return row.SiteCode;
        }
    }
}
