/*
 * Writes one project's definition out as a CDISC ODM snapshot XML document. All the data is loaded
 * first through the manager classes: the project, its subject set expression, intervals, published
 * participant and event variable groups, in-project users and subject report templates. The tree
 * is then built in a fixed order. First comes the ODM root, then the Study, whose returned element
 * is the parent for the interval, variable group and template definitions. Then comes AdminData,
 * which holds the locations followed by the users. Each section is handed to a dedicated exporter
 * built on the same document, and the finished document is stamped with the current format version
 * before it is written to the stream.
 */
using System;
using System.Collections;
using System.Xml;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Business.Sites;
using CymeVik.Business.UserNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.ImportExportVersioning;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Imports.Cdisc
{
    public class CdiscExporter : CdiscBase
    {
        /// <summary>
        /// The version is set only after CreateOdm has built the root, and the text is serialised
        /// only after both steps.
        /// </summary>
        public static void ExportToODM(System.IO.FileStream fileStream, int userId, int customerId, int projectId)
        {

            var document = new XmlDocument();
            var exporter = new CdiscExporter(document);

            exporter.CreateOdm(userId, customerId, projectId);

            ProjectUpgrader.SetCurrentVersion(document);

            string data = document.GetString();

            fileStream.WriteNewFileAndLeaveOpen(data);
        }

        public CdiscExporter(XmlDocument document)
            : base(document)
        {
        }

        /// <summary>
        /// Every lookup runs before anything is added to the document, so a failing lookup leaves
        /// the document with no elements. Intervals come from the loaded Project's Interval rows,
        /// which is why the Project is passed down and not the id.
        /// </summary>
        public void CreateOdm(int userId, int customerId, int projectId)
        {
            Project project = ProjectManager.SelectData(userId, customerId, projectId);
            VariableGroupSetExpression projectVariableGroupSetExpression =
                ProjectManager.SelectProjectSubjectExpression(userId, customerId, projectId);

            IList intervals = GetAllIntervals(userId, customerId, project);
            IList variableGroups = GetAllVariableGroups(userId, customerId, projectId);
            IList users = GetAllUsers(customerId, projectId);
            IList subjectReportTemplates = GetAllSubjectReportTemplates(userId, customerId, projectId);

            CreateOdm(users, project, projectVariableGroupSetExpression, intervals, variableGroups, subjectReportTemplates);
        }

        private void CreateOdm(IList users, Project project, VariableGroupSetExpression projectVariableGroupSetExpression,
            IList intervals, IList variableGroups, IList subjectReportTemplates)
        {
            // The root must exist first. The element returned by CreateProject is the parent for
            // the definition sections. AdminData is created under the root only after
            // CreateProject has run.
            XmlElement odm = CreateOdmNode();

            XmlElement metaDataVersion = CreateProject(odm, project, projectVariableGroupSetExpression);

            XmlElement adminData = CreateLocations(project, odm);

            // Users are added to the same AdminData element, after all the locations.
            CreateUsers(adminData, project, users);
            CreateIntervals(intervals, metaDataVersion);
            CreateVariableGroups(metaDataVersion, variableGroups);
            CreateSubjectReportTemplates(metaDataVersion, subjectReportTemplates);
        }

        private void CreateIntervals(IList intervals, XmlElement metaDataVersion)
        {
            var intervalExporter = new CdiscIntervalExporter(Document);

            foreach (Interval interval in intervals)
            {
                intervalExporter.CreateStudyEventDef(interval, metaDataVersion);
            }
        }

        private XmlElement CreateLocations(Project project, XmlElement odm)
        {
            XmlElement adminData = CreateElement(odm, "AdminData");

            var siteExporter = new CdiscSiteExporter(Document);

            // Both OIDs come from the project id, so project 12 gives "Study.12" and
            // "MetaData.12", and the same pair is passed to every location.
            string studyOid = GetOID(CdiscOIDType.Study, project.ProjectId.Value);
            string metaDataOid = GetOID(CdiscOIDType.MetaData, project.ProjectId.Value);

            SiteDataSet.SiteTableDataTable sites = project.AvailableSites;
            foreach (SiteDataSet.SiteTableRow row in sites)
            {
                // Each row of AvailableSites becomes one Location. LastUpdateDate.Value throws
                // InvalidOperationException when the project has no update date.
                var site = new Site(-1, sites, row);

                siteExporter.CreateLocation(studyOid, metaDataOid, project.LastUpdateDate.Value, site, adminData);
            }
            return adminData;
        }

        private XmlElement CreateOdmNode()
        {
            // The root is appended straight to the document, so CreateOdm can run only once per
            // document: XmlDocument rejects a second root element with InvalidOperationException.
            XmlElement node = Document.CreateElement("ODM");

            SetAttribute(node, "ODMVersion", "1.3");
            // Each attribute reads DateTime.Now separately. FileOID uses the culture's long date
            // text, while the two timestamps use local time with a literal T and no offset.
            SetAttribute(node, "FileOID", "STODM - " + DateTime.Now.ToLongDateString());
            SetAttribute(node, "FileType", "Snapshot");
            SetAttribute(node, "Description", "CymeVik ");
            SetAttribute(node, "AsOfDateTime", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            SetAttribute(node, "CreationDateTime", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));

            Document.AppendChild(node);

            return node;
        }

        private XmlElement CreateProject(XmlElement odm, Project project, VariableGroupSetExpression projectVariableGroupSetExpression)
        {
            var projectExporter = new CdiscProjectExporter(Document);

            XmlElement node = projectExporter.CreateStudy(project, projectVariableGroupSetExpression, odm);

            return node;
        }

        private void CreateSubjectReportTemplates(XmlElement metaDataVersion, IList subjectReportTemplates)
        {
            var subjecReportTemplateExporter = new CdiscSubjecReportTemplateExporter(Document);

            foreach (SubjectReportTemplate template in subjectReportTemplates)
            {
                subjecReportTemplateExporter.CreateSubjectReportTemplateExt(template, metaDataVersion);
            }
        }

        private void CreateUsers(XmlElement adminData, Project project, IList users)
        {
            var userExporter = new CdiscUserExporter(Document);

            foreach (User user in users)
            {
                userExporter.CreateUser(project.ProjectId.Value, user, adminData);
            }
        }

        private void CreateVariableGroups(XmlElement metaDataVersion, IList variableGroups)
        {
            var variableGroupExporter = new CdiscVariableGroupExporter(Document);

            foreach (VariableGroup variableGroup in variableGroups)
            {
                variableGroupExporter.CreateDefinitionRecords(variableGroup, metaDataVersion);
            }
        }

        private static IList GetAllIntervals(int userId, int customerId, Project project)
        {
            IList intervals = new ArrayList();

            // Each interval is loaded again by id to get its full setup data. A project with no
            // Interval rows gives an empty list.
            foreach (IntervalDataSet.IntervalRow intervalRow in project.Interval)
            {
                var interval = IntervalManager.SelectSetupDataForUpdate(userId, customerId, intervalRow.IntervalId);

                intervals.Add(interval);
            }

            return intervals;
        }

        private static IList GetAllSubjectReportTemplates(int userId, int customerId, int projectId)
        {
            SubjectReportTemplateDataSet subjectReportTemplatesData = SubjectReportTemplateManager.SelectListData(projectId);

            IList subjectReportTemplates = new ArrayList();

            foreach (SubjectReportTemplateDataSet.SubjectReportTemplateRow row in subjectReportTemplatesData.SubjectReportTemplate)
            {
                var subjectReportTemplate = SubjectReportTemplateManager.SelectData(userId, customerId, row.SubjectReportTemplateId);

                subjectReportTemplates.Add(subjectReportTemplate);
            }

            return subjectReportTemplates;
        }

        private static IList GetAllUsers(int customerId, int projectId)
        {
            UserListDataSet.UsersDataTable usersDataTable = UserManager.SelectListData(customerId, projectId, UserType.StudyUser);

            IList users = new ArrayList();

            foreach (UserListDataSet.UsersRow usersRow in usersDataTable)
            {
                // Only rows flagged as in the project are exported; other study users of the
                // customer are skipped.
                if (usersRow.IsInProject)
                {
                    User user = UserManager.SelectSetupData(-1, projectId, usersRow.UserId);

                    users.Add(user);
                }
            }

            return users;
        }

        private static IList GetAllVariableGroups(int userId, int customerId, int projectId)
        {
            var variableGroups = new ArrayList();

            IList participantVariableGroups = SelectCurrentVariableGroups(userId, customerId, projectId,
                VariableGroupCategory.Participant);

            IList eventVariableGroups = SelectCurrentVariableGroups(userId, customerId, projectId, VariableGroupCategory.Event);

            // Participant groups are added before event groups, and that is the order in which
            // CreateVariableGroups writes them.
            variableGroups.AddRange(participantVariableGroups);
            variableGroups.AddRange(eventVariableGroups);

            return variableGroups;
        }

        private static IList SelectCurrentVariableGroups(int userId, int customerId, int projectId,
            VariableGroupCategory category)
        {
            IList variableGroups = new ArrayList();

            VariableGroupLinkDataSet.VariableGroupDataTable variableGroupsData =
                VariableGroupManager.SelectCurrentPublishedVariableGroupsByCategory(customerId, projectId, category);

            foreach (VariableGroupLinkDataSet.VariableGroupRow row in variableGroupsData)
            {
                var identity = (CymeVik.Common.Core.DataTypes.Identity)row.VariableGroupIdentity;

                VariableGroup variableGroup = VariableGroupManager.SelectWithChildData(userId, identity);

                // A group for which SelectWithChildData returns null is left out without any
                // message.
                if (variableGroup != null)
                {
                    variableGroups.Add(variableGroup);
                }
            }

            return variableGroups;
        }
    }
}
