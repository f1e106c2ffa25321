/*
 * Sets up a test project for one user and lets test code attach sites, roles, medications,
 * variable groups, intervals and imported portals, and screen subjects. The constructor only
 * builds the Project in memory. Almost every helper reads the project id through ProjectId, so
 * Project.ProjectId must hold a value before they are called. Intervals are created through the
 * interval service, shaped by optional callbacks, saved at once and kept in Intervals. Site codes
 * are turned into ids through the site service on each call.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using CymeVik.Business.ImportExport.Portals;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using System.Linq;
using CymeVik.Common.Core.License;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Business.Services.Impl;

namespace CymeVik.Business.TestScenarios
{
    public class ProjectManagementScenario : Scenario
    {
        public Project Project { get; set; }

        /// <summary>
        /// Reading Project.ProjectId.Value throws InvalidOperationException while the id is null,
        /// so every helper that uses ProjectId inherits that precondition.
        /// </summary>
        private int ProjectId
        {
            get { return Project.ProjectId.Value; }
        }

        /// <summary>
        /// Holds each interval made by CreateInterval, in creation order. It is added before
        /// configuration and saving, so an interval whose save throws is still listed.
        /// </summary>
        public IList<Interval> Intervals { get; private set; }

        public ProjectManagementScenario(string username, string projectName)
            : base(username)
        {
            this.Intervals = new List<Interval>();

            // UserId and CustomerId come from the base Scenario, which is built from the username
            // first.
            Project = new Project(UserId, CustomerId);
            Project.ProjectName = projectName;
            // The license key comes from a fixed set of generator arguments, so every scenario
            // project gets a key made the same way.
            Project.LicenseKey = new LicenseGenerator(false, 1000, 1, false, 100).GetLicenseKey();
        }

        public void AddMedicationToProject(string tradeName)
        {
            // Value throws if no medication matches the trade name for this customer.
            int? medicationId = ServiceLocator<IMedicationServices>.Instance.GetMedicationIdFromTradeName(CustomerId, tradeName);
            // The project's medication table is loaded first because AddMedication appends to it,
            // and the same table is then handed to UpdateData.
            MedicationDataSet.MedicationDataTable table = ProjectMedicationManager.SelectListData(ProjectId);
            ProjectMedicationManager.AddMedication(table, UserId, ProjectId, medicationId.Value, "", "", "");
            ProjectMedicationManager.UpdateData(table);
        }

        public void AddRole(User user, UserRole role)
        {
            // Grants the role project-wide; the overload below scopes it to one site resolved from
            // its code.
            user.SetProjectRole(role, Project.ProjectId.Value, true);
        }

        public void AddRole(User user, UserRole role, string siteCode)
        {
            user.SetProjectSiteRole(role, Project.ProjectId.Value, GetSiteId(siteCode), true);
        }

        public void AddSite(string siteCode, int? maxEnrollment = null)
        {
            int siteId = GetSiteId(siteCode);
            Project.AddSite(siteId);
            // UpdateSite runs even with the default null, so a site added without a limit is still
            // updated with a null maximum enrollment.
            Project.UpdateSite(siteId, maxEnrollment);
        }

        public void UpdateSite(string siteCode, int maxEnrollment)
        {
            int siteId = GetSiteId(siteCode);
            Project.UpdateSite(siteId, maxEnrollment);
        }

        /// <summary>
        /// Creates an interval at day 0 marked as baseline. The supplied action runs last inside
        /// the callback, after the baseline settings, but CreateInterval's own group link and
        /// encounter rules run after the whole callback.
        /// </summary>
        public void CreateBaseline(string name, string variableGroupName, bool enteredBySubject = false, System.Action<Interval> additionalConfigurationAction = null)
        {
            CreateInterval(name, 0, variableGroupName, enteredBySubject, interval =>
            {
                interval.IsBaseline = true;

                AddVariableGroup(interval, variableGroupName, true, true);

                if (enteredBySubject)
                {
                    interval.EncounterSubjectCreateRule = SubjectEncounterRule.EnterForExistingSubject;
                    interval.EncounterSubjectEditRule = SubjectEncounterRule.EnterForExistingSubject;
                }

                // The script returns 4 when the variable coded consent is set and 2 otherwise. It
                // depends on a variable with that code, as made by CreateScreeningVariableGroup.
                interval.ScreeningExpression = GetScreeningExpression(interval, "main()", "function main() { return #consent ? 4 : 2; }");

                if (additionalConfigurationAction != null)
                    additionalConfigurationAction(interval);
            });


        }

        public void CreateInterval(string name, int days, string variableGroupName, bool enteredBySubject, System.Action<Interval> additionalConfigurationAction = null)
        {
            // The service supplies a new interval bound to this user, customer and project. Name,
            // target and unit are then set before any callback sees it.
            Interval interval = ServiceLocator<IIntervalServices>.Instance.GetNew(UserId, CustomerId, ProjectId);
            Intervals.Add(interval);
            interval.IntervalName = name;
            interval.Target = days;
            interval.TargetTimeUnit = IntervalTimeUnit.Days;

            // The callback runs before the variable group is linked and before the encounter rules
            // are set, so those later steps override anything it sets on the same properties.
            if (additionalConfigurationAction != null)
                additionalConfigurationAction(interval);

            AddVariableGroup(interval, variableGroupName, true, enteredBySubject);

            if (enteredBySubject)
            {
                interval.EncounterSubjectCreateRule = SubjectEncounterRule.EnterForExistingSubject;
                interval.EncounterSubjectEditRule = SubjectEncounterRule.EnterForExistingSubject;
            }

            // Saved straight away, so callers only need SaveInterval for changes made afterwards.
            SaveInterval(interval);
        }

        public void CreateScreeningInterval(string name, int targetDays, string variableGroupName, System.Action<Interval> additionalIntervalConfigurationAction = null)
        {
            // Screening intervals are always entered by subjects, and RangeAfter is set to 0
            // before the caller's action can change it.
            CreateInterval(name, targetDays, variableGroupName, true, interval =>
            {
                interval.RangeAfter = 0;

                AddVariableGroup(interval, variableGroupName, true, true);

                interval.ScreeningExpression = GetScreeningExpression(interval, "main()", "function main() { return #consent ? 4 : 2; }");

                if (additionalIntervalConfigurationAction != null)
                    additionalIntervalConfigurationAction(interval);
            });
        }

        public void CreateScreeningVariableGroup(string screeningVariableGroupName)
        {
            CreateVariableGroup(screeningVariableGroupName, VariableGroupCategory.Screening, group =>
            {
                CreateVariable(group, "Do you have a disease?", "disease", VariableType.Checkbox);
                CreateVariable(group, "Do you consent to be a part of this study?", "consent", VariableType.Checkbox);
                CreateVariable(group, "Required", "required", VariableType.Numeric);

                // The dependency script refers to the codes consent and disease, which must match
                // the codes given to the two checkbox variables above.
                group.VariableGroupExpression = GetVariableGroupDependency(group, "main()", "function main() { #consent.enable(#disease); }");
            });
        }

        public void CreateVariable(VariableGroup group, string name, string code, VariableType variableType, System.Action<Variable> additionalConfigurationAction = null)
        {
            // The variable comes from the group, and every field set here can be overridden by the
            // optional action that runs afterwards.
            var variable = group.CreateNewVariable();
            variable.VariableName = name;
            variable.DataEntryPrompt = variable.VariableName;
            variable.Code = code;
            variable.LayoutTemplateId = 0;
            variable.RequiredType = RequiredType.Required;
            variable.VariableType = variableType;

            if (additionalConfigurationAction != null)
                additionalConfigurationAction(variable);
        }

        public void CreateVariableGroup(string name, VariableGroupCategory variableGroupCategory, System.Action<VariableGroup> additionalConfigurationAction = null)
        {
            // Passes this scenario's project id to the base overload.
            CreateVariableGroup(ProjectId, name, variableGroupCategory, additionalConfigurationAction);
        }

        public List<CymeVikError> ImportPortal(string xml, string portalName, string code, string siteName)
        {
            // The stream lives only for the import call, which loads the whole document before the
            // using block disposes it.
            using (Stream stream = StringUtils.ToStream(xml))
            {
                // siteName is looked up through GetSiteId, which searches by site code, so it must
                // hold a code.
                return ImportPortal(CustomerId, UserId, ProjectId, GetSiteId(siteName), code, portalName, stream, "portalImport.xml");
            }
        }

        public void SaveInterval(Interval interval)
        {
            ServiceLocator<IIntervalServices>.Instance.Update(UserId, CustomerId, interval, false);
        }

        public void SaveProject()
        {
            // No binary documents are sent with the project update.
            ServiceLocator<IProjectServices>.Instance.Update(UserId, Project, new List<Data.Value.BinaryDocumentInfo>());
        }

        public void ScreenSubject(string referenceId, string siteCode)
        {
            // Value throws if no subject has this reference id for the customer.
            int? subjectId = ServiceLocator<ISubjectServices>.Instance.GetSubjectIdFromReferenceId(CustomerId, referenceId);
            ProjectRoles projectRoles = new ProjectRoles(ProjectId);
            Subject subject = ServiceLocator<ISubjectServices>.Instance.GetSubject(UserId, subjectId.Value, false, false, projectRoles);
            // The site is set before Screen, and only the first ProjectSubject row of the
            // enrollment's data set is written back afterwards.
            subject.Enrollment.ProjectSubject.SetSiteId(GetSiteId(siteCode), projectRoles);
            subject.Enrollment.Screen();
            ProjectSubjectManager.UpdateData(subject.Enrollment.ProjectSubject.DataSet.ProjectSubject[0]);
        }

        private void AddVariableGroup(Interval interval, string variableGroupName, bool includeVariableGroup, bool enteredBySubject)
        {
            CymeVik.Data.Xsd.VariableGroupLinkDataSet.VariableGroupDataTable variableGroupData = VariableGroupManager.GetCurrentPublishedIntervalVariableGroups(CustomerId, ProjectId);
            // The named group must appear exactly once. SingleOrDefault throws on duplicates, and
            // with no match it yields null, so reading VariableGroupId throws.
            int variableGroupId = variableGroupData.Where(v => v.VariableGroupName == variableGroupName).SingleOrDefault().VariableGroupId;

            if (includeVariableGroup)
                interval.AddVariableGroup(variableGroupId);

            // The subject-entry flag is set even when includeVariableGroup is false, so the group
            // must already be linked to the interval in that case.
            interval.IntervalVariableGroupSet.SetAllowSubjectsToEnterData(variableGroupId, enteredBySubject);
        }

        private static VariableExpression GetScreeningExpression(Interval interval, string expression, string userDefinedFunctions)
        {
            // Screening expressions carry the interval's screening prefix, while group
            // dependencies at GetVariableGroupDependency pass null.
            return new VariableExpression(interval.VariableAliasProvider, Interval.ScreeningExpressionPrefix, expression, userDefinedFunctions);
        }

        private int GetSiteId(string code)
        {
            // The cast to the concrete SiteServices throws InvalidCastException if the locator
            // holds another ISiteServices implementation.
            SiteServices siteServices = (SiteServices)ServiceLocator<ISiteServices>.Instance;
            return siteServices.GetByCode(CustomerId, code).SiteId;
        }

        private static VariableExpression GetVariableGroupDependency(VariableGroup group, string expression, string userDefinedFunctions)
        {
            return new VariableExpression(group.VariableAliasProvider, null, expression, userDefinedFunctions);
        }

        private static List<CymeVikError> ImportPortal(int customerId, int updateUserId, int projectId, int siteId, string code, string newName, Stream stream, string fileName)
        {
            PortalImportValue value = new PortalImportValue
            {
                Code = code,
                Name = newName,
                ProjectId = projectId,
                SiteId = siteId
            };

            PortalImportOptions options = new PortalImportOptions(updateUserId, customerId, value, fileName);

            List<CymeVikError> errors = new List<CymeVikError>();

            // The processor appends any problems to the errors list passed in here, and that same
            // list is returned to the caller.
            PortalImportProcessor processor = new PortalImportProcessor(options, new PortalValidator(), new PortalPageValidator(), errors);

            XmlDocument doc = new XmlDocument();
            // With a null resolver, loading does not fetch external DTDs or entities that the XML
            // refers to.
            doc.XmlResolver = null;
            doc.Load(stream);
            processor.Import(doc.DocumentElement);

            return errors;
        }
    }
}
