/*
 * Builds a complete ODM export of one project and writes it to a stream. ExportToODM creates a
 * fresh XmlDocument, and CreateOdm then loads the project, its two email templates, its subject
 * expression, intervals, published form and debriefing groups, subject users and subject report
 * templates. It hands each collection to a specialised exporter that writes into the same
 * document. The ODM root is appended to the document itself, then Study with its MetaDataVersion
 * is built, then AdminData with locations and users, and the other definitions go under
 * MetaDataVersion. A version marker is set on the root last, and the XML text is written out with
 * its declaration rewritten to utf-8.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Business.Services;
using CymeVik.Business.Sites;
using CymeVik.Business.Variables;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.UserNS;
using CymeVik.Business.Batch;
using System.IO;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Business.Services.Locator;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ImportExport.Pre33.Imports.Cdisc
{
    public class CdiscExporter : CdiscBase
    {
        /// <summary>
        /// The stream is handed to FileUtils.WriteNewFileAndLeaveOpen and stays the caller's to
        /// close. A new document on each call keeps the single root append in CreateOdmNode valid.
        /// </summary>
        public static void ExportToODM(FileStream fileStream, int userId, int customerId, int projectId)
        {
            XmlDocument document = new XmlDocument();
            CdiscExporter exporter = new CdiscExporter(document);
            exporter.CreateOdm(userId, customerId, projectId);
            string xml = GetString(document);
            FileUtils.WriteNewFileAndLeaveOpen(fileStream, xml);
        }

        private static string GetString(XmlDocument document)
        {
            string xml = XmlUtils.ToXmlString(document);
            // Only an exact match of the utf-16 declaration is rewritten to declare utf-8; any
            // other declaration text is left as ToXmlString returned it.
            xml = xml.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>", "<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            return xml;
        }

        public CdiscExporter(XmlDocument document)
            : base (document)
        {
        }

        /// <summary>
        /// Must run once per document: it appends the ODM root, and an XmlDocument accepts only one
        /// document element, so a second call on the same exporter throws. All data is loaded
        /// before any XML is written.
        /// </summary>
        public void CreateOdm(int userId, int customerId, int projectId)
        {
            IEmailTemplateServices emailTemplateService = ServiceLocator<IEmailTemplateServices>.Instance;
            Project project = ProjectManager.SelectData(userId, customerId, projectId);
            // Both templates are looked up with a null second argument. CdiscProjectExporter reads
            // their Body, From and Subject, so a null result here makes the export throw
            // NullReferenceException later.
            EmailTemplate welcomeTemplate = emailTemplateService.GetByType(projectId, null, EmailTemplateType.ProjectWelcome);
            EmailTemplate notificationTemplate = emailTemplateService.GetByType(projectId, null, EmailTemplateType.Notification);
            VariableGroupSetExpression projectVariableGroupSetExpression = ProjectManager.SelectProjectSubjectExpression(userId, customerId, projectId);
            IList intervals = GetAllIntervals(userId, customerId, project);
            IList variableGroups = GetAllVariableGroups(userId, customerId, projectId);
            IList users = GetAllUsers(customerId, projectId);
            IList subjectReportTemplates = GetAllSubjectReportTemplates(userId, customerId, projectId);
            CreateOdm(users, project, welcomeTemplate, notificationTemplate, projectVariableGroupSetExpression, intervals, variableGroups, subjectReportTemplates);
            
            //set the version number.
            ImportExportUtils.SetVersion((XmlElement)Document.LastChild, ExportVersion.V310);
        }

        /// <summary>
        /// The call order decides where each part lands. The MetaDataVersion element returned by
        /// CreateProject receives the intervals, variable groups and report templates. AdminData,
        /// created after Study, receives the locations and then the users.
        /// </summary>
        private void CreateOdm(IList users, Project project, EmailTemplate welcomeTemplate, EmailTemplate notificationTemplate, VariableGroupSetExpression projectVariableGroupSetExpression, IList intervals, IList variableGroups, IList subjectReportTemplates)
        {
            XmlElement odmNode = CreateOdmNode();
            XmlElement metaDataVersionNode = CreateProject(odmNode, project, welcomeTemplate, notificationTemplate, projectVariableGroupSetExpression);
            XmlElement adminDataNode = CreateLocations(project, odmNode);
            CreateUsers(adminDataNode, project, users);
            CreateIntervals(intervals, metaDataVersionNode);
            CreateVariableGroups(metaDataVersionNode, variableGroups);
            CreateSubjectReportTemplates(metaDataVersionNode, subjectReportTemplates);
        }

        private void CreateIntervals(IList intervals, XmlElement metaDataVersion)
        {
            CdiscIntervalExporter intervalExporter = new CdiscIntervalExporter(Document);
            foreach (Interval interval in intervals)
            {
                intervalExporter.CreateStudyEventDef(interval, metaDataVersion);      
            }
        }
        
        /// <summary>
        /// The Study and MetaDataVersion OIDs are rebuilt from ProjectId with the same GetOID calls
        /// that CdiscProjectExporter uses, so each Location's MetaDataVersionRef points at the
        /// elements written there. Every site gets the project's LastUpdateDate as its effective
        /// date.
        /// </summary>
        private XmlElement CreateLocations(Project project, XmlElement odm)
        {
            XmlElement adminData = CreateElement(odm, "AdminData");
            CdiscSiteExporter siteExporter = new CdiscSiteExporter(Document);
            string studyOID = GetOID(CdiscOIDType.Study, project.ProjectId.Value);
            string metaDataVersionOID = GetOID(CdiscOIDType.MetaData, project.ProjectId.Value);
            SiteDataSet.SiteTableDataTable sites = project.AvailableSites;
            foreach (SiteDataSet.SiteTableRow siteRow in sites)
            {
                Site site = new Site(-1, sites, siteRow);
                siteExporter.CreateLocation(studyOID, metaDataVersionOID, project.LastUpdateDate.Value, site, adminData);
            }
            return adminData;
        }

        /// <summary>
        /// Made with Document.CreateElement and appended to the document itself, not through
        /// CreateElement, because it is the root and has no parent element.
        /// </summary>
        private XmlElement CreateOdmNode()
        {
            XmlElement odmNode = Document.CreateElement("ODM");
            SetAttribute(odmNode, "ODMVersion", "1.3");
            // FileOID embeds the current culture's long date text. AsOfDateTime and
            // CreationDateTime use a fixed local-time pattern with a literal T and no zone offset.
            SetAttribute(odmNode, "FileOID", ("STODM - " + DateTime.Now.ToLongDateString()));
            SetAttribute(odmNode, "FileType", "Snapshot");
            SetAttribute(odmNode, "Description", "CymeVik ");
            SetAttribute(odmNode, "AsOfDateTime", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            SetAttribute(odmNode, "CreationDateTime", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            Document.AppendChild(odmNode);
            return odmNode;
        }

        private XmlElement CreateProject(XmlElement odm, Project project, EmailTemplate welcomeTemplate, EmailTemplate notificationTemplate, VariableGroupSetExpression projectVariableGroupSetExpression)
        {
            CdiscProjectExporter projectExporter = new CdiscProjectExporter(Document);
            XmlElement studyElement = projectExporter.CreateStudy(project, welcomeTemplate, notificationTemplate, projectVariableGroupSetExpression, odm);
            return studyElement;
        }

        private void CreateSubjectReportTemplates(XmlElement metaDataVersion, IList subjectReportTemplates)
        {
            CdiscSubjecReportTemplateExporter subjecReportTemplateExporter = new CdiscSubjecReportTemplateExporter(Document);
            foreach (SubjectReportTemplate subjectReportTemplate in subjectReportTemplates)
            {
                subjecReportTemplateExporter.CreateSubjectReportTemplateExt(subjectReportTemplate, metaDataVersion);
            }
        }

        private void CreateUsers(XmlElement adminData, Project project, IList users)
        {
            CdiscUserExporter userExporter = new CdiscUserExporter(Document);
            foreach (User user in users)
            {
                userExporter.CreateUser(project.ProjectId.Value, user, adminData);
            }
        }

        private void CreateVariableGroups(XmlElement metaDataVersion, IList variableGroups)
        {
            CdiscVariableGroupExporter variableGroupExporter = new CdiscVariableGroupExporter(Document);
            foreach (VariableGroup variableGroup in variableGroups)
            {
                variableGroupExporter.CreateDefinitionRecords(variableGroup, metaDataVersion);
            }
        }

        /// <summary>
        /// Reloads each interval row of the project through SelectSetupDataForUpdate to get the
        /// full Interval object the interval exporter needs. The list keeps the row order of
        /// project.Interval.
        /// </summary>
        private static IList GetAllIntervals(int userId, int customerId, Project project)
        {
            IList intervals = new ArrayList();
            foreach (IntervalDataSet.IntervalRow row in project.Interval)
            {
                Interval currentInterval = IntervalManager.SelectSetupDataForUpdate(userId, customerId, row.IntervalId);
                intervals.Add(currentInterval);
            }
            return intervals;
        }

        /// <summary>
        /// The list query takes only the project id, while each template is then loaded on its own
        /// with the user and customer ids.
        /// </summary>
        private static IList GetAllSubjectReportTemplates(int userId, int customerId, int projectId)
        {
            SubjectReportTemplateDataSet subjectReportTemplates = SubjectReportTemplateManager.SelectListData(projectId);
            IList subjectReportTemplateList = new ArrayList();
            foreach (SubjectReportTemplateDataSet.SubjectReportTemplateRow subjectReportTemplateRow in subjectReportTemplates.SubjectReportTemplate)
            {
                SubjectReportTemplate subjectReportTemplate = SubjectReportTemplateManager.SelectData(userId, customerId, subjectReportTemplateRow.SubjectReportTemplateId);
                subjectReportTemplateList.Add(subjectReportTemplate);
            }
            return subjectReportTemplateList;
        }

        /// <summary>
        /// Only subject-type users whose row has IsInProject set are loaded. Each is loaded with -1
        /// as the first argument and the project id.
        /// </summary>
        private static IList GetAllUsers(int customerId, int projectId)
        {
            UserListDataSet.UsersDataTable users = UserManager.SelectListData(customerId, projectId, CymeVik.Common.Core.Enums.UserType.Subject);
            IList userList = new ArrayList();
            foreach (UserListDataSet.UsersRow userRow in users)
            {
                if (userRow.IsInProject)
                {
                    User user = UserManager.SelectSetupData(-1, projectId, userRow.UserId);
                    userList.Add(user);
                }
            }
            return userList;
        }

        /// <summary>
        /// Form groups come before debriefing groups, and that order carries into the
        /// MetaDataVersion.
        /// </summary>
        private static IList GetAllVariableGroups(int userId, int customerId, int projectId)
        {
            ArrayList variableGroupList = new ArrayList();
            IList formList = SelectCurrentVariableGroups(userId, customerId, projectId, CymeVik.Common.Core.Enums.VariableGroupCategory.Form);
            IList debriefingList = SelectCurrentVariableGroups(userId, customerId, projectId, CymeVik.Common.Core.Enums.VariableGroupCategory.Debriefing);
            variableGroupList.AddRange(formList);
            variableGroupList.AddRange(debriefingList);
            return variableGroupList;
        }

        /// <summary>
        /// Only the currently published groups of the given category are selected. A group whose
        /// full load returns null is skipped, not exported.
        /// </summary>
        private static IList SelectCurrentVariableGroups(int userId, int customerId, int projectId, CymeVik.Common.Core.Enums.VariableGroupCategory category)
        {
            IList variableGroupList = new ArrayList();
            VariableGroupLinkDataSet.VariableGroupDataTable variableGroups = VariableGroupManager.SelectCurrentPublishedVariableGroupsByCategory(customerId, projectId, category);
            foreach (VariableGroupLinkDataSet.VariableGroupRow variableGroupRow in variableGroups)
            {
                Identity id = (Identity)variableGroupRow.VariableGroupIdentity;
                VariableGroup variableGroup = VariableGroupManager.SelectWithChildData(userId, id);
                if(variableGroup != null)
                    variableGroupList.Add(variableGroup);
            }
            return variableGroupList;
        }
    }
}
