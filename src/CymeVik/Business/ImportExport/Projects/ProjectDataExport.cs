/*
 * Builds the "project" element of an XML export. ExportData loads the project, its subject
 * expression and, when subjects can access the project, its email templates, then passes them to
 * ExportProject. ExportProject adds the child sections in a fixed sequence, and several helpers
 * skip their section entirely when there is nothing to write. The instance holds the user,
 * customer and project ids used for lookups, plus a counter that numbers exported email templates
 * and keeps counting across calls on the same instance. Export ids for subject variables come from
 * the caller's VariableGroupExporter, so numbering stays consistent with the rest of the export.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using CymeVik.Business.Batch;
using CymeVik.Business.Data.Dao.VariableGroups;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ImportExport.VariableGroups;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Randomizers;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using VariableGroupExporter = CymeVik.Business.ImportExport.VariableGroups.VariableGroupExporter;

namespace CymeVik.Business.ImportExport.Projects
{
    public class ProjectDataExport
    {
        /// <summary>
        /// Leaves the user, customer and project ids at 0, but ExportData,
        /// AddAssignedSubjectVariablesNode and AddRandomizationNode still read them for their
        /// lookups.
        /// </summary>
        public ProjectDataExport()
        {
        }

        /// <summary>
        /// Stores the three ids that every lookup in this class uses, so ExportData can load the
        /// project itself.
        /// </summary>
        public ProjectDataExport(int userId, int customerId, int projectId)
        {
            _userId = userId;
            _customerId = customerId;
            _projectId = projectId;
        }

        /// <summary>
        /// Loads the data and delegates to ExportProject, so ExportProject can also be called
        /// directly with data the caller has already loaded.
        /// </summary>
        public XmlElement ExportData(XmlDocument document, XmlElement cymeVikNode, VariableGroupExporter variableGroupExporter)
        {

            var project = ProjectManager.SelectData(_userId, _customerId, _projectId);
            var projectSubjectExpression = ProjectManager.SelectProjectSubjectExpression(_userId, _customerId, _projectId);
            
            // When the project is not subject-accessible, templates stays null, and
            // AddEmailTemplatesNode then writes no emailTemplates element at all rather than an
            // empty one. A null ProjectId becomes 0 here.
            var templates = project.SubjectAccessible
                ? ServiceLocator<IEmailTemplateServices>.Instance.GetProjectTemplates(project.ProjectId.GetValueOrDefault())
                : null;
            
            return ExportProject(document, cymeVikNode, project, projectSubjectExpression, templates, variableGroupExporter);
        }

        /// <summary>
        /// Appends one "project" element under cymeVikNode and returns it. The calls below run in
        /// a fixed order, which sets the order of the child elements in the output.
        /// </summary>
        public XmlElement ExportProject(XmlDocument document, XmlElement cymeVikNode, Project project, VariableGroupSetExpression expressionSet, IList<EmailTemplate> emailTemplates, VariableGroupExporter variableGroupExporter)
        {
            var projectNode = XmlUtils.CreateElement(document, cymeVikNode, "project");
            SetAttributes(project, projectNode);

            // Rewards, subjectIdentifiers, sites and subjectPortal are always written; assigned
            // variables, randomization, css/javaScript, expression and emailTemplates appear only
            // when they have content.
            AddRewardsNode(project, document, projectNode);

            AddSubjectIdentifiersNode(project, document, projectNode);

            AddSitesNode(project, document, projectNode);

            AddSubjectPortalNode(project, document, projectNode);

            AddAssignedSubjectVariablesNode(project, document, projectNode, variableGroupExporter);

            AddRandomizationNode(project, document, projectNode);

            AddCssAndJavascriptNode(project, document, projectNode);

            AddProjectExpressionNode(document, projectNode, expressionSet);

            AddEmailTemplatesNode(document, projectNode, emailTemplates);

            return projectNode;
        }

        /// <summary>
        /// Writes nothing when no subject variables are assigned. Otherwise each assigned row is
        /// matched to one universal subject variable for this customer and project, and a
        /// "variable" element is written with that variable's code and, when available, an export
        /// id.
        /// </summary>
        private void AddAssignedSubjectVariablesNode(Project project, XmlDocument document, XmlElement projectNode, VariableGroupExporter variableGroupExporter)
        {
            if (project.SubjectVariableInProject.Count == 0) return;

            var subjectVariables = VariableDAO.GetUniversalSubjectVariables(_customerId, _projectId, false);
            var subjectVariablesNode = XmlUtils.CreateElement(document, projectNode, "assignedSubjectVariables");
            foreach (var row in project.SubjectVariableInProject)
            {
                var node = XmlUtils.CreateElement(document, subjectVariablesNode, "variable");

                // Single throws if the assigned VariableId has no match, or more than one, in the
                // universal list, which aborts the whole export.
                var subjectVariable = subjectVariables
                    .Single(v => v.VariableId == row.VariableId);
                // With no exporter the null-conditional gives null, so the id attribute is left
                // off and only the code is written.
                var id = variableGroupExporter?.GetNextExportId(subjectVariable.VariableGroupId);

                node.SetAttribute("code", subjectVariable.Code);
                if (id != null) node.SetAttribute("id", id);
            }
        }

        /// <summary>
        /// Each element is written only when its text is not null; an empty string still produces
        /// an element with empty CDATA.
        /// </summary>
        private static void AddCssAndJavascriptNode(Project project, XmlDocument document, XmlElement projectNode)
        {
            if (project.DataEntryCss != null)
                XmlUtils.CreateElementAndAddCData(document, projectNode, "css", project.DataEntryCss);
            if (project.DataEntryScript != null)
                XmlUtils.CreateElementAndAddCData(document, projectNode, "javaScript", project.DataEntryScript);
        }

        /// <summary>
        /// Replaces database template ids with export-local ids. A template without an id gets ""
        /// and does not advance the counter. For templates with ids 5, null, 9 the result is
        /// "ETID-1", "", "ETID-2". A second export on the same instance continues at "ETID-3".
        /// </summary>
        private string GetNextExportId(int? emailTemplateId)
        {
            if (!emailTemplateId.HasValue) return "";

            return "ETID-" + _nextExportId++;
        }

        /// <summary>
        /// A null list writes nothing, while an empty list writes an empty emailTemplates element.
        /// Each template's body becomes the CDATA content, and its metadata goes into attributes.
        /// </summary>
        private void AddEmailTemplatesNode(XmlDocument document, XmlElement projectNode, IList<EmailTemplate> emailTemplates)
        {
            if (emailTemplates == null) return;

            var templatesNode = XmlUtils.CreateElement(document, projectNode, "emailTemplates");
            foreach (var template in emailTemplates)
            {
                var templateNode = XmlUtils.CreateElementAndAddCData(document, templatesNode, "emailTemplate", template.Body);
                // Ids are assigned in list order, so reordering templates changes which template
                // gets which ETID number.
                var templateId = GetNextExportId(template.EmailTemplateId);
                templateNode.SetAttribute("emailTemplateId", templateId);
                templateNode.SetAttribute("name", template.Name);
                // Template type is written as text through IdConverter, not as its numeric value.
                templateNode.SetAttribute("type", IdConverter.GetEmailTemplateTypeText(template.EmailTemplateType));
                templateNode.SetAttribute("from", template.From);
                templateNode.SetAttribute("subject", template.Subject);
            }
        }

        /// <summary>
        /// With no subject expression set, no expression element is written.
        /// </summary>
        private static void AddProjectExpressionNode(XmlDocument document, XmlElement projectNode, VariableGroupSetExpression expressionSet)
        {
            if (expressionSet == null) return;

            ImportExportUtils.AddExpressionNode(expressionSet.VariableExpression, document, projectNode, "expression");
        }

        /// <summary>
        /// Writes nothing unless the project uses randomization. The configuration is looked up by
        /// the project's own id, falling back to the constructor's project id when that is null.
        /// </summary>
        private void AddRandomizationNode(Project project, XmlDocument document, XmlElement projectNode)
        {
            if (!project.UseRandomization) return;
            var randomizationConfiguration = RandomizationManager.SelectData(_userId, project.ProjectId ?? _projectId);
            var randomizationNode = XmlUtils.CreateElement(document, projectNode, "randomization");

            SetRandomizationAttributes(randomizationConfiguration, randomizationNode);
            // Treatment groups are added before stratification factors, which sets their order
            // under "randomization". Each helper skips its element when its list is empty.
            AddTreatmentGroups(randomizationConfiguration, document, randomizationNode);
            AddStratificationFactors(randomizationConfiguration, document, randomizationNode);
        }

        /// <summary>
        /// Always writes the rewards element, even when rewards are off. Null numeric settings
        /// become "", and numbers use the invariant culture so the output does not depend on the
        /// machine's regional settings.
        /// </summary>
        private static void AddRewardsNode(Project project, XmlDocument document, XmlElement projectNode)
        {
            var rewardsNode = XmlUtils.CreateElement(document, projectNode, "rewards");
            rewardsNode.SetAttribute("rewardPointsPerDollar", project.RewardPointsPerDollar?.ToString(CultureInfo.InvariantCulture) ?? "");
            rewardsNode.SetAttribute("tangoBalanceAlertThreshold", project.TangoBalanceAlertThreshold?.ToString(CultureInfo.InvariantCulture) ?? "");
            rewardsNode.SetAttribute("tangoAlertEmailAddress", project.TangoAlertEmailAddress);
            rewardsNode.SetAttribute("tangoTestAccountId", project.TangoTestAccountId);
            rewardsNode.SetAttribute("tangoTestGroupId", project.TangoTestGroupId);
        }

        /// <summary>
        /// The sites element is always written, even with no assigned sites. Each row is cast to
        /// SiteTableRow in the foreach, so the table must hold that row type.
        /// </summary>
        private static void AddSitesNode(Project project, XmlDocument document, XmlElement projectNode)
        {
            var sitesNode = XmlUtils.CreateElement(document, projectNode, "sites");
            foreach (SiteDataSet.SiteTableRow siteRow in project.AssignedSitesTable)
            {
                var siteNode = XmlUtils.CreateElement(document, sitesNode, "site");
                siteNode.SetAttribute("code", siteRow.SiteCode);
                // maxEnrollment is left off when the column is database-null, rather than written
                // as an empty value.
                if (!siteRow.IsMaxEnrollmentNull())
                    siteNode.SetAttribute("maxEnrollment", siteRow.MaxEnrollment.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Each factor row holds only a variable id. It is turned into the variable's current data
        /// export name, so the export refers to variables by code rather than by database id.
        /// </summary>
        private static void AddStratificationFactors(RandomizationConfiguration randomizationConfiguration, XmlDocument document, XmlElement randomizationNode)
        {
            var factors = randomizationConfiguration.StratificationFactors;
            if (factors.Count == 0) return;
            var factorsNode = XmlUtils.CreateElement(document, randomizationNode, "stratificationFactors");
            foreach (var factorRow in factors)
            {
                // The VariableId column is read by name and cast to int, so the column must exist
                // and hold an int.
                var variableCode = VariableManager.GetVariablesCurrentDataExportName((int) factorRow["VariableId"]);
                var factorNode = XmlUtils.CreateElement(document, factorsNode, "stratificationFactor");
                factorNode.SetAttribute("variableCode", variableCode);
            }
        }

        /// <summary>
        /// Always writes subjectIdentifiers with exactly three children: referenceId, projectId and
        /// name. Boolean settings are formatted through GetTextForBoolean.
        /// </summary>
        private static void AddSubjectIdentifiersNode(Project project, XmlDocument document, XmlElement projectNode)
        {
            var subjectIdentifiersNode = XmlUtils.CreateElement(document, projectNode, "subjectIdentifiers");

            var referenceIdNode = XmlUtils.CreateElement(document, subjectIdentifiersNode, "referenceId");            
            referenceIdNode.SetAttribute("exportable", project.IsReferenceIdExportAllowed.GetTextForBoolean());
            
            var projectIdNode = XmlUtils.CreateElement(document, subjectIdentifiersNode, "projectId");
            projectIdNode.SetAttribute("include", project.UseProjectSpecificId.GetTextForBoolean());
            projectIdNode.SetAttribute("exportable", project.IsProjectSpecificIdExportAllowed.GetTextForBoolean());
            projectIdNode.SetAttribute("editable", project.IsProjectSpecificIdEditAllowed.GetTextForBoolean());
            projectIdNode.SetAttribute("template", project.ProjectSpecificIdTemplate);
            projectIdNode.SetAttribute("templatePrefixList", project.TemplatePrefixList);

            // sequenceBySite is set on the projectId element, not on subjectIdentifiers.
            projectIdNode.SetAttribute("sequenceBySite", project.IsSubjectSequenceBySite.GetTextForBoolean());
            var subjectNameNode = XmlUtils.CreateElement(document, subjectIdentifiersNode, "name");
            subjectNameNode.SetAttribute("shown", project.IsSubjectNameShown.GetTextForBoolean());
            subjectNameNode.SetAttribute("exportable", project.IsSubjectNameExportAllowed.GetTextForBoolean());
        }


        /// <summary>
        /// Always writes the subjectPortal element with the project's subject-facing settings.
        /// </summary>
        private static void AddSubjectPortalNode(Project project, XmlDocument document, XmlElement projectNode)
        {
            var anonymousSite = project.GetAnonymousSite();
            // With no anonymous site, anonymousSiteCode is written as "" instead of being left
            // off.
            var subjectSiteCode = anonymousSite == null ? "" : anonymousSite.SiteCode;
            var subjectPortal = XmlUtils.CreateElement(document, projectNode, "subjectPortal");
            subjectPortal.SetAttribute("subjectAccessible", project.SubjectAccessible.GetTextForBoolean());
            subjectPortal.SetAttribute("anonymousDataEntry", project.AnonymousDataEntry.GetTextForBoolean());
            subjectPortal.SetAttribute("anonymousSiteCode", subjectSiteCode);
            subjectPortal.SetAttribute("registration", project.Registration.GetTextForBoolean());
            subjectPortal.SetAttribute("projectName", project.NameForSubjectDataEntry);
            subjectPortal.SetAttribute("code", project.Code);
            subjectPortal.SetAttribute("projectVariablesHeadingForSubjects", project.ProjectVariablesHeadingForSubjects);
            subjectPortal.SetAttribute("adePassMessage", project.AdePassMessage);
            subjectPortal.SetAttribute("adeFailMessage", project.AdeFailMessage);
        }

        /// <summary>
        /// Writes nothing when there are no treatment groups. Otherwise each group becomes a
        /// "treatmentGroup" element, with its weight formatted in the invariant culture.
        /// </summary>
        private static void AddTreatmentGroups(RandomizationConfiguration randomizationConfiguration, XmlDocument document, XmlElement randomizationNode)
        {
            var groups = randomizationConfiguration.TreatmentGroups;
            if (groups.Count == 0) return;
            var treatmentGroupsNode = XmlUtils.CreateElement(document, randomizationNode, "treatmentGroups");
            foreach (var groupRow in groups)
            {
                var groupNode = XmlUtils.CreateElement(document, treatmentGroupsNode, "treatmentGroup");
                groupNode.SetAttribute("treatmentCode", groupRow.TreatmentCode);
                groupNode.SetAttribute("displayName", groupRow.DisplayName);
                groupNode.SetAttribute("treatmentName", groupRow.TreatmentName);
                groupNode.SetAttribute("weight", groupRow.TreatmentWeight.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Sets the attributes of the project element itself: the name, an optional maxEnrollment
        /// ("" when null) and a set of feature flags formatted with GetTextForBoolean.
        /// </summary>
        private static void SetAttributes(Project project, XmlElement projectNode)
        {
            projectNode.SetAttribute("name", project.ProjectName);
            projectNode.SetAttribute("maxEnrollment", project.MaxEnrollment?.ToString(CultureInfo.InvariantCulture) ?? "");
            projectNode.SetAttribute("adverseEvents", project.IsAdverseEventInfoShown.GetTextForBoolean());
            projectNode.SetAttribute("changeReason", project.UseChangeReason.GetTextForBoolean());
            projectNode.SetAttribute("doubleDataEntry", project.AllowDoubleDataEntry.GetTextForBoolean());
            projectNode.SetAttribute("doubleDataEnterAllSubjects", project.DoubleDataEnterAllSubjects.GetTextForBoolean());
            projectNode.SetAttribute("electronicSignatures", project.UseElectronicSignatures.GetTextForBoolean());
            projectNode.SetAttribute("medications", project.IsMedicationInfoShown.GetTextForBoolean());
            projectNode.SetAttribute("randomization", project.UseRandomization.GetTextForBoolean());
            projectNode.SetAttribute("rewards", project.UseRewards.GetTextForBoolean());
            projectNode.SetAttribute("allowRewardRedemption", project.AllowRewardRedemption.GetTextForBoolean());
            projectNode.SetAttribute("screening", project.AreSubjectsScreened.GetTextForBoolean());
            projectNode.SetAttribute("showScreeningAndEnrollmentDate", project.ShowScreeningAndEnrollmentDate.GetTextForBoolean());
            projectNode.SetAttribute("customEntities", project.UseCustomEntities.GetTextForBoolean());
            projectNode.SetAttribute("versioning", project.UseVersioning.GetTextForBoolean());
        }

        /// <summary>
        /// Blinding and randomization methods are written as text through IdConverter. A null seed
        /// becomes "", and the template and list strings are copied as they are.
        /// </summary>
        private static void SetRandomizationAttributes(RandomizationConfiguration randomizationConfiguration, XmlElement randomizationNode)
        {
            randomizationNode.SetAttribute("blindingMethod", IdConverter.GetBlindingMethodText(randomizationConfiguration.BlindingMethod));
            randomizationNode.SetAttribute("method", IdConverter.GetRandomizationMethodText(randomizationConfiguration.RandomizationMethod));
            randomizationNode.SetAttribute("isSiteSpecific", randomizationConfiguration.IsSiteSpecific.GetTextForBoolean());
            randomizationNode.SetAttribute("seed", randomizationConfiguration.RandomizationSeed?.ToString(CultureInfo.InvariantCulture) ?? "");
            randomizationNode.SetAttribute("randomizationIdTemplate", randomizationConfiguration.RandomizationIdTemplate);
            randomizationNode.SetAttribute("templatePrefixList", randomizationConfiguration.TemplatePrefixList);
            randomizationNode.SetAttribute("blockSizeList", randomizationConfiguration.BlockSizeList);
        }

        private readonly int _customerId;
        private readonly int _projectId;
        private readonly int _userId;
        /// <summary>
        /// Starts at 1 and only increases, through GetNextExportId; it is never reset during the
        /// instance's lifetime.
        /// </summary>
        private int _nextExportId = 1;
    }
}
